/*
 * Binds the shared found-results fragment to MeasureUnitsFoundViewModel; tapping a list position
 * yields the intent that view model creates for that position.
 */
using System;
using Android.Content;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.ViewModels;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class MeasureUnitsFoundFragment : FoundFragmentCommon
    {
        protected override Type ViewModelType => typeof(MeasureUnitsFoundViewModel);
        protected override Intent DefActionExecute(int listPosition)
        {
            return _viewModel.CreateIntentExtra(listPosition);
        }
    }
}
