/*
 * Selection screen that only tells the shared base class to use TaxonomicDecisionsSelectViewModel.
 */
using System;

using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.ViewModels;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class TaxonomicDecisionsSelectFragment: SelectFragmentCommon
    {
        protected override Type ViewModelType => typeof(TaxonomicDecisionsSelectViewModel);
    }
}
