/*
 * Shows the found list for taxonomic decisions. It names TaxonomicDecisionsFoundViewModel for the
 * base class, and for a chosen list position returns the intent that view model builds.
 */
using System;

using Android.Content;

using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.ViewModels;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class TaxonomicDecisionsFoundFragment : FoundFragmentCommon
    {
        protected override Type ViewModelType => typeof(TaxonomicDecisionsFoundViewModel);

        protected override Intent DefActionExecute(int listPosition) => _viewModel.CreateIntentExtra(listPosition);
    }
}
