/*
 * Turns a found-list position into an intent through PersonalFoundViewModel, which the shared
 * FoundFragmentCommon base uses as its view model.
 */
using Android.Content;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.ViewModels;
using System;

namespace ru.meldenix.customs.handbook.Fragments
{
    internal class PersonalFoundFragment : FoundFragmentCommon
    {
        protected override Type ViewModelType => typeof(PersonalFoundViewModel);

        protected override Intent DefActionExecute(int listPosition)
        {
            return _viewModel.CreateIntentExtra(listPosition);
        }
    }
}
