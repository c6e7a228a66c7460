/*
 * Runs a two-screen search inside one container: a search fragment and a results fragment, both
 * supplied by subclasses with their tags. The search fragment starts a search through the
 * IOnStartSearchCallBack OnGo method, which hides the search screen and adds the results. Up and
 * Back remove the results and show the search screen again. SearchContent carries the query text,
 * mode and case flag across recreation through the instance-state bundle.
 */
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;

namespace ru.meldenix.customs.handbook.Common
{
    public abstract class ActivitySearchCommon : SimpleAppCompatActivity, SearchFragmentCommon.IOnStartSearchCallBack
    {
        public const string SearchModeKey = "searchMode";
        private const string SearchValueKey = "searchValue";
        /// <summary>
        /// Bundle keys for saved state; the mode and case keys are public, the value key private.
        /// </summary>
        public const string CaseSentivityKey = "caseSentivity";

        private Fragment _searchFragment;
        private Fragment _foundFragment;

        protected override ThemeOptionFlags ThemeOption => ThemeOptionFlags.toNoActionBar;

        protected abstract string SearchFragmentTag { get; }
        protected abstract string FoundFragmentTag { get; }
        /// <summary>
        /// These getters are read whenever a new fragment must be added, including every OnGo call.
        /// </summary>
        protected abstract Fragment SearchFragment { get; }
        protected abstract Fragment FoundFragment { get; }

        public Options.QualifierSearchContent SearchContent { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_search);

            if (savedInstanceState != null)
            {
                // Missing keys fall back to an empty value, mode 0 and case-insensitive search,
                // which is what happens when SearchContent was null at save time.
                SearchContent = new Options.QualifierSearchContent(savedInstanceState.GetString(SearchValueKey, string.Empty), savedInstanceState.GetInt(SearchModeKey, 0), savedInstanceState.GetBoolean(CaseSentivityKey, false));
            }

            // After recreation the fragment manager has already restored its fragments, so lookup
            // by tag reuses them instead of adding duplicates.
            _searchFragment = SupportFragmentManager.FindFragmentByTag(SearchFragmentTag);
            if (_searchFragment == null)
            {
                _searchFragment = SearchFragment;
                SupportFragmentManager.BeginTransaction()
                      .Add(Resource.Id.container, _searchFragment, SearchFragmentTag)
                      .Commit();
            }

            _foundFragment = SupportFragmentManager.FindFragmentByTag(FoundFragmentTag);
            if (_foundFragment != null)
            {
                // A restored results fragment means the user was on the results screen, so the
                // search fragment is hidden again.
                SupportFragmentManager.BeginTransaction()
                        .Hide(_searchFragment)
                        .Show(_foundFragment)
                        .Commit();
            }
        }

        public void OnGo()
        {
            // A new results fragment is added each time; the previous one has been removed by Up
            // or Back before the search screen could call this again.
            _foundFragment = FoundFragment;
            SupportFragmentManager.BeginTransaction()
                  .Hide(_searchFragment)
                  .Add(Resource.Id.container, _foundFragment, FoundFragmentTag)
                  .Commit();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                // Removing rather than hiding the results lets the next OnGo add a fresh fragment
                // under the same tag.
                SupportFragmentManager.BeginTransaction()
                            .Remove(_foundFragment)
                            .Show(_searchFragment)
                            .Commit();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        protected override void OnBackButtonPressed(out bool defaultBehave)
        {
            // On the search screen Back keeps its default behaviour. Otherwise the results are
            // removed and defaultBehave false suppresses the default.
            if (_searchFragment.IsVisible)
            {
                base.OnBackButtonPressed(out defaultBehave);
                return;
            }

            SupportFragmentManager.BeginTransaction()
                        .Remove(_foundFragment)
                        .Show(_searchFragment)
                        .Commit();

            defaultBehave = false;
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // Nothing is saved when SearchContent is null, so a restore then uses the defaults
            // above.
            if (SearchContent != null)
            {
                outState.PutString(SearchValueKey, SearchContent.SearchValue);
                outState.PutInt(SearchModeKey, SearchContent.SearchMode);
                outState.PutBoolean(CaseSentivityKey, SearchContent.CaseSensitive);
            }
        }
    }
}
