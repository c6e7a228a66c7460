/*
 * Adapts the shared found-results fragment to customs. It names CustomsFoundViewModel as the view
 * model type and builds a tapped row's intent through that view model.
 */
using Android.App;
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using System;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.ViewModels;

namespace ru.meldenix.customs.handbook.Fragments
{
    class CustomsFoundFragment : FoundFragmentCommon
    {
        protected override Type ViewModelType => typeof(CustomsFoundViewModel);

        protected override Intent DefActionExecute(int listPosition)
        {
            return _viewModel.CreateIntentExtra(listPosition);
        }
    }
}
