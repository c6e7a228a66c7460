using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ru.meldenix.customs.handbook.CustomsTools
{
    /// <summary>
    /// A measure unit as the rules engine knows it: the code of a rate's unit and its short name
    /// for the period it is valid.
    /// </summary>
    public class MeasureUnitsQualifierCore
    {
        public string Code { get; set; }
        public string ShortName { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }

    /// <summary>
    /// The rules of customs payments shared by the engine and the screens.
    /// </summary>
    public static partial class CustomsRuleLibrary
    {
        internal const double HorsePowerPerKilowatt = 1.35962;
        internal const string ThousandPiecesUnitCode = "798";

        private static readonly DateTime TransitRulesBegin = new DateTime(2004, 1, 1);
        private static readonly DateTime CustomsUnionRulesBegin = new DateTime(2010, 7, 1);
        private static readonly DateTime DeclarationFormBegin = new DateTime(2011, 1, 1);
        private static readonly DateTime WtoAccession = new DateTime(2012, 8, 23);

        /// <summary>Origin certificates are not asked for goods costing up to this many euros.</summary>
        private const double CertificateFreeCostEur = 5000;

        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        /// <summary>The measure units of the reference database, loaded when it is opened.</summary>
        public static List<MeasureUnitsQualifierCore> MeasureUnitsQualifier { get; set; } = new List<MeasureUnitsQualifierCore>();

        #region Directions, customs modes and dates

        public static bool IsImport(this string direction) => direction == CustomsRuleTypes.ImportDirection;

        public static string DirectionName(string direction) => IsImport(direction) ? "Импорт" : "Экспорт";

        public static string CountryDirectionTitle(string direction) => IsImport(direction) ? "Страна происхождения" : "Страна назначения";

        public static ModeRulesType GetModeRules(DateTime date) =>
            date < TransitRulesBegin ? ModeRulesType.mrOld : date < CustomsUnionRulesBegin ? ModeRulesType.mrTransit : ModeRulesType.CM;

        public static string TempImpMode(DateTime date) => "53";

        /// <summary>The temporary import modes, separated by "|".</summary>
        public static string TempImpModes(DateTime date) => GetModeRules(date) == ModeRulesType.CM ? "53" : "53|54";

        public static string TempExpMode(DateTime date) => "23";

        public static string TempExpModes(DateTime date) => GetModeRules(date) == ModeRulesType.CM ? "23" : "23|24";

        public static string ConvCustMode(DateTime date) => "51";

        public static string ConvIntMode(DateTime date) => GetModeRules(date) == ModeRulesType.CM ? "91" : "52";

        public static string ConvOutMode(DateTime date) => "21";

        public static string DestructMode(DateTime date) => GetModeRules(date) == ModeRulesType.CM ? "93" : "73";

        public static string ReExportMode(DateTime date) => "31";

        public static string ReImportMode(DateTime date) => "60";

        /// <summary>
        /// Customs modes under which no payments are due: transit, processing on the customs
        /// territory, re-export, re-import, customs warehouse, free warehouse and free zone,
        /// destruction, refusal in favour of the state and the special procedure.
        /// </summary>
        public static bool PaymentsFreeMode(string mode, DateTime date)
        {
            if (string.IsNullOrEmpty(mode))
                return false;
            var modes = new[] { CustomsRuleTypes.TransitMode, ConvCustMode(date), ReExportMode(date), ReImportMode(date), "70", "77", "78", DestructMode(date), "94", CustomsRuleTypes.SpecialMode };
            return modes.Contains(mode);
        }

        /// <summary>
        /// Whether a customs mode may be declared for the direction: an import excludes the export
        /// modes and an export the import modes.
        /// </summary>
        public static bool ValidCustomsMode(string mode, string direction, DateTime date)
        {
            if (string.IsNullOrEmpty(mode) || mode == CustomsRuleTypes.NullMode)
                return false;
            IEnumerable<string> excluded = IsImport(direction)
                ? new[] { CustomsRuleTypes.ExportMode, ReExportMode(date), CustomsRuleTypes.EmbassyMode, CustomsRuleTypes.SocialObjMode, ConvOutMode(date) }.Concat(TempExpModes(date).Split('|'))
                : new[] { CustomsRuleTypes.ImportMode, ReImportMode(date), CustomsRuleTypes.ReImpFreeMode07, CustomsRuleTypes.ImportFreeMode, ConvCustMode(date), ConvIntMode(date), DestructMode(date) }.Concat(TempImpModes(date).Split('|'));
            return !excluded.Contains(mode);
        }

        public static bool WTODate(DateTime date) => date >= WtoAccession;

        /// <summary>The base duty rates of the WTO schedule and the rules on preferences that go with them.</summary>
        public static bool NewBaseDutyRuleDate(DateTime date) => date >= WtoAccession;

        /// <summary>The preference string has the seven-letter layout of the declaration form.</summary>
        public static bool WidePreferenceDate(DateTime date) => date >= DeclarationFormBegin;

        #endregion

        #region Goods codes

        /// <summary>
        /// Passenger cars (heading 8703); without strict also buses, lorries and motorcycles.
        /// </summary>
        public static bool IsCarCode(string code, bool strict)
        {
            if (string.IsNullOrEmpty(code))
                return false;
            if (code.StartsWith("8703", StringComparison.Ordinal))
                return true;
            return !strict && (code.StartsWith("8702", StringComparison.Ordinal) || code.StartsWith("8704", StringComparison.Ordinal) || code.StartsWith("8711", StringComparison.Ordinal));
        }

        /// <summary>Aircraft (heading 8802) and vessels (group 89).</summary>
        public static bool IsAviaShipCode(string code) =>
            !string.IsNullOrEmpty(code) && (code.StartsWith("8802", StringComparison.Ordinal) || code.StartsWith("89", StringComparison.Ordinal));

        /// <summary>
        /// A certificate of origin is needed for preferences when the cost in roubles is above
        /// the euro limit at the given euro rate.
        /// </summary>
        public static bool IsCertifRequired(double cost, double eurRate, DateTime date) =>
            eurRate > 0 && cost / eurRate > CertificateFreeCostEur;

        /// <summary>
        /// A TN VED code in groups "XXXX XX XXX X", with a four-digit additional code after it.
        /// With foolHarf the groups are joined by non-breaking spaces so the code is never split
        /// between lines.
        /// </summary>
        public static string GoodsCodeTypographicView(string code, bool foolHarf = true)
        {
            if (string.IsNullOrEmpty(code))
                return code;
            char space = foolHarf ? '\u00A0' : ' ';
            var parts = new List<string>();
            int[] widths = { 4, 2, 3, 1, 4 };
            int pos = 0;
            foreach (int width in widths)
            {
                if (pos >= code.Length)
                    break;
                parts.Add(code.Substring(pos, Math.Min(width, code.Length - pos)));
                pos += width;
            }
            if (pos < code.Length)
                parts.Add(code.Substring(pos));
            return string.Join(space.ToString(), parts);
        }

        /// <summary>An OKP code as "XX XXXX".</summary>
        public static string OkpCodeTypographicView(string code) =>
            string.IsNullOrEmpty(code) || code.Length <= 2 ? code : code.Substring(0, 2) + " " + code.Substring(2);

        #endregion

        #region Payments

        public static string GetPaymentName(PaymentType pt, bool import)
        {
            if (pt == PaymentType.ptDuty)
                return import ? "Ввозная таможенная пошлина" : "Вывозная таможенная пошлина";
            return CustomsRuleTypes.PaymentNames[(int)pt];
        }

        /// <summary>
        /// The payment code a rate gets when its table gives none: the customs fee by the
        /// classifier in force on the date, import and export duties, taxes and the other
        /// payments by the classifier of 2011.
        /// </summary>
        public static string PaymentCode(PaymentType pt, bool import, DateTime date, string country)
        {
            switch (pt)
            {
                case PaymentType.ptCustoms:
                    return date < new DateTime(2009, 1, 1) ? "10" : date < DeclarationFormBegin ? "100" : "1010";
                case PaymentType.ptDuty:
                case PaymentType.ptDutyAdditional:
                    return import ? "2010" : "2020";
                case PaymentType.ptSpecialDuty:
                    return "6010";
                case PaymentType.ptWarrantyDuty:
                    return "6020";
                case PaymentType.ptWarrantyPolice:
                    return "6030";
                case PaymentType.ptExcise:
                    return "5020";
                case PaymentType.ptVAT:
                    return "5010";
                case PaymentType.pkImportDuty:
                    return "5030";
                case PaymentType.ptRecycling:
                case PaymentType.pkRecyclingDeposit:
                    return "1090";
                case PaymentType.ptWarranties:
                    return "9090";
                default:
                    return string.Empty;
            }
        }

        #endregion

        #region Currencies and units

        public static bool RusCurrency(string code) =>
            code == CustomsRuleTypes.RusCurrencyCode_A || code == CustomsRuleTypes.RusCurrencyCode_D || code == CustomsRuleTypes.RusCurrencyOld_D;

        private static readonly Dictionary<string, string> CurrencyShortNames = new Dictionary<string, string>
        {
            { CustomsRuleTypes.RusCurrencyCode_A, "руб" }, { CustomsRuleTypes.RusCurrencyCode_D, "руб" }, { CustomsRuleTypes.RusCurrencyOld_D, "руб" },
            { CustomsRuleTypes.USACurrencyCode_A, "дол.США" }, { CustomsRuleTypes.USACurrencyCode_D, "дол.США" },
            { CustomsRuleTypes.EurCurrencyCode_A, "евро" }, { CustomsRuleTypes.EurCurrencyCode_D, "евро" },
            { CustomsRuleTypes.GBRCurrencyCode_A, "фунт.ст." }, { CustomsRuleTypes.GBRCurrencyCode_D, "фунт.ст." },
            { CustomsRuleTypes.SWECurrencyCode_A, "шв.крон" }, { CustomsRuleTypes.SWECurrencyCode_D, "шв.крон" },
            { CustomsRuleTypes.CHICurrencyCode_A, "юаней" }, { CustomsRuleTypes.CHICurrencyCode_D, "юаней" },
            { CustomsRuleTypes.JAPCurrencyCode_A, "йен" }, { CustomsRuleTypes.JAPCurrencyCode_D, "йен" }
        };

        private static string CurrencyShortName(string code) =>
            code != null && CurrencyShortNames.TryGetValue(code, out var name) ? name : code;

        /// <summary>
        /// The short name of a unit valid on the date; an unknown unit gives its code when
        /// codeIfUnknown is set, otherwise null.
        /// </summary>
        public static string CodeUnitToShortString(string code, bool codeIfUnknown, DateTime date)
        {
            if (string.IsNullOrEmpty(code))
                return codeIfUnknown ? code : null;
            if (code == CustomsRuleTypes.AccountingCostCode)
                return "руб";
            var name = MeasureUnitsQualifier
                .Where(x => x.Code == code && x.BeginDate <= date && (x.EndDate <= DateTime.MinValue || x.EndDate > date))
                .Select(x => x.ShortName)
                .FirstOrDefault();
            return name ?? MeasureUnitsQualifier.Where(x => x.Code == code).Select(x => x.ShortName).LastOrDefault() ?? (codeIfUnknown ? code : null);
        }

        /// <summary>The caption of a quantity field in a unit.</summary>
        public static string CodeUnitToTitleString(string code)
        {
            if (code == CustomsRuleTypes.KGUnitCode)
                return "Вес нетто, кг";
            if (code == CustomsRuleTypes.AccountingCostCode)
                return "Расчетная стоимость, руб";
            return $"Количество, {CodeUnitToShortString(code, true, DateTime.Today)}";
        }

        /// <summary>The unit as named in the message about a missing quantity.</summary>
        public static string CodeUnitToErrorString(string code) =>
            code == CustomsRuleTypes.AccountingCostCode ? "расчетная стоимость" : CodeUnitToShortString(code, true, DateTime.Today);

        #endregion

        #region Texts of values

        private static string Number(double value) => value.ToString("0.####", Invariant);

        private static string Money(double value, string format) =>
            value.ToString(format, new NumberFormatInfo { NumberGroupSeparator = " ", NumberDecimalSeparator = ".", NumberGroupSizes = new[] { 3 } });

        /// <summary>An amount with two decimals, e.g. "1 234 567.80".</summary>
        public static string GetTableCostVisual(double value) => Money(value, "#,0.00");

        /// <summary>An amount without trailing zero decimals, e.g. "1 234 567.8".</summary>
        public static string GetCostVisual(double value) => Money(value, "#,0.##");

        public static string GetPriceVisual(double value) => Money(value, "#,0.00");

        public static string GetDeflection(double value) => "±" + Money(value, "#,0.00");

        /// <summary>A currency rate, e.g. "90.1234 руб за 1 на 01.02.2024".</summary>
        public static string CurrencyRateTypographicView(double rate, int factor, DateTime date)
        {
            var result = $"{rate.ToString("0.0000", Invariant)} руб за {(factor == 0 ? 1 : factor)}";
            return date > DateTime.MinValue ? result + $" на {date.ToString("dd.MM.yyyy", Invariant)}" : result;
        }

        /// <summary>
        /// The unit part of a rate: "%" for ad valorem, otherwise the currency per unit, e.g.
        /// "евро/кг".
        /// </summary>
        public static string FormRateName(double rate, int factor, string sign, string unitCode, bool html, DateTime date)
        {
            if (sign == "%" || string.IsNullOrEmpty(sign))
                return sign ?? string.Empty;
            var unit = CodeUnitToShortString(unitCode, true, date);
            return string.IsNullOrEmpty(unit) ? CurrencyShortName(sign) : $"{CurrencyShortName(sign)}/{unit}";
        }

        /// <summary>
        /// A rate as text, e.g. "15%" or "0.3 евро/кг", with "x factor" when it has a
        /// coefficient; in bold for the HTML pages.
        /// </summary>
        public static string GetRateVisual(double rate, double factor, string sign, string unitCode, DateTime date, bool html = true)
        {
            var name = FormRateName(rate, 0, sign, unitCode, html, date);
            var result = name == "%" ? Number(rate) + "%" : $"{Number(rate)} {name}".TrimEnd();
            if (Math.Abs(factor) > 1e-7 && Math.Abs(factor - 1) > 1e-7)
                result += " x " + Number(factor);
            return html ? $"<b>{result}</b>" : result;
        }

        /// <summary>The added part of a combined rate, " + 0.1 евро/кг", or nothing.</summary>
        public static string GetAddVisual(double rate, double factor, string sign, string unitCode, DateTime date, bool html = true) =>
            Math.Abs(rate) < 1e-7 ? string.Empty : " + " + GetRateVisual(rate, factor, sign, unitCode, date, html);

        public static string GetPersonalRateVisual(double rate, string sign, string unitCode, DateTime date) =>
            GetRateVisual(rate, 0, sign, unitCode, date, false);

        /// <summary>
        /// Declaration features that a prohibition names, quoted, each on its own line when there
        /// are several.
        /// </summary>
        public static string CustomsDeclarationFeatureHtmlName(string features)
        {
            var codes = (features ?? string.Empty).Split(',').Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
            var start = codes.Count > 1 ? "<br>- \"" : "\"";
            return string.Join("; ", codes.Select(x => start + x + "\""));
        }

        #endregion
    }
}
