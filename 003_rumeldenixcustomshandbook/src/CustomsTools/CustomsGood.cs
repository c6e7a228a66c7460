using System;
using System.Collections.Generic;
using System.Linq;

namespace ru.meldenix.customs.handbook.CustomsTools
{
    /// <summary>
    /// A quantity of the goods in a unit of measure.
    /// </summary>
    public class UnitAmount
    {
        public string Code { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>
    /// Reference data shown with the goods info; each list is stored as the caller's model list.
    /// </summary>
    public class GoodsAdditionalInfo
    {
        public object AveragePrices { get; set; }
        public object IntelPropertiesCode { get; set; }
        public object IntelPropertiesCommon { get; set; }
        public object TaxonomicDecisions { get; set; }
        public object DeliveryPlaces { get; set; }
        public object GreyImport { get; set; }
        public object Ecolog { get; set; }
        public Tuple<string, string> PraxisCodes { get; set; }
    }

    /// <summary>
    /// A good of a customs document: its code, origin, quantities, customs cost in roubles, and
    /// what the engine found for it: payments, requirements, the preference string (graph 36 of
    /// the declaration) and whether it carries an export duty.
    /// </summary>
    public class CustomsGood
    {
        public GenericCustomsDocumentCore Owner { get; internal set; }
        public string GoodsCode { get; set; }
        public string AddGoodsCode { get; set; }
        /// <summary>The full ten-digit code a shorter GoodsCode was looked up as.</summary>
        public string GoodsFindCode { get; set; }
        public string GoodsDescription { get; set; }
        public string OriginCountryCode { get; set; }
        public bool OriginCertPresence { get; set; }
        public double NetWeight { get; set; }
        public double GrossWeight { get; set; }
        public UnitAmount AddUnitAmount { get; private set; } = new UnitAmount();
        public UnitAmount DiffUnitAmount1 { get; private set; } = new UnitAmount();
        public UnitAmount DiffUnitAmount2 { get; private set; } = new UnitAmount();
        public double InvoicedCost { get; set; }
        public double CustomsCost { get; set; }
        public string DutyPaymentCode { get; set; }
        public string ExcisePaymentCode { get; set; }
        public string Preferences { get; set; }
        public bool ExportDutySign { get; set; }

        /// <summary>
        /// The duty is lowered by the preference for goods from developing countries.
        /// </summary>
        public bool DevelPref { get; internal set; }

        public CustomsPayments Payments { get; private set; } = new CustomsPayments();
        public CustomsRequirements CustomsRequirements { get; private set; } = new CustomsRequirements();
        public GoodsAdditionalInfo AdditionalInfo { get; private set; } = new GoodsAdditionalInfo();

        /// <summary>
        /// Before AcceptData (toEngine) the preferences start from the defaults of the document
        /// date, which the stored ones may then override (SmartCopyPreferences); after it they
        /// are taken from the engine.
        /// </summary>
        public void SetPreferences(AcceptCustomsDataCore acceptData, bool toEngine)
        {
            if (toEngine)
                Preferences = GoodsPreferences.Default(Owner.Date);
            else if (acceptData.ResultPreferences != null)
                Preferences = acceptData.ResultPreferences;
        }

        /// <summary>
        /// Takes the releases chosen in a stored preference string, written in the layout of
        /// any date, into this good's preferences.
        /// </summary>
        public void SmartCopyPreferences(string preferences)
        {
            Preferences = GoodsPreferences.Read(preferences, Owner.Date).ToString();
        }

        public CustomsGood DeepClone(GenericCustomsDocumentCore owner)
        {
            var result = (CustomsGood)MemberwiseClone();
            result.Owner = owner;
            result.AddUnitAmount = new UnitAmount { Code = AddUnitAmount.Code, Amount = AddUnitAmount.Amount };
            result.DiffUnitAmount1 = new UnitAmount { Code = DiffUnitAmount1.Code, Amount = DiffUnitAmount1.Amount };
            result.DiffUnitAmount2 = new UnitAmount { Code = DiffUnitAmount2.Code, Amount = DiffUnitAmount2.Amount };
            result.Payments = new CustomsPayments();
            result.Payments.AddRange(Payments.Select(x => x.DeepClone()));
            result.CustomsRequirements = new CustomsRequirements();
            result.CustomsRequirements.AddRange(CustomsRequirements);
            result.AdditionalInfo = AdditionalInfo;
            return result;
        }

        /// <summary>
        /// The quantity of the goods in a unit: net (else gross) weight for kilograms and tonnes
        /// when a weight is given, otherwise the additional or a different unit with that code,
        /// converting horsepower and kilowatts, pieces and thousands of pieces. A rate without a
        /// unit is charged once.
        /// </summary>
        internal double Quantity(string unitCode)
        {
            if (string.IsNullOrEmpty(unitCode))
                return 1;
            double weight = Math.Abs(NetWeight) > 1e-7 ? NetWeight : GrossWeight;
            if (unitCode == CustomsRuleTypes.KGUnitCode && Math.Abs(weight) > 1e-7)
                return weight;
            if (unitCode == CustomsRuleTypes.TNUnitCode && Math.Abs(weight) > 1e-7)
                return weight / 1000.0;
            double amount;
            if (TryAmount(unitCode, out amount))
                return amount;
            if (unitCode == CustomsRuleTypes.HPUnitCode && TryAmount(CustomsRuleTypes.KWUnitCode, out amount))
                return amount * CustomsRuleLibrary.HorsePowerPerKilowatt;
            if (unitCode == CustomsRuleTypes.KWUnitCode && TryAmount(CustomsRuleTypes.HPUnitCode, out amount))
                return amount / CustomsRuleLibrary.HorsePowerPerKilowatt;
            if (unitCode == CustomsRuleLibrary.ThousandPiecesUnitCode && TryAmount(CustomsRuleTypes.PCUnitCode, out amount))
                return amount / 1000.0;
            if (unitCode == CustomsRuleTypes.PCUnitCode && TryAmount(CustomsRuleLibrary.ThousandPiecesUnitCode, out amount))
                return amount * 1000.0;
            return 0;
        }

        private bool TryAmount(string unitCode, out double amount)
        {
            foreach (var unit in new[] { AddUnitAmount, DiffUnitAmount1, DiffUnitAmount2 })
            {
                if (unit.Code == unitCode)
                {
                    amount = unit.Amount;
                    return true;
                }
            }
            amount = 0;
            return false;
        }
    }

    /// <summary>
    /// The goods of a document; New adds a good owned by it.
    /// </summary>
    public class CustomsGoods : List<CustomsGood>
    {
        private readonly GenericCustomsDocumentCore _owner;

        public CustomsGoods(GenericCustomsDocumentCore owner)
        {
            _owner = owner;
        }

        public CustomsGood New()
        {
            var result = new CustomsGood { Owner = _owner };
            Add(result);
            return result;
        }
    }

    /// <summary>
    /// The preference string of a good (graph 36 of the declaration). From WidePreferenceDate it
    /// has seven letters: two for the customs fees, two for the duty, one for the excise, two for
    /// VAT; before it four, one each. "О" is the general order; a release from the payment is
    /// "ПИ" for the duty, "И" for the excise, "НИ" for VAT, or "А" in the short form; "Г" marks
    /// the preference for developing countries, "ВТ" and "ИР" the free trade rates for Vietnam
    /// and Iran.
    /// </summary>
    internal class GoodsPreferences
    {
        public bool Wide;
        public string Fees;
        public string Duty;
        public string Excise;
        public string Vat;

        public bool DutyExempt => Duty == "ПИ" || Duty == "А";
        public bool ExciseExempt => Excise == "И" || Excise == "А";
        public bool VatExempt => Vat == "НИ" || Vat == "А";

        public static string Default(DateTime date) => CustomsRuleLibrary.WidePreferenceDate(date) ? "ООООООО" : "ОООО";

        public static string DutyExemptCode(bool wide) => wide ? "ПИ" : "А";
        public static string ExciseExemptCode(bool wide) => wide ? "И" : "А";
        public static string VatExemptCode(bool wide) => wide ? "НИ" : "А";
        public static string General(bool wide, int width) => wide ? new string('О', width) : "О";

        public static string Normalize(string value, bool wide)
        {
            int length = wide ? 7 : 4;
            value = value ?? string.Empty;
            return value.Length >= length ? value.Substring(0, length) : value + new string('О', length - value.Length);
        }

        /// <summary>
        /// Reads a string by its length: seven letters or more are the wide layout, anything
        /// shorter the short one.
        /// </summary>
        public static GoodsPreferences Read(string value)
        {
            bool wide = (value ?? string.Empty).Length >= 7;
            value = Normalize(value, wide);
            return wide
                ? new GoodsPreferences { Wide = true, Fees = value.Substring(0, 2), Duty = value.Substring(2, 2), Excise = value.Substring(4, 1), Vat = value.Substring(5, 2) }
                : new GoodsPreferences { Wide = false, Fees = value.Substring(0, 1), Duty = value.Substring(1, 1), Excise = value.Substring(2, 1), Vat = value.Substring(3, 1) };
        }

        /// <summary>
        /// Reads a string in the layout of the date; a string in the other layout keeps only its
        /// releases.
        /// </summary>
        public static GoodsPreferences Read(string value, DateTime date)
        {
            bool wide = CustomsRuleLibrary.WidePreferenceDate(date);
            var result = Read(string.IsNullOrEmpty(value) ? Default(date) : value);
            if (result.Wide == wide)
                return result;
            return new GoodsPreferences
            {
                Wide = wide,
                Fees = General(wide, 2),
                Duty = result.DutyExempt ? DutyExemptCode(wide) : General(wide, 2),
                Excise = result.ExciseExempt ? ExciseExemptCode(wide) : "О",
                Vat = result.VatExempt ? VatExemptCode(wide) : General(wide, 2)
            };
        }

        public override string ToString() => Fees + Duty + Excise + Vat;
    }
}
