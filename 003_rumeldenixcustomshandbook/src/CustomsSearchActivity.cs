/*
 * Search screen for customs authorities, giving the shared search activity its fragment tags and
 * creating the customs search and found-results fragments.
 */
using ru.meldenix.customs.handbook.Common;
using Android.App;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/QualifierSearchActivityName", Theme = "@style/AppTheme.NoActionBar")]
    public class CustomsSearchActivity : ActivitySearchCommon
    {
        /// <summary>
        /// The tags let the fragment manager find these fragments again after recreation.
        /// </summary>
        const string SearchTag = "CustomsSearch";
        const string FoundTag = "CustomsFound";

        protected override string SearchFragmentTag => SearchTag;

        protected override string FoundFragmentTag => FoundTag;

        protected override Fragment SearchFragment => new Fragments.CustomsSearchFragment();

        protected override Fragment FoundFragment => new Fragments.CustomsFoundFragment();
    }
}
