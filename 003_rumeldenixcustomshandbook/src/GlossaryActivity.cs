/*
 * Shows glossary pages in a tabbed ViewPager and forwards search-box text to the page fragment
 * held in _currentPage, which delayed runnables set once the initial page or a new page is in
 * place. OnCreate stops the glossary background work, which OnStop restarts only when finishing,
 * and picks the starting page from an optional selected index in the Intent. The find item opens
 * GlossarySearchActivity; a successful result is copied into this activity's Intent and the
 * activity is recreated, so OnCreate jumps to the matching page. A typed query is saved with
 * instance state and replayed into the search view once the menu exists.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.ViewPager.Widget;
using com.refractored;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/GlossaryActivityName",
        Theme = "@style/AppTheme.NoActionBar",
        WindowSoftInputMode = SoftInput.StateHidden)]
    public class GlossaryActivity : TitledHomeActivity, ViewPager.IOnPageChangeListener, Toolbar.IOnMenuItemClickListener
    {
        /// <summary>
        /// Its indexer returns the fragment for a pager position; SetPage reads it.
        /// </summary>
        private GlossaryPagerAdapter _adapter;

        private ViewPager _pager;
        private PagerSlidingTabStrip _tabs;

        /// <summary>
        /// Stays null until the first posted runnable runs, so search text typed before then is
        /// dropped by OnQueryTextChange.
        /// </summary>
        private GlossaryFragment _currentPage;

        private IMenuItem _menuItem;
        private SearchView _searchView;

        /// <summary>
        /// Filled only by OnRestoreInstanceState; a non-empty value means a query is replayed after
        /// the menu is built.
        /// </summary>
        private string _queryText;
        /// <summary>
        /// Set when the menu is created so that the first empty text reported by the search view is
        /// ignored once.
        /// </summary>
        private bool _firstSearch;

        /// <summary>
        /// Null when the Intent has no extras and empty when the extras lack the key; OnCreate
        /// treats both as no selection, and OnPageSelected clears it once the first page has been
        /// recorded.
        /// </summary>
        public string SelectedIndex { get; set; }

        protected override ThemeOptionFlags ThemeOption => ThemeOptionFlags.toNoActionBar;

        protected override int ContentId => Resource.Layout.activity_glossary_info;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Runs before base.OnCreate; OnStop restarts the work only when the activity is
            // finishing, so a recreation does not restart it.
            SimpleAppCompatActivity.Globals.GlossaryReceiver.StopGlossaryBackground();

            base.OnCreate(savedInstanceState);

            var extras = Intent.Extras;
            SelectedIndex = extras != null ? extras.GetString(CommonConstants.SelectedIndexOption, string.Empty) : null;

            _pager = FindViewById<ViewPager>(Resource.Id.pager);
            _tabs = FindViewById<PagerSlidingTabStrip>(Resource.Id.tabs);
            _adapter = new GlossaryPagerAdapter(SupportFragmentManager);

            _pager.Adapter = _adapter;
            // The strip builds its tabs from the pager's adapter, so the adapter is assigned
            // first.
            _tabs.SetViewPager(_pager);

            // We'll just use the Resources object to get at the DisplayMetric. This is the easiest
            // way to do it - you may have other means within an Android app.
            var setPageMargin = (int) TypedValue.ApplyDimension(ComplexUnitType.Dip, 4.0f, Resources.DisplayMetrics);

            // Set the page margin. You would probably use a dimension resource here, but
            // we're just going to go with four DPs for now.
            _pager.PageMargin = setPageMargin;
            _pager.CurrentItem = 0;

            // Page changes reach OnPageSelected through the tab strip's listener slot.
            _tabs.OnPageChangeListener = this;
            Toolbar.SetOnMenuItemClickListener(this);

            // Starting page; stays 0 when there is no selected index or no page range contains it.
            var num = 0;
            if (!string.IsNullOrEmpty(SelectedIndex))
            {
                // The first page whose LowIndex..HighIndex range holds the first five characters
                // of the trimmed index wins. Example: with page 1 spanning "B0000".."C9999", an
                // index "  C1234 x" trims to "C1234 x", gives "C1234", and selects page 1.
                for (var i = 0; i < GlossaryCommon.GlossaryPages.Length; i++)
                {
                    if (GlossaryCommon.GlossaryPages[i].LowIndex
                            .CompareTo(SelectedIndex.TrimStart()
                                .Substring(0, 5)) <= 0 &&
                        GlossaryCommon.GlossaryPages[i].HighIndex
                            .CompareTo(SelectedIndex.TrimStart()
                                .Substring(0, 5)) >= 0)
                    {
                        num = i;
                        break;
                    }
                }
            }

            // Without a selection the pager already shows page 0, so only the current fragment is
            // recorded; with one, PageFoundRunnable also moves the pager.
            if (string.IsNullOrEmpty(SelectedIndex))
            {
                // The 100 ms delay runs SetPage from the pager's message queue after OnCreate has
                // returned.
                _pager.PostDelayed(new PageSelectRunnable(this, num), 100L);
                return;
            }

            _pager.PostDelayed(new PageFoundRunnable(this, num), 100L);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.glossary_menu, menu);
            _menuItem = menu.FindItem(Resource.Id.action_search);
            _searchView = (SearchView) _menuItem.ActionView;
            _searchView.QueryHint = "Поиск на странице";
            _searchView.SetBackgroundResource(Resource.Drawable.shape_white_round);

            _searchView.QueryTextChange += OnQueryTextChange;
            _firstSearch = true;

            // Replays a query restored from saved state after 200 ms; QueryTextRunnable checks
            // _queryText again before acting.
            if (!string.IsNullOrEmpty(_queryText))
            {
                new Handler(Looper.MainLooper).PostDelayed(new QueryTextRunnable(this), 200L);
            }

            return true;
        }

        public bool OnMenuItemClick(IMenuItem item)
        {
            try
            {
                // Any other item is ignored but still reported as handled.
                if (item.ItemId == Resource.Id.action_find)
                {
                    FindGlossary();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return true;
        }

        private void OnQueryTextChange(object sender, SearchView.QueryTextChangeEventArgs args)
        {
            // Text that arrives before a page is recorded is dropped.
            if (_currentPage == null)
            {
                return;
            }

            // Trimmed and lower-cased, so "  Duty " becomes "duty".
            var newText = args.NewText.Trim()
                .ToLower();
            // Only the first empty text after the menu is built is skipped; later empty text, such
            // as a cleared box, is passed to the page.
            if (string.IsNullOrEmpty(newText) && _firstSearch)
            {
                _firstSearch = false;
                return;
            }

            _currentPage.QueryTextChange(newText);
        }

        protected override void OnStop()
        {
            base.OnStop();
            // Pairs with the stop in OnCreate; skipped on recreation because IsFinishing is false
            // then.
            if (IsFinishing)
            {
                SimpleAppCompatActivity.Globals.GlossaryReceiver.RunGlossaryBackground();
            }
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            // Defaults to empty when no query was saved, which suppresses the replay in
            // OnCreateOptionsMenu.
            _queryText = savedInstanceState.GetString(CommonConstants.QueryTextKey, string.Empty);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // RecreateThis nulls _searchView first, so a recreation after a search result saves no
            // query; it is also null before the menu is built.
            if (_searchView != null)
            {
                outState.PutString(CommonConstants.QueryTextKey, _searchView.Query);
            }
        }

        public void OnPageScrollStateChanged(int state)
        {
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        public void OnPageSelected(int position)
        {
            // A recorded page means the initial page is already in place, so any later selection
            // drops the index the activity was opened with.
            if (_currentPage != null)
            {
                SelectedIndex = null;
            }
            
            // Records the new page's fragment after 100 ms, then collapses the search box if the
            // menu exists.
            _pager.PostDelayed(new PageSelectRunnable(this, position), 100L);
            _menuItem?.CollapseActionView();
        }

        /// <summary>
        /// Java.Lang.Object subclass so that it can be posted to an Android handler; it only
        /// updates _currentPage.
        /// </summary>
        private class PageSelectRunnable : Java.Lang.Object, Java.Lang.IRunnable
        {
            private readonly GlossaryActivity _owner;
            private readonly int _position;

            public PageSelectRunnable(GlossaryActivity owner, int position)
            {
                _owner = owner;
                _position = position;
            }

            public void Run()
            {
                _owner.SetPage(_position);
            }
        }

        /// <summary>
        /// Used for an initial selected index: moves the pager to the found page, then records its
        /// fragment.
        /// </summary>
        private class PageFoundRunnable : Java.Lang.Object, Java.Lang.IRunnable
        {
            private readonly GlossaryActivity _owner;
            private readonly int _position;

            public PageFoundRunnable(GlossaryActivity owner, int position)
            {
                _owner = owner;
                _position = position;
            }

            public void Run()
            {
                _owner._pager.CurrentItem = _position;
                _owner.SetPage(_position);
            }
        }

        /// <summary>
        /// Expands the search item and submits the saved query, which raises QueryTextChange and so
        /// forwards it to the current page, then takes focus off the box.
        /// </summary>
        private class QueryTextRunnable : Java.Lang.Object, Java.Lang.IRunnable
        {
            private readonly GlossaryActivity _owner;

            public QueryTextRunnable(GlossaryActivity owner)
            {
                _owner = owner;
            }

            public void Run()
            {
                if (!string.IsNullOrEmpty(_owner._queryText))
                {
                    _owner._menuItem.ExpandActionView();
                    _owner._searchView.SetQuery(_owner._queryText, true);
                    _owner._searchView.ClearFocus();
                }
            }
        }

        private void FindGlossary()
        {
            StartActivityForResult(new Intent(this, typeof(GlossarySearchActivity)), 0);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Any Ok result is applied regardless of request code; other results leave the page
            // unchanged.
            if (resultCode == Result.Ok)
            {
                var bundle = data.Extras;
                if (bundle != null && bundle.ContainsKey(CommonConstants.SelectedIndexOption))
                {
                    // Written into this activity's own Intent so the recreated instance reads it
                    // in OnCreate.
                    Intent.PutExtra(CommonConstants.SelectedIndexOption,
                        bundle.GetString(CommonConstants.SelectedIndexOption));
                }

                // Recreates even without a returned index; the Intent then keeps whatever index it
                // held before.
                RecreateThis();
            }
        }

        protected void RecreateThis()
        {
            _searchView = null;
            // API 16 and later call Recreate directly; older versions post it after 100 ms.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean)
            {
                Recreate();
            }
            else
            {
                new Handler(Looper.MainLooper).PostDelayed(new PostGlossaryRecreate(this), 100L);
            }
        }

        private class PostGlossaryRecreate : Java.Lang.Object, Java.Lang.IRunnable
        {
            private readonly GlossaryActivity _owner;

            public PostGlossaryRecreate(GlossaryActivity owner)
            {
                _owner = owner;
            }

            public void Run()
            {
                _owner.Recreate();
            }
        }

        /// <summary>
        /// Makes the adapter's fragment at this position the target for search text.
        /// </summary>
        protected void SetPage(int position)
        {
            _currentPage = _adapter[position];
        }
    }
}
