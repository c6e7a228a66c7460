/*
 * Binds the shared found-results fragment to OkpFoundViewModel; the default action for a list
 * position is the intent that view model builds.
 */
using System;
using Android.Content;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.ViewModels;

namespace ru.meldenix.customs.handbook.Fragments
{
    class OkpFoundFragment : FoundFragmentCommon
    {
        protected override Type ViewModelType => typeof(OkpFoundViewModel);
        protected override Intent DefActionExecute(int listPosition)
        {
            return _viewModel.CreateIntentExtra(listPosition);
        }
    }
}
