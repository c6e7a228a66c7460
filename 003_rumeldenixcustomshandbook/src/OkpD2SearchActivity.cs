/*
 * Search screen for the OkpD2 qualifier. It gives the base search activity its fragment tags and
 * fresh search and results fragments, and OkpD2TreeViewActivity opens it with request code 0.
 */
using Android.App;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/QualifierSearchActivityName",
        Theme = "@style/AppTheme.NoActionBar")]
    public class OkpD2SearchActivity : ActivitySearchCommon
    {
        const string SearchTag = "OkpD2Search";
        const string FoundTag = "OkpD2Found";

        protected override string SearchFragmentTag => SearchTag;
        protected override string FoundFragmentTag => FoundTag;
        protected override AndroidX.Fragment.App.Fragment SearchFragment => new OkpD2SearchFragment();
        protected override AndroidX.Fragment.App.Fragment FoundFragment => new OkpD2FoundFragment();
    }
}
