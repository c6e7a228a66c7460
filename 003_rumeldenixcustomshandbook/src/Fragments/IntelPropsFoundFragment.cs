/*
 * Binds the shared found-results fragment to IntelPropsFoundViewModel; the default action for a
 * tapped list position is the intent the view model builds for it.
 */
using System;
using Android.Content;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.ViewModels;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class IntelPropsFoundFragment : FoundFragmentCommon
    {
        protected override Type ViewModelType => typeof(IntelPropsFoundViewModel);
        protected override Intent DefActionExecute(int listPosition)
        {
            return _viewModel.CreateIntentExtra(listPosition);
        }
    }
}
