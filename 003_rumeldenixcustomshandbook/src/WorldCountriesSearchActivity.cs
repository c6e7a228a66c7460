/*
 * Configures the shared search activity for countries with two fragment tags and factories for a
 * search fragment and a found-results fragment.
 */
using Android.App;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/QualifierSearchActivityName", Theme = "@style/AppTheme.NoActionBar")]
    public class WorldCountriesSearchActivity : ActivitySearchCommon
    {
        private const string SearchTag = "CountriesSearch";
        private const string FoundTag = "CountriesFound";

        protected override string SearchFragmentTag => SearchTag;

        protected override string FoundFragmentTag => FoundTag;

        /// <summary>
        /// Each read of these properties builds a new fragment instance.
        /// </summary>
        protected override Fragment SearchFragment => 
            new WorldCountriesSearchFragment();

        protected override Fragment FoundFragment => 
            new WorldCountriesFoundFragment();
    }
}
