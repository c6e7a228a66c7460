/*
 * Binds contract journal entries to list rows by overriding three hooks of
 * AdapterCalcJournalCommon. They supply the row layout, a holder that caches the row's child
 * views, and ShowData, which fills those views from a ContractsCalcJournalModel. The constructor
 * sorts the display width into one of three size classes once. ShowData then uses that class to
 * choose a full, short or empty direction caption.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;
using System.Collections.Generic;
using System.Linq;

namespace ru.meldenix.customs.handbook.Adapters
{
    public class ContractsJournalAdapter : AdapterCalcJournalCommon
    {
        /// <summary>
        /// Adds the direction, country and goods views to the inherited holder. Name, ContractDate,
        /// PaymentsAmount, PointIcon and NextIcon are base fields.
        /// </summary>
        protected class ViewHolder : AdapterCalcJournalCommon.ViewHolder
        {
            public TextView DirectionTitle;
            public TextView Direction;
            public TextView CountryTitle;
            public TextView Country;
            public TextView AmountGoods;
            public TextView GoodsCodes;
        }

        protected const string DirectionText = "Направление";
        protected const string DirectionFullText = "Направление перемещения";

        /// <summary>
        /// Set once in the constructor and read on every bind, including by the search subclass.
        /// </summary>
        protected readonly ScreenSize _screenSize;

        protected override int QualifierItemID
        { get { return Resource.Layout.frg_contract_journal_item; } }

        protected override AdapterCalcJournalCommon.ViewHolder CreateNewViewHolder(View convertView)
        {
            ViewHolder tag = new()
            {
                PointIcon = convertView.FindViewById<TextView>(Resource.Id.icPoint),
                NextIcon = convertView.FindViewById<TextView>(Resource.Id.icNext),

                Name = convertView.FindViewById<TextView>(Resource.Id.name),
                DirectionTitle = convertView.FindViewById<TextView>(Resource.Id.directionTitle),
                Direction = convertView.FindViewById<TextView>(Resource.Id.direction),
                ContractDate = convertView.FindViewById<TextView>(Resource.Id.contractDate),
                CountryTitle = convertView.FindViewById<TextView>(Resource.Id.countryTitle),
                Country = convertView.FindViewById<TextView>(Resource.Id.country),
                PaymentsAmount = convertView.FindViewById<TextView>(Resource.Id.paymentsAmount),
                AmountGoods = convertView.FindViewById<TextView>(Resource.Id.amountGoods),
                GoodsCodes = convertView.FindViewById<TextView>(Resource.Id.goodsCodes)
            };

            return tag;
        }

        /// <summary>
        /// Width is measured in density-independent units from the application context, not the
        /// passed context. For example, 1080 px at density 3.0 gives 360, which is ssMiddle.
        /// </summary>
        public ContractsJournalAdapter(Context context, List<BaseCalcJournalModel> qualifierDataList, bool nextAll) : base(context, qualifierDataList, nextAll)
        {
            var displayMetrics = global::Android.App.Application.Context.Resources.DisplayMetrics;
            var widthPixels = displayMetrics.WidthPixels / displayMetrics.Density;
            // Below 320 is small, 320 to 419 is middle, and 420 or more is large.
            if (widthPixels < 320)
                _screenSize = ScreenSize.ssSmall;
            else if (widthPixels < 420)
                _screenSize = ScreenSize.ssMiddle;
            else
                _screenSize = ScreenSize.ssLarge;
        }

        /// <summary>
        /// Chains with nextAll false, then records the preselected row in the base field
        /// _selectedPosition.
        /// </summary>
        public ContractsJournalAdapter(Context context, List<BaseCalcJournalModel> qualifierDataList, int selPosition) : this(context, qualifierDataList, false)
        {
            _selectedPosition = selPosition;
        }

        protected override void ShowData(AdapterCalcJournalCommon.ViewHolder tag, BaseCalcJournalModel model)
        {
            // Both casts require the holder built by CreateNewViewHolder and a contracts model;
            // any other type throws InvalidCastException.
            ContractsJournalAdapter.ViewHolder t = (ContractsJournalAdapter.ViewHolder)tag;
            ContractsCalcJournalModel cModel = (ContractsCalcJournalModel)model;

            t.Name.Text = string.IsNullOrEmpty(cModel.Name) ? " -" : cModel.Name;
            // Small screens show no caption, middle screens the short one, and large screens the
            // full one.
            t.DirectionTitle.Text = _screenSize == ScreenSize.ssSmall ? string.Empty : _screenSize == ScreenSize.ssMiddle ? DirectionText : DirectionFullText;
            t.Direction.Text = CustomsRuleLibrary.DirectionName(cModel.Direction);
            t.ContractDate.Text = cModel.ContractDate.ToString(CommonConstants.DateFormat);
            t.CountryTitle.Text = CustomsRuleLibrary.CountryDirectionTitle(cModel.Direction);
            
            // The country name depends on both the alpha code and the contract date; an empty
            // result is shown as "-".
            string country = NsiContent.WorldCountryName(cModel.CountryAlpha, cModel.ContractDate);
            if (string.IsNullOrEmpty(country))
                country = "-";
            t.Country.Text = country;
            t.PaymentsAmount.Text = CustomsRuleLibrary.GetTableCostVisual(cModel.CustomsPaymentsAmount);
            t.AmountGoods.Text = cModel.AmountGoods.ToString();
            // GoodsCodes is a comma-separated list. Each code is formatted separately and the
            // results are joined with ", ". Null shows "-", while a non-null empty string yields a
            // single formatted empty element.
            t.GoodsCodes.Text = cModel.GoodsCodes != null ? cModel.GoodsCodes.Split(',').Select(x => CustomsRuleLibrary.GoodsCodeTypographicView(x, false)).Aggregate((prev, cur) => prev + ", " + cur) : "-";
        }
    }
}
