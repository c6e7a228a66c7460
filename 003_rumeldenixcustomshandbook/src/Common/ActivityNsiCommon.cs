/*
 * Shows a scrollable list of classifier records that a headless select fragment loads, and lets
 * the user search it, open a record, or long-press a row to copy its code or short name. OnCreate
 * finds or adds the fragment, which calls OnSelectReady and later OnReceived with the data;
 * OnReceived fills the list and positions it, then MakeAfterReceived reapplies any saved search.
 * The full list and the shown, possibly filtered, list are kept apart, and list positions always
 * index the shown one. A toolbar counter tracks the first visible row. ActivityNsiDated adds a
 * date picker with a confirmation step for unusual dates.
 */
namespace ru.meldenix.customs.handbook.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using Android.Widget;
    using Android.Graphics;
    using AndroidX.AppCompat.Widget;
    using AndroidX.AppCompat.View;
    using AndroidX.Fragment.App;
    using Com.Nhaarman.Listviewanimations.Itemmanipulation;
    using ru.meldenix.customs.handbook.Models;
    using ru.meldenix.customs.handbook.Utils;
    using ru.meldenix.customs.handbook.Views;
    using ru.meldenix.customs.handbook.Dialogs;
    using Logger = Android.Util.Log;
    using ActionMode = AndroidX.AppCompat.View.ActionMode;
    using SearchView = AndroidX.AppCompat.Widget.SearchView;
    using DatePickerDialog = Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog;
    #pragma warning disable CS8618
    public abstract class ActivityNsiCommon : TitledHomeRecreatingActivity, SelectFragmentCommon.IOnSelectCallBack,
        AdapterView.IOnItemClickListener, 
        AdapterView.IOnItemLongClickListener, 
        View.IOnClickListener,
        AndroidX.AppCompat.Widget.Toolbar.IOnMenuItemClickListener
    {
        /// <summary>
        /// Bundle key under which the first visible row index survives recreation.
        /// </summary>
        private const string FirstItemKey = "firstItemKey";
        /// <summary>
        /// Record id passed in the starting intent; OnReceived scrolls to it first, before falling
        /// back to LastQualifierID.
        /// </summary>
        private int _selectedId;
        protected DynamicListView _listView;
        private View _listViewBG;
        protected SelectFragmentCommon _selectFragment;
        /// <summary>
        /// Full data set as delivered by the select fragment; PositionById and QuickFind always
        /// search this list.
        /// </summary>
        protected List<CommonQualifierModel> _qualifierDataList;
        /// <summary>
        /// List currently bound to the adapter: either the same instance as the full list or a
        /// QuickFind result, so list positions from clicks and selection index into it.
        /// </summary>
        protected List<CommonQualifierModel> _currentDataList;
        protected ActionMode _currentActionMode;
        private ProgressWheel _progress;
        private Vibrator _vibe;
        protected SearchView _searchView;
        private ActionMode.ICallback _contentSelectionActionModeCallback;
        /// <summary>
        /// First visible row when action mode started; CheckActionMode ends action mode once
        /// scrolling moves more than one row away from it.
        /// </summary>
        private int _actionFirstPosition;
        /// <summary>
        /// Index of the top visible row in the shown list, kept by ShowRecordPosition and saved in
        /// the bundle.
        /// </summary>
        private int _firstVisibleItem;
        protected ClipboardManager _clipboard;
        /// <summary>
        /// Search text restored from saved state and replayed into the search view when the options
        /// menu is built.
        /// </summary>
        private string _queryText;
        private TextView _recPosition;
        /// <summary>
        /// When true, the next empty-text change is ignored, so building the menu does not reset
        /// the list.
        /// </summary>
        private bool _firstSearch;
        /// <summary>
        /// Pad width for both numbers in the position counter, set from the record count in
        /// MakeAfterReceived.
        /// </summary>
        private int _recWidth;

        /// <summary>
        /// Forwards every scroll event to the owner, which may end action mode and refreshes the
        /// position counter.
        /// </summary>
        private class ListViewScrollListener : Java.Lang.Object, AbsListView.IOnScrollListener
        {
            private readonly ActivityNsiCommon _owner;

            public ListViewScrollListener(ActivityNsiCommon owner)
            {
                this._owner = owner;
            }

            public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
            {
                this._owner.CheckActionMode(firstVisibleItem);
                this._owner.ShowRecordPosition(firstVisibleItem, totalItemCount);
            }

            public void OnScrollStateChanged(AbsListView view, ScrollState scrollState)
            {
            }
        }

        #region Override methods
        protected virtual int QualifierContextMenuID { get { return Resource.Menu.c_qualifier_menu; } }
        protected virtual int QualifierTitleMenuID { get { return Resource.Menu.qualifier_menu; } }
        /// <summary>
        /// Only used to measure how wide the counter view must be; the text is never shown.
        /// </summary>
        protected virtual string RecPositionPattern { get { return "9999/9999"; } }

        protected abstract string SelectFragmentTag { get; }
        protected override ThemeOptionFlags ThemeOption { get { return ThemeOptionFlags.toActionMode; } }
        protected abstract SelectFragmentCommon CreateSelectFragment();

        protected abstract int LastQualifierID { get; set; }
        protected abstract void ToolbarMenuClicked(int menuItemID);
        /// <summary>
        /// Called from OnReceived with the index of the preselected record, which is -1 when none
        /// was found.
        /// </summary>
        protected abstract BaseAdapter ListViewAdapter(int listPosition);
        protected abstract BaseAdapter ListViewAdapter(bool nextAll);
        protected abstract BaseAdapter ListViewSearchAdapter(List<CommonQualifierModel> dataList, bool nextAll, Options.QualifierSearchContent searchContent);
        protected abstract void ViewRecord(int recordId);

        /// <summary>
        /// Starts the progress spinner until data arrives, wires the views and the action mode
        /// callback, and makes sure exactly one select fragment is attached.
        /// </summary>
        protected override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (Intent.Extras != null)
            {
                _selectedId = Intent.Extras.GetInt(CommonConstants.SelectedIndexOption);
            }
            this._progress = this.FindViewById<ProgressWheel>(Resource.Id.progressWheel1);
            this._progress.SpinSpeed = 5;
            this._progress.Spin();
            this._listView = this.FindViewById<DynamicListView>(Resource.Id.listView);
            // Below API 31 the vibrator comes from VibratorService; newer versions take the
            // default vibrator of VibratorManager, and the null-conditional leaves _vibe null if
            // that manager is not returned.
            if ((int)Build.VERSION.SdkInt < 31)
            {
                this._vibe = (Vibrator)this.GetSystemService(Context.VibratorService);
            }
            else
            {
                this._vibe = (this.GetSystemService(Context.VibratorManagerService) as VibratorManager)?.DefaultVibrator;
            }
            this._listViewBG = this.FindViewById(Resource.Id.listViewBG);
            // A tap on the background view while action mode is active ends it (see OnClick).
            this._listViewBG.SetOnClickListener(this);

            // On create it dims the background and inflates the context menu; an action click ends
            // the mode when no row is checked or ContextMenuClickedDone handled the item; on
            // destroy it unchecks the row, drops the reference and undims.
            this._contentSelectionActionModeCallback = new CreateSupportActionModeImpl
            (
                (actionMode, menu) =>
                {
                    this.Dim(true);
                    menu.SetShowIcon();
                    this.MenuInflater.Inflate(QualifierContextMenuID, menu);
                    return true;
                },
                (actionMode, menu) => false, // Return false if nothing is done.
                (actionMode, menuItem) =>
                {
                    if (this._listView.CheckedItemCount == 0 || this.ContextMenuClickedDone(menuItem.ItemId))
                    {
                        actionMode.Finish();
                        return true;
                    }
                    return false;
                }, actionMode =>
                {
                    // When action mode finished, remove selection.
                    if (this._listView.CheckedItemCount > 0)
                    {
                        this._listView.SetItemChecked(this._listView.CheckedItemPosition, false);
                    }
                    this._currentActionMode = null;
                    // Posted rather than run inline, so the runnable runs on the list's message
                    // queue after the current callback returns.
                    _listView.Post(new ClearChoiceModeRunnable(_listView));
                    this.Dim(false);
                });
            this.Toolbar.SetOnMenuItemClickListener(this);
            this._clipboard = (ClipboardManager)GetSystemService(ClipboardService);
            // After recreation the fragment manager may already hold the fragment under this tag;
            // reusing it avoids adding a second one.
            this._selectFragment = (SelectFragmentCommon)this.SupportFragmentManager.FindFragmentByTag(this.SelectFragmentTag);
            if (_selectFragment == null)
            {
                this._selectFragment = this.CreateSelectFragment();
                // Added without a container, so the fragment has no view in the layout.
                this.SupportFragmentManager.BeginTransaction().Add(this._selectFragment, this.SelectFragmentTag).Commit();
            }
        }
        /// <summary>
        /// Sizes the counter to the measured pattern width plus 16 dp, then wires scrolling and
        /// search and replays a restored query.
        /// </summary>
        protected virtual void CreateOptionsMenu(IMenu menu)
        {
            var recMenu = menu.FindItem(Resource.Id.rec_menu);
            this._recPosition = (TextView)recMenu.ActionView;
            Rect bounds = new Rect();
            Paint textPaint = new Paint();
            textPaint.TextSize = this._recPosition.TextSize;
            var str = RecPositionPattern;
            textPaint.GetTextBounds(str, 0, str.Length, bounds);
            ViewGroup.LayoutParams layoutParams = new ViewGroup.LayoutParams(bounds.Width() + (int)Tools.DpToPx(16), ViewGroup.LayoutParams.WrapContent);
            this._recPosition.LayoutParameters = layoutParams;

            // The scroll listener is attached only here, after _recPosition exists, because
            // ShowRecordPosition writes to it without a null check.
            this._listView.SetOnScrollListener(new ListViewScrollListener(this));
            if (_currentDataList != null)
            {
                // Data may have arrived before the menu was built; this fills in the counter now.
                ShowRecordPosition(_firstVisibleItem, _currentDataList.Count);
            }

            var searchMenu = menu.FindItem(Resource.Id.menu_search);
            this._searchView = (SearchView)searchMenu.ActionView;
            this._searchView.QueryHint = "Поиск на странице";
            this._searchView.SetBackgroundResource(Resource.Drawable.bg_round_corner);
            this._searchView.QueryTextChange += OnQueryTextChange;
            this._firstSearch = true;
            // Replaying the query fires OnQueryTextChange; if data has not arrived yet the handler
            // returns early and MakeAfterReceived applies the query later.
            if (this._queryText != null && this._queryText != string.Empty)
            {
                searchMenu.ExpandActionView();
                this._searchView.SetQuery(this._queryText, true);
                this._searchView.ClearFocus();
            }
        }
        public override bool OnCreateOptionsMenu(IMenu? menu)
        {
            this.MenuInflater.Inflate(QualifierTitleMenuID, menu);
            this.CreateOptionsMenu(menu);
            return true;
        }

        /// <summary>
        /// Stores the id of the top visible record so a later OnReceived can scroll back to it;
        /// index 0, an out-of-range index or no data store 0, meaning no position to restore.
        /// </summary>
        protected override void OnStop()
        {
            if(_currentDataList != null && _firstVisibleItem > 0 && _firstVisibleItem < _currentDataList.Count)
            {
                this.LastQualifierID = this._currentDataList[_firstVisibleItem]._id;
            }
            else
            {
                this.LastQualifierID = 0;
            }
            base.OnStop();
        }

        public override bool OnPreparePanel(int featureId, View? view, IMenu? menu)
        {
            menu.SetShowIcon();
            return base.OnPreparePanel(featureId, view, menu);
        }
        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            _queryText = savedInstanceState.GetString(CommonConstants.QueryTextKey, string.Empty);
            _firstVisibleItem = savedInstanceState.GetInt(FirstItemKey, 0);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            if (_searchView != null)
            {
                outState.PutString(CommonConstants.QueryTextKey, _searchView.Query);
            }
            outState.PutInt(FirstItemKey, _firstVisibleItem);
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// A background tap only matters while action mode is active.
        /// </summary>
        public void OnClick(View? v)
        {
            if(v.Id == Resource.Id.listViewBG)
            {
                if (_currentActionMode != null)
                {
                    _currentActionMode.Finish();
                }
            }
        }
        /// <summary>
        /// While action mode is active a row tap just ends it; otherwise the record at that
        /// position in the shown list is opened.
        /// </summary>
        public void OnItemClick(AdapterView? parent, View? view, int position, long id)
        {
            if (_currentActionMode != null)
            {
                _currentActionMode.Finish();
            }
            else
            {
                if (position >= 0 && position < _currentDataList.Count())
                {
                    ViewRecord(_currentDataList[position]._id);
                }
            }
        }
        
        /// <summary>
        /// Uses single choice mode so only one row is checked and CheckedItemPosition names the row
        /// the context actions work on.
        /// </summary>
        protected virtual void PrepareActionMode(int position)
        {
            _currentActionMode.Title = _currentDataList[position]._Title;
            _listView.ChoiceMode = ChoiceMode.Single;
            _listView.SetItemChecked(position, true);
            _actionFirstPosition = _firstVisibleItem;
        }
        /// <summary>
        /// A long press during action mode ends it and is not consumed; otherwise it starts action
        /// mode on the pressed row with a 50 ms vibration, using VibrationEffect from API 26 on.
        /// </summary>
        public bool OnItemLongClick(AdapterView? parent, View? view, int position, long id)
        {
            if (_currentActionMode != null)
            {
                _currentActionMode.Finish();
                return false;
            }
            _currentActionMode = StartSupportActionMode(_contentSelectionActionModeCallback);
            PrepareActionMode(position);
            if ((int)Build.VERSION.SdkInt >= 26) { _vibe.Vibrate(VibrationEffect.CreateOneShot(50, VibrationEffect.DefaultAmplitude)); }
            else { _vibe.Vibrate(50); }
            return true;
        }

        #endregion
        /// <summary>
        /// Toolbar items are handled by the subclass; exceptions from it are rethrown unchanged and
        /// every click is reported as handled.
        /// </summary>
        public bool OnMenuItemClick(IMenuItem item)
        {
            try { 
                this.ToolbarMenuClicked(item.ItemId);
            } catch(Exception)
            {
                throw;
            }
            return true;
        }
        /// <summary>
        /// Callback from the select fragment telling the activity it can start loading.
        /// </summary>
        public void OnSelectReady()
        {
            _selectFragment.Select();
        }

        /// <summary>
        /// Linear search of the full list; returns -1 for ids of 0 or less or an id not present.
        /// </summary>
        private int PositionById(int id)
        {
            if(id > 0)
            {
                for (var s = 0; s < _qualifierDataList.Count(); s++)
                {
                    if(_qualifierDataList[s]._id == id)
                    {
                        return s;
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Each item is cast to CommonQualifierModel, so an item of another type throws. Example:
        /// with no intent id and LastQualifierID 57 at index 12, fv goes -1 then 12 and the list
        /// scrolls to row 12.
        /// </summary>
        public void OnReceived(List<BaseQualifierModel> dataList)
        {
            _qualifierDataList = dataList.ConvertAll(x => (CommonQualifierModel)x).ToList();
            this._currentDataList = this._qualifierDataList;
            var fv = PositionById(_selectedId);

            _listView.Adapter = ListViewAdapter(fv);
            _listView.OnItemClickListener = this;
            _listView.OnItemLongClickListener = this;
            if (fv < 0)
            {
                fv = PositionById(this.LastQualifierID);
            }
            // Index 0 is already the top, so only positive indices trigger SetSelection.
            if (fv > 0)
            {
                _listView.SetSelection(fv);
            }
            _progress.StopSpinning();
            _progress.Visibility = ViewStates.Gone;
            _listView.Visibility = ViewStates.Visible;

            MakeAfterReceived();
        }
        /// <summary>
        /// Example: 250 records give width 4, so first visible row 4 shows as "   5/ 250"; under
        /// 100 records the width is 3, from 1000 it is 5.
        /// </summary>
        protected virtual void MakeAfterReceived()
        {
            _recWidth = _qualifierDataList.Count < 100 ? 3 : (_qualifierDataList.Count < 1000 ? 4 : 5);
            if (this._recPosition != null)
            {
                ShowRecordPosition(_firstVisibleItem, _currentDataList.Count);
            }
            // Re-runs a search typed before data arrived by calling the handler directly; clearing
            // _firstSearch keeps a later empty query from being swallowed.
            if (_searchView != null && _searchView.Query != string.Empty)
            {
                _firstSearch = false;
                OnQueryTextChange(null, new AndroidX.AppCompat.Widget.SearchView.QueryTextChangeEventArgs(false, _searchView.Query));
            }
        }

        /// <summary>
        /// Matches on the lower-cased ToString of each record; the optional second value is an
        /// alternative text that also counts as a match.
        /// </summary>
        protected virtual List<CommonQualifierModel> QuickFind(string searchValue, string? searched)
        {
            if(searched != null && searched != string.Empty)
            {
                return _qualifierDataList.Where(dataModel => dataModel.ToString().ToLower().Contains(searchValue) || dataModel.ToString().ToLower().Contains(searched)).ToList();
            }
            else
            {
                return _qualifierDataList.Where(dataModel => dataModel.ToString().ToLower().Contains(searchValue)).ToList();
            }
        }
        /// <summary>
        /// Filters the full list on each change of search text; clearing the text restores the full
        /// list and keeps the record that was at the top of the filtered view in sight.
        /// </summary>
        private void OnQueryTextChange(object? sender, SearchView.QueryTextChangeEventArgs args)
        {
            if(_qualifierDataList == null)
            {
                return;
            }
            var searchValue = args.NewText.Trim().ToLower();
            string? srcText;
            if (string.IsNullOrEmpty(searchValue))
            {
                // The first empty change after the menu is built is dropped without touching the
                // list.
                if(_firstSearch)
                {
                    _firstSearch = false;
                    return;
                }
                int currPosition = 0;
                // Only when the shown list is filtered is its top record remembered, by id,
                // because its index differs in the full list.
                if (_currentDataList != null && _currentDataList.Count < _qualifierDataList.Count && _firstVisibleItem < _currentDataList.Count)
                {
                    currPosition = _currentDataList[_firstVisibleItem]._id;
                }
                _currentDataList = _qualifierDataList;
                _listView.Adapter = ListViewAdapter(false);
                if (currPosition > 0)
                {
                    var newSel = PositionById(currPosition);
                    if (newSel > 0)
                    {
                        _listView.SetSelection(newSel);
                    }
                }
            }
            else
            {
                // If CommonUtil.IsNumber accepts the text with spaces removed, the stripped form
                // is searched; when the typed text had spaces it is searched as well. Example: "01
                // 02" looks for "0102" or "01 02"; plain words are searched as typed.
                var exactlyFlag = false;
                if (CommonUtil.IsNumber(searchValue.Replace(" ", "")))
                {
                    exactlyFlag = searchValue.IndexOf(' ') >= 0;
                    srcText = searchValue.Replace(" ", "");
                }
                else
                {
                    srcText = searchValue;
                }

                _currentDataList = QuickFind(srcText, exactlyFlag ? searchValue : null);
                _listView.Adapter = ListViewSearchAdapter(_currentDataList, false, new Options.QualifierSearchContent(searchValue));
            }
        }
        /// <summary>
        /// On an OK result the returned record id is copied into this activity's intent, so
        /// OnCreate of the recreated activity reads it into _selectedId.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent? data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok)
            {
                if (data.Extras != null && data.Extras.ContainsKey(CommonConstants.SelectedIndexOption))
                {
                    this.Intent.PutExtra(CommonConstants.SelectedIndexOption, data.Extras.GetInt(CommonConstants.SelectedIndexOption));
                }
                this.RecreateThis();
            }
        }
        /// <summary>
        /// Acts on the checked row of the shown list; returning true ends action mode, while
        /// unknown items return false and leave it open. Null code or short name is copied as an
        /// empty string.
        /// </summary>
        protected virtual bool ContextMenuClickedDone(int menuItemID)
        {
            switch (menuItemID)
            {
                case Resource.Id.menu_code:
                    this._clipboard.PrimaryClip = ClipData.NewPlainText("Code", _currentDataList[_listView.CheckedItemPosition]._CodeView ?? string.Empty);
                    return true;
                case Resource.Id.menu_short_name:
                    this._clipboard.PrimaryClip = ClipData.NewPlainText("Name", _currentDataList[_listView.CheckedItemPosition].ShortName ?? string.Empty);
                    return true;
                case Resource.Id.menu_profile:
                    this.ViewRecord(_currentDataList[_listView.CheckedItemPosition]._id);
                    return true;
                default:
                    return false;
            }

        }

        /// <summary>
        /// Example: action mode started with row 10 at the top; scrolling to 11 keeps it, scrolling
        /// to 12 or 8 ends it.
        /// </summary>
        private void CheckActionMode(int firstVisibleItem)
        {
            if(_currentActionMode != null && Math.Abs(firstVisibleItem - _actionFirstPosition) > 1)
            {
                _currentActionMode.Finish();
            }
        }
        /// <summary>
        /// Nulling _searchView makes OnSaveInstanceState skip the query, so the recreated activity
        /// starts without a search; removing the fragment makes OnCreate add a fresh one.
        /// </summary>
        protected void RecreateThis()
        {
            _searchView = null;
            SupportFragmentManager.BeginTransaction().Remove(_selectFragment).Commit();
            if ((int)Build.VERSION.SdkInt >= 16)
            {
                this.RecreateActivity();
            }
            else
            {
                // Before API 16 the restart is posted to the main looper with a 100 ms delay
                // instead.
                new Handler(Looper.MainLooper).PostDelayed(new PostActivityRecreate(this), 100);
            }
        }

        /// <summary>
        /// Zero totals leave the counter text and _firstVisibleItem unchanged; the shown row number
        /// is one-based.
        /// </summary>
        private void ShowRecordPosition(int firstVisibleItem, int totalItemCount)
        {
            if (totalItemCount > 0)
            {
                this._firstVisibleItem = firstVisibleItem;
                this._recPosition.Text = (firstVisibleItem + 1).ToString().PadLeft(this._recWidth) + "/" + totalItemCount.ToString().PadLeft(this._recWidth);
            }
        }

        private void Dim(bool expand)
        {
            ViewUtils.Fade(expand, this._listViewBG, 300);
        }
    }

    /// <summary>
    /// Adds a calendar toolbar action that sets ViewDate, asking for confirmation when CheckNewDate
    /// returns a warning.
    /// </summary>
    public abstract class ActivityNsiDated : ActivityNsiCommon, DatePickerDialog.IOnDateSetListener
    {
        protected override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState); 
            // A date picker restored by the fragment manager under this tag gets this activity as
            // its listener again, so a date picked in it still reaches OnDateSet.
            var dp = SupportFragmentManager.FindFragmentByTag(CommonConstants.DatepickerDialogTag) as DatePickerDialog;
            dp?.SetOnDateSetListener(this);
        }

        /// <summary>
        /// Returns a warning for dates after today or before the supported start date, naming the
        /// activity by its label, and an empty string when the date is acceptable. The start check
        /// compares DtoS strings ordinally, so it follows date order only as far as those strings
        /// sort that way.
        /// </summary>
        protected virtual string CheckNewDate(DateTime date)
        {
            if (date > System.DateTime.Today)
            {
                ComponentName cn = new ComponentName(this, Java.Lang.Class.FromType(GetType()));
                // From API 33 the flags must be passed as ComponentInfoFlags; older versions take
                // a plain int.
                int appName = (int)Build.VERSION.SdkInt < 33 ? this.PackageManager.GetActivityInfo(cn, 0).LabelRes : this.PackageManager.GetActivityInfo(cn, PackageManager.ComponentInfoFlags.Of(0)).LabelRes;
                var actName = Android.App.Application.Context.Resources.GetString(appName);
                return "Введенная дата превышает дату, установленную в системе. Отображение классификатора \"" + actName + "\" может оказаться некорректным." +
                    " Вы настаиваете на установке даты " + date.ToString(CommonConstants.DateFormat) + "?";
            }
            else if (string.Compare(CommonUtil.DtoS(date), CommonConstants.CustomsSupportFromDtoS, StringComparison.Ordinal) < 0)
            {
                return "Программой осуществляется поддержка классификаторов НСИ начиная с "
                    + CommonUtil.StoD(CommonConstants.CustomsSupportFromDtoS).ToString(CommonConstants.DateFormat) +
                    ". Ввод более ранних дат может привести к некорректному отображению классификатора. Вы настаиваете на установке даты " + date.ToString(CommonConstants.DateFormat) + "?";
            }
            else return string.Empty;
        }

        protected abstract DateTime ViewDate { get; set; }

        protected override void ToolbarMenuClicked(int menuItemID)
        {
            switch (menuItemID)
            {
                case Resource.Id.menu_calendar:
                    // The picker counts months from zero, so the month is reduced here and
                    // OnDateSet adds one back.
                    DatePickerDialog dpd = DatePickerDialog.NewInstance(this, ViewDate.Year, ViewDate.Month - 1, ViewDate.Day);
                    dpd.SetThemeDark(false);
                    // The colour integer is turned into a "#"-prefixed hex string for the picker.
                    dpd.SetAccentColor("#" + Convert.ToString(Tools.DatePickerColor(this), 16));
                    dpd.Show(this.SupportFragmentManager, CommonConstants.DatepickerDialogTag);
                    break;
            };
        }
        /// <summary>
        /// A warning opens a dialog where OK applies the date and Cancel drops it; with no warning
        /// the date is applied at once.
        /// </summary>
        public void OnDateSet(DatePickerDialog view, int year, int monthOfYear, int dayOfMonth)
        {
            var date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            string error = CheckNewDate(date);
            if (!string.IsNullOrEmpty(error))
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this, Tools.AlertDialogColorTheme());
                builder.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon);
                builder.SetTitle(Resource.String.attention);
                builder.SetMessage(error);
                builder.SetPositiveButton(Resource.String.OK, (delegate (object a, DialogClickEventArgs b) { ViewDate = date; }));
                builder.SetNegativeButton(Resource.String.Cancel, (delegate (object a, DialogClickEventArgs b) { }));

                AlertDialog alert11 = builder.Create();
                alert11.Show();
            }
            else ViewDate = date;
        }
    }
    #pragma warning restore CS8618
}
