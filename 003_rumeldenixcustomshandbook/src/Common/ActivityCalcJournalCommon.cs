/*
 * Shows a journal of saved calculations as a list that can be searched, reordered by drag and
 * drop, bulk-deleted, cloned and opened. Subclasses supply the loading fragment, adapters, menus
 * and calculation screen. A select fragment loads the records and hands them to OnReceived, which
 * builds the adapter. Text search swaps in a filtered copy of the full list. A long press enters
 * an action mode for multi-selection. Reorders and deletions are first kept in memory and written
 * to the ContractHead table in OnPause. The scroll position and selected record pass through
 * JournalIntent and LastQualifierID so the list reopens where it was left.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using AndroidX.AppCompat.View;
using AndroidX.AppCompat.Widget;

using Com.Nhaarman.Listviewanimations.Itemmanipulation;

using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.Views;
using Android.Util;
using AndroidX.Fragment.App;
using SearchView = AndroidX.AppCompat.Widget.SearchView;
using ActionMode = AndroidX.AppCompat.View.ActionMode;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// Base activity for a journal screen; it listens to the select fragment, list clicks, drag
    /// swaps and toolbar menu clicks.
    /// </summary>
    public abstract class ActivityCalcJournalCommon : 
        TitledHomeRecreatingActivity, SelectFragmentCommon.IOnSelectCallBack, AdapterView.IOnItemClickListener,
        AdapterView.IOnItemLongClickListener, IOnSwapCallBack, AndroidX.AppCompat.Widget.Toolbar.IOnMenuItemClickListener
    {
        /// <summary>
        /// Markers stored as values in _dbChanges to tell OnPause whether to update or delete a
        /// row.
        /// </summary>
        private const int IsModified = 1;
        private const int IsDeleted = 2;
        
        /// <summary>
        /// Action mode title formats, picked by casting _screenSize to int, so narrower screens get
        /// shorter labels.
        /// </summary>
        private readonly string[] SelectedItemFmt = { "{0}", "Выбр {0}", "Выбрано: {0}"};
        /// <summary>
        /// Pending database edits keyed by record _id; each key keeps only its last marker, so a
        /// record swapped and then deleted ends up deleted.
        /// </summary>
        private readonly Dictionary<int, int> _dbChanges = new Dictionary<int, int>();

        private int _lastId;
        private int _selectedId;
        private DynamicListView _listView;
        protected SelectFragmentCommon _selectFragment;
        /// <summary>
        /// Full record list from the select fragment; _currentDataList is either this same object
        /// or a filtered copy, and ReferenceEquals between them tells the two states apart.
        /// </summary>
        protected List<BaseCalcJournalModel> _qualifierDataList;
        protected List<BaseCalcJournalModel> _currentDataList;
        private ProgressWheel _progress;
        private Vibrator _vibe;
        private SearchView _searchView;
        private ActionMode _currentActionMode;
        private ActionMode.ICallback _contentSelectionActionModeCallback;

        private IMenuItem _deleteMenuItem;
        private IMenuItem _selectMenuItem;
        private IMenuItem _cloneMenuItem;
        private const string RecCountFmt = "Всего:";
        /// <summary>
        /// Index of the first visible row in _currentDataList, updated by ListViewScrollListener
        /// and used to restore the position.
        /// </summary>
        private int _firstVisibleItem;
        private string _queryText;
        private TextView _recCount;
        private Toast _replaceToast;
        /// <summary>
        /// Set in OnCreateOptionsMenu so that the first empty query event after the search view is
        /// set up is ignored once.
        /// </summary>
        private bool _firstSearch;
        private ScreenSize _screenSize;


        protected abstract string SelectFragmentTag{get;}
        protected abstract SelectFragmentCommon CreateSelectFragment();
        protected abstract AdapterCalcJournalCommon ListViewAdapter(int listPosition);
        protected abstract AdapterCalcJournalCommon ListViewAdapter(bool nextAll);
        protected abstract AdapterCalcJournalCommon ListViewSearchAdapter(Options.QualifierSearchContent searchContent);
        protected abstract int QualifierContextMenuID{get;}
        protected abstract int QualifierTitleMenuID{get;}
        protected abstract Intent CreateCalculationIntent();
        protected abstract int LastQualifierID { get; set; }
        protected abstract void FindContracts();
        
    
        protected override ThemeOptionFlags ThemeOption => ThemeOptionFlags.toActionMode;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // A non-empty JournalIntent gives the record to highlight and the record to scroll to.
            if (!JournalIntent.Empty)
            {
                _selectedId = JournalIntent.SelectedIndexOption;
                _lastId = JournalIntent.ContractIdOption;
            }

          
            // On a fresh start with no scroll target, fall back to the record stored when the
            // activity last finished.
            if (savedInstanceState == null && _lastId == 0)
            {
                _lastId = LastQualifierID;
            }
            
            
            _progress = FindViewById<ProgressWheel>(Resource.Id.spinner);
            _progress.SpinSpeed = 5;
            _progress.Spin();
            _listView = FindViewById<DynamicListView>(Resource.Id.dynamic_list_view);
            _listView.SetOnScrollListener(new ListViewScrollListener(this));
            // Before API 31 the vibrator comes straight from VibratorService; later versions take
            // the default vibrator of VibratorManager.
            if ((int)(Build.VERSION.SdkInt) < 31)
            {
                _vibe = GetSystemService(VibratorService) as Vibrator;
            }
            else
            {
                _vibe = GetSystemService(VibratorManagerService) is VibratorManager vibratorManager ? vibratorManager.DefaultVibrator : null;
            }
            
            // The prepare step returns false, which tells the action mode that the menu was not
            // changed.
            _contentSelectionActionModeCallback = new CreateSupportActionModeImpl(CreateActionMode, (mode, menu) => false, ActionItemClicked, EndActionMode);
            Toolbar.SetOnMenuItemClickListener(this);
            DisplayMetrics displayMetrics = Application.Context.Resources.DisplayMetrics;
            // Width in dp, for example 1080 px at density 2.75 gives about 392.7 dp, which falls
            // into ssMiddle.
            float dpWidth = displayMetrics.WidthPixels / displayMetrics.Density;
            if (dpWidth < 380)
                _screenSize = ScreenSize.ssSmall;
            else if (dpWidth < 520)
                _screenSize = ScreenSize.ssMiddle;
            else
                _screenSize = ScreenSize.ssLarge;

            // After a configuration change the fragment manager may still hold the select
            // fragment, so a new one is added only when none is found by tag.
            _selectFragment = (SelectFragmentCommon)SupportFragmentManager.FindFragmentByTag(SelectFragmentTag);
            if(_selectFragment == null)
            {
                _selectFragment = CreateSelectFragment();
                SupportFragmentManager.BeginTransaction().Add(_selectFragment, SelectFragmentTag).Commit();
            }

        }

        /// <summary>
        /// Inflates the context menu and keeps the delete, select-toggle and clone items so
        /// SelectionChanged can enable and relabel them.
        /// </summary>
        private bool CreateActionMode(ActionMode mode, IMenu menu)
        {
            menu.SetShowIcon();
            MenuInflater.Inflate(QualifierContextMenuID, menu);
            _deleteMenuItem = menu.FindItem(Resource.Id.action_delete);
            _selectMenuItem = menu.FindItem(Resource.Id.action_select_toggle);
            _cloneMenuItem = menu.FindItem(Resource.Id.action_clone);
            return true;
        }

        /// <summary>
        /// Finishes the action mode only when ContextMenuClickedDone reports the command complete,
        /// which happens only for clone.
        /// </summary>
        private bool ActionItemClicked(ActionMode mode, IMenuItem menuItem)
        {
            if (ContextMenuClickedDone(menuItem.ItemId))
            {
                mode.Finish();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Leaving action mode unchecks every row and unlinks the list from the adapter; resetting
        /// the choice mode is posted to run after the current message.
        /// </summary>
        private void EndActionMode(ActionMode mode)
        {
            _listView.ClearChoices();
            for (int i = 0; i < _listView.Count; i++)
                _listView.SetItemChecked(i, false);
            ((AdapterCalcJournalCommon)_listView.Adapter).ListView = null;
            _currentActionMode = null;
            _listView.Post(new ClearChoiceModeRunnable(_listView));
            _replaceToast = null;
        }

        protected override void OnPause()
        {
            // Pending edits are flushed inside a new transaction, or inside a savepoint when a
            // transaction is already open.
            if (_dbChanges.Count > 0)
            {
                string savePoint = null;
                try
                {
                    if (!Globals.UserData.IsInTransaction)
                        Globals.UserData.BeginTransaction();
                    else
                        savePoint = Globals.UserData.SaveTransactionPoint();
                    // Each pending change is replayed. Modified rows take their current
                    // OrderNumber from _qualifierDataList, and First() throws if that record is no
                    // longer in the list.
                    foreach (KeyValuePair<int, int> change in _dbChanges)
                    {
                        if (change.Value == IsModified)
                            Globals.UserData.Execute("update ContractHead set ordernumber=? where _id=?", _qualifierDataList.Where(x => x._id == change.Key).Select(x => x.OrderNumber).First(), change.Key);
                        else
                            Globals.UserData.Execute("delete from ContractHead where _id=?", change.Key);
                    }
                    _dbChanges.Clear();
                }
                catch (Exception e)
                {
                    Tools.ShowToast(this,"Ошибка при сохранении изменений " + e.Message, 3);
                    if (String.IsNullOrEmpty(savePoint))
                        Globals.UserData.Rollback();
                    else
                        Globals.UserData.RollbackTo(savePoint);
                }
                finally
                {
                    if (String.IsNullOrEmpty(savePoint))
                        Globals.UserData.Commit();
                    else
                        Globals.UserDataReleaseSavePoint(savePoint);
                }
            }

            // With an action mode still open, the checks are cleared so no rows are shown checked
            // when the activity resumes.
            if (_currentActionMode != null)
            {
                _listView.ClearChoices();
                for (int i = 0; i < _listView.Count; i++)
                    _listView.SetItemChecked(i, false);
            }
            base.OnPause();
        }

        
        /// <summary>
        /// Sets up the record counter and the search view in the toolbar menu.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(QualifierTitleMenuID, menu);
            var item = menu.FindItem(Resource.Id.action_record_count);
            _recCount = (TextView)item.ActionView;
            Rect bounds = new Rect();
            Paint textPaint = new Paint();
            textPaint.TextSize = _recCount.TextSize;
            // Measures "Всего:999" at the counter's text size so the counter has a fixed width for
            // up to three digits, plus 16 dp of padding.
            string sampleString = RecCountFmt + "999";
            textPaint.GetTextBounds(sampleString, 0, sampleString.Length, bounds);
            Android.Views.ViewGroup.LayoutParams layoutParams =
                new Android.Views.ViewGroup.LayoutParams(bounds.Width() + (int)Tools.DpToPx(16),
                    Android.Views.ViewGroup.LayoutParams.WrapContent);
            _recCount.LayoutParameters = layoutParams;
            if (_qualifierDataList != null)
                _recCount.Text = RecCountFmt + _qualifierDataList.Count.ToString().PadLeft(3);
            item = menu.FindItem(Resource.Id.action_search);
            _searchView = (SearchView)item.ActionView;
            _searchView.QueryHint = "Поиск на странице";
            _searchView.SetBackgroundResource(Resource.Drawable.searchview_background);
            _searchView.QueryTextChange += OnQueryTextChange;
            _firstSearch = true;
            // A query restored from saved state reopens the search view and applies the query
            // again.
            if (!string.IsNullOrEmpty(_queryText))
            {
                item.ExpandActionView();
                _searchView.SetQuery(_queryText, true);
                _searchView.ClearFocus();
            }
            return true;
        }

        protected override void OnStop()
        {
            // Stores the _id of the first visible record, or 0 when the list is at the top, empty
            // or the index is out of range.
            if(_currentDataList != null && _firstVisibleItem > 0 && _firstVisibleItem < _currentDataList.Count())
                JournalIntent.ContractIdOption = _currentDataList[_firstVisibleItem]._id;
            else
                JournalIntent.ContractIdOption = 0;
           
            // Only a finishing activity saves the position to LastQualifierID, which OnCreate
            // reads on the next fresh start.
            if (IsFinishing)
                LastQualifierID = JournalIntent.ContractIdOption;
            base.OnStop();
        }
        
        /// <summary>
        /// Called by the select fragment when it is ready; Select starts loading, and the data
        /// comes back through OnReceived.
        /// </summary>
        public void OnSelectReady()
        {
            _selectFragment.Select();
        }

        /// <summary>
        /// Returns the index of the record with this _id in the full list, or -1 when the id is 0
        /// or below, or not found.
        /// </summary>
        private int PositionById(int id)
        {
            if (id > 0)
                for (int i = 0; i < _qualifierDataList.Count(); i++)
                    if (_qualifierDataList[i]._id == id)
                        return i;
            return -1;
        }

        /// <summary>
        /// Takes the loaded records, builds the adapter around the highlighted record and scrolls
        /// to it, or else to the last remembered record.
        /// </summary>
        public void OnReceived(List<BaseQualifierModel> dataList)
        {
            _qualifierDataList = 
                dataList.ConvertAll(x => (BaseCalcJournalModel)x).ToList();
            _currentDataList = _qualifierDataList;
            int position = PositionById(_selectedId);
            _listView.Adapter = ListViewAdapter(position);
            _listView.OnItemClickListener = this;
            _listView.OnItemLongClickListener = this;
            if(position < 0)
                position = PositionById(_lastId);
            // Position 0 is the top already, so only later positions are scrolled to.
            if(position > 0)
                _listView.SetSelection(position);
            _progress.StopSpinning();
            _progress.Visibility = ViewStates.Gone;
            _listView.Visibility = ViewStates.Visible;
            // Drag and drop is only turned on when there is more than one record to swap.
            if(_qualifierDataList.Count > 1)
                _listView.EnableDragAndDrop();
            if (_recCount != null)
                _recCount.Text = RecCountFmt + _qualifierDataList.Count.ToString().PadLeft(3);
            // A query present before the data arrived is applied now; clearing _firstSearch stops
            // the empty-text skip from swallowing a later real clear.
            if (_searchView != null && _searchView.Query != string.Empty)
            {
                _firstSearch = false;
                OnQueryTextChange(null,new SearchView.QueryTextChangeEventArgs(false,_searchView.Query));
            }
        }

        /// <summary>
        /// Filters the full list by a case-insensitive substring match on each record's ToString(),
        /// or restores the full list when the text is empty.
        /// </summary>
        private void OnQueryTextChange(object sender, SearchView.QueryTextChangeEventArgs args)
        {
            if (_qualifierDataList == null)
                return;
            string searched = args.NewText.Trim().ToLower();
            if (string.IsNullOrEmpty(searched))
            {
                if (_firstSearch)
                {
                    _firstSearch = false;
                    return;
                }
                int storedContractId = 0;
                // When leaving a filtered view, keep the record at the top of the filtered list so
                // the full list can scroll to it.
                if (_currentDataList != null && _currentDataList.Count < _qualifierDataList.Count && _firstVisibleItem < _currentDataList.Count )
                    storedContractId =  _currentDataList[_firstVisibleItem]._id;
                _currentDataList = _qualifierDataList;
                _listView.Adapter = ListViewAdapter(false);
                if (storedContractId > 0)
                {
                    int listPosition = PositionById(storedContractId);
                    if (listPosition > 0) 
                        _listView.SetSelection(listPosition);
                }
                if (_recCount != null)
                    _recCount.Text = RecCountFmt + _qualifierDataList.Count.ToString().PadLeft(3);
                return;
            }
            // поиск определенных наименований по подстроке
            _currentDataList = _qualifierDataList.Where(dataModel => dataModel.ToString().ToLower().Contains(searched)).ToList();
            _listView.Adapter = ListViewSearchAdapter(
                new Options.QualifierSearchContent(searched, 0, false));
            if (_recCount != null)
                _recCount.Text = RecCountFmt + _currentDataList.Count.ToString().PadLeft(3);
        }

        /// <summary>
        /// In action mode the list itself toggles the checked state, so only the adapter and the
        /// title are refreshed; otherwise the tapped record is opened.
        /// </summary>
        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            if (_currentActionMode != null)
            {
                if (position >= 0 && position < _currentDataList.Count)
                {
                    ((BaseAdapter)_listView.Adapter).NotifyDataSetChanged();
                    SelectionChanged();
                }
            }
            else
            {
                if (position >= 0 && position < _currentDataList.Count) 
                    OpenContract(_currentDataList[position]._id);            
            }
        }

        /// <summary>
        /// In action mode a long press starts dragging, but only on the unfiltered list, since
        /// swaps change the order numbers of the full list.
        /// </summary>
        public bool OnItemLongClick(AdapterView parent, View view, int position, long id)
        {
            if (_currentActionMode != null)
            {
                if (ReferenceEquals(_currentDataList, _qualifierDataList) && _currentDataList.Count > 1)
                    _listView.StartDragging(position);
                return true;
            }
            else
            {
                if (position >= 0 && position < _currentDataList.Count)
                {
                    // запустить режим редтирования списка
                    ClearSelection();
                    // Starting action mode switches the list to multiple choice and checks the
                    // pressed row; the adapter gets the list so it can read checked states.
                    _currentActionMode = StartSupportActionMode(_contentSelectionActionModeCallback);
                    _listView.ChoiceMode = ChoiceMode.Multiple;
                    _listView.SetItemChecked(position,true);
                    ((AdapterCalcJournalCommon)(_listView.Adapter)).ListView = _listView;
                    if (_currentDataList.Count  > 1)
                    {
                        _replaceToast = Toast.MakeText(this, "отпустите а потом удерживайте чтобы перетащить расчет",
                            ToastLength.Long);
                        _replaceToast.Show();
                    }
                    SelectionChanged();

                    // API 26 and later take a VibrationEffect; older versions use the plain
                    // duration overload, both 50 ms.
                    if ((int)(Build.VERSION.SdkInt) >= 26)
                    {
                        _vibe.Vibrate(VibrationEffect.CreateOneShot(50, VibrationEffect.DefaultAmplitude));
                    }
                    else
                    {
                        _vibe.Vibrate(50);
                    }
                    return true;
                }
            }
            return false;
        }
        
        public override bool OnPreparePanel(int featureId, View view, IMenu menu)
        {
            menu.SetShowIcon();
            return base.OnPreparePanel(featureId, view, menu);
        }
        
        /// <summary>
        /// Restores the search text, which OnCreateOptionsMenu reads back.
        /// </summary>
        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            _queryText = savedInstanceState.GetString(CommonConstants.QueryTextKey, string.Empty);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            if (_searchView != null)
                outState.PutString(CommonConstants.QueryTextKey, _searchView.Query);
            base.OnSaveInstanceState(outState);
        }
        
        /// <summary>
        /// Toolbar clicks start a new calculation or run the subclass search; every click is
        /// reported as handled.
        /// </summary>
        public bool OnMenuItemClick(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_add_doc:
                    CreateContract(0);
                    break;
                case Resource.Id.action_find:
                    FindContracts();
                    break;
            }
            return true;
        }

        /// <summary>
        /// Starts the calculation screen, for a new record when cloneId is 0, or as a copy of
        /// cloneId; when CheckActualRate fails, the user first confirms in a warning dialog.
        /// </summary>
        private void CreateContract(int cloneId)
        {
            String message;
            if (!Tools.CheckActualRate(true,out message))
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this,Tools.AlertDialogColorTheme());
                builder.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon)
                    .SetTitle(Resource.String.calculation_without_rates_title)
                    .SetMessage(message)
                    .SetPositiveButton(Resource.String.button_ok,(s, e) =>
                    {
                        Intent intent = CreateCalculationIntent();
                        if (cloneId > 0)
                        {
                            intent.PutExtra(CommonConstants.CalculateRecordID, cloneId);
                            intent.PutExtra(CommonConstants.CalculateClone, true);
                        }
                        StartActivityForResult(intent, 0);
                    })
                    .SetNegativeButton(Resource.String.button_cancel,(s, e) => { })
                    .Create()
                    .Show();
            }
            else
            {
                Intent intent = CreateCalculationIntent();
                if (cloneId > 0)
                {
                    intent.PutExtra(CommonConstants.CalculateRecordID, cloneId);
                    intent.PutExtra(CommonConstants.CalculateClone, true);
                }
                StartActivityForResult(intent, 0);
            }
        }
        /// <summary>
        /// Opens an existing record; any result comes back to OnActivityResult.
        /// </summary>
        private void OpenContract(int contractId)
        {
            Intent intent = CreateCalculationIntent();
            intent.PutExtra(CommonConstants.CalculateRecordID, contractId);
            StartActivityForResult(intent, 0);
        }
 
        /// <summary>
        /// An Ok result means data may have changed, so the activity is rebuilt to reload;
        /// otherwise the highlight is cleared on the next message.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok)
            {
                RecreateThis();
            }
            else
            {
                new Handler(Looper.MainLooper).Post(() =>
                {
                    if (_listView.Adapter != null)
                        ClearSelection();
                    else
                    {
                        // With no adapter yet, the highlight id is cleared so OnReceived will not
                        // highlight that record.
                        _selectedId = 0;
                        JournalIntent.SelectedIndexOption = 0;
                    }
                });
            }
        }

        /// <summary>
        /// Runs a context menu command and returns true only when the action mode should be
        /// finished at once.
        /// </summary>
        private bool ContextMenuClickedDone(int menuItemID)
        {
            try
            {
                // Hides the drag hint toast; on API 29 and below it is cancelled only while its
                // view is shown, and any exception is ignored.
                if (_replaceToast != null)
                {
                    // обход бага в исполнениии команды Cancel
                    if ((int) Build.VERSION.SdkInt <= 29)
                    {
                        if (_replaceToast.View.IsShown)
                        {
                            _replaceToast.Cancel();
                        }
                    }
                    else
                    {
                        _replaceToast.Cancel();
                    }

                }
            }
            catch
            {
            }
           
            _replaceToast = null;
            switch (menuItemID)
            {
                case Resource.Id.action_delete:
                    AlertDialog.Builder builder = new AlertDialog.Builder(this,Tools.AlertDialogColorTheme());
                    builder.SetIcon(Resource.Drawable.Delete)
                        .SetTitle(_listView.CheckedItemCount == 1
                            ? Resource.String.decision_delete_selection
                            : Resource.String.decision_delete_selections)
                        .SetPositiveButton(Resource.String.button_delete, (s, e) =>
                        {
                            // Walks backwards through the checked rows so that RemoveAt does not
                            // shift the indices still to be visited.
                            for (int i = _listView.Count - 1; i >= 0; i--)
                            {
                                if (!_listView.IsItemChecked(i))
                                    continue;
                                // удалить выделенное
                                _dbChanges[_currentDataList[i]._id] = IsDeleted;
                                // A filtered list is a separate copy, so the record is also
                                // removed from the full list by _id.
                                if (!ReferenceEquals(_currentDataList, _qualifierDataList))
                                {
                                    // в реплицированном списке нет возможности удаления
                                    // нужно найти и удалить то же из полного списка
                                    int indexInQL 
                                        = _qualifierDataList.Select((x, index) => new {x._id, index})
                                            .Where(x => x._id == _currentDataList[i]._id).Select(x => x.index).First();
                                    _qualifierDataList.RemoveAt(indexInQL);
                                }
                                _currentDataList.RemoveAt(i);
                            } 
                            // обновить список
                            if (_qualifierDataList.Count == 0)
                            {
                                _currentDataList = _qualifierDataList;
                                _listView.Adapter = ListViewAdapter(false);
                            }
                            else
                                ((BaseAdapter) _listView.Adapter).NotifyDataSetChanged();
                            _recCount.Text = RecCountFmt + _currentDataList.Count.ToString().PadLeft(3);
                            // выйти из режима редактирования списка
                            _currentActionMode.Finish();
                        })
                        .SetNegativeButton(Resource.String.button_cancel, (s, e) => { })
                        .Create()
                        .Show();
                    // Delete returns false because the mode is finished by the dialog's confirm
                    // handler, and cancelling leaves the selection in place.
                    return false;
                case Resource.Id.action_select_toggle:
                    // Checks all rows unless all are already checked; for example, 3 of 5 checked
                    // gives 5 checked, and 5 of 5 gives none.
                    bool itemsIsChecked = _listView.CheckedItemCount < _currentDataList.Count;
                    for (int i = 0; i < _listView.Count; i++)
                        _listView.SetItemChecked(i,itemsIsChecked);
                    ((BaseAdapter) _listView.Adapter).NotifyDataSetChanged();
                    SelectionChanged();
                    return false;
                case Resource.Id.action_clone:
                    // Clone uses the first checked row; SelectionChanged enables it only when
                    // exactly one row is checked.
                    for (int i = 0; i < _listView.Count; i++)
                    {
                        if (_listView.IsItemChecked(i))
                        {
                            CreateContract(_currentDataList[i]._id);
                            return true;
                        }
                    }
                    return false;
            }
            return false;
        }
        
        /// <summary>
        /// Swaps the OrderNumber values of the two dragged records and marks both as modified, to
        /// be written in OnPause.
        /// </summary>
        public void OnSwap(int firstPosition, int secondPosition)
        {
            if(_currentActionMode != null)
                _currentActionMode.Finish();
            int orderNumber = _currentDataList[firstPosition].OrderNumber;
            _currentDataList[firstPosition].OrderNumber = _currentDataList[secondPosition].OrderNumber;
            _currentDataList[secondPosition].OrderNumber = orderNumber;
            _dbChanges[_currentDataList[firstPosition]._id] = IsModified;
            _dbChanges[_currentDataList[secondPosition]._id] = IsModified;
        }
        
        /// <summary>
        /// Refreshes the action mode title and menu items from the checked count; it needs an
        /// active action mode and the items from CreateActionMode.
        /// </summary>
        private void SelectionChanged()
        {
            _currentActionMode.Title = string.Format(SelectedItemFmt[(int)_screenSize],_listView.CheckedItemCount);
            _deleteMenuItem.SetEnabled(_listView.CheckedItemCount > 0);
            // Alpha 130 of 255 dims the icon of a disabled item.
            _deleteMenuItem.Icon.SetAlpha(_deleteMenuItem.IsEnabled ? 255 : 130);
            _selectMenuItem.SetTitle(new SpannableString( _currentDataList.Count == _listView.CheckedItemCount ? "Снять выбор" : "Выбрать все" ));
            _cloneMenuItem.SetEnabled(_listView.CheckedItemCount == 1);
            _cloneMenuItem.Icon.SetAlpha(_cloneMenuItem.IsEnabled ? 255 : 130);
        }
        
        /// <summary>
        /// A SelectedPosition of 0 or more means a highlighted record; clearing it also resets the
        /// highlight id kept in JournalIntent.
        /// </summary>
        private void ClearSelection()
        {
            if (((AdapterCalcJournalCommon) _listView.Adapter).SelectedPosition >= 0)
            {
                _selectedId = 0;
                JournalIntent.SelectedIndexOption = 0;
                ((AdapterCalcJournalCommon) _listView.Adapter).SelectedPosition = -1;
                ((BaseAdapter) _listView.Adapter).NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Removes the select fragment so that the rebuilt activity creates a new one and reloads
        /// the data.
        /// </summary>
        protected void RecreateThis()
        {
            _searchView = null;
            SupportFragmentManager.BeginTransaction().Remove(_selectFragment).Commit();
            // API 16 and later recreate at once; older versions post the recreation with a 100 ms
            // delay.
            if ((int)(Build.VERSION.SdkInt) >= 16)
                RecreateActivity();
            else
                new Handler(Looper.MainLooper).PostDelayed(new PostActivityRecreate(this), 100);
        }


        /// <summary>
        /// Keeps the owner's _firstVisibleItem up to date while the list scrolls.
        /// </summary>
        private class ListViewScrollListener : Java.Lang.Object, AbsListView.IOnScrollListener
        {
            private readonly ActivityCalcJournalCommon _owner;

            public ListViewScrollListener(ActivityCalcJournalCommon owner)
            {
                _owner = owner;
            }
            public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
            {
                // Empty lists are ignored so the last known position is not overwritten.
                if (totalItemCount > 0)
                    _owner._firstVisibleItem = firstVisibleItem;
            }

            public void OnScrollStateChanged(AbsListView view, ScrollState scrollState)
            {
            }
        }

    }
}
