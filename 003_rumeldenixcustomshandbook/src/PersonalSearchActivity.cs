/*
 * Search screen for personal contracts. It supplies the base search activity with fixed tags and
 * fresh search and found fragments, and PersonalJournalActivity opens it when its list has
 * entries.
 */
using Android.App;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/PersonalSearchActivityName",
    Theme = "@style/AppTheme.NoActionBar")]
    public class PersonalSearchActivity: ActivitySearchCommon
    {
        const string SearchTag = "PersonalSearch";
        const string FoundTag = "PersonalFound";

        protected override string SearchFragmentTag => SearchTag;
        protected override string FoundFragmentTag => FoundTag;
        protected override AndroidX.Fragment.App.Fragment SearchFragment => new PersonalSearchFragment();
        protected override AndroidX.Fragment.App.Fragment FoundFragment => new PersonalFoundFragment();
    }
}
