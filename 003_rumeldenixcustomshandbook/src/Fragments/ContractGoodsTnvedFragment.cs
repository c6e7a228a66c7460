/*
 * Edits the goods' Tnved code on a contract goods page. A masked field passes each edit to
 * TextChange, which strips spaces and, at 10 or 14 digits, fills in the name and measure unit for
 * the contract date. IsValid checks the length, the aggregate-code prefix and the validity dates,
 * then writes the code back into the goods as a 10-digit part and a 4-digit part. The search
 * dialog's open state is recorded by ExchangeData and OnSaveInstanceState and replayed in
 * OnViewCreated. A keyboard listener, added in OnCreateView and removed in OnDestroyView, moves
 * focus when the soft keyboard hides.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using static ru.meldenix.customs.handbook.Utils.ViewUtils;
using System;
using System.Linq;
using static ru.meldenix.customs.handbook.Common.ContractBaseFragment;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;


namespace ru.meldenix.customs.handbook.Fragments
{
    public class ContractGoodsTnvedFragment : ContractCommonGoodsFragment, IOnTextChange, IOnSelectedNsiCallBack, IOnSoftKeyboardVisibilityListener
    {
        /// <summary>
        /// Records what should happen to the selection dialog after the page is rebuilt: nothing,
        /// open a new dialog, or reattach the one the fragment manager still holds.
        /// </summary>
        private enum TnvedPopupDialogKind
        {
            dkNone,
            dkTnvedSelectIsOpen,
            dkTnvedSelectIsRecreate,
        }

        /// <summary>
        /// Tag used both to show the dialog and to find it again in the parent fragment manager, so
        /// every lookup must use this same value.
        /// </summary>
        private const string TnvedDialogTag = "TnvedSelectDialog";
        private const string TnvedDialogKindKey = "tnvedDialogKindKey";
        private const string GoodsCodeKey = "goodsCodeKey";
        /// <summary>
        /// Prefix the code must start with, read from the contract arguments; null when no
        /// aggregate code was passed.
        /// </summary>
        private string _aggregateTnvedCode { get 
            {
                if (ContractBundle.Arguments.TryGetValue(ArgsKeys.aaAggregateTnvedCode, out object value)) return (string)value;
                return null;
            } }

        private View _rootLayout = null!;
        private EditText _goodsCode = null!;
        private TextView _goodsName = null!;
        private TextView _measureUnit = null!;

        /// <summary>
        /// Code as the user typed it, with spaces removed; this value is checked and saved, not the
        /// formatted field text.
        /// </summary>
        private string _goodsCodeValue = null!;
        /// <summary>
        /// Dialog found by tag in OnPause, so ExchangeData can decide whether to dismiss it when
        /// the parent saves state.
        /// </summary>
        private DialogFragment? _dialogFragment;
        private TnvedPopupDialogKind _dialogKind;
        private OnSoftKeyboardLayoutListener? _keyboardLayoutListener;

        public override GoodsFragmentDialogMode Mode => GoodsFragmentDialogMode.dmGoods;

        protected override void ExchangeData(ExchangeTypes et, object data)
        {
            if (et == ExchangeTypes.etSaveParentState) 
            {
                if (_dialogFragment != null)
                {
                    // If the search activity is now in front, the dialog is kept and later
                    // reattached; otherwise it is dismissed here and reopened fresh after restore.
                    _dialogKind = Globals.CurrentActivity is TnvedSearchActivity ? TnvedPopupDialogKind.dkTnvedSelectIsRecreate : TnvedPopupDialogKind.dkTnvedSelectIsOpen;
                    if (_dialogKind != TnvedPopupDialogKind.dkTnvedSelectIsRecreate)
                    {
                        _dialogFragment.Dismiss();
                        _dialogFragment = null;
                    }
                }
                else _dialogKind = TnvedPopupDialogKind.dkNone;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View result = inflater.Inflate(Resource.Layout.contract_standard_tnved, container, false);
            _rootLayout = result.FindViewById<View>(Resource.Id.contract_standard_tnvedRootLayout);
            _goodsCode = _rootLayout.FindViewById<EditText>(Resource.Id.contract_standard_tnvedTnvedCode)!;
            // The mask groups digits as 4-2-3-1-4, so a full code such as 01012100001234 shows as
            // "0101 21 000 0 1234".
            _goodsCode.AddTextChangedListener(new GoodsCodeStringMask(_goodsCode, "#### ## ### # ####", this));
            _goodsCode.OnFocusChangeListener = this;
            _rootLayout.FindViewById<ImageButton>(Resource.Id.contract_standard_tnvedTnvedCodeSearchBtn)!.Click += delegate
            {
                // Opening is delayed by 200 ms on the main looper, and ShowTnvedDialog checks
                // IsVisible again when it runs.
                new Handler(Looper.MainLooper!).PostDelayed(() => { ShowTnvedDialog(false); }, 200);
            };
            _goodsName = _rootLayout.FindViewById<TextView>(Resource.Id.contract_standard_tnved_nameValue)!;
            // Every edit of the name is copied straight into the goods description, so no separate
            // save step exists for it.
            _goodsName.TextChanged += delegate (object? sender, TextChangedEventArgs e)
            {
                _goods.GoodsDescription = e.Text!.ToString()!;
            };
            _goodsName.OnFocusChangeListener = this;
            _measureUnit = _rootLayout.FindViewById<TextView>(Resource.Id.contract_standard_tnved_unitValue)!;
            // The listener watches the content view's first child, because global layout changes
            // there show the keyboard appearing or hiding.
            View decorView = ((ViewGroup)Activity!.FindViewById(Android.Resource.Id.Content)!).GetChildAt(0)!;
            _keyboardLayoutListener = new OnSoftKeyboardLayoutListener(decorView, this);
            decorView.ViewTreeObserver!.AddOnGlobalLayoutListener(_keyboardLayoutListener);
            return result;
        }

        public override void OnDestroyView()
        {
            // Removing the listener here keeps it from calling back into this fragment's views
            // after they are destroyed.
            _keyboardLayoutListener?.Remove();
            _keyboardLayoutListener = null;
            base.OnDestroyView();
        }

        public override void OnViewCreated(View view, Bundle? savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            if (savedInstanceState != null)
            {
                // On restore, the typed value wins; the stored goods code and additional code are
                // only the fallback.
                _goodsCodeValue = savedInstanceState.GetString(GoodsCodeKey, _goods.GoodsCode + _goods.AddGoodsCode)!;
            }
            else 
            {
                _goodsCodeValue = _goods.GoodsCode + _goods.AddGoodsCode;
                if (!string.IsNullOrEmpty(_aggregateTnvedCode))
                {
                    // For example, with aggregate "0101" and a stored code of "0202100000", the
                    // field starts at "0101" so the user can only complete it inside that
                    // position.
                    if (string.IsNullOrEmpty(_goodsCodeValue) || !_goodsCodeValue.StartsWith(_aggregateTnvedCode))
                    {
                        _goodsCodeValue = _aggregateTnvedCode;
                    }
                }
            }
            // AssignData must run after _goodsCodeValue is set, because it copies that value into
            // the field.
            AssignData();
            if (savedInstanceState != null)
            {
                _dialogKind = (TnvedPopupDialogKind)savedInstanceState.GetInt(TnvedDialogKindKey, (int)TnvedPopupDialogKind.dkNone);
                if (_dialogKind != TnvedPopupDialogKind.dkNone)
                {
                    // The dialog kind saved in the bundle decides whether the delayed call reopens
                    // a new dialog or reattaches the surviving one.
                    new Handler(Looper.MainLooper!).PostDelayed(() => { ShowTnvedDialog(_dialogKind == TnvedPopupDialogKind.dkTnvedSelectIsRecreate); }, 200);
                }
            }
        }

        public override void OnPause()
        {
            // The dialog is looked up on every pause; if the activity is finishing, it is
            // dismissed so it does not outlive the page.
            _dialogFragment = (DialogFragment)ParentFragmentManager.FindFragmentByTag(TnvedDialogTag);
            if (_dialogFragment != null) if (Activity!.IsFinishing)
                {
                    _dialogFragment.Dismiss();
                    _dialogFragment = null;
                }
            base.OnPause();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutString(GoodsCodeKey, _goodsCodeValue);
            outState.PutInt(TnvedDialogKindKey, (int)_dialogKind);
        }

        private void AssignData()
        {
            _goodsCode.Text = _goodsCodeValue;
            // An empty or incomplete code (under 10 digits) puts the cursor in the code field.
            if (string.IsNullOrEmpty(_goodsCodeValue) || _goodsCodeValue.Length < 10)
                _goodsCode.RequestFocus();
            _goodsName.Text = _goods.GoodsDescription;
            string? measureUnit = " - ";
            // A unit matches when it has the goods' additional unit code and is valid on the
            // contract date: its begin date is on or before that date, and its end date is empty
            // or later. " - " stays when the goods have no unit code.
            if (!string.IsNullOrEmpty(_goods.AdditionalUnitCode))
                measureUnit = Globals.MeasureUnitsQualifier.Where(x => x.Code == _goods.AdditionalUnitCode && x.BeginDate <= _goods.Owner!.ContractDate && (CommonUtil.Empty(x.EndDate) || x.EndDate > _goods.Owner!.ContractDate)).Select(x => x.ShortName.ToLower()).FirstOrDefault();
            _measureUnit.Text = measureUnit;
        }

        public void TextChange(string newText)
        {
            // The mask's spaces are removed, so "0101 21 000 0" becomes "0101210000". The value
            // changes only when the digits differ, which ignores reformatting by the mask.
            string val = newText.Replace(" ", string.Empty);
            if (_goodsCodeValue != val)
            {
                _goodsCodeValue = val;
                // Lookup runs only at full lengths, 10 digits or 10 plus 4 additional digits;
                // partial codes leave the name and unit unchanged.
                if (_goodsCodeValue.Length == 10 || _goodsCodeValue.Length == 14)
                {
                    TnvedTreeViewQualifierModel? tnved = TnvedContent.GetTnvedQualifierCodeSimple(_goodsCodeValue, _goods.Owner!.ContractDate);
                    if (tnved != null)
                    {
                        _goodsName.Text = tnved.LongName ?? tnved.Name;
                        string? measureUnit = " - ";
                        // The unit code from the classifier replaces the goods' unit code even
                        // before validation, and the unit text is then resolved for the contract
                        // date the same way as in AssignData.
                        _goods.AdditionalUnitCode = tnved.MeasureUnitCode;
                        if (!string.IsNullOrEmpty(_goods.AdditionalUnitCode))
                            measureUnit = Globals.MeasureUnitsQualifier.Where(x => x.Code == _goods.AdditionalUnitCode && x.BeginDate <= _goods.Owner!.ContractDate && (CommonUtil.Empty(x.EndDate) || x.EndDate > _goods.Owner!.ContractDate)).Select(x => x.ShortName.ToLower()).FirstOrDefault();
                        _measureUnit.Text = measureUnit;
                    }
                }
            }
        }

        public override bool IsValid(bool isPageSelected)
        {
            string errorMessage = string.Empty;
            // Wrong lengths get one of three messages: empty, fewer than 10 digits, or any other
            // wrong count such as 12, which is named in the message.
            if (_goodsCodeValue.Length != 10 && _goodsCodeValue.Length != 14)
                if (string.IsNullOrEmpty(_goodsCodeValue))
                    errorMessage = "Не заполнен код ТНВЭД";
                else if (_goodsCodeValue.Length < 10)
                    errorMessage = "Код ТНВЭД указан не полностью (менее 10 знаков)";
                else errorMessage = $"Код ТНВЭД заполнен некорректно ({_goodsCodeValue.Length} знаков)";
            else if (!string.IsNullOrEmpty(_aggregateTnvedCode) && !_goodsCodeValue.StartsWith(_aggregateTnvedCode)) {
                // The wording of the parent level follows the prefix length: 2 digits is a group,
                // 4 a position, and anything else a subposition.
                string groupName = _aggregateTnvedCode.Length == 2
                    ? "группе"
                    : _aggregateTnvedCode.Length == 4
                    ? "позиции"
                    : "субпозиции";
                errorMessage = $"Код товара должен принадлежать к {groupName} {_aggregateTnvedCode}";
            }
            else
            {
                // Item1 is the start and Item2 the end of the code's validity. The end is checked
                // first, and an expired code reports the day after its end date.
                Tuple<DateTime, DateTime>? tnved = TnvedContent.GetTnvedQualifierCodeForNearestDate(_goodsCodeValue, _goods.Owner!.ContractDate);
                if (tnved == null)
                    errorMessage = "Код товара не найден в классификаторе ТНВЭД";
                else 
                {
                    if (!CommonUtil.Empty(tnved.Item2) && tnved.Item2 < _goods.Owner!.ContractDate)
                        errorMessage = "Код товара не действовителен с " + tnved.Item2.AddDays(1).ToString(ru.meldenix.customs.handbook.Common.CommonConstants.DateFormat);
                    else if (tnved.Item1 > _goods.Owner!.ContractDate)
                        errorMessage = "Код товара не действовителен на дату расчета. Действует с " + tnved.Item1.ToString(ru.meldenix.customs.handbook.Common.CommonConstants.DateFormat);
                }
            }
            // Any message shows a modal alert whose button returns focus to the code field, and
            // the page is reported as not valid.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(Activity!, Tools.AlertDialogColorTheme());
                builder.SetIconAttribute(global::Android.Resource.Attribute.AlertDialogIcon);
                builder.SetTitle(Resource.String.contract_standard_tnved_error_tnvedCode);
                builder.SetMessage(errorMessage + "!");
                builder.SetNegativeButton(Resource.String.contract_standard_tnved_error_btnOk, delegate
                {
                    _goodsCode.RequestFocus();
                    return;
                });
                builder.Create()!.Show();
                return false;
            }
            // The goods are written only when the code changed. A 14-digit value such as
            // 01012100001234 splits into 0101210000 and 1234, and the parent is sent etHardModify.
            if (_goods.GoodsCode + _goods.AddGoodsCode != _goodsCodeValue)
            {
                _goods.GoodsCode = CommonUtil.Substring(_goodsCodeValue,0, 10);
                _goods.AddGoodsCode = CommonUtil.Substring(_goodsCodeValue,10, 4);
                _exchangeDataCallBack!.OnExchangeData(ExchangeTypes.etHardModify, null);
            }
            return true;
        }

        /// <summary>
        /// Lets the base mask reformat the text first, then passes the formatted text to
        /// TextChange, which removes the spaces itself.
        /// </summary>
        private class GoodsCodeStringMask(EditText editText, string mask, IOnTextChange onTextChange) : SimpleStringMask(editText, mask)
        {
            private IOnTextChange _onTextChange = onTextChange;
            public override void OnTextChanged(Java.Lang.ICharSequence? s, int start, int before, int count)
            {
                base.OnTextChanged(s, start, before, count);
                _onTextChange.TextChange(s!.ToString()!);
            }
        }

        /// <summary>
        /// Setting the text runs the mask and TextChange, so the name and unit update as if the
        /// code had been typed.
        /// </summary>
        public void OnNsiSelected(SelectedNsiTypes nt, object? selected)
        {
            _goodsCode.Text = (string)selected!;
            // The caret goes after the last character, ignoring trailing spaces the mask may add.
            _goodsCode.SetSelection(_goodsCode.Text!.TrimEnd().Length);
        }

        public void OnKeyboardVisibilityChanged(bool visible)
        {
            if (!visible)
            {
                // When the keyboard closes on an incomplete code, focus returns to the code field.
                // If the name field had focus, the code field's cursor position is kept. A
                // complete code sends focus to the root layout.
                if (string.IsNullOrEmpty(_goodsCodeValue) || _goodsCodeValue.Length < 10)
                {
                    int selStart = -1;
                    if (_goodsName.HasFocus)
                        selStart = _goodsCode.SelectionStart;
                    // Posting defers the focus change until the current layout pass has finished.
                    _goodsCode.Post(delegate
                    {
                        _goodsCode.RequestFocus();
                        if (selStart >= 0)
                        {
                            _goodsCode.SetSelection(selStart);
                        }
                    });
                }
                else _rootLayout.RequestFocus();
            }
        }

        private void ShowTnvedDialog(bool isRecreate)
        {
            if (IsVisible || isRecreate)
            {
                // A fresh dialog starts from the current code on the contract date and accepts
                // only full codes, and this fragment receives the selection.
                if (!isRecreate)
                {
                    new TnvedSelectDialogFragment
                    {
                        InitialCode = _goodsCodeValue,
                        TreeViewDate = _goods.Owner!.ContractDate,
                        OnlyFullCode = true,
                        SelectedNsiCallBack = this
                    }.Show(ParentFragmentManager, TnvedDialogTag);
                }
                else
                {
                    // A reattached dialog lost its callback when it was recreated, so it is
                    // reconnected before being shown.
                    TnvedSelectDialogFragment? tnvedSelectDialog = (TnvedSelectDialogFragment?)ParentFragmentManager.FindFragmentByTag(TnvedDialogTag);
                    if (tnvedSelectDialog != null)
                    {
                        tnvedSelectDialog.SelectedNsiCallBack = this;
                        ParentFragmentManager.BeginTransaction().Show(tnvedSelectDialog).Commit();
                    }
                }
            }
        }
    }
}
