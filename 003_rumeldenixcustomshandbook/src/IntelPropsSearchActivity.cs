/*
 * Intellectual-property search screen that gives ActivitySearchCommon two fragment tags and two
 * fragment factories. SearchFragment and FoundFragment return a new fragment on every read, so
 * each access builds a separate instance.
 */
using Android.App;
using AndroidX.Fragment.App;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;

using Fragment = AndroidX.Fragment.App.Fragment;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/QualifierSearchActivityName", Theme = "@style/AppTheme.NoActionBar")]
    public class IntelPropsSearchActivity : ActivitySearchCommon
    {
        private const string SearchTag = "IntelPropsSearch";
        private const string FoundTag = "IntelPropsFound";

        protected override string SearchFragmentTag
        {
            get { return SearchTag; }
        }

        protected override string FoundFragmentTag
        {
            get { return FoundTag; }
        }

        protected override Fragment SearchFragment
        {
            get { return new IntelPropsSearchFragment(); }
        }

        protected override Fragment FoundFragment
        {
            get { return new IntelPropsFoundFragment(); }
        }
    }
}
