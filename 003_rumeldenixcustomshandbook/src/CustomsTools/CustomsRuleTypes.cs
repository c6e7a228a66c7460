using System;

namespace ru.meldenix.customs.handbook.CustomsTools
{
    /// <summary>
    /// Kinds of customs payments. The numbers are stored as ContractPayCalc.InternalCode, where 0
    /// marks the customs fee lines, and the payment lists are kept in this order: the wizard pages
    /// follow it and the rate history link is offered from ptDuty to ptWarrantyDuty. The goods
    /// info links carry the names, so the names of the shown kinds start with "pt". The personal
    /// screens read 8 as the single rate, 9 as the recycling fee of a personal calculation and 10
    /// as the single total.
    /// </summary>
    public enum PaymentType
    {
        ptCustoms,
        ptDuty,
        ptDutyAdditional,
        ptSpecialDuty,
        ptExcise,
        ptVAT,
        ptWarrantyDuty,
        ptWarrantyPolice,
        pkImportDuty,
        pkRecyclingDeposit,
        pkAggregatePayment,
        ptRecycling,
        ptWarranties,
        ptUncalculated
    }

    /// <summary>
    /// Kinds of non-tariff requirements; the numbers are the values of the requirement column of
    /// the Requirements table.
    /// </summary>
    public enum RequirementType
    {
        rtLicense,
        rtSafetyCertificate,
        rtOriginCertificate,
        rtCustomsProhibition,
        rtCheckingCustomsCost,
        rtPresentRegistration,
        rtExpertOperation,
        rtSpecialDeclaration,
        rtCulturalasValue,
        rtNonTariff,
        rtNonTariffPreferentialRegime,
        rtExciseMark
    }

    /// <summary>
    /// Parameters attached to a requirement: the customs modes or declaration features it is
    /// limited to, free text, the prefix naming the document, the agreeing and the issuing
    /// departments, and a warning.
    /// </summary>
    public enum AddParameterType
    {
        aptLocalObligatory,
        aptCommon,
        aptPrefixText,
        aptAgreeingDepartment,
        aptOrgDepartment,
        aptExtraInfo
    }

    /// <summary>
    /// Trade regime of a country on a date. The second group of names is the vocabulary of the
    /// country list and stands for the same flags.
    /// </summary>
    [Flags]
    public enum CountryModes
    {
        cmNone = 0,
        cmUnknown = 1 << 0,
        cmDeveloping = 1 << 1,
        cmLeastDeveloped = 1 << 2,
        cmCstSng = 1 << 3,
        cmCstEurasia = 1 << 4,
        cmNoFreeTrade = 1 << 5,
        cmNoMostFavored = 1 << 6,
        cmUnionEurope = 1 << 7,
        cmUnionRussia = 1 << 8,
        cmMftForAll = 1 << 9,
        cmUnitedNations = 1 << 10,
        cmYugoslavia = 1 << 11
    }

    /// <summary>
    /// amTaxed fills a good for the goods info screen, amPrecalc for a calculation of payments,
    /// Finance the rate history of one payment.
    /// </summary>
    public enum AcceptMode
    {
        amTaxed,
        amPrecalc,
        Finance
    }

    /// <summary>
    /// Whether the recycling fee is calculated, and by the rates for commercial import or for
    /// personal use.
    /// </summary>
    public enum CalcRecyclingMode
    {
        irNone,
        irCommercial,
        irPersonal
    }

    /// <summary>
    /// The customs legislation in force on a date: before 2004, the Customs Code of 2004, the
    /// Customs Code of the Customs Union from 1 July 2010. The number indexes per-period tables.
    /// </summary>
    public enum ModeRulesType
    {
        mrOld,
        mrTransit,
        CM
    }

    /// <summary>
    /// Which part of a rate gives the payment: the main rate, the alternative "but not less than"
    /// rate when it comes out larger, the "but not more than" cap, or a treaty rate that is
    /// applied as a whole.
    /// </summary>
    public enum SuitableRate
    {
        Main,
        Alt,
        Max,
        Treaty
    }

    /// <summary>
    /// The calculation journals: contracts or goods for personal use.
    /// </summary>
    public enum PersonalUseArg
    {
        pmContracts,
        pmPersonalUse
    }

    /// <summary>
    /// Codes and texts of the customs rules.
    /// </summary>
    public static class CustomsRuleTypes
    {
        #region Directions and customs modes

        public const string ImportDirection = "ИМ";
        public const string ExportDirection = "ЭК";

        public const string NullMode = "00";
        public const string ExportMode = "10";
        public const string ImportMode = "40";
        public const string TransitMode = "80";
        public const string SpecialMode = "96";
        public const string ImportFreeMode = "41";
        public const string EmbassyMode = "30";
        public const string SocialObjMode = "32";
        public const string ReImpFreeMode07 = "61";
        public const string CustStoreImpMode07 = "70";
        public const string CustStoreExpMode07 = "71";
        public const string SupplyImpModeOld = "75";
        public const string SupplyExpModeOld = "25";
        public const string MilitaryImpModeOld = "76";
        public const string MilitaryExpModeOld = "26";
        public const string ExceedImpModeOld = "77";
        public const string ExceedExpModeOld = "27";

        #endregion

        #region Measure units

