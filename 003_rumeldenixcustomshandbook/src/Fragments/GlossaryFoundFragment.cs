/*
 * Glossary search result list backed by GlossaryFoundViewModel. Choosing a row returns the Intent
 * the view model builds for that position, leaving what follows to the base class.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.ViewModels;

namespace ru.meldenix.customs.handbook.Fragments
{
    class GlossaryFoundFragment : FoundFragmentCommon
    {
        #region Protected Fields
        protected override Type ViewModelType => typeof(GlossaryFoundViewModel);
        protected override Intent DefActionExecute(int listPosition) => _viewModel.CreateIntentExtra(listPosition);
        #endregion
    }
}
