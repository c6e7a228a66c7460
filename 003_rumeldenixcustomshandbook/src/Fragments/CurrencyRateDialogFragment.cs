/*
 * A dialog that edits one user currency rate: its rate value, its amount from a fixed list, and
 * its begin date. The caller sets Currency and optionally SelectedNsiCallBack before showing it.
 * Edits change the Currency object in place, and OK passes that object to the callback as
 * ntCurrencyRates before dismissing. On recreation, OnCreateDialog rebuilds Currency from the
 * bundle before OnCreateView reads it. An open date picker is dismissed in OnPause and reopened
 * from its saved day in OnViewCreated.
 */
using System;
using System.Globalization;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Com.Calrario.Materialdatetimepicker.Date;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using static ru.meldenix.customs.handbook.Utils.ViewUtils;
using ru.meldenix.customs.handbook.Views;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace ru.meldenix.customs.handbook.Fragments
{
    class CurrencyRateDialogFragment : ResizesibleDialogFragmentCommon,
        Toolbar.IOnMenuItemClickListener,
        View.IOnClickListener,
        DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Must be set before the view is created, because OnCreateView reads it directly; every
        /// edit in the dialog writes into this object.
        /// </summary>
        public UserCurrencyQualifierModel Currency { get; set; }
        /// <summary>
        /// Write-only from outside. When it is null, OK only dismisses the dialog.
        /// </summary>
        public IOnSelectedNsiCallBack SelectedNsiCallBack { private get; set; }

        private TextView _date;
        private CustomSpinner _amount;
        private const string RateIdKey = "rateIdKey";
        private const string RateCodeKey = "rateCodeKey";
        private const string RateNameKey = "rateNameKey";
        private const string RateAlphaKey = "rateAlphaKey";
        private const string RateRateKey = "rateRateKey";
        private const string RateAmountKey = "rateAmountKey";
        private const string RateDateKey = "rateDateKey";
        private const string DialogDateKey = "dialogDateKey";
        /// <summary>
        /// Day shown in an open date picker at pause time, or DateTime.MinValue when none was open.
        /// </summary>
        private DateTime _selectedDate;

        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            SetStyle(StyleNoFrame, Resource.Style.AppDialogTheme);
            if (savedInstanceState != null)
            {
                // OnCreateDialog runs before OnCreateView, so the model is rebuilt from the saved
                // fields in time for the view to read it.
                Currency = new UserCurrencyQualifierModel
                {
                    _id = savedInstanceState.GetInt(RateIdKey),
                    Code = savedInstanceState.GetString(RateCodeKey),
                    ShortName = savedInstanceState.GetString(RateNameKey),
                    AlphaCode = savedInstanceState.GetString(RateAlphaKey),
                    Rate = savedInstanceState.GetDouble(RateRateKey),
                    Amount = savedInstanceState.GetInt(RateAmountKey),
                    BeginDate = CommonUtil.StoD(savedInstanceState.GetString(RateDateKey))
                };
                _selectedDate = CommonUtil.StoD(savedInstanceState.GetString(DialogDateKey, CommonUtil.DtoS(DateTime.MinValue)));
            }
            return base.OnCreateDialog(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            var root = layoutInflater.Inflate(Resource.Layout.dialog_currency_rate, viewGroup, false);
            var toolbar = root.FindViewById<Toolbar>(Resource.Id.customs_toolbar);
            toolbar.Title = GetString(Resource.String.crd_dlg_title);
            toolbar.InflateMenu(Resource.Menu.dialog_action_menu);
            toolbar.SetOnMenuItemClickListener(this);
            var currCode = root.FindViewById<TextView>(Resource.Id.crd_curr_code);
            currCode.Text = Currency.ShortName;
            var rate = root.FindViewById<EditText>(Resource.Id.crd_rate_value);
            rate.SetFilters(new IInputFilter[] { new DecimalDigitsInputFilter(11, 4) });
            // Writes straight into Currency.Rate: empty text gives 0, and unparsable text keeps
            // the previous rate.
            rate.TextChanged += (sender, e) =>
            {
                double rateValue;
                if (string.IsNullOrEmpty(e.Text.ToString()))
                    rateValue = 0;
                else if (!double.TryParse(e.Text.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out rateValue))
                    rateValue = Currency.Rate;
                Currency.Rate = rateValue;
            };
            // Assigned after the handler is attached, so the handler parses this text back into
            // Currency.Rate; 75.5000 is shown as "75.5".
            rate.Text = Currency.Rate.ToString("#0.0000", CultureInfo.InvariantCulture).TrimEnd('0').TrimEnd('.');
            _amount = root.FindViewById<CustomSpinner>(Resource.Id.crd_amount_value);
            // The chosen adapter item is parsed with int.Parse, so every entry of
            // currency_amount_values must be an integer string.
            _amount.ItemSelected += amount_ItemSelected;
            var amountAdapter = ArrayAdapter.CreateFromResource(
            Activity, Resource.Array.currency_amount_values, Resource.Layout.support_simple_spinner_dropdown_item);
            _amount.Adapter = amountAdapter;
            _amount.DialogIncreaseDP = 40;
            _amount.SpinnerText = Currency.Amount.ToString();
            _date = root.FindViewById<TextView>(Resource.Id.crd_date);
            _date.Text = Currency.BeginDate.ToString(CommonConstants.DateFormat);
            root.FindViewById(Resource.Id.crd_date_container).SetOnClickListener(this);
            root.FindViewById<TextView>(Resource.Id.customs_buttonOk).SetOnClickListener(this);
            return root;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Reopens the date picker that OnPause dismissed, using the day it was showing.
            if (!CommonUtil.Empty(_selectedDate))
                ShowDateDialog(_selectedDate);
        }

        public override void OnPause()
        {
            // The spinner's popup and any open date picker are removed before pausing; the
            // picker's zero-based month is converted back with +1.
            _amount.RemovePopup();
            var dpd = (DatePickerDialog)Activity.SupportFragmentManager.FindFragmentByTag(CommonConstants.DatepickerDialogTag);
            if (dpd != null)
            {
                var day = dpd.SelectedDay;
                _selectedDate = new DateTime(day.Year, day.Month + 1, day.Day);
                dpd.Dismiss();
            }
            else
                _selectedDate = DateTime.MinValue;
            base.OnPause();
        }

        /// <summary>
        /// Every model field is saved, so unsaved edits survive recreation together with the open
        /// picker's day.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutInt(RateIdKey, Currency._id);
            outState.PutString(RateCodeKey, Currency.Code);
            outState.PutString(RateNameKey, Currency.ShortName);
            outState.PutString(RateAlphaKey, Currency.AlphaCode);
            outState.PutDouble(RateRateKey, Currency.Rate);
            outState.PutInt(RateAmountKey, Currency.Amount);
            outState.PutString(RateDateKey, CommonUtil.DtoS(Currency.BeginDate));
            outState.PutString(DialogDateKey, CommonUtil.DtoS(_selectedDate));
        }

        private void amount_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var amount = _amount.Adapter.GetItem(e.Position).ToString();
            Currency.Amount = int.Parse(amount);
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
                case Resource.Id.crd_date_container:
                    // The picker starts from the currently set begin date; ShowDateDialog passes a
                    // zero-based month.
                    ShowDateDialog(Currency.BeginDate);
                    break;
                case Resource.Id.customs_buttonOk:
                    if (SelectedNsiCallBack != null)
                        SelectedNsiCallBack.OnNsiSelected(SelectedNsiTypes.ntCurrencyRates, Currency);
                    Dismiss();
                    break;
            }
        }

        private void ShowDateDialog(DateTime startDate)
        {
            var dpd = DatePickerDialog.NewInstance(this, startDate.Year, startDate.Month - 1, startDate.Day);
            dpd.SetThemeDark(false);
            dpd.SetAccentColor("#" + Convert.ToString(Tools.DatePickerColor(Activity), 16));
            dpd.Show(Activity.SupportFragmentManager, CommonConstants.DatepickerDialogTag);
        }

        public void OnDateSet(DatePickerDialog view, int year, int monthOfYear, int dayOfMonth)
        {
            var date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            // A non-empty message asks for confirmation. Only Yes updates BeginDate and its label;
            // No keeps the previous date.
            var msg = CheckNewDate(date);
            if (!string.IsNullOrEmpty(msg))
            {
                var builder = new Android.App.AlertDialog.Builder(Activity, Tools.AlertDialogColorTheme());
                builder.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon);
                builder.SetTitle(Resource.String.sys_msg_attention);
                builder.SetMessage(msg);
                builder.SetPositiveButton(Resource.String.btn_Yes, (a, b) =>
                {
                    Currency.BeginDate = date;
                    _date.Text = Currency.BeginDate.ToString(CommonConstants.DateFormat);
                });
                builder.SetNegativeButton(Resource.String.btn_No, (a, b) => { });
                builder.Create().Show();
            }
            else
            {
                Currency.BeginDate = date;
                _date.Text = Currency.BeginDate.ToString(CommonConstants.DateFormat);
            }
            
        }

        /// <summary>
        /// Warns for dates more than one day after today: if today is the 10th, the 11th passes and
        /// the 12th warns. It also warns for dates more than five years back, comparing the DtoS
        /// strings ordinally. An empty string means no warning.
        /// </summary>
        private string CheckNewDate(DateTime date)
        {
            if (date > DateTime.Today.AddDays(1))
                return "Введенная дата превышает дату, установленную в системе. Курс может оказаться некорректным. Вы настаиваете на установке даты " +
                    date.ToString(CommonConstants.DateFormat) + "?";
            if (string.Compare(CommonUtil.DtoS(date), CommonUtil.DtoS(DateTime.Today.AddYears(-5)), StringComparison.Ordinal) < 0)
                return "Вы уверены, что хотите править курс на дату " +
                    date.ToString(CommonConstants.DateFormat) + "?";
            return string.Empty;
        }
    }
}