        public const string KGUnitCode = "166";
        public const string TNUnitCode = "168";
        public const string LTUnitCode = "112";
        public const string VLUnitCode = "111";
        public const string HPUnitCode = "251";
        public const string KWUnitCode = "214";
        public const string PCUnitCode = "796";
        public const string GoodsCountCode = "796";
        /// <summary>
        /// The estimated cost of tobacco goods (maximum retail price times packs), entered in
        /// roubles like a quantity; an ad valorem rate in this unit is taken from it instead of the
        /// customs cost.
        /// </summary>
        public const string AccountingCostCode = "РСТ";

        public const string MeasureUnitErrorFmt = "Не указано количество товара в единицах измерения \"{0}\"";
        public const string EngineVolTitle = "Объем двигателя, куб.см";

        #endregion

        #region Currencies

        public const string RusCurrencyCode_A = "RUB";
        public const string RusCurrencyCode_D = "643";
        public const string RusCurrencyOld_D = "810";
        public const string EurCurrencyCode_A = "EUR";
        public const string EurCurrencyCode_D = "978";
        public const string USACurrencyCode_A = "USD";
        public const string USACurrencyCode_D = "840";
        public const string GBRCurrencyCode_A = "GBP";
        public const string GBRCurrencyCode_D = "826";
        public const string FINCurrencyCode_A = "FIM";
        public const string FINCurrencyCode_D = "246";
        public const string SWECurrencyCode_A = "SEK";
        public const string SWECurrencyCode_D = "752";
        public const string CHICurrencyCode_A = "CNY";
        public const string CHICurrencyCode_D = "156";
        public const string JAPCurrencyCode_A = "JPY";
        public const string JAPCurrencyCode_D = "392";
        public const string SWICurrencyCode_A = "CHF";

        #endregion

        #region Countries

        public const string UnknowCountryCode = "00";
        public const string UnknowCountryName = "Неизвестна";
        public const string EuroUnionName = "Европейский союз";
        public const string EuroUnionCountryName = "Европейский союз";
        public const string EmptyBaseCountryText = "Не выбрана (базовая ставка)";
        public const string RusCountryCode = "RU";
        public const string AbkhaziaCountryCode = "AB";
        public const string SouthOssetiaCountryCode = "OS";
        public const string GeorgiaCountryCode = "GE";
        public const string TajikistanCountryCode = "TJ";
        public const string YugoslaviaCountryCode = "YU";
        public const string SerbiaMontenegroCountryCode = "CS";
        public const string SerbiaCountryCode = "RS";
        public const string MontenegroCountryCode = "ME";
        public const string IranCountryCode = "IR";
        public const string VietNamCountryCode = "VN";

        /// <summary>
        /// Countries outside the CIS whose goods come in duty free under free trade agreements,
        /// as a comma list.
        /// </summary>
        public const string FreeNoSngCountries = "RS";

        public static readonly string[] OldCustomsUnionCountries = { "RU", "BY", "KZ" };

        /// <summary>
        /// Groups of countries that an ApplyCountries list may name instead of countries.
        /// </summary>
        internal const string DevelopingCountriesGroup = "РЗ";
        internal const string LeastDevelopedCountriesGroup = "СР";

        #endregion

        #region Goods codes and documents

        /// <summary>The code that goods for personal use carry when they are a car.</summary>
        public const string CarCode = "8703";
        public const string OilCode = "2709";

        public const string TaxonomicDecisionsDocNumber = "Решение Коллегии ЕЭК от 02.12.2014 № 227";

        /// <summary>
        /// Ids of the legal acts that release goods from a payment, gathered from the rates that
        /// the engine reads (a zero rate without a sign).
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<int, bool> DutyFreeDocs = new System.Collections.Concurrent.ConcurrentDictionary<int, bool>();

        public static System.Collections.Generic.ICollection<int> DutyFreeDocIDs => DutyFreeDocs.Keys;

        public static readonly DateTime RecyclingNewRate2023Begin = new DateTime(2023, 4, 1);

        #endregion

        #region Names

        /// <summary>Names of the payments, indexed by PaymentType.</summary>
        public static readonly string[] PaymentNames =
        {
            "Таможенный сбор",
            "Таможенная пошлина",
            "Пошлина для отдельных стран",
            "Специальная пошлина",
            "Акциз",
            "НДС",
            "Защитная пошлина",
            "Гарантийный сбор",
            "Единая ставка",
            "Утилизационный сбор",
            "Совокупный таможенный платеж",
            "Утилизационный сбор",
            "Обеспечение уплаты",
            "Не рассчитывается"
        };

        /// <summary>The same names in the genitive, as in "ставка пошлины".</summary>
        public static readonly string[] PaymentOfNames =
        {
            "таможенного сбора",
            "таможенной пошлины",
            "пошлины для отдельных стран",
            "специальной пошлины",
            "акциза",
            "НДС",
            "защитной пошлины",
            "гарантийного сбора",
            "единой ставки",
            "утилизационного сбора",
            "совокупного таможенного платежа",
            "утилизационного сбора",
            "обеспечения уплаты",
            "платежа"
        };

        /// <summary>Names of the requirements, indexed by RequirementType.</summary>
        public static readonly string[] RequirementNames =
        {
            "Лицензирование",
            "Декларирование безопасности",
            "Сертификат происхождения",
            "Запреты и ограничения",
            "Контроль таможенной стоимости",
            "Представление документов",
            "Экспертные операции",
            "Особые требования к декларированию",
            "Культурные ценности",
            "Тарифные преференции",
            "Режим свободной торговли",
            "Акцизные марки"
        };

        #endregion
    }
}
