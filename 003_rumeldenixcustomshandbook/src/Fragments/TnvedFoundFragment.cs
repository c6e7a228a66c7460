/*
 * Shows the found list for TNVED. It names TnvedFoundViewModel for the base class, and for a
 * chosen list position returns the intent that view model builds.
 */
namespace ru.meldenix.customs.handbook.Fragments
{
    using Android.Content;

    using System;

    using ru.meldenix.customs.handbook.Common;
    using ru.meldenix.customs.handbook.ViewModels;


    class TnvedFoundFragment: FoundFragmentCommon
    {
        protected override Type ViewModelType => typeof(TnvedFoundViewModel);

        protected override Intent DefActionExecute(int listPosition) => _viewModel.CreateIntentExtra(listPosition);
    }
}
