/*
 * Search screen for contract calculations, giving the shared search activity its two fragment tags
 * and creating the search-input and found-results fragments.
 */
using Android.App;
using ru.meldenix.customs.handbook.Common;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/ContractsSearchActivityName", Theme = "@style/AppTheme.NoActionBar")]
    public class ContractsSearchActivity : ActivitySearchCommon
    {
        /// <summary>
        /// The tags let the fragment manager find these fragments again after recreation.
        /// </summary>
        const string SearchTag = "ContractsSearch";
        const string FoundTag = "ContractsFound";

        protected override string SearchFragmentTag => SearchTag;

        protected override string FoundFragmentTag => FoundTag;

        protected override Fragment SearchFragment => new Fragments.ContractsSearchFragment();

        protected override Fragment FoundFragment => new Fragments.ContractsFoundFragment();
    }
}
