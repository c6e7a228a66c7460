/*
 * Builds a read-only key/value summary of the chosen personal goods and checks them against the
 * allowed import limit. The price and goods entries are picked by the ValidIndex of two
 * PersonalUses in ContractBundle.Arguments. When the price entry has an aggregate-payment TNVED
 * code, the table gives the goods, code and country, plus a single row naming the aggregate
 * payment. Otherwise it adds cost, measure, duty-free norms and the rate with its exceeding
 * clause. Norm rows and the exceeding clause are left out for the three auto transition signs.
 * IsValid repeats the cost conversion and blocks with an alert when the import value passes
 * EndPoint.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ru.meldenix.customs.handbook.Fragments;
public class PersonalGoodsTotalFragment : ContractCommonGoodsFragment
{
    private TableLayout _table;


    private ContractGoodsModel _goods =>                       ContractBundle.PersonalGoods;
    /// <summary>
    /// Both entries are read on each access and cast with as, so an entry of another type yields
    /// null.
    /// </summary>
    private PersonalUses _personalPriceUses =>                 ContractBundle.Arguments[203] as PersonalUses;
    private PersonalUses _personalGoodsUses =>                 ContractBundle.Arguments[202] as PersonalUses;
    private MeasureUnits _measureUnits =>                      ContractBundle.MeasureUnits;


    public override GoodsFragmentDialogMode Mode { get =>      GoodsFragmentDialogMode.dmInTotal; }

    protected override void ExchangeData(ExchangeTypes et, object data)
    {
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        View view = inflater.Inflate(Resource.Layout.personalgoodstotallayout, container, false);
        _table = view.FindViewById<TableLayout>(Resource.Id.personalgoodstablelayoutid);
        return view;
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        AssignData();
    }


    private void AssignData()
    {
        // Dictionary.Add throws on a repeated key, so every row title added below must be
        // distinct.
        Dictionary<string, string> dict = new Dictionary<string, string>();
        PersonalUsePriceQualifierModel price = (PersonalUsePriceQualifierModel)_personalPriceUses.PersonalUse[_personalPriceUses.ValidIndex];
        dict.Add("Товар:", String.IsNullOrEmpty(_goods.GoodsDescription) ? "---" : _goods.GoodsDescription);
        if (!String.IsNullOrEmpty(price.AggregatePayTnvedCode)) 
        {
            // The code length picks the label: 10 gives "Код товара", 2 "Группа", 4 "Позиция", and
            // any other length "Субпозиция". For example, "8703" gives "Позиция по ТНВЭД:".
            dict.Add( (price.AggregatePayTnvedCode.Length == 10 ? "Код товара" : price.AggregatePayTnvedCode.Length == 2 ? "Группа" : price.AggregatePayTnvedCode.Length == 4 ? "Позиция" : "Субпозиция") + " по ТНВЭД:",
						CustomsRuleLibrary.GoodsCodeTypographicView(price.AggregatePayTnvedCode, false));
		}
        dict.Add("Страна отправления:", String.IsNullOrEmpty(_goods.Owner.CountryAlpha) ? "---" : NsiContent.WorldCountryName(_goods.Owner.CountryAlpha, _goods.Owner.ContractDate));
        // Detailed rows are built only without an aggregate code. With one, the table gets a
        // single payment row naming the aggregate payment.
        if (String.IsNullOrEmpty(price.AggregatePayTnvedCode)) 
        {
            TransitionSignTypes transitionType = ((PersonalUseGoodsQualifierModel)_personalGoodsUses.PersonalUse[_personalGoodsUses.ValidIndex]).TransitionSign;
            // isAuto holds for the three auto transition signs. It suppresses the norm rows and
            // the "в части превышения" clause below.
            bool isAuto = transitionType == TransitionSignTypes.tsAutoNew || transitionType == TransitionSignTypes.tsAutoMiddle || transitionType == TransitionSignTypes.tsAutoOld;
            string strValue;
            // The cost row appears only when a measure unit with code "%" is present.
            if (_measureUnits.FindIndex(x => x.Code == "%" ) >= 0) 
            {
                strValue = $"{CustomsRuleLibrary.GetCostVisual(_goods.CustomsCost)} {NsiContent.CurrencyName(_goods.Owner.CurrencyAlpha, _goods.Owner.ContractDate, true)}";
                if (!isAuto && !CommonUtil.Empty(price.StartPoint)) 
                {
                    if (price.PointSign == CustomsRuleTypes.EurCurrencyCode_D) 
                    {
                        if (_goods.Owner.CurrencyAlpha != CustomsRuleTypes.EurCurrencyCode_A) 
                        {
                            // Cost is converted to rubles unless it is already in rubles, then to
                            // euro at the contract date's rate, rounded to 2 places. For example,
                            // 1000 at rate 90 and factor 1 gives 90000 rubles, and at an euro rate
                            // of 100 that is 900.00 евро. This is done only for a euro norm on
                            // non-auto goods paid in a currency other than euro.
                            double cost = _goods.CustomsCost, payToRub = (_goods.Owner.CurrencyAlpha == CustomsRuleTypes.RusCurrencyCode_A ? cost : (cost * _goods.Owner.CurrencyRate / _goods.Owner.CurrencyRateFactor));
                            double convRate = NsiContent.CurrencyRate(CustomsRuleTypes.EurCurrencyCode_A, _goods.Owner.ContractDate).Rate;
                            cost = Math.Round(payToRub / convRate, 2, MidpointRounding.AwayFromZero);
                            strValue += $" ({CustomsRuleLibrary.GetCostVisual(cost)} евро)";
                        }
                    }
                }
                dict.Add("Стоимость:", strValue);
            }
            // The first unit other than "%" gives one measure row. The VL code uses the
            // engine-volume title, and any other code uses its unit title.
            MeasureUnit measure = _measureUnits.FirstOrDefault(x => x.Code != "%");
            if (measure != null) 
            {
                string strKey = measure.Code == CustomsRuleTypes.VLUnitCode ? CustomsRuleTypes.EngineVolTitle : CustomsRuleLibrary.CodeUnitToTitleString(measure.Code);
                // Six fixed decimals are formatted, then trailing zeros and the dot are trimmed.
                // For example, 1.5 gives "1.5" and 2 gives "2".
                dict.Add(strKey + ":", measure.Value.ToString("#0.000000", CultureInfo.InvariantCulture).TrimEnd('0').TrimEnd('.'));
            }
            strValue = string.Empty;
			if (!isAuto)
			{
				if (!CommonUtil.Empty(price.StartPoint))
				{
					// A euro norm may add an alternative limit when AltStartPoint is set and
					// AltPointSign is not euro. A kg sign gives a weight phrase, and any other
					// sign gives a quantity with its short unit name.
					if (price.PointSign == CustomsRuleTypes.EurCurrencyCode_D)
					{
						strValue = $"Стоимость не превышает сумму, эквивалентную {CustomsRuleLibrary.GetCostVisual(price.StartPoint)} евро";
						if (!CommonUtil.Empty(price.AltStartPoint) && price.AltPointSign != CustomsRuleTypes.EurCurrencyCode_D)
						{
							string strAltValue = string.Empty;
							if (price.AltPointSign == CustomsRuleTypes.KGUnitCode)
							{
								strAltValue = $"вес не превышает {price.AltStartPoint} кг";
							}
							else
							{
								string strAltUnitShort = CustomsRuleLibrary.CodeUnitToShortString(price.AltPointSign, false, _goods.Owner.ContractDate);
								strAltValue = $"количество не превышает {price.AltStartPoint} {strAltUnitShort}";
							}
							strValue += $", и (или) {strAltValue}";
						}
					}
					else if (price.PointSign == CustomsRuleTypes.LTUnitCode) 
					{
						strValue = $"{price.StartPoint} л в расчете на одно физическое лицо, достигшее 18-летнего возраста";
					}
					else
					{
						string unitString = CustomsRuleLibrary.CodeUnitToShortString(price.PointSign, false, _goods.Owner.ContractDate);
						strValue = $"В количестве не более {price.StartPoint} {unitString}";
					}
					dict.Add("Беспошлинная норма ввоза:", strValue);
				}
				// The allowed-quantity row uses PointSign's unit for EndPoint, whatever PointSign
				// is.
				if (!CommonUtil.Empty(price.EndPoint))
				{
					dict.Add("Допустимое кол-во:", $"Не более {price.EndPoint} {CustomsRuleLibrary.CodeUnitToShortString(price.PointSign, false, _goods.Owner.ContractDate)}");
				}
				
			}
			// The alternative rate is appended as a minimum. For a non-auto item with a start
			// point, the clause is added too. For example, a euro PointSign with a kg alternative
			// gives " в части превышения стоимостной и (или) весовой беспошлинной нормы".
			strValue = CustomsRuleLibrary.GetPersonalRateVisual(price.Rate, price.RateSign, price.MeasureUnitCode, _goods.Owner.ContractDate);
			if (!CommonUtil.Empty(price.AltRate))
			{
				strValue += $", но не менее {CustomsRuleLibrary.GetPersonalRateVisual(price.AltRate, price.AltRateSign, price.AltMeasureUnitCode, _goods.Owner.ContractDate)}";
			}
			if (!isAuto && !CommonUtil.Empty(price.StartPoint))
			{
				string startString = " в части превышения ";
				if (price.PointSign == CustomsRuleTypes.EurCurrencyCode_D)
				{
					startString += "стоимостной ";
					if (!CommonUtil.Empty(price.AltStartPoint)) 
					{
						startString += "и (или) ";
                        if (price.AltPointSign == CustomsRuleTypes.KGUnitCode)
						{
							startString += "весовой ";
						}
                        else 
						{
							startString += "количественной ";
                        }
                    }
					startString += "беспошлинной нормы";
				}
				else
				{
					startString += $"количественной нормы {price.StartPoint} {CustomsRuleLibrary.CodeUnitToShortString(price.PointSign, false, _goods.Owner.ContractDate)}";
				}
				strValue += startString;
			}
			dict.Add("Единая ставка таможенного платежа:", strValue);
		}
        else 
        {
            dict.Add("Таможенного платежи:", "Совокупный таможенный платеж");
        }
        // Each entry becomes one row inflated from gooddescriptionrow, with its title and value.
        foreach (KeyValuePair<string, string> pair in dict)
        {
            TableRow tableRow = LayoutInflater.From(Activity).Inflate(Resource.Layout.gooddescriptionrow, null) as TableRow;
            tableRow.FindViewById<TextView>(Resource.Id.gd_keyid).Text =    pair.Key;
            tableRow.FindViewById<TextView>(Resource.Id.gd_valueid).Text =  pair.Value;
            _table.AddView(tableRow);
        }
        _table.RequestLayout();
    }


    /// <summary>
    /// The limit check applies only to items with no aggregate code, that are not auto goods and
    /// have a non-empty EndPoint. The import value is the euro-converted cost for a euro PointSign,
    /// GrossWeight for kg, or AdditionalUnitAmount otherwise.
    /// </summary>
    public override bool IsValid(bool isPageSelected) 
    {
        PersonalUsePriceQualifierModel price = (PersonalUsePriceQualifierModel)_personalPriceUses.PersonalUse[_personalPriceUses.ValidIndex];
        // Each ending completes "Превышен" with the matching grammatical gender, for example
        // "Превышена предельно допустимая цена".
        String WarnTitle() 
        {
            if (price.PointSign == CustomsRuleTypes.EurCurrencyCode_D) return "а предельно допустимая цена";
            if (price.PointSign == CustomsRuleTypes.LTUnitCode) return " предельно допустимый объем";
            return "о предельно допустимое кол-во";
        }
        String WarnUnitName() 
        {
            if (price.PointSign == CustomsRuleTypes.EurCurrencyCode_D) return "евро";
            return CustomsRuleLibrary.CodeUnitToShortString(price.PointSign, false, _goods.Owner.ContractDate);
        }
        if (String.IsNullOrEmpty(price.AggregatePayTnvedCode)) 
        {
            TransitionSignTypes transitionType = ((PersonalUseGoodsQualifierModel)_personalGoodsUses.PersonalUse[_personalGoodsUses.ValidIndex]).TransitionSign;
            bool isAuto = transitionType == TransitionSignTypes.tsAutoNew || transitionType == TransitionSignTypes.tsAutoMiddle || transitionType == TransitionSignTypes.tsAutoOld;
            if (!isAuto) 
            {
                if (!CommonUtil.Empty(price.EndPoint)) 
                {
                    double importValue;
                    if (price.PointSign == CustomsRuleTypes.EurCurrencyCode_D) 
                    {
                        double cost = _goods.CustomsCost, payToRub = (_goods.Owner.CurrencyAlpha == CustomsRuleTypes.RusCurrencyCode_A ? cost : (cost * _goods.Owner.CurrencyRate / _goods.Owner.CurrencyRateFactor));
                        double convRate = NsiContent.CurrencyRate(CustomsRuleTypes.EurCurrencyCode_A, _goods.Owner.ContractDate).Rate;
                        importValue = Math.Round(payToRub / convRate, 2, MidpointRounding.AwayFromZero);
                    }
                    else 
                    {
                        importValue = price.PointSign == CustomsRuleTypes.KGUnitCode ? _goods.GrossWeight : _goods.AdditionalUnitAmount;
                    }
                    // The 1e-07 tolerance lets a value equal to EndPoint pass despite rounding in
                    // double arithmetic. For example, 5.00000001 against 5 still passes.
                    if (importValue > price.EndPoint + 1e-07) 
                    {
                        Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(Activity, Tools.AlertDialogColorTheme());
                        builder.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon);
                        builder.SetTitle(Resource.String.AlertDialogTitle_Warning);
                        builder.SetMessage($"Превышен{WarnTitle()} для личного пользования в размере {price.EndPoint} {WarnUnitName()}!");
                        // The cancel button only closes the alert. False is returned straight
                        // away, without waiting for the user.
                        builder.SetNegativeButton(Resource.String.CommandCancellationLabel, delegate { });
                        builder.Create().Show();
                        return false;
                    }
                }
            }
        }
        return true;
    }
}
