/*
 * Plugs the glossary search and result fragments, with their fragment tags, into
 * ActivitySearchCommon; GlossaryActivity starts it for a result and, on success, reads a selected
 * index from the returned extras.
 */
using Android.App;
using AndroidX.Fragment.App;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/GlossarySearchActivityName", Theme = "@style/AppTheme.NoActionBar")]
    public class GlossarySearchActivity : ActivitySearchCommon
    {
        protected override string SearchFragmentTag => SearchTag;

        protected override string FoundFragmentTag => FoundTag;

        /// <summary>
        /// Each read creates a new fragment instance.
        /// </summary>
        protected override Fragment SearchFragment => new GlossarySearchFragment();

        protected override Fragment FoundFragment => new GlossaryFoundFragment();

        private const string SearchTag = "GlossarySearch";
        private const string FoundTag = "GlossaryFound";
    }
}
