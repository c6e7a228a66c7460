/*
 * Edits the manufacture date of a personal-use car on one page of the goods editor and keeps it in
 * a pending field until IsValid runs. The date comes from saved state or from the current goods,
 * is chosen with a date picker that starts at the current value or the contract date, and is
 * rejected if it falls after the contract date. IsValid rejects an empty date, writes back a
 * changed date, and notifies the exchange callback.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Com.Calrario.Materialdatetimepicker.Date;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using System;
using DatePickerDialog = Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class PersonalGoodsCarsDateFragment : ContractCommonGoodsFragment, View.IOnClickListener, DatePickerDialog.IOnDateSetListener
    {
        private const string CarDateKey = "carDateKey";

        private TextView _date;
        private DateTime _dateValue;
        /// <summary>
        /// This is a property, so each access reads ContractBundle.PersonalGoods again instead of
        /// keeping a copy.
        /// </summary>
        private ContractGoodsModel _goods { get => ContractBundle.PersonalGoods; }

        public override GoodsFragmentDialogMode Mode => GoodsFragmentDialogMode.dmAutoMeasureUnits;

        /// <summary>
        /// This page ignores exchanged data. It only sends data, from IsValid.
        /// </summary>
        protected override void ExchangeData(ExchangeTypes et, object data)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_personal_goods_car_date, container, false);

            _date = view.FindViewById<TextView>(Resource.Id.pgCarsDate);
            view.FindViewById(Resource.Id.pgCarsDateClick).SetOnClickListener(this);

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            if (savedInstanceState != null)
            {
                // The date is saved as a string through DtoS/StoD. The goods' stored date is the
                // fallback if the key is missing.
                _dateValue = CommonUtil.StoD(savedInstanceState.GetString(CarDateKey, CommonUtil.DtoS(_goods.PersonalUseCarDate)));
            }
            else
            {
                _dateValue = _goods.PersonalUseCarDate;
            }

            AssignData();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutString(CarDateKey, CommonUtil.DtoS(_dateValue));
        }

        private void AssignData()
        {
            // An empty date shows a fixed placeholder text instead of a formatted date.
            if (!CommonUtil.Empty(_dateValue))
            {
                _date.Text = _dateValue.ToString(CommonConstants.DateFormat);
            }
            else
            {
                _date.Text = "[не указана]";
            }
        }

        public override bool IsValid(bool isPageSelected)
        {
            if (CommonUtil.Empty(_dateValue))
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(Activity, Tools.AlertDialogColorTheme());
                builder.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon);
                builder.SetTitle(Resource.String.str_information);
                builder.SetMessage("Не указана дата изготовления!");
                builder.SetNegativeButton(Resource.String.str_ok, (a, b) => { return; });
                builder.Create().Show();
                return false;
            }
            else
            {
                // A changed date is written to the goods and reported with etPersonalModify and
                // this page's Mode. The method then returns false while the page is selected and
                // true otherwise, even though the date is valid. An unchanged date always returns
                // true.
                if (_dateValue != _goods.PersonalUseCarDate)
                {
                    _goods.PersonalUseCarDate = _dateValue;
                    _exchangeDataCallBack.OnExchangeData(ExchangeTypes.etPersonalModify, Mode);
                    return !isPageSelected;
                }
                return true;
            }
        }

        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.pgCarsDateClick)
            {
                // The picker opens at the contract date when no date is set yet.
                DateTime dt = CommonUtil.Empty(_dateValue) ? _goods.Owner.ContractDate : _dateValue;
                // The picker uses zero-based months, so March 15 is passed as month 2 and comes
                // back as 2 in OnDateSet, where 1 is added again.
                DatePickerDialog picker = DatePickerDialog.NewInstance(this, dt.Year, dt.Month - 1, dt.Day);
                picker.SetThemeDark(false);
                // Formats the colour integer as hexadecimal after a "#".
                picker.SetAccentColor("#" + Convert.ToString(Tools.DatePickerColor(Activity), 16));
                picker.Show(Activity.SupportFragmentManager, CommonConstants.DatepickerDialogTag);
            }
        }

        public void OnDateSet(DatePickerDialog view, int year, int monthOfYear, int dayOfMonth)
        {
            DateTime dt = new DateTime(year, monthOfYear + 1, dayOfMonth);
            // Only dates after the contract date are rejected. A date equal to it is accepted. On
            // rejection a dialog is shown and the previous value is kept.
            if (dt > _goods.Owner.ContractDate)
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(Activity, Tools.AlertDialogColorTheme());
                builder.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon);
                builder.SetTitle(Resource.String.str_information);
                builder.SetMessage("Дата изготовления не может быть больше даты расчета!");
                builder.SetNegativeButton(Resource.String.str_ok, (a, b) => { return; });
                builder.Create().Show();
            }
            else
            {
                _dateValue = dt;
                AssignData();
            }
        }
    }
}
