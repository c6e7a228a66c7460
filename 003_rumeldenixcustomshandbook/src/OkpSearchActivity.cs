/*
 * Search screen for the Okp qualifier. It gives the base search activity its fragment tags and
 * fresh search and results fragments, and OkpTreeViewActivity opens it with request code 0.
 */
using Android.App;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/QualifierSearchActivityName",
        Theme = "@style/AppTheme.NoActionBar")]
    public class OkpSearchActivity: ActivitySearchCommon
    {
        const string SearchTag = "OkpSearch";
        const string FoundTag = "OkpFound";

        protected override string SearchFragmentTag => SearchTag;
        protected override string FoundFragmentTag => FoundTag;
        protected override AndroidX.Fragment.App.Fragment SearchFragment => new OkpSearchFragment();
        protected override AndroidX.Fragment.App.Fragment FoundFragment => new OkpFoundFragment();
    }
}
