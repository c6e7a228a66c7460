/*
 * Shows the user's own list of currencies with their rates for a chosen view date. From it the
 * user can add a currency, correct a rate, open a rate diagram, reorder entries by dragging and
 * delete entries. Reorders and deletions are not written at once: OnSwap and the delete dialog
 * record them in _dbChanges, and MakeChangeHard writes them to the user database in one
 * transaction, on OnPause or before a new currency is added. Additions and rate corrections come
 * back from the dialogs through OnNsiSelected and go to the database right away. Entries are
 * matched between the shown list and the full _qualifierDataList by _id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.Views;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/UserCurrencyActivityName", 
        Theme = "@style/AppTheme.ActionMode", 
        WindowSoftInputMode = SoftInput.StateAlwaysHidden)]
    public class UserCurrenciesActivity : ActivityNsiDated, IOnSwapCallBack, IOnSelectedNsiCallBack
    {
        /// <summary>
        /// Fragment tags under which the rate dialog and the diagram dialog are shown; OnCreate
        /// looks the rate dialog up by its tag after the activity is recreated.
        /// </summary>
        private const string CurrencyRateDialogTag = "CurrencyRateDialog";
        private const string RateDiagramDialogTag = "RateDiagramDialog";
        /// <summary>
        /// Markers stored in _dbChanges for each record: 1 means write the new order number, 2
        /// means delete the row. MakeChangeHard treats any value other than 1 as a delete.
        /// </summary>
        private const int IsModified = 1;
        private const int IsDeleted = 2;

        /// <summary>
        /// Pending database changes keyed by record _id, each holding one of the two markers above.
        /// A later change overwrites an earlier one for the same id: a record that is swapped (1)
        /// and then deleted ends at 2, so only the delete is executed. MakeChangeHard empties it
        /// after each write.
        /// </summary>
        private readonly Dictionary<int, int> _dbChanges = new Dictionary<int, int>();
        /// <summary>
        /// Set after any change to the list contents or order; when it is set, OnPause removes the
        /// select fragment from the fragment manager.
        /// </summary>
        private bool _needRecreate;

        protected override int ContentId => Resource.Layout.SimpleListWithActionBarActivity;

        protected override string SelectFragmentTag => "UserCurrenciesSelect";
        
        
        protected override int QualifierContextMenuID => Resource.Menu.usercur_listelement_contextmenu;
        protected override int QualifierTitleMenuID => Resource.Menu.usercur_listelement_titlemenu;

        protected override SelectFragmentCommon CreateSelectFragment()
        {
            return new UserCurrenciesSelectFragment();
        }

        protected override int LastQualifierID
        {
            get { return Options.UserCurrenciesLastId; }
            set { Options.UserCurrenciesLastId = value; }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // повторное создание диалога выбора валюты
            var selectDialog = (CurrencySelectDialogFragment) SupportFragmentManager.FindFragmentByTag(CommonConstants.CurrencyDialogTag);
            // The callback is a plain property, so a dialog that the fragment manager restores
            // after recreation is attached to this new activity instance again. If no such dialog
            // is open, the lookup returns null and nothing is done.
            if (selectDialog != null)
                selectDialog.SelectedNsiCallBack = this;
            // повторное создание диалога корректировки курса
            var rateDialog = (CurrencyRateDialogFragment) SupportFragmentManager.FindFragmentByTag(CurrencyRateDialogTag);
            if (rateDialog != null)
                rateDialog.SelectedNsiCallBack = this;
        }

        protected override void OnPause()
        {
            // Pending reorders and deletions are written first, so they reach the database before
            // the activity leaves the foreground.
            MakeChangeHard();
            if (_needRecreate)
            {
                Fragment frg = SupportFragmentManager.FindFragmentByTag(SelectFragmentTag);
                if (frg != null)
                {
                    SupportFragmentManager.BeginTransaction().Remove(frg).Commit();
                }
            }
             base.OnPause();
        }

        protected override bool ContextMenuClickedDone(int menuItemID)
        {
            switch (menuItemID)
            {
                case Resource.Id.DeleteMenuItem:
                    AlertDialog.Builder dlgDelete = new AlertDialog.Builder(this, Tools.AlertDialogColorTheme());
                    dlgDelete.SetIcon(Resource.Drawable.ic_dialog_alert);
                    dlgDelete.SetTitle(Resource.String.TitleDelete);
                    dlgDelete.SetPositiveButton(Resource.String.UpperYes, (a, b) => 
                    {
                        // Yes records the delete in _dbChanges rather than deleting the row now;
                        // the row is removed later in MakeChangeHard. When the shown list is a
                        // separate one, the record is first removed from the full list, found
                        // there by _id. It is then removed from the shown list at the checked
                        // position.
                        _dbChanges[_currentDataList[_listView.CheckedItemPosition]._id] = IsDeleted;
                        if (_currentDataList != _qualifierDataList) 
                        {
                            var index = _qualifierDataList
                                .Select((x, index) => new {_id = x._id, index})
                                .First(x => x._id == _currentDataList[_listView.CheckedItemPosition]._id).index;
                            _qualifierDataList.RemoveAt(index);
                        }
                        _currentDataList.RemoveAt(_listView.CheckedItemPosition);
                        // Once the full list is empty, the shown list is pointed back to it, so
                        // both references share the same empty list.
                        if (_qualifierDataList.Count == 0) 
                        {
                            _currentDataList = _qualifierDataList;
                        }
                        ((BaseAdapter)_listView.Adapter).NotifyDataSetChanged();
                        // The checked item no longer exists, so the action mode is closed.
                        _currentActionMode.Finish();
                        _needRecreate = true;
                    });
                    dlgDelete.SetNegativeButton(Resource.String.UpperNo, (a, b) => { });
                    dlgDelete.Create().Show();
                    return false;
                // Both this case and the diagram case show a toast instead of acting when
                // RusCurrency matches the checked entry's Code.
                case Resource.Id.UserCurrencyCorrectMenuItem:
                    // не выполняем для российского рубля
                    if (!CustomsRuleLibrary.RusCurrency(_currentDataList[_listView.CheckedItemPosition].Code))
                        ViewRecord(_currentDataList[_listView.CheckedItemPosition]._id);
                    else
                        Tools.ShowToast(this, "Корректировка курса российского рубля не допускается!", 2);
                    return true;
                case Resource.Id.UserCurrencyDiagramMenuItem:
                    // не выполняем для российского рубля
                    if (!CustomsRuleLibrary.RusCurrency(_currentDataList[_listView.CheckedItemPosition].Code))
                        ShowRateDiagramDialog(_currentDataList[_listView.CheckedItemPosition]._id);
                    else
                        Tools.ShowToast(this, "Диаграмма курса российского рубля не формируется!", 2);
                    return true;
                default:
                    return base.ContextMenuClickedDone(menuItemID);
            }
        }

        protected override void ToolbarMenuClicked(int menuItemID)
        {
            switch (menuItemID)
            {
                case Resource.Id.TitleAddItemMenuItem:
                    // The select dialog builds its exclude list from _qualifierDataList, so the
                    // add action does nothing until the list has been loaded.
                    if (_qualifierDataList != null) 
                    {
                        ShowCurrencyDialog(null);
                    }
                    break;
                case Resource.Id.CurrencyCalcMenuItem :
                    ShowCurrencyCalcDialog();
                    break;
                default:
                    base.ToolbarMenuClicked(menuItemID);
                    break;
            }
        }

        /// <summary>
        /// Both adapter overloads are built over the full list; only the search adapter receives a
        /// separate list.
        /// </summary>
        protected override BaseAdapter ListViewAdapter(int listPosition)
        {
            return new UserCurrenciesAdapter(this, _qualifierDataList, listPosition);
        }

        protected override BaseAdapter ListViewAdapter(bool nextAll)
        {
            return new UserCurrenciesAdapter(this, _qualifierDataList, nextAll);
        }

        protected override BaseAdapter ListViewSearchAdapter(List<CommonQualifierModel> dataList, bool nextAll, Options.QualifierSearchContent searchContent)
        {
            return new UserCurrenciesSearchAdapter(this, dataList, nextAll, searchContent);
        }

        protected override string RecPositionPattern => "99/99";

        protected override void MakeAfterReceived()
        {
            // Dragging is enabled only with two or more entries, since a single entry has nothing
            // to swap with. The list view is expected to be a TouchListView here.
            if (_qualifierDataList.Count > 1)
            {
                var lv = _listView as TouchListView;
                lv.EnableDragAndDrop();
            }
            base.MakeAfterReceived();
        }

        protected override void PrepareActionMode(int position)
        {
            base.PrepareActionMode(position);
            // Dragging starts only when the full list is shown and holds more than one entry, so
            // the positions passed to OnSwap index the complete list. The toast tells the user
            // that the entry can be dragged.
            if (_currentDataList == _qualifierDataList && _currentDataList.Count > 1) 
            {
                Tools.ShowToast(this, "можно перетащить валюту в другую позицию", 2);
                (_listView as TouchListView).StartDragging(position);
            }
        }

        protected override DateTime ViewDate
        {
            get { return Options.UserCurrenciesViewDate; }
            set {
                // Recreation runs only when the stored date actually changes; setting the same
                // date again leaves the screen as it is.
                if (!Options.UserCurrenciesViewDate.Equals(value))
                {
                    Options.UserCurrenciesViewDate = value;
                    RecreateThis();
                }
            }
        }

        protected override void ViewRecord(int recordId)
        {
            // The entry is found by _id; First throws if the id is not in the full list.
            var index = _qualifierDataList
                .Select((x, index) => new {_id = x._id, index})
                .First(x => x._id == recordId).index;
            if (CustomsRuleLibrary.RusCurrency(_qualifierDataList[index].Code)) // нельзя корректировать рубли
                return;
            var editCur = (UserCurrencyQualifierModel) _qualifierDataList[index];
            // A copy with BeginDate set to the view date is passed to the rate dialog, so edits in
            // the dialog do not touch the shown entry. The list entry is replaced only when
            // OnNsiSelected receives the result.
            var userCur = new UserCurrencyQualifierModel()
            {
                _id = editCur._id,
                OrderNumber = editCur.OrderNumber,
                Code = editCur.Code,
                ShortName = editCur.ShortName,
                AlphaCode = editCur.AlphaCode,
                Rate = editCur.Rate,
                Amount = editCur.Amount,
                BeginDate = ViewDate
            };
            ShowCurrencyDialog(userCur);
        }

        /// <summary>
        /// Swaps OrderNumber values instead of list items and marks both records as modified. For
        /// example, with order numbers 3 and 5 at firstPosition and secondPosition, firstPosition
        /// gets 5 and secondPosition gets 3.
        /// </summary>
        public void OnSwap(int firstPosition, int secondPosition)
        {
            // The action mode refers to a checked position, which the swap makes stale, so it is
            // closed first.
            _currentActionMode?.Finish(); 
            var i1 = ((UserCurrencyQualifierModel) _currentDataList[firstPosition]).OrderNumber;
            ((UserCurrencyQualifierModel) _currentDataList[firstPosition]).OrderNumber =
                ((UserCurrencyQualifierModel) _currentDataList[secondPosition]).OrderNumber;
            ((UserCurrencyQualifierModel) _currentDataList[secondPosition]).OrderNumber = i1;
            _dbChanges[_currentDataList[firstPosition]._id] = IsModified;
            _dbChanges[_currentDataList[secondPosition]._id] = IsModified;
            _needRecreate = true;
        }

        private void ShowCurrencyDialog(UserCurrencyQualifierModel currency)
        {
            // With no currency, the add dialog opens. Its ExcludeCodes holds the alpha codes
            // already in the list, joined by commas, so they are not offered again: for example,
            // USD and EUR give "USD,EUR". The activity is set as the callback, so the choice
            // returns through OnNsiSelected.
            if (currency == null)
            {
                var arexcl = _qualifierDataList.Aggregate(new StringBuilder(), (bld, item) =>
                {
                    if (bld.Length > 0)
                        bld.Append(',');
                    bld.Append(((UserCurrencyQualifierModel) item).AlphaCode);
                    return bld;
                }).ToString();
                var dlg = new CurrencySelectDialogFragment
                {
                    ExcludeCodes = arexcl, 
                    ViewDate = ViewDate, 
                    SelectedNsiCallBack = this
                };
                dlg.Show(SupportFragmentManager, CommonConstants.CurrencyDialogTag);
            }
            else 
            {
                // With a currency, the rate correction dialog opens on the given copy; its result
                // returns through OnNsiSelected as ntCurrencyRates.
                var dlg = new CurrencyRateDialogFragment
                {
                    Currency = currency, 
                    SelectedNsiCallBack = this
                };
                dlg.Show(SupportFragmentManager, CurrencyRateDialogTag);
            }
        }

        private void ShowCurrencyCalcDialog()
        {
            // The calculator dialog is created without arguments and gets its date through
            // Options, so the date is stored before the dialog is shown.
            Options.CurrencyCalcDate = ViewDate;
            var dlg = new CurrencyCalculatorDialogFragment();
            dlg.Show(SupportFragmentManager, CommonConstants.CurrencyCalcDialogTag);
        }

        private void ShowRateDiagramDialog(int recordId)
        {
            var index = _qualifierDataList
                .Select((x, index) => new {_id = x._id, index})
                .First(x => x._id == recordId).index;
            // Unlike ViewRecord, this passes the list entry itself to the diagram dialog, not a
            // copy.
            var userCur = (UserCurrencyQualifierModel) _qualifierDataList[index];
            var dlg = new RateDiagramDialogFragment { Currency = userCur };
            dlg.Show(SupportFragmentManager, RateDiagramDialogTag);
        }

        public void OnNsiSelected(SelectedNsiTypes nt, object selected)
        {
            // Если текущий выбор - Классификатор валют
            if (nt == SelectedNsiTypes.ntCurrencies)
            {
                MakeChangeHard(); // внести изменения в БД
                try
                {
                    // selected carries the chosen currency from the select dialog as a string.
                    // AddUserCurrency inserts the row for the view date and returns the new entry,
                    // which is appended to the end of the full list. If it throws, the list is
                    // left unchanged and the message is shown in a toast.
                    UserCurrencyQualifierModel result = UserCurrenciesContent.AddUserCurrency((string) selected, ViewDate);
                    _qualifierDataList.Add(result);
                    // If the search view is open, it is collapsed instead of the adapter being
                    // refreshed; otherwise the adapter is told about the appended entry.
                    if (!_searchView.Iconified)
                    {
                        _searchView.Iconified = true;
                    }
                    else
                    {
                        ((BaseAdapter)_listView.Adapter).NotifyDataSetChanged();
                    }
                    // Scrolls to the new entry, which is the last one in the full list.
                    _listView.SetSelection(_qualifierDataList.Count - 1);
                    _needRecreate = true;
                }
                catch (Exception e) 
                {
                    Tools.ShowToast(this, "Ошибка при добавлении валюты " + e.Message, 4);
                }
            }
            // Если текущий выбор - курс валюты в Классификаторе валют
            else if (nt == SelectedNsiTypes.ntCurrencyRates) 
            {
                // обновление изменившегося курса
                UserCurrencyQualifierModel changecurr = (UserCurrencyQualifierModel) selected;
                try
                {
                    // The rate is stored in the database before the list is touched; if storing
                    // throws, the list stays as it was.
                    UserCurrenciesContent.UpdateCurrencyRate(changecurr);
                    var index = _qualifierDataList
                        .Select((x, index) => new {_id = x._id, index})
                        .First(x => x._id == changecurr._id).index;
                    // The shown entry is replaced only by the rate in effect on the view date: its
                    // BeginDate must be no earlier than the shown entry's and no later than
                    // ViewDate. For example, with the shown rate starting on day 1 and the view
                    // date on day 10, a rate from day 5 replaces the entry, while a rate from day
                    // 15 is stored but not shown.
                    if (((UserCurrencyQualifierModel) _qualifierDataList[index]).BeginDate <= changecurr.BeginDate &&
                        changecurr.BeginDate <= ViewDate) 
                    {
                        _qualifierDataList[index] = changecurr;
                        // When a separate list is shown, the same entry is replaced there too,
                        // found by _id.
                        if (_currentDataList != _qualifierDataList) 
                        {
                            index = _currentDataList
                                .Select((x, index) => new {_id = x._id, index})
                                .First(x => x._id == changecurr._id).index;
                            _currentDataList[index] = changecurr;
                        }
                        ((BaseAdapter)_listView.Adapter).NotifyDataSetChanged();
                    }
                    _needRecreate = true;
                } 
                catch (Exception e) 
                {
                    Tools.ShowToast(this, "Ошибка при корректировке курса " + e.Message, 4);
                }
            }
        }

        private void MakeChangeHard()
        {
            // Writes the pending changes in _dbChanges to the user database and does nothing when
            // none are pending.
            if (_dbChanges.Count > 0)
            {
                string savepoint = null;
                try {
                    // If no transaction is open, a new one is started. Inside an existing
                    // transaction a savepoint is taken instead, so these writes nest in it. The
                    // catch and finally blocks then end whichever of the two was begun.
                    if (!Globals.UserData.IsInTransaction) 
                    {
                        Globals.UserData.BeginTransaction();
                    }
                    else 
                    {
                        savepoint = Globals.UserData.SaveTransactionPoint();
                    }
                    foreach (var change in _dbChanges) 
                    {
                        if (change.Value == IsModified) 
                        {
                            // The order number is read from _qualifierDataList, which still holds
                            // the record while a search filter hides it.
                            Globals.UserData.Execute("update UserCurrency set ordernumber=? where _id=?", 
                                _qualifierDataList.Where(x => x._id == change.Key)
                                    .Select(x => ((UserCurrencyQualifierModel) x).OrderNumber)
                                    .First(), change.Key);
                        }
                        else 
                        {
                            // Any marker other than IsModified deletes the row.
                            Globals.UserData.Execute("delete from UserCurrency where _id=?", change.Key);
                        }
                    }
                }
                catch (Exception e)
                {
                    Tools.ShowToast(this,
                        "Ошибка при сохранении изменений " + e.Message, 
                        3);
                    if (string.IsNullOrEmpty(savepoint))
                        Globals.UserData.Rollback();
                    else
                        Globals.UserData.RollbackTo(savepoint);
                }
                finally
                {
                    if (string.IsNullOrEmpty(savepoint))
                        Globals.UserData.Commit();
                    else
                        Globals.UserDataReleaseSavePoint(savepoint);
                }
                // The pending changes are cleared after the write attempt, whether it succeeded or
                // not, so they are not written again.
                _dbChanges.Clear();
            }
        }
    }
}
