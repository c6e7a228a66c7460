/*
 * Configures the shared search screen of ActivitySearchCommon for taxonomic decisions. It supplies
 * a search fragment, a found fragment and the tags each is registered under.
 */
using Android.App;
using R = ru.meldenix.customs.handbook.Resource;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/QualifierSearchActivityName", Theme = "@style/AppTheme.NoActionBar")]
    public class TaxonomicDecisionsSearchActivity : ActivitySearchCommon
    {
        #region Private Constant Declarations

        private const string SearchTag = "TaxDecisionsSearch";
        private const string FoundTag = "TaxDecisionsFound";

        #endregion

        #region Protected Property

        protected override string SearchFragmentTag => SearchTag;
        protected override string FoundFragmentTag => FoundTag;

        /// <summary>
        /// Each read of this property, and of FoundFragment, creates a new fragment instance.
        /// </summary>
        protected override AndroidX.Fragment.App.Fragment SearchFragment =>
            new TaxonomicDecisionsSearchFragment();

        protected override AndroidX.Fragment.App.Fragment FoundFragment =>
            new TaxonomicDecisionsFoundFragment();

        #endregion
    }
}
