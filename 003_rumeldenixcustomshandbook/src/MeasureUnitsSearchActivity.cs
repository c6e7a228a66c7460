/*
 * Search screen for measure units. It hands its base search activity two fixed fragment tags, a
 * search fragment and a found-results fragment to host.
 */
using Android.App;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/QualifierSearchActivityName",
        Theme  = "@style/AppTheme.NoActionBar")]
    public class MeasureUnitsSearchActivity: ActivitySearchCommon
    {
        const string SearchTag = "MeasureUnitsSearch";
        const string FoundTag = "MeasureUnitsFound";

        protected override string SearchFragmentTag => SearchTag;
        protected override string FoundFragmentTag => FoundTag;
        /// <summary>
        /// Each read of these two properties returns a new fragment instance, because nothing is
        /// cached here.
        /// </summary>
        protected override AndroidX.Fragment.App.Fragment SearchFragment => new MeasureUnitsSearchFragment();
        protected override AndroidX.Fragment.App.Fragment FoundFragment => new MeasureUnitsFoundFragment();
    }
}
