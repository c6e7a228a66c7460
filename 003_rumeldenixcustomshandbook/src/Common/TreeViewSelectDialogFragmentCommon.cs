/*
 * Shows a hierarchical qualifier tree one level at a time inside a full-screen dialog.
 * OnCreateView wires the toolbar, search, action mode and save state, then calls CreateView.
 * CreateView reads the level from _saveState, shows a spinner and adds or reattaches a select
 * fragment that loads the rows. The rows come back through OnSelectReady and OnReceived, which
 * fill the list and restore selection and scroll. Item clicks, the Back key and activity results
 * write the next level into _saveState, remove the select fragment and call CreateView again, so
 * _saveState is the state every level change passes through. Subclasses supply keys, adapters,
 * data loading and level conversion through the abstract members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.AppCompat.Widget;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.Views;
using Com.Nhaarman.Listviewanimations.Itemmanipulation;
using Android.Text;
using Android.Text.Style;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// The fragment is its own select callback, list click listeners, toolbar menu listener and key
    /// listener, so user input arrives at the methods below.
    /// </summary>
    public abstract class TreeViewSelectDialogFragmentCommon : DialogFragment, SelectFragmentCommon.IOnSelectCallBack, AdapterView.IOnItemClickListener, AdapterView.IOnItemLongClickListener, Toolbar.IOnMenuItemClickListener, View.IOnKeyListener
    {
        /// <summary>
        /// Bridges the AndroidX activity-result API to the owner. The launcher hands back a Java
        /// object, and only an ActivityResult is forwarded with its code and data; anything else is
        /// dropped.
        /// </summary>
        private class ActivityResultCallback : Java.Lang.Object, AndroidX.Activity.Result.IActivityResultCallback
        {
            private TreeViewSelectDialogFragmentCommon _owner;
            public ActivityResultCallback(TreeViewSelectDialogFragmentCommon owner)
            {
                _owner = owner;
            }
            public void OnActivityResult(Java.Lang.Object p0)
            {
                AndroidX.Activity.Result.ActivityResult result = p0 as AndroidX.Activity.Result.ActivityResult;
                if (result != null)
                {
                    _owner.OnActivityResultCallback(result.ResultCode, result.Data);
                }
            }
        }
        /// <summary>
        /// The search item must be the first item of the toolbar menu, so any PrepareOptionsPanel
        /// override has to keep it at index 0.
        /// </summary>
        private const int SearchMenuIndex = 0;
        protected string _parentIndex;
        protected Enum _parentLevel;
        /// <summary>
        /// Copied from the save state in CreateView; SelectPosition matches it against the loaded
        /// rows.
        /// </summary>
        private string _selectedIndex;
        protected Toolbar _toolbar;
        private View _root;
        protected DynamicListView _treeListView;
        protected SelectFragmentCommon _selectFragment;
        protected SaveTreeViewState _saveState;
        /// <summary>
        /// Holds every row of the current level. _currentDataList is what the list shows: this
        /// list, a search subset or the empty-search placeholder. Click, long-click and Done
        /// positions index _currentDataList.
        /// </summary>
        protected List<CommonTreeViewQualifierModel> _treeDataList;
        protected List<CommonTreeViewQualifierModel> _currentDataList;
        private ProgressWheel _progress;
        protected AndroidX.Activity.Result.ActivityResultLauncher _activityResultLauncher;
        private LinearLayout _captionbar;
        protected Android.Views.ActionMode _currentActionMode;
        private Android.Views.ActionMode.ICallback _actionModeCallback;

        public IMenuItem _searchMenuItem;
        private bool _firstSearch;
        /// <summary>
        /// Starting index, taken from the restored bundle after recreation or from InitialIndex
        /// otherwise. It feeds CreateSaveState.
        /// </summary>
        private string _initialIndex;
        public string InitialCode
        {
            private get;
            set;
        }

        public string InitialIndex
        {
            private get;
            set;
        }
        public DateTime TreeViewDate { get; set; }


        protected abstract string TreeViewIndexKey { get; }
        protected abstract string TreeViewDateKey { get; }
        protected abstract string SelectFragmentTag { get; }
        protected abstract string ToolbarTitle { get; }
        /// <summary>
        /// Shown instead of an empty result when a search matches nothing.
        /// </summary>
        protected abstract List<CommonTreeViewQualifierModel> _emptySearchlList { get; }
        protected abstract string DefParentIndex { get; }
        protected abstract Enum DefParentLevel { get; }
        protected abstract Enum IntLevelToEnum(int level);
        protected abstract CommonTreeViewQualifierModel TreeViewPrevLevel { get; }
        protected abstract BaseAdapter TreeViewAdapter(int listPosition);
        protected abstract BaseAdapter TreeViewAdapter(bool nextAll);
        protected abstract BaseAdapter TreeViewSearchAdapter(List<CommonTreeViewQualifierModel> dataList, bool nextAll, Options.QualifierSearchContent searchContent);
        /// <summary>
        /// Scroll positions keyed by parent index. One is written when the user drills into a
        /// child, consumed once by OnReceived when that parent is shown again, and cleared after an
        /// OK activity result.
        /// </summary>
        protected abstract Dictionary<string, Options.ListViewScrollPosition> ListViewPositions { get; }
        protected abstract bool DefActionExecute(int listPosition);
        protected abstract SelectedNsiTypes SelectedNsiType { get; }
        public IOnSelectedNsiCallBack SelectedNsiCallBack { protected get; set; }

        /// <summary>
        /// Falls back in order: the selected list row, the saved selected index, the initial index
        /// while no data has loaded, and otherwise the first visible row.
        /// </summary>
        public string CurrentIndex
        {
            get
            {
                if (_treeListView.SelectedItemPosition >= 0)
                {
                    return _treeDataList[_treeListView.SelectedItemPosition].Index;
                }
                else
                    if (!String.IsNullOrEmpty(_saveState.SelectedIndex))
                {
                    return _saveState.SelectedIndex;
                }
                else if (_treeDataList == null)
                {
                    return _initialIndex;
                }
                else
                {
                    return _treeDataList[_treeListView.FirstVisiblePosition].Index;
                }
            }
        }
        protected abstract SelectFragmentCommon CreateSelectFragment(string parentIndex);
        protected abstract void FindData();
        protected abstract void UpdateSelectDataFragmentOwner();
        protected virtual string GetCaptionText(CommonTreeViewQualifierModel treeViewData)
        {
            return treeViewData.Name;
        }
        /// <summary>
        /// Blanks the text of the second child of the action bar found under the view with id 2.
        /// Each missing view simply ends the method.
        /// </summary>
        private void HideActionModeDoneText()
        {
            var view = Activity.FindViewById(2);
            if (view == null)
            {
                return;
            }
            var childView = view.FindViewById(Resource.Id.action_bar);
            if (childView == null)
            {
                return;
            }
            LinearLayout actionbar = (LinearLayout)childView;
            if (actionbar.ChildCount > 1 && actionbar.GetChildAt(1) != null)
                ((TextView)actionbar.GetChildAt(1)).Text = null;
        }

        /// <summary>
        /// Picks the dialog theme from night mode and sets the starting index. After recreation the
        /// index comes from the bundle OnSaveInstanceState wrote (null if none was written), and
        /// the tree date round-trips through DtoS and StoD with the current date as the default.
        /// Otherwise InitialIndex is used.
        /// </summary>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            SetStyle((int)DialogFragmentStyle.NoFrame, Tools.IsNightModeActive(Activity) ? Resource.Style.StandardHandbookFragmentDialog : Resource.Style.StandardHandbookDayNightFragmentDialog);
            if (savedInstanceState != null)
            {
                _initialIndex = savedInstanceState.GetString(TreeViewIndexKey, null);
                TreeViewDate = CommonUtil.StoD(savedInstanceState.GetString(TreeViewDateKey, CommonUtil.DtoS(TreeViewDate)));
            }
            else
            {
                _initialIndex = InitialIndex;
            }
            return base.OnCreateDialog(savedInstanceState);
        }

        /// <summary>
        /// Runs before OnCreateView reads item SearchMenuIndex, so a replacement menu must still
        /// put the search item first.
        /// </summary>
        protected virtual void PrepareOptionsPanel()
        {
            _toolbar.InflateMenu(Resource.Menu.commontreeviewfragmentmenu);
        }

        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            _root = layoutInflater.Inflate(Resource.Layout.sbh_treeview_fragment, viewGroup, false);
            _toolbar = _root.FindViewById<Toolbar>(Resource.Id.toolbar);
            _toolbar.Title = ToolbarTitle;

            PrepareOptionsPanel();

            _searchMenuItem = _toolbar.Menu.GetItem(SearchMenuIndex);
            SearchManager searchManager = (SearchManager)Activity.GetSystemService(Context.SearchService);
            SearchView searchView = (SearchView)_searchMenuItem.ActionView;
            // The first empty-text event after setup is skipped, so the adapter OnReceived built,
            // with its selected position, is not replaced. Later empty queries restore the full
            // list.
            _firstSearch = true;
            if (searchView != null)
            {
                searchView.SetSearchableInfo(searchManager.GetSearchableInfo(Activity.ComponentName));
                searchView.QueryHint = "Поиск на странице";
                searchView.SetBackgroundResource(Resource.Drawable.sbh_searchview_background);
                searchView.QueryTextChange += (sender, args) =>
                {
                    // Typing is ignored until OnReceived has delivered rows.
                    if (_treeDataList == null)
                        return;
                    var searched = args.NewText.Trim().ToLower();
                    if (String.IsNullOrEmpty(searched))
                    {
                        if (!_firstSearch)
                        {
                            _currentDataList = _treeDataList;
                            _treeListView.Adapter = TreeViewAdapter(false);
                        }
                        else
                            _firstSearch = false;
                        return;
                    }
                    string searchValue;
                    bool strongDepth = false;
                    // When the text without spaces passes IsNumber, it is a code search: spaces
                    // are removed for matching, and any space switches to the stricter match. For
                    // example, '12 34' gives searchValue '1234' with strongDepth true, while
                    // '1234' gives strongDepth false.
                    if (CommonUtil.IsNumber(searched.Replace(" ", String.Empty)))
                    {// поиск по коду
                        searchValue = searched.Replace(" ", String.Empty);
                        strongDepth = searched.IndexOf(' ') >= 0;
                    }
                    else // поиск "то-сё" по наименованию с учетом кода
                        searchValue = searched;

                    // Normally each row's ToString text is lower-cased and searched. With
                    // strongDepth, Title must contain the space-free digits or Name must contain
                    // the lowered original query; neither field is lower-cased.
                    var newSearch = (!strongDepth ? _treeDataList.Where(dataModel => dataModel.ToString().ToLower().Contains(searchValue)) : _treeDataList.Where(dataModel => dataModel.Title.Contains(searchValue) || dataModel.Name.Contains(searched))).ToList();
                    if (newSearch.Any())
                        _currentDataList = newSearch;
                    else
                        _currentDataList = _emptySearchlList;
                    // The search adapter gets the lowered query, presumably for highlighting, and
                    // the list stays filtered until the query is cleared.
                    _treeListView.Adapter = TreeViewSearchAdapter(_currentDataList, false, new Options.QualifierSearchContent(searched, 0, false));
                };
            }
            _toolbar.SetOnMenuItemClickListener(this);
            _root.FocusableInTouchMode = true;
            _root.SetOnKeyListener(this);

            // The four lambdas are create, prepare, item click and destroy. Create inflates the
            // select menu and posts HideActionModeDoneText 200 ms later instead of running it at
            // once. Destroy unchecks the row, clears _currentActionMode and posts a choice-mode
            // reset.
            _actionModeCallback = new CreateActionModeImpl((Android.Views.ActionMode actionMode, IMenu menu) =>
            {
                Activity.MenuInflater.Inflate(Resource.Menu.commonselectactionmode, menu);
                _toolbar.PostDelayed(new Action(HideActionModeDoneText), 200);
                return true;
            },
            (Android.Views.ActionMode actionMode, IMenu menu) =>
            {
                return false;
            },
            (Android.Views.ActionMode actionMode, IMenuItem menuItem) =>
            {
                if (ContextMenuClickedDone(menuItem.ItemId))
                {
                    actionMode.Finish();
                    return true;
                }
                else
                    return false;
            },
            (Android.Views.ActionMode actionMode) =>
            {
                if (_treeListView.CheckedItemCount > 0)
                {
                    _treeListView.SetItemChecked(_treeListView.CheckedItemPosition, false);
                }
                _currentActionMode = null; _treeListView.Post(new ClearChoiceModeRunnable(_treeListView));
            });

            // The save state must exist before CreateView reads it. When an initial code or index
            // was supplied (their concatenation is non-empty), the save state's Index becomes the
            // selected index, so the list opens on that row.
            _saveState = CreateSaveState(InitialCode, _initialIndex);
            if (!String.IsNullOrEmpty(InitialCode + InitialIndex))
                _saveState.SelectedIndex = _saveState.Index;
            _treeListView = _root.FindViewById<DynamicListView>(Resource.Id.treeView);
            _progress = _root.FindViewById<ProgressWheel>(Resource.Id.treeViewProgress);
            // panel
            _captionbar = _root.FindViewById<LinearLayout>(Resource.Id.treeViewCaption);
            // Registered while the fragment is being created, as AndroidX requires. Results reach
            // OnActivityResultCallback through ActivityResultCallback.
            _activityResultLauncher = RegisterForActivityResult(new AndroidX.Activity.Result.Contract.ActivityResultContracts.StartActivityForResult(),
                                                                new ActivityResultCallback(this));
            CreateView();
            return _root;
        }

        /// <summary>
        /// Rebuilds the screen for the level in _saveState. The list is hidden behind the spinner
        /// until OnReceived shows it again. Callers remove the old select fragment first, so the
        /// tag lookup below normally misses and a fresh fragment loads the new parent.
        /// </summary>
        protected void CreateView()
        {
            // Closes any open search so the new level starts unfiltered.
            _searchMenuItem.CollapseActionView();
            _parentIndex = _saveState.ParentIndex;
            _parentLevel = _saveState.ParentLevel;
            _selectedIndex = _saveState.SelectedIndex;
            _treeListView.Visibility = ViewStates.Gone;
            _progress.Visibility = ViewStates.Visible;
            _progress.SpinSpeed = 5;
            _progress.Spin();
            // panel
            if (_parentIndex != DefParentIndex)
            {
                var captiontitle = _saveState.CaptionTitle;
                var captiontext = _saveState.CaptionText;
                var spannable = new SpannableString(captiontitle + "  " + captiontext);
                _captionbar.Visibility = ViewStates.Visible;
                var _captiontext = _captionbar.FindViewById<TextView>(Resource.Id.treeViewExCaptionText);
                spannable.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, captiontitle.Length, SpanTypes.ExclusiveExclusive);
                var bounds = new Android.Graphics.Rect();
                var paint = new Android.Graphics.Paint() { TextSize = _captiontext.TextSize };
                paint.GetTextBounds(spannable.ToString(), 0, spannable.Length(), bounds);
                // The caption's measured pixel width is divided by the window width minus 32 dp to
                // choose one to three lines. With a ratio of 1.8, the fraction 0.8 is over 0.75,
                // so it becomes 2.8 and gets three lines. A ratio of 1.5 gets two lines and 0.9
                // gets one.
                var winSize = Tools.GetWindowSize().X - Tools.DpToPx(32);
                var lineCount = bounds.Width() / winSize;
                // это костылИ...но по умолчанию мешают при данных поля ширине3
                if ((int)Math.Ceiling(lineCount) == 2 && ((lineCount - Math.Floor(lineCount)) > 0.75))
                    lineCount++;
                if ((int)Math.Ceiling(lineCount) > 2)
                    _captiontext.SetMaxLines(3);
                else
                    if ((int)Math.Ceiling(lineCount) == 2)
                    _captiontext.SetMaxLines(2);
                else
                    _captiontext.SetMaxLines(1);
                _captiontext.TextFormatted = spannable;
            }
            else _captionbar.Visibility = ViewStates.Gone;
            // An existing fragment under the tag is pointed back at this owner and attached;
            // otherwise a new one is created for _parentIndex.
            _selectFragment = (SelectFragmentCommon)ParentFragmentManager.FindFragmentByTag(SelectFragmentTag);
            if (_selectFragment == null)
            {
                _selectFragment = CreateSelectFragment(_parentIndex);
                ParentFragmentManager.BeginTransaction().Add(_selectFragment, SelectFragmentTag).Commit();
            }
            else
            {
                UpdateSelectDataFragmentOwner();
                ParentFragmentManager.BeginTransaction().Attach(_selectFragment).Commit();
            }
            _root.RequestFocus();

        }
        /// <summary>
        /// Starts the select fragment's query once it reports that it is ready.
        /// </summary>
        public void OnSelectReady()
        {
            _selectFragment.Select();
        }
        /// <summary>
        /// Linear search for the row whose Index equals _selectedIndex. It returns -1 when nothing
        /// is selected or nothing matches.
        /// </summary>
        protected int SelectPosition
        {
            get
            {
                if (!String.IsNullOrEmpty(_selectedIndex))
                {
                    for (int i = 0; i < _treeDataList.Count(); i++)
                        if (_treeDataList[i].Index == _selectedIndex)
                            return i;
                }
                return -1;
            }
        }
        public void OnReceived(List<BaseQualifierModel> dataList)
        {
            // The cast throws if any item is not a CommonTreeViewQualifierModel. Resetting
            // _currentDataList drops any search filter from the previous level.
            _treeDataList = dataList.ConvertAll<CommonTreeViewQualifierModel>(x => (CommonTreeViewQualifierModel)x).ToList();
            _currentDataList = _treeDataList;
            int selectPosition = SelectPosition;
            _treeListView.Adapter = TreeViewAdapter(selectPosition);
            _treeListView.OnItemClickListener = this;
            _treeListView.OnItemLongClickListener = this;
            // Position 0 needs no SetSelection because a fresh list starts at the top.
            if (selectPosition > 0)
            {
                _treeListView.SetSelection(selectPosition);
            }
            // A position cached when the user left this parent overrides the selection. It is
            // removed after use so it applies only once.
            if (ListViewPositions.ContainsKey(_parentIndex))
            {
                var scrollPos = ListViewPositions[_parentIndex];
                if (!scrollPos.IsEmpty)
                    _treeListView.SetSelectionFromTop(scrollPos.ListIndex, scrollPos.ItemTop);
                ListViewPositions.Remove(_parentIndex);
            }
            _progress.StopSpinning();
            _progress.Visibility = ViewStates.Gone;
            _treeListView.Visibility = ViewStates.Visible;
        }
        /// <summary>
        /// On OK, extras with a parent index set the level and caption; without one the root is
        /// shown. The selected index is taken from the extras or cleared, and the cached scroll
        /// positions are dropped. For every result code the old select fragment is removed and the
        /// view rebuilt, so a cancelled result reloads the same level.
        /// </summary>
        public void OnActivityResultCallback(int resultCode, Intent data)
        {
            if (resultCode == (int)Result.Ok)
            {
                var bundle = data.Extras;
                if (bundle != null && bundle.ContainsKey(CommonConstants.TreeViewParentIndexOption))
                {
                    _saveState.ParentIndex = bundle.GetString(CommonConstants.TreeViewParentIndexOption);
                    _saveState.ParentLevel = IntLevelToEnum(bundle.GetInt(CommonConstants.TreeViewParentLevelOption));
                    _saveState.CaptionTitle = bundle.GetString(CommonConstants.TreeViewCaptionTitleOption);
                    _saveState.CaptionText = bundle.GetString(CommonConstants.TreeViewCaptionTextOption);
                }
                else
                {
                    _saveState.ParentIndex = DefParentIndex;
                    _saveState.ParentLevel = DefParentLevel;
                    _saveState.CaptionTitle = null;
                    _saveState.CaptionText = null;
                }
                if (bundle != null && bundle.ContainsKey(CommonConstants.SelectedIndexOption))
                    _saveState.SelectedIndex = bundle.GetString(CommonConstants.SelectedIndexOption);
                else
                    _saveState.SelectedIndex = null;
                ListViewPositions.Clear();
            }
            var _oldselectFragment = (SelectFragmentCommon)ParentFragmentManager.FindFragmentByTag(SelectFragmentTag);
            if (_oldselectFragment != null)
            {
                ParentFragmentManager.BeginTransaction().Remove(_oldselectFragment).Commit();
                ParentFragmentManager.PopBackStackImmediate();
            }
            CreateView();
        }
        /// <summary>
        /// Done reports the checked row's Title from _currentDataList, which is what the user saw
        /// even when filtered. It then dismisses the dialog, even with no callback or no checked
        /// row. Other ids return false, so the action mode stays open.
        /// </summary>
        protected virtual bool ContextMenuClickedDone(int menuItemID)
        {
            if (menuItemID == Resource.Id.sbh_action_done)
            {
                if (SelectedNsiCallBack != null && _treeListView.CheckedItemCount > 0)
                    SelectedNsiCallBack.OnNsiSelected(SelectedNsiType, _currentDataList[_treeListView.CheckedItemPosition].Title);
                Dismiss();
                return true;
            }
            else return false;
        }
        public override void OnPause()
        {
            ParentFragmentManager.BeginTransaction().Remove(_selectFragment).Commit();
            base.OnPause();
        }

        /// <summary>
        /// Forces match-parent width and height on each resume, after the base has set up the
        /// dialog window.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            WindowManagerLayoutParams lp = Dialog.Window.Attributes;
            lp.Width = ViewGroup.LayoutParams.MatchParent;
            lp.Height = ViewGroup.LayoutParams.MatchParent;
            Dialog.Window.Attributes = lp;
        }
        /// <summary>
        /// Saves the Index of the first shown row, which OnCreateDialog reads back as the starting
        /// index, plus the tree date. With no rows, no index is written and restore gets null.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            if (_currentDataList != null && _currentDataList.Count > 0)
            {
                outState.PutString(TreeViewIndexKey, _currentDataList[0].Index);
            }
            outState.PutString(TreeViewDateKey, CommonUtil.DtoS(TreeViewDate));
        }

        /// <summary>
        /// A tap while the action mode is open only closes it. Otherwise the subclass may handle
        /// the row in DefActionExecute. If it returns false, the row becomes the new parent: its
        /// index, level and caption go to the save state, the scroll position is cached under the
        /// level being left, and the view is rebuilt.
        /// </summary>
        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            if (_currentActionMode != null)
            {
                _currentActionMode.Finish();
                return;
            }
            if (position < 0 || position >= _currentDataList.Count()) return;
            if (!DefActionExecute(position))
            {
                _saveState.ParentIndex = _currentDataList[position].Index;
                _saveState.ParentLevel = _currentDataList[position].Level;
                _saveState.CaptionTitle = _currentDataList[position].Title;
                _saveState.CaptionText = GetCaptionText(_currentDataList[position]);
                _saveState.SelectedIndex = null;
                // кэшируем текущее отображение списка
                var listIndex = _treeListView.FirstVisiblePosition;
                var view1st = _treeListView.GetChildAt(0);
                // Offset of the first visible child from the list padding, zero or negative when
                // it is partly scrolled off. It lets SetSelectionFromTop restore the exact pixel
                // position.
                var itemTop = view1st == null ? 0 : view1st.Top - _treeListView.PaddingTop;
                // The old entry is removed first because Dictionary.Add throws on a duplicate key.
                if (ListViewPositions.ContainsKey(_parentIndex))
                    ListViewPositions.Remove(_parentIndex);
                ListViewPositions.Add(_parentIndex,
                    new Options.ListViewScrollPosition { ListIndex = listIndex, ItemTop = itemTop });
                ParentFragmentManager.BeginTransaction().Remove(_selectFragment).Commit();
                ParentFragmentManager.PopBackStackImmediate();
                CreateView();
            }
        }

        /// <summary>
        /// A long press while the action mode is open closes it and reports the event unhandled.
        /// Otherwise a row that ValidForActionMode accepts starts the action mode, titled with the
        /// row's Title, and is checked in single-choice mode.
        /// </summary>
        public bool OnItemLongClick(AdapterView parent, View view, int position, long id)
        {
            if (_currentActionMode != null)
            {
                _currentActionMode.Finish();
                return false;
            }
            if (position >= 0 && position < _currentDataList.Count() && ValidForActionMode(position))
            {
                // Start the CAB using the ActionMode.Callback defined above
                _currentActionMode = _toolbar.StartActionMode(_actionModeCallback);
                _currentActionMode.Title = _currentDataList[position].Title;
                _treeListView.ChoiceMode = ChoiceMode.Single;
                _treeListView.SetItemChecked(position, true);
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Only Back key-up is handled; everything else passes through. An open action mode is
        /// closed first. Otherwise the previous level is shown. With no previous level, a trimmed
        /// parent index of exactly TreeViewOffsetWidth characters still steps up to the root, and
        /// any other length dismisses the dialog.
        /// </summary>
        public bool OnKey(View v, Android.Views.Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Android.Views.Keycode.Back && e.Action == Android.Views.KeyEventActions.Up)
            {
                if (_currentActionMode != null)
                {
                    _currentActionMode.Finish();
                    return true;
                }
                var prevData = TreeViewPrevLevel;
                if (prevData == null && _parentIndex.Trim().Length != TreeViewContentCommon.TreeViewOffsetWidth)
                {
                    Dismiss();
                    return true;
                }
                if (prevData != null)
                {
                    _saveState.ParentIndex = prevData.Index;
                    _saveState.ParentLevel = prevData.Level;
                    _saveState.CaptionTitle = prevData.Title;
                    _saveState.CaptionText = GetCaptionText(prevData);
                }
                else
                {
                    _saveState.ParentIndex = DefParentIndex;
                    _saveState.ParentLevel = DefParentLevel;
                    _saveState.CaptionTitle = null;
                    _saveState.CaptionText = null;
                }
                _saveState.SelectedIndex = null;
                ParentFragmentManager.BeginTransaction().Remove(_selectFragment).Commit();
                ParentFragmentManager.PopBackStackImmediate();
                CreateView();
                return true;
            }
            else return false;
        }
        /// <summary>
        /// Called once per OnCreateView with the initial code and index to build the navigation
        /// state.
        /// </summary>
        protected abstract SaveTreeViewState CreateSaveState(string code, string index);
        protected abstract bool ValidForActionMode(int position);
        /// <summary>
        /// Every toolbar click is reported as handled, including ids ToolbarMenuClicked ignores.
        /// </summary>
        public bool OnMenuItemClick(IMenuItem item)
        {
            ToolbarMenuClicked(item.ItemId);
            return true;
        }
        /// <summary>
        /// Close dismisses and refresh reloads through FindData; overrides can add their own menu
        /// ids.
        /// </summary>
        protected virtual void ToolbarMenuClicked(int menuItemID)
        {
            switch (menuItemID)
            {
                case Resource.Id.toolbarclose:
                    Dismiss();
                    break;
                case Resource.Id.toolbarrefresh:
                    FindData();
                    break;
            }
        }
    }

    /// <summary>
    /// Each navigation step writes the parent, level, captions and selection here before CreateView
    /// reads them. Index is read only at setup, as the selection target when an initial code or
    /// index was given.
    /// </summary>
    public abstract class SaveTreeViewState
    {
        public string Index { get; set; }
        public virtual string ParentIndex { get; set; }
        public virtual Enum ParentLevel { get; set; }
        public string CaptionTitle { get; set; }
        public string CaptionText { get; set; }
        public string SelectedIndex { get; set; }
    }
}
