/*
 * Binds the shared found-results fragment to OkpD2FoundViewModel; the default action returns the
 * view model's intent for the tapped list position.
 */
using System;
using Android.Content;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.ViewModels;

namespace ru.meldenix.customs.handbook.Fragments
{
    class OkpD2FoundFragment : FoundFragmentCommon
    {
        protected override Type ViewModelType => typeof(OkpD2FoundViewModel);
        protected override Intent DefActionExecute(int listPosition)
        {
            return _viewModel.CreateIntentExtra(listPosition);
        }
    }
}
