/*
 * Search screen for accredited banks: it gives the shared search activity the fragment tags and
 * creates the search-input and found-results fragments it switches between.
 */
using ru.meldenix.customs.handbook.Common;
using Android.App;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/QualifierSearchActivityName", Theme = "@style/AppTheme.NoActionBar")]
    public class AccreditedBanksSearchActivity : ActivitySearchCommon
    {
        /// <summary>
        /// The tags let the fragment manager find these fragments again after the activity is
        /// recreated.
        /// </summary>
        const string SearchTag = "BanksSearch";
        const string FoundTag = "BanksFound";

        protected override string SearchFragmentTag => SearchTag;

        protected override string FoundFragmentTag => FoundTag;

        protected override Fragment SearchFragment => new Fragments.AccreditedBanksSearchFragment();

        protected override Fragment FoundFragment => new Fragments.AccreditedBanksFoundFragment();
    }
}
