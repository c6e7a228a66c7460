using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Com.Nhaarman.Listviewanimations.Itemmanipulation;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.Views;
using ru.meldenix.customs.handbook.Views.Fab;
using ActionMode = AndroidX.AppCompat.View.ActionMode;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// A classifier tree shown one level at a time, with a floating button over the list. The
    /// level shown is the one the intent names (its parent's index, level and caption; the root
    /// without them), so that a recreated screen shows it again: a tap on a node with children
    /// opens its level in place and back returns to the level above. A long tap opens the context
    /// actions of a row, and the search field of the toolbar filters the level shown.
    /// </summary>
    public abstract class ActivityTreeViewFab : TitledHomeRecreatingActivity, SelectFragmentCommon.IOnSelectCallBack,
        AdapterView.IOnItemClickListener, AdapterView.IOnItemLongClickListener, View.IOnClickListener,
        AndroidX.AppCompat.Widget.Toolbar.IOnMenuItemClickListener
    {
        #region Fields

        private const string QueryTextKey = "treeViewQueryText";

        protected string _parentIndex;
        protected Enum _parentLevel;
        private string _selectedIndex;
        protected DynamicListView _treeListView;
        protected SelectFragmentCommon _selectFragment;
        protected List<CommonTreeViewQualifierModel> _treeDataList;
        protected List<CommonTreeViewQualifierModel> _currentDataList;
        protected View _floatingActionView;
        private FabScrollOverlayListView _floatingActionsScrollOverlay;
        private ProgressWheel _progress;
        private LinearLayout _captionBar;
        private TextView _captionText;
        protected ActionMode _currentActionMode;
        private ActionMode.ICallback _actionModeCallback;
        private IMenuItem _searchMenuItem;
        private SearchView _searchView;
        private string _queryText;
        private bool _firstSearch;
        private int _floatingActionMenuItemID;

        #endregion

        #region Abstract members

        protected abstract int FloatingActionViewID { get; }
        protected abstract View FloatingActionHome { get; }
        protected abstract string SelectFragmentTag { get; }
        protected abstract string DefParentIndex { get; }
        protected abstract Enum DefParentLevel { get; }
        protected abstract Enum ParentLevel { get; }
        protected abstract int TreeViewContextMenuID { get; }
        protected abstract int TreeViewTitleMenuID { get; }
        protected abstract CommonTreeViewQualifierModel TreeViewPrevLevel { get; }
        protected abstract Dictionary<string, Options.ListViewScrollPosition> ListViewPositions { get; }

        protected abstract SelectFragmentCommon CreateSelectFragment(string parentIndex);
        protected abstract void ToolbarMenuClicked(int menuItemID);
        protected abstract BaseAdapter TreeViewAdapter(int listPosition);
        protected abstract BaseAdapter TreeViewAdapter(bool nextAll);
        protected abstract BaseAdapter TreeViewSearchAdapter(List<CommonTreeViewQualifierModel> dataList, bool nextAll, Options.QualifierSearchContent searchContent);

        /// <summary>
        /// Does what a tap on the row stands for, if the row stands for something of its own; a
        /// false return opens the row's level.
        /// </summary>
        protected abstract bool DefActionExecute(int listPosition);

        #endregion

        #region Properties

        protected override ThemeOptionFlags ThemeOption => ThemeOptionFlags.toActionMode;

        protected ClipboardManager Clipboard => (ClipboardManager)GetSystemService(ClipboardService);

        /// <summary>
        /// Position of the row to select in the loaded level, or -1 when none is asked for or it
        /// is not there.
        /// </summary>
        private int SelectPosition => string.IsNullOrEmpty(_selectedIndex) ? -1 : _treeDataList.FindIndex(x => x.Index == _selectedIndex);

        #endregion

        #region Lifecycle

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _queryText = savedInstanceState?.GetString(QueryTextKey);

            _treeListView = FindViewById<DynamicListView>(Resource.Id.treeView);
            _progress = FindViewById<ProgressWheel>(Resource.Id.treeViewProgress);
            _captionBar = FindViewById<LinearLayout>(Resource.Id.treeViewCaption);
            _captionText = FindViewById<TextView>(Resource.Id.treeViewExCaptionText);
            _floatingActionView = FindViewById(FloatingActionViewID);
            PrepareFloatingAction();
            _floatingActionsScrollOverlay = new FabScrollOverlayListView(_treeListView, FloatingActionHome,
                Resources.GetDimensionPixelOffset(Resource.Dimension.fab_scroll_threshold));

            _actionModeCallback = new CreateSupportActionModeImpl(
                (actionMode, menu) =>
                {
                    MenuInflater.Inflate(TreeViewContextMenuID, menu);
                    return true;
                },
                (actionMode, menu) => false,
                (actionMode, menuItem) =>
                {
                    if (_treeListView.CheckedItemCount > 0 && ContextMenuClickedDone(menuItem.ItemId))
                    {
                        actionMode.Finish();
                        return true;
                    }
                    return false;
                },
                actionMode =>
                {
                    if (_treeListView.CheckedItemCount > 0)
                        _treeListView.SetItemChecked(_treeListView.CheckedItemPosition, false);
                    _currentActionMode = null;
                    _treeListView.Post(new ClearChoiceModeRunnable(_treeListView));
                });
            Toolbar.SetOnMenuItemClickListener(this);

            ShowLevel();
            StartSelect(true);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(TreeViewTitleMenuID, menu);
            _floatingActionMenuItemID = Enumerable.Range(0, menu.Size()).Select(i => menu.GetItem(i).ItemId)
                .FirstOrDefault(id => id != Resource.Id.action_search);
            _searchMenuItem = menu.FindItem(Resource.Id.action_search);
            _searchView = _searchMenuItem?.ActionView as SearchView;
            if (_searchView != null)
            {
                _searchView.QueryHint = "Поиск на странице";
                _searchView.SetBackgroundResource(Resource.Drawable.sbh_searchview_background);
                _searchView.QueryTextChange += OnQueryTextChange;
                _firstSearch = true;
                if (!string.IsNullOrEmpty(_queryText))
                {
                    _searchMenuItem.ExpandActionView();
                    _searchView.SetQuery(_queryText, false);
                    _searchView.ClearFocus();
                }
            }
            return true;
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            SaveListViewPosition();
            if (_searchView != null)
                outState.PutString(QueryTextKey, _searchView.Query);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode != Result.Ok || data == null)
                return;
            // A found row opens in the level that holds it, and the row is selected there.
            var bundle = data.Extras;
            if (bundle != null && bundle.ContainsKey(CommonConstants.TreeViewParentIndexOption))
                PutLevel(bundle.GetString(CommonConstants.TreeViewParentIndexOption), bundle.GetInt(CommonConstants.TreeViewParentLevelOption),
                    bundle.GetString(CommonConstants.TreeViewCaptionTitleOption), bundle.GetString(CommonConstants.TreeViewCaptionTextOption));
            else
                PutRootLevel();
            if (bundle != null && bundle.ContainsKey(CommonConstants.SelectedIndexOption))
                Intent.PutExtra(CommonConstants.SelectedIndexOption, bundle.GetString(CommonConstants.SelectedIndexOption));
            else
                Intent.RemoveExtra(CommonConstants.SelectedIndexOption);
            ListViewPositions.Clear();
            RecreateThis();
        }

        #endregion

        #region Levels

        /// <summary>
        /// The caption of a level: its code, or whatever stands for it, in bold before its text.
        /// </summary>
        protected virtual string GetTitle(Bundle extras) => extras?.GetString(CommonConstants.TreeViewCaptionTitleOption) ?? string.Empty;

        protected virtual string GetCaptionText(CommonTreeViewQualifierModel treeViewData) => treeViewData.Name;

        /// <summary>
        /// Shows the level the intent names: its caption, and the spinner until its rows are read.
        /// </summary>
        private void ShowLevel()
        {
            var extras = Intent.Extras;
            var hasParent = extras != null && extras.ContainsKey(CommonConstants.TreeViewParentIndexOption);
            _parentIndex = hasParent ? extras.GetString(CommonConstants.TreeViewParentIndexOption) : DefParentIndex;
            _parentLevel = hasParent ? ParentLevel : DefParentLevel;
            _selectedIndex = extras?.GetString(CommonConstants.SelectedIndexOption);
            _treeDataList = null;
            _currentDataList = null;

            if (_parentIndex != DefParentIndex)
            {
                var captionTitle = GetTitle(extras);
                var caption = new SpannableString(captionTitle + "  " + extras.GetString(CommonConstants.TreeViewCaptionTextOption));
                caption.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, captionTitle.Length, SpanTypes.ExclusiveExclusive);
                _captionText.TextFormatted = caption;
                _captionBar.Visibility = ViewStates.Visible;
            }
            else
            {
                _captionBar.Visibility = ViewStates.Gone;
            }

            _treeListView.Visibility = ViewStates.Gone;
            _progress.Visibility = ViewStates.Visible;
            _progress.SpinSpeed = 5;
            _progress.Spin();

        }

        /// <summary>
        /// The select fragment that reads the level: a new one, or the one kept across the
        /// screen's recreation, which reads the same level.
        /// </summary>
        private void StartSelect(bool reuse)
        {
            _selectFragment = reuse ? (SelectFragmentCommon)SupportFragmentManager.FindFragmentByTag(SelectFragmentTag) : null;
            if (_selectFragment == null)
            {
                _selectFragment = CreateSelectFragment(_parentIndex);
                SupportFragmentManager.BeginTransaction().Add(_selectFragment, SelectFragmentTag).Commit();
            }
        }

        /// <summary>
        /// Shows another level in place: the one the intent names now.
        /// </summary>
        private void ReloadLevel()
        {
            _currentActionMode?.Finish();
            _searchMenuItem?.CollapseActionView();
            SupportFragmentManager.BeginTransaction().Remove(_selectFragment).Commit();
            ShowLevel();
            StartSelect(false);
        }

        private void PutLevel(string index, int level, string captionTitle, string captionText)
        {
            Intent.PutExtra(CommonConstants.TreeViewParentIndexOption, index);
            Intent.PutExtra(CommonConstants.TreeViewParentLevelOption, level);
            Intent.PutExtra(CommonConstants.TreeViewCaptionTitleOption, captionTitle);
            Intent.PutExtra(CommonConstants.TreeViewCaptionTextOption, captionText);
        }

        private void PutRootLevel()
        {
            Intent.RemoveExtra(CommonConstants.TreeViewParentIndexOption);
            Intent.RemoveExtra(CommonConstants.TreeViewParentLevelOption);
            Intent.RemoveExtra(CommonConstants.TreeViewCaptionTitleOption);
            Intent.RemoveExtra(CommonConstants.TreeViewCaptionTextOption);
        }

        /// <summary>
        /// Remembers where the level shown is scrolled to, so that the list is back there when the
        /// level is shown again.
        /// </summary>
        protected void SaveListViewPosition()
        {
            if (_treeDataList == null)
                return;
            var firstView = _treeListView.GetChildAt(0);
            ListViewPositions[_parentIndex] = new Options.ListViewScrollPosition
            {
                ListIndex = _treeListView.FirstVisiblePosition,
                ItemTop = firstView == null ? 0 : firstView.Top - _treeListView.PaddingTop
            };
        }

        /// <summary>
        /// The screen starts anew with the intent it has now, to show a level found elsewhere or a
        /// tree of another date.
        /// </summary>
        protected void RecreateThis()
        {
            _searchView = null;
            SupportFragmentManager.BeginTransaction().Remove(_selectFragment).Commit();
            RecreateActivity();
        }

        #endregion

        #region SelectFragmentCommon.IOnSelectCallBack

        public void OnSelectReady()
        {
            _selectFragment.Select();
        }

        public void OnReceived(List<BaseQualifierModel> dataList)
        {
            _treeDataList = dataList.ConvertAll(x => (CommonTreeViewQualifierModel)x);
            _currentDataList = _treeDataList;
            var selectPosition = SelectPosition;
            _treeListView.Adapter = TreeViewAdapter(selectPosition);
            _treeListView.OnItemClickListener = this;
            _treeListView.OnItemLongClickListener = this;
            // A scroll position remembered for the level is used once, and the list is shown as
            // it was; without one, the list is scrolled to the row selected.
            if (ListViewPositions.TryGetValue(_parentIndex, out var scrollPosition))
            {
                _treeListView.SetSelectionFromTop(scrollPosition.ListIndex, scrollPosition.ItemTop);
                ListViewPositions.Remove(_parentIndex);
            }
            else if (selectPosition > 0)
            {
                _treeListView.SetSelection(selectPosition);
            }
            _progress.StopSpinning();
            _progress.Visibility = ViewStates.Gone;
            _treeListView.Visibility = ViewStates.Visible;
            // The floating button shows over a new level, which is scrolled from where it is shown.
            _floatingActionsScrollOverlay.PreviousFirstVisibleItem = _treeListView.FirstVisiblePosition;
            _floatingActionsScrollOverlay.LastScrollY = _treeListView.GetChildAt(0)?.Top ?? 0;
            FloatingActionHome.Visibility = ViewStates.Visible;
            if (_searchView != null && !string.IsNullOrEmpty(_searchView.Query))
            {
                _firstSearch = false;
                OnQueryTextChange(null, new SearchView.QueryTextChangeEventArgs(false, _searchView.Query));
            }
        }

        #endregion

        #region Actions

        /// <summary>
        /// Readies the floating button: it does what the first action of the toolbar does.
        /// </summary>
        protected virtual void PrepareFloatingAction()
        {
            _floatingActionView.SetOnClickListener(this);
        }

        public virtual void OnClick(View v)
        {
            if (v.Id == FloatingActionViewID && _floatingActionMenuItemID != 0)
                ToolbarMenuClicked(_floatingActionMenuItemID);
        }

        public bool OnMenuItemClick(IMenuItem item)
        {
            ToolbarMenuClicked(item.ItemId);
            return true;
        }

        protected virtual bool ContextMenuClickedDone(int menuItemID) => false;

        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            if (_currentActionMode != null)
            {
                _currentActionMode.Finish();
                return;
            }
            if (position < 0 || position >= _currentDataList.Count)
                return;
            if (DefActionExecute(position) || !_currentDataList[position].HasChild)
                return;
            SaveListViewPosition();
            var item = _currentDataList[position];
            PutLevel(item.Index, Convert.ToInt32(item.Level), item.Title, GetCaptionText(item));
            Intent.RemoveExtra(CommonConstants.SelectedIndexOption);
            ReloadLevel();
        }

        public bool OnItemLongClick(AdapterView parent, View view, int position, long id)
        {
            if (_currentActionMode != null)
            {
                _currentActionMode.Finish();
                return false;
            }
            if (position < 0 || position >= _currentDataList.Count)
                return false;
            _currentActionMode = StartSupportActionMode(_actionModeCallback);
            _currentActionMode.Title = string.IsNullOrEmpty(_currentDataList[position].Title) ? _currentDataList[position].Name : _currentDataList[position].Title;
            _treeListView.ChoiceMode = ChoiceMode.Single;
            _treeListView.SetItemChecked(position, true);
            return true;
        }

        /// <summary>
        /// Back goes up a level; from the top level, or from a level whose parent is gone, it
        /// leaves the screen. The level left is selected in the level above.
        /// </summary>
        protected override void OnBackButtonPressed(out bool defaultBehave)
        {
            if (_currentActionMode != null)
            {
                _currentActionMode.Finish();
                defaultBehave = false;
                return;
            }
            if (Toolbar.HasExpandedActionView)
            {
                _searchMenuItem?.CollapseActionView();
                defaultBehave = false;
                return;
            }
            if (_parentIndex == DefParentIndex)
            {
                base.OnBackButtonPressed(out defaultBehave);
                return;
            }
            var prevLevel = TreeViewPrevLevel;
            if (prevLevel == null && _parentIndex.Trim().Length != TreeViewContentCommon.TreeViewOffsetWidth)
            {
                base.OnBackButtonPressed(out defaultBehave);
                return;
            }
            if (prevLevel != null)
                PutLevel(prevLevel.Index, Convert.ToInt32(prevLevel.Level), prevLevel.Title, GetCaptionText(prevLevel));
            else
                PutRootLevel();
            Intent.PutExtra(CommonConstants.SelectedIndexOption, _parentIndex);
            ReloadLevel();
            defaultBehave = false;
        }

        private void OnQueryTextChange(object sender, SearchView.QueryTextChangeEventArgs args)
        {
            if (_treeDataList == null)
                return;
            var searched = args.NewText.Trim().ToLower();
            if (string.IsNullOrEmpty(searched))
            {
                // Opening the search field reports an empty query once; that one is not a reset.
                if (_firstSearch)
                {
                    _firstSearch = false;
                    return;
                }
                _currentDataList = _treeDataList;
                _treeListView.Adapter = TreeViewAdapter(false);
                return;
            }
            // Digits with spaces between them are a code: it is looked for without the spaces,
            // and a space typed keeps the search to the codes and names as typed.
            var strongDepth = false;
            var searchValue = searched;
            if (CommonUtil.IsNumber(searched.Replace(" ", string.Empty)))
            {
                searchValue = searched.Replace(" ", string.Empty);
                strongDepth = searched.IndexOf(' ') >= 0;
            }
            _currentDataList = (!strongDepth
                ? _treeDataList.Where(x => x.ToString().ToLower().Contains(searchValue))
                : _treeDataList.Where(x => (x.Title ?? string.Empty).Contains(searchValue) || (x.Name ?? string.Empty).ToLower().Contains(searched))).ToList();
            _treeListView.Adapter = TreeViewSearchAdapter(_currentDataList, false, new Options.QualifierSearchContent(searched, QualifierSearchMode.AllWords, false));
        }

        #endregion
    }
}
