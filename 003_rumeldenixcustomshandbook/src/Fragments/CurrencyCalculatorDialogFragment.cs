/*
 * A currency conversion dialog: the user enters a sum, picks a source currency, a target currency
 * and a rate date, and the result is the sum converted through both rates and rounded to two
 * decimals. Saved settings in Options load the sum, codes and date in OnViewCreated, and OnPause
 * writes them back. Currency choice goes through CurrencySelectDialogFragment, which calls
 * OnNsiSelected. Date choice goes through DatePickerDialog, which calls OnDateSet. Both paths
 * re-fetch rates and call AssignData, which redraws every field and recalculates. An open date
 * picker is dismissed in OnPause, its day saved to the bundle, and it is reopened after
 * recreation.
 */
using System;
using System.Globalization;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Com.Calrario.Materialdatetimepicker.Date;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Utils;
using static ru.meldenix.customs.handbook.Utils.ViewUtils;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace ru.meldenix.customs.handbook.Fragments
{
    class CurrencyCalculatorDialogFragment : ResizesibleDialogFragmentCommon,
        Toolbar.IOnMenuItemClickListener,
        View.IOnClickListener,
        DatePickerDialog.IOnDateSetListener,
        IOnSoftKeyboardVisibilityListener,
        IOnSelectedNsiCallBack
    {
        /// <summary>
        /// The first three kinds come from user clicks; dkCurrencyDateRecreate reopens the date
        /// picker on the day saved before recreation instead of the current rate date.
        /// </summary>
        public enum CurrencyPopupDialogKind
        {
            dkCurrencyFromSelect,
            dkCurrencyToSelect,
            dkCurrencyDateSelect,
            dkCurrencyDateRecreate
        }

        private View _root;
        private EditText _sumFrom;
        private TextView _currencyFrom,
            _rateFrom,
            _currencyTo,
            _rateTo,
            _date,
            _result;

        /// <summary>
        /// Last successfully parsed sum; the input handler keeps it when the typed text cannot be
        /// parsed.
        /// </summary>
        private double _sumValue;
        private DateTime _dateValue;
        /// <summary>
        /// For codes where RusCurrency is true these are synthetic rates with factor 1, so
        /// CalcCurrencies never reads their Rate.
        /// </summary>
        private CurrencyRate _currencyFromRate,
            _currencyToRate;
        private Android.Content.ClipboardManager _clipboard;
        private OnSoftKeyboardLayoutListener _keyboardLayoutListener;

        private const string SelectModeFromKey = "selectModeFromKey";
        /// <summary>
        /// Records which side a pending currency selection applies to. It is saved in the bundle
        /// because the select dialog can outlive a recreation of this fragment.
        /// </summary>
        private bool _selectModeFrom;
        private const string DialogDateKey = "dialogDateKey";
        /// <summary>
        /// Day shown in an open date picker at pause time, or DateTime.MinValue when no picker was
        /// open; only meaningful between OnPause and the next OnViewCreated.
        /// </summary>
        private DateTime _selectedDate;
        private const string CurrencyDatepickerDialogTag = "CurrencyDatepickerDialog";

        protected override bool WrapContextHeight
        {
            get { return true; }
        }

        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            SetStyle(StyleNoFrame, Resource.Style.AppDialogTheme);
            return base.OnCreateDialog(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            _root = layoutInflater.Inflate(Resource.Layout.dialog_currency_calculator, viewGroup, false);
            var toolbar = _root.FindViewById<Toolbar>(Resource.Id.cc_toolbar);
            toolbar.Title = GetString(Resource.String.cc_dlg_title);
            toolbar.InflateMenu(Resource.Menu.dialog_action_menu);
            toolbar.SetOnMenuItemClickListener(this);
            _sumFrom = _root.FindViewById<EditText>(Resource.Id.cc_sum_from);
            _sumFrom.SetFilters(new IInputFilter[] { new DecimalDigitsInputFilter(15, 2) });
            // Empty text counts as zero and unparsable text keeps the previous value, so "12.5"
            // gives 12.5 while "12..5" leaves _sumValue unchanged. Setting _sumFrom.Text in
            // AssignData also fires this handler.
            _sumFrom.TextChanged += (sender, e) =>
            {
                double sumValue;
                if (string.IsNullOrEmpty(e.Text.ToString()))
                    sumValue = 0;
                else if (!double.TryParse(e.Text.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out sumValue))
                    sumValue = _sumValue;
                _sumValue = sumValue;
                CalcCurrencies();
            };
            _root.FindViewById(Resource.Id.cc_currency_from_container).SetOnClickListener(this);
            _currencyFrom = _root.FindViewById<TextView>(Resource.Id.cc_currency_from);
            _rateFrom = _root.FindViewById<TextView>(Resource.Id.cc_rate_from);
            _root.FindViewById(Resource.Id.cc_currency_to_container).SetOnClickListener(this);
            _currencyTo = _root.FindViewById<TextView>(Resource.Id.cc_currency_to);
            _rateTo = _root.FindViewById<TextView>(Resource.Id.cc_rate_to);
            _root.FindViewById(Resource.Id.cc_date_container).SetOnClickListener(this);
            _date = _root.FindViewById<TextView>(Resource.Id.cc_date);
            _result = _root.FindViewById<TextView>(Resource.Id.cc_result);
            _root.FindViewById<TextView>(Resource.Id.cc_copy).SetOnClickListener(this);
            _clipboard = (Android.Content.ClipboardManager)Activity.GetSystemService(Android.Content.Context.ClipboardService);
            // After recreation an already shown currency select dialog still exists but has no
            // callback, so it is reconnected to this instance here.
            var dialogCurr =
                (CurrencySelectDialogFragment)ParentFragmentManager.FindFragmentByTag(CommonConstants.CurrencyDialogTag);
            if (dialogCurr != null)
                dialogCurr.SelectedNsiCallBack = this;
            // Same reconnection for a date picker that is still shown, so its OnDateSet reaches
            // this instance.
            var dpd = (DatePickerDialog)Activity.SupportFragmentManager.FindFragmentByTag(CurrencyDatepickerDialogTag);
            dpd?.SetOnDateSetListener(this);
            // Keyboard visibility is tracked on the first child of the activity content view. The
            // listener is removed in OnDestroyView so it does not stay on the activity's view tree
            // after this view is gone.
            var content = ((ViewGroup)Activity.FindViewById(Android.Resource.Id.Content)).GetChildAt(0);
            _keyboardLayoutListener = new OnSoftKeyboardLayoutListener(content, this);
            content.ViewTreeObserver.AddOnGlobalLayoutListener(_keyboardLayoutListener);
            return _root;
        }

        public override void OnDestroyView()
        {
            _keyboardLayoutListener?.Remove();
            _keyboardLayoutListener = null;
            base.OnDestroyView();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            _sumValue = Options.CurrencyCalcSum;
            // DateTime.MinValue in Options means no date was stored; then the latest rate date is
            // used, capped at today.
            if (Options.CurrencyCalcDate != DateTime.MinValue)
                _dateValue = Options.CurrencyCalcDate;
            else
            {
                var last = NsiContent.CurrencyRateLastDate();
                _dateValue = last > DateTime.Today ? DateTime.Today : last;
            }

            // Codes for which RusCurrency is true are not looked up; they get a fixed rate object
            // carrying the RusCurrencyCode_A code and factor 1.
            if (!CustomsRuleLibrary.RusCurrency(Options.CurrencyCalcFrom))
                _currencyFromRate = NsiContent.CurrencyRate(Options.CurrencyCalcFrom, _dateValue);
            else
                _currencyFromRate = new CurrencyRate { Code = CustomsRuleTypes.RusCurrencyCode_A, Factor = 1};
            if (!CustomsRuleLibrary.RusCurrency(Options.CurrencyCalcTo))
                _currencyToRate = NsiContent.CurrencyRate(Options.CurrencyCalcTo, _dateValue);
            else
                _currencyToRate = new CurrencyRate { Code = CustomsRuleTypes.RusCurrencyCode_A, Factor = 1 };
            // Fields are filled before the date picker is recreated, so the picker opens over a
            // populated dialog.
            AssignData();
            if (savedInstanceState != null)
            {
                _selectModeFrom = savedInstanceState.GetBoolean(SelectModeFromKey, false);
                // A missing key falls back to DtoS(MinValue), which Empty treats as "no picker was
                // open".
                _selectedDate = CommonUtil.StoD(savedInstanceState.GetString(DialogDateKey, CommonUtil.DtoS(DateTime.MinValue)));
                if (!CommonUtil.Empty(_selectedDate))
                    ShowDialog(CurrencyPopupDialogKind.dkCurrencyDateRecreate);
            }
        }

        public override void OnPause()
        {
            // The current sum, codes and date are stored in Options, which OnViewCreated reads on
            // the next opening.
            Options.CurrencyCalcSum = _sumValue;
            Options.CurrencyCalcFrom = _currencyFromRate.Code;
            Options.CurrencyCalcTo = _currencyToRate.Code;
            Options.CurrencyCalcDate = _dateValue;
            var dpd = (DatePickerDialog)Activity.SupportFragmentManager.FindFragmentByTag(CurrencyDatepickerDialogTag);
            if (dpd != null)
            {
                var day = dpd.SelectedDay;
                // The picker's month is zero-based, hence +1. The picker is dismissed here and
                // shown again from _selectedDate after recreation.
                _selectedDate = new DateTime(day.Year, day.Month + 1, day.Day);
                dpd.Dismiss();
            }
            else
                _selectedDate = DateTime.MinValue;
            base.OnPause();
        }
        
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutBoolean(SelectModeFromKey, _selectModeFrom);
            outState.PutString(DialogDateKey, CommonUtil.DtoS(_selectedDate));
        }

        private void AssignData()
        {
            // Formats to two decimals, then drops trailing zeros and a bare point: 12.50 gives
            // "12.5", 3.00 gives "3", 0 gives "0".
            _sumFrom.Text = _sumValue.ToString("#0.00", CultureInfo.InvariantCulture).TrimEnd('0').TrimEnd('.');
            _currencyFrom.Text = NsiContent.CurrencyName(_currencyFromRate.Code, _dateValue, false);
            _rateFrom.Text = CustomsRuleLibrary.CurrencyRateTypographicView(_currencyFromRate.Rate, _currencyFromRate.Factor, _currencyFromRate.Date);
            _currencyTo.Text = NsiContent.CurrencyName(_currencyToRate.Code, _dateValue, false);
            _rateTo.Text = CustomsRuleLibrary.CurrencyRateTypographicView(_currencyToRate.Rate, _currencyToRate.Factor, _currencyToRate.Date);
            _date.Text = _dateValue.ToString(CommonConstants.DateFormat);
            CalcCurrencies();
        }

        /// <summary>
        /// Each rate is divided by its factor to get a per-unit rate, with a zero factor treated as
        /// 1. Currencies where RusCurrency is true count as 1.00. Example: sum 100, from rate 90
        /// with factor 1, to rate 45 with factor 10 gives 100 × 90 / 4.5 = 2000.
        /// </summary>
        private void CalcCurrencies()
        {
            var fromRate = !CustomsRuleLibrary.RusCurrency(_currencyFromRate.Code) 
                ? _currencyFromRate.Rate / (_currencyFromRate.Factor == 0 ? 1 : _currencyFromRate.Factor) : 1.00;
            var toRate = !CustomsRuleLibrary.RusCurrency(_currencyToRate.Code)
                ? _currencyToRate.Rate / (_currencyToRate.Factor == 0 ? 1 : _currencyToRate.Factor) : 1.00;
            // Rounded to two decimals with midpoints going away from zero, so 2.345 becomes 2.35.
            var res = Math.Round(_sumValue * fromRate/toRate, 2, MidpointRounding.AwayFromZero);
            _result.Text = CustomsRuleLibrary.GetCostVisual(res);
        }

        public bool OnMenuItemClick(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.menu_dialog_action_close)
                Dismiss();
            return true;
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.cc_currency_from_container:
                    ShowDialog(CurrencyPopupDialogKind.dkCurrencyFromSelect);
                    break;
                case Resource.Id.cc_currency_to_container:
                    ShowDialog(CurrencyPopupDialogKind.dkCurrencyToSelect);
                    break;
                case Resource.Id.cc_date_container:
                    ShowDialog(CurrencyPopupDialogKind.dkCurrencyDateSelect);
                    break;
                case Resource.Id.cc_copy:
                    // Spaces in the displayed GetCostVisual text are removed before the value is
                    // copied.
                    if (_result.Text != null) _clipboard.PrimaryClip = ClipData.NewPlainText("Code", _result.Text.Replace(" ", string.Empty));
                    break;
            }
        }

        public void OnKeyboardVisibilityChanged(bool visible)
        {
            // When the keyboard hides, focus moves to the root view, taking it away from the sum
            // field.
            if (!visible)
                _root.RequestFocus();
        }

        /// <summary>
        /// Both currency selectors share one fragment tag, which OnCreateView uses to find and
        /// reconnect the dialog. _selectModeFrom is set before showing so OnNsiSelected updates the
        /// right side.
        /// </summary>
        private void ShowDialog(CurrencyPopupDialogKind dialogKind)
        {
            switch (dialogKind)
            {
                case CurrencyPopupDialogKind.dkCurrencyFromSelect:
                    var dialogFrom = new CurrencySelectDialogFragment();
                    dialogFrom.ViewDate = _dateValue;
                    dialogFrom.SelectedCurrency = _currencyFromRate.Code;
                    dialogFrom.SelectedNsiCallBack = this;
                    _selectModeFrom = true;
                    dialogFrom.Show(ParentFragmentManager, CommonConstants.CurrencyDialogTag);
                    break;
                case CurrencyPopupDialogKind.dkCurrencyToSelect:
                    var dialogTo = new CurrencySelectDialogFragment();
                    dialogTo.ViewDate = _dateValue;
                    dialogTo.SelectedCurrency = _currencyToRate.Code;
                    dialogTo.SelectedNsiCallBack = this;
                    _selectModeFrom = false;
                    dialogTo.Show(ParentFragmentManager, CommonConstants.CurrencyDialogTag);
                    break;
                case CurrencyPopupDialogKind.dkCurrencyDateSelect:
                case CurrencyPopupDialogKind.dkCurrencyDateRecreate:
                    DateTime startDate;
                    if (dialogKind == CurrencyPopupDialogKind.dkCurrencyDateSelect) startDate = _dateValue;
                    else startDate = _selectedDate;
                    // The picker takes a zero-based month, hence Month - 1. The accent colour int
                    // from Tools.DatePickerColor is written as hex after "#".
                    var dpd = DatePickerDialog.NewInstance(this, startDate.Year, startDate.Month - 1, startDate.Day);
                    dpd.SetThemeDark(false);
                    dpd.SetAccentColor("#" + Convert.ToString(Tools.DatePickerColor(Activity), 16));
                    dpd.Show(Activity.SupportFragmentManager, CurrencyDatepickerDialogTag);
                    break;
            }
        }

        /// <summary>
        /// Only currency selections are handled. The selected object is taken as a currency code
        /// string, and its rate is fetched for the current date.
        /// </summary>
        public void OnNsiSelected(SelectedNsiTypes nt, object selected)
        {
            if (nt == SelectedNsiTypes.ntCurrencies)
            {
                if (_selectModeFrom)
                {
                    if (!CustomsRuleLibrary.RusCurrency((string) selected))
                        _currencyFromRate = NsiContent.CurrencyRate((string)selected, _dateValue);
                    else
                        _currencyFromRate = new CurrencyRate { Code = CustomsRuleTypes.RusCurrencyCode_A, Factor = 1 };
                }
                else
                {
                    if (!CustomsRuleLibrary.RusCurrency((string) selected))
                        _currencyToRate = NsiContent.CurrencyRate((string)selected, _dateValue);
                    else
                        _currencyToRate = new CurrencyRate { Code = CustomsRuleTypes.RusCurrencyCode_A, Factor = 1 };
                }
                AssignData();
            }
        }

        public void OnDateSet(DatePickerDialog view, int year, int monthOfYear, int dayOfMonth)
        {
            var date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            // A non-empty message means the date is past the latest rate date; the date is applied
            // only if the user answers Yes, and No leaves the old date and rates in place.
            var msg = CheckNewDate(date);
            if (!string.IsNullOrEmpty(msg))
            {
                var builder = new Android.App.AlertDialog.Builder(Activity, Tools.AlertDialogColorTheme());
                builder.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon);
                builder.SetTitle(Resource.String.sys_msg_attention);
                builder.SetMessage(msg);
                builder.SetPositiveButton(Resource.String.btn_Yes, (a, b) =>
                {
                    _dateValue = date;
                    UpdateRates();
                });
                builder.SetNegativeButton(Resource.String.btn_No, (a, b) => { });
                builder.Create().Show();
            }
            else
            {
                _dateValue = date;
                UpdateRates();
            }
        }

        /// <summary>
        /// Both rates are fetched again for the new _dateValue with the existing codes, then every
        /// field is redrawn.
        /// </summary>
        private void UpdateRates()
        {
            if (!CustomsRuleLibrary.RusCurrency(_currencyFromRate.Code))
                _currencyFromRate = NsiContent.CurrencyRate(_currencyFromRate.Code, _dateValue);
            else
                _currencyFromRate = new CurrencyRate { Code = CustomsRuleTypes.RusCurrencyCode_A, Factor = 1 };
            if (!CustomsRuleLibrary.RusCurrency(_currencyToRate.Code))
                _currencyToRate= NsiContent.CurrencyRate(_currencyToRate.Code, _dateValue);
            else
                _currencyToRate = new CurrencyRate { Code = CustomsRuleTypes.RusCurrencyCode_A, Factor = 1 };
            AssignData();
        }

        /// <summary>
        /// Returns an empty string when the date is on or before the latest rate date, or a
        /// confirmation prompt naming the date otherwise.
        /// </summary>
        private string CheckNewDate(DateTime date)
        {
            var last = NsiContent.CurrencyRateLastDate();
            if (date > last)
                return "Введенная дата превышает дату последнего обновления курсов валют. Курс может оказаться некорректным. Вы настаиваете на установке даты " +
                    date.ToString(CommonConstants.DateFormat) + "?";
            return string.Empty;
        }
    }
}
