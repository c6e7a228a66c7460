/*
 * Shows a read-only summary of the goods as two-column table rows: code, country, customs cost,
 * the valid rate of each payment and the measure unit values. Labels and values go into a
 * dictionary, and each entry is inflated as a row. The page has no inputs, so validation always
 * passes.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Utils;
using System;
using System.Collections.Generic;
using static ru.meldenix.customs.handbook.Common.ContractBaseFragment;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class ContractGoodsTotalFragment : ContractCommonGoodsFragment
    {
        private CustomsGood _calcGoods
        {
            // Calculated goods, whose payments and rates supply the rate rows; the argument must
            // be present, or the indexer throws.
            get { return (ContractBundle.Arguments[ArgsKeys.aaCalcGoods] as CustomsGood)!; }
        }

        private MeasureUnits _measureUnits => ContractBundle.MeasureUnits;
        private string? _aggregateTnvedCode
        {
            get
            {
                if (ContractBundle.Arguments.TryGetValue(ArgsKeys.aaAggregateTnvedCode, out object value)) return (string)value;
                return null;
            }
        }

        private TableLayout _table = null!;

        public override GoodsFragmentDialogMode Mode => GoodsFragmentDialogMode.dmInTotal;

        protected override void ExchangeData(ExchangeTypes et, object? data)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
        {
            View result = inflater.Inflate(Resource.Layout.contract_standard_goods_total, container, false);
            _table = result.FindViewById<TableLayout>(Resource.Id.contract_standard_goods_total_contents)!;
            return result;
        }

        public override void OnViewCreated(View view, Bundle? savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            AssignData();
        }

        private void AssignData()
        {
            Dictionary<string, string> content = new Dictionary<string, string>();
            // The stored code and additional code are joined and formatted for display, as in the
            // code page's grouped view.
            content.Add("Код товара по ТНВЭД:", CustomsRuleLibrary.GoodsCodeTypographicView(_goods.GoodsCode + _goods.AddGoodsCode, false));
            if (CustomsRuleLibrary.IsImport(_goods.Owner!.Direction))
            {
                content.Add("Страна происхождения:", string.IsNullOrEmpty(_goods.OriginCountryAlpha) ? "---" : NsiContent.WorldCountryName(_goods.OriginCountryAlpha, _goods.Owner.ContractDate));
                // The origin certificate row appears only for imports without an aggregate code,
                // and it is blank when no origin country is set.
                if (string.IsNullOrEmpty(_aggregateTnvedCode))
                {
                    content.Add("Сертификат происхождения:",
                        !string.IsNullOrEmpty(_goods.OriginCountryAlpha)
                            ? _goods.OriginCertPresence
                                ? "есть"
                                : "отсутствует"
                            : string.Empty);
                }
            }
            else
                content.Add("Страна назначения:", string.IsNullOrEmpty(_goods.Owner.CountryAlpha) ? "---" : NsiContent.WorldCountryName(_goods.Owner.CountryAlpha, _goods.Owner.ContractDate));
            content.Add("Таможенная стоимость:", $"{CustomsRuleLibrary.GetCostVisual(_goods.CustomsCost)} {NsiContent.CurrencyName(_goods.Owner.CurrencyAlpha, _goods.Owner.ContractDate, true)}");
            // Payments without rates get no row. Each title must be distinct, since Dictionary.Add
            // throws on a duplicate key.
            foreach (CustomsPayment payment in _calcGoods.Payments)
                if (payment.Rates.Count > 0)
                {
                    string title = $"Ставка {CustomsRuleTypes.PaymentOfNames[(int)payment.InternalType!]}:";
                    // ValidRate is an index into Rates. The text joins the base rate, the
                    // additional part, and then the optional minimum and maximum clauses.
                    CustomsRate rate = payment.Rates[payment.ValidRate];
                    string value = $"{CustomsRuleLibrary.GetRateVisual(rate.Rate.RateValue, rate.Rate.Factor, rate.Rate.RateSign, rate.Rate.UnitCode, _goods.Owner.ContractDate, false)}{CustomsRuleLibrary.GetAddVisual(rate.AddRate.RateValue, rate.AddRate.Factor, rate.AddRate.RateSign, rate.AddRate.UnitCode, _goods.Owner.ContractDate, false)}";
                    if (!CommonUtil.Empty(rate.AltRate.RateValue))
                        value += ", но не менее " + CustomsRuleLibrary.GetRateVisual(rate.AltRate.RateValue, rate.AltRate.Factor, rate.AltRate.RateSign, rate.AltRate.UnitCode, _goods.Owner.ContractDate, false);
                    // The maximum clause is formatted for Options.TnvedViewDate, while the other
                    // rate parts use the contract date.
                    if (!CommonUtil.Empty(rate.MaxRate.RateValue))
                        value += ", но не более " + CustomsRuleLibrary.GetRateVisual(rate.MaxRate.RateValue, rate.MaxRate.Factor, rate.MaxRate.RateSign, rate.MaxRate.UnitCode, Options.TnvedViewDate, false);
                    content.Add(title, value);
                }
            foreach (MeasureUnit measureUnit in _measureUnits)
                content.Add($"{CustomsRuleLibrary.CodeUnitToTitleString(measureUnit.Code)}:", measureUnit.Value.ToString("#0.000000", System.Globalization.CultureInfo.InvariantCulture).TrimEnd('0').TrimEnd('.'));
            foreach (KeyValuePair<string, string> element in content)
            {
                TableRow row = (TableRow)LayoutInflater.From(Activity).Inflate(Resource.Layout.contract_common_commodity_group_total_content_element, null)!;
                row.FindViewById<TextView>(Resource.Id.contract_common_commodity_groupTotal_ceName)!.Text = element.Key;
                row.FindViewById<TextView>(Resource.Id.contract_common_commodity_groupTotal_ceValue)!.Text = element.Value;
                _table.AddView(row);
            }
            // Requests a layout pass after all rows have been added.
            _table.RequestLayout();
        }

        public override bool IsValid(bool isPageSelected) { return true; }
    }
}
