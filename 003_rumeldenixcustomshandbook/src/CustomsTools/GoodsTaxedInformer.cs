/*
 * Builds HTML pages that describe how one goods item, the first entry of the customs document, is
 * taxed and regulated on the document date: duties, VAT, excise and other payments, non-tariff
 * requirements, and reference data such as average prices, grey-import lists and ecological fees.
 * FormHtmlTaxedInfo is the main path: it derives direction, country and unit, runs the tax
 * calculation and the reference queries, then CreateHtml assembles the summary page. The other
 * Form* methods rebuild or, in share mode, append a single section using the same writers. Every
 * writer appends to the shared _htmlString and shares _prevRegulatoryDoc, which holds back a
 * regulatory-document link until the document changes, so ForceWriteRegulatoryDoc must run after
 * each list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using System.Threading;
using Android.Content;
using ru.meldenix.customs.handbook.Fragments;
using Android.Util;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.Common;
using Android.Graphics;
using System.Text.RegularExpressions;
using System.Globalization;

namespace ru.meldenix.customs.handbook.CustomsTools
{
    /// <summary>
    /// Single shared renderer whose fields keep state between calls. FormHtmlTaxedInfo sets
    /// _import, _countryCode and _fullCode, and the other Form* and Write* methods read them, so it
    /// must run for the current CustomsDocument before they are used.
    /// </summary>
    public class GoodsTaxedInformer
    {
        #region Private constants

        /// <summary>
        /// Separator placed between a condition text and its rate. CreateHtml also uses it as the
        /// placeholder when the goods have no additional measure unit.
        /// </summary>
        private const string Indention = " - ";
        /// <summary>
        /// Shown in gray when a partial goods code covers several rates or requirements that
        /// differ, so no single answer can be given.
        /// </summary>
        private const string SpecifyGoodsCode = "[уточните код товара]";
        private const string DatedText = "На указанную дату";
        private const string NotTaxed = "<b>не облагается</b>";
        private const string NullRate = "<b>0</b>";
        private const string NotRequired = "<b>не требуется</b>";
        private const string IsRequired = "<b>требуется</b>";
        private const string AdditionalExistText = "(см.подробности)";
        private const string RequirementsExistText = "Имеются (см.подробности)";
        private const string TnvedOkpd2Caption = "Позиция ОКПД-2";
        /// <summary>
        /// Compared as a string, using InvariantCulture, with CommonUtil.DtoS of the document date.
        /// Taxonomic decisions are queried only when the date string sorts at or after it.
        /// </summary>
        private const string TaxonomicDecisionsFromDtoS = "20180101";
        /// <summary>
        /// Link type passed to CommonUtil.FormLinkRef for OKPD-2 positions. It is public so that
        /// link handlers can recognise it.
        /// </summary>
        public const string TnvedOkpd2Link = "okpd2";
        /// <summary>
        /// Link type of the duty details link added by FormHotSpotPaymentInfo.
        /// </summary>
        public const string DutyDetailsLink = "dutydetails";
        private const string TnvedPraxisCaption = "Примеры декларирования";
        private const string GrayText = "#6D6D6D";

        /// <summary>
        /// Style head placed before every full page (summary, hot-spot, history). The share page
        /// built by CreateHtml starts with a bare "&lt;html&gt;&lt;body&gt;" instead.
        /// </summary>
        public const string HtmlHead = "<html><head><style type=\"text/css\">\r\n            @font-face {\r\n                font-family: Roboto;\r\n                src: url(\"file:///android_asset/fonts/Roboto-Light.ttf\") format('truetype');\r\n                font-weight: normal;\r\n                font-style: normal;\r\n            }\r\n            body {\r\n                font-family: Roboto;\r\n                font-size: medium;\r\n                text-align: justify;\r\n            }\r\n            .vcenterimg {\r\n                margin-bottom: 5px;\r\n            }\r\n        </style></head>";
        public const string DutyDetailsTitle = "подробности...";
        public const string RateHistoryTitle = "история ставки...";
        /// <summary>
        /// Opens the h5 block that holds the details and history links. FormHotSpotPaymentInfo
        /// appends the closing &lt;/h5&gt; after the history link.
        /// </summary>
        public const string LinksBeginTags = "<br><br><h5><a href=";

        #endregion

        #region Private fields

        /// <summary>
        /// Document being described. Every method reads only Goods[0].
        /// </summary>
        private GenericCustomsDocument _customsDocument;
        /// <summary>
        /// True when the goods code has exactly 10 characters. Shorter codes make the payment and
        /// requirement writers check whether the entries under the code differ before listing them.
        /// </summary>
        private bool _fullCode;
        private bool _import;
        /// <summary>
        /// For import this is the origin country. For export it is the document's CountryCode, or
        /// the origin country when that is empty. It may be null or empty, which the writers treat
        /// as "no country chosen".
        /// </summary>
        private string _countryCode;
        /// <summary>
        /// Short name of the additional measure unit, or null when the goods have none. It is used
        /// only in the average price table headers.
        /// </summary>
        private string _measureUnitShortName;
        /// <summary>
        /// Pending regulatory-document link shared by all writers. ID -1 means nothing is pending.
        /// AddRegulatoryDoc fills it and ForceWriteRegulatoryDoc prints it and resets it. The
        /// object is changed in place, never replaced, because ForceWriteRegulatoryDoc recognises
        /// it by reference.
        /// </summary>
        private RegulatoryDoc _prevRegulatoryDoc = new RegulatoryDoc() { ID = -1 };
        /// <summary>
        /// HTML being built. Nearly every method appends to it, and the page-level methods reset it
        /// first.
        /// </summary>
        private string _htmlString;

        /// <summary>
        /// Backing field of Instance. It stays null until the first access.
        /// </summary>
        private static GoodsTaxedInformer _instance;
        
        #endregion

        #region Public properties

        /// <summary>
        /// Created on first access and reused afterwards, so every caller shares the same document
        /// and HTML state.
        /// </summary>
        public static GoodsTaxedInformer Instance
        {
            get { return _instance ?? (_instance = new GoodsTaxedInformer()); }
        }

        /// <summary>
        /// Only passed on to the fragment's WriteHistoryPaymentInfo by FormHistoryPaymentInfo.
        /// </summary>
        public DateTime CodeBeginDate { get; set; }

        public GenericCustomsDocument CustomsDocument
        {
            get { return _customsDocument; }
            // Setting a new document drops the old HTML, so a page built for the previous document
            // is not returned by HtmlString.
            set
            {
                _customsDocument = value;
                _htmlString = null;
            }
        }

        public string HtmlString
        {
            get { return _htmlString; }
            set { _htmlString = value; }
        }

        /// <summary>
        /// Shortcut to the application-wide objects that hold the reference database (NsiData) and
        /// the measure unit qualifier.
        /// </summary>
        private static GlobalObjs Globals
        { get { return ApplicationCommon.Globals; } }

        #endregion

        #region Public method

        /// <summary>
        /// Fills the calculation fields, then builds the summary page. The token is checked only
        /// between the calculation steps, so cancellation throws before CreateHtml runs and leaves
        /// the previous _htmlString as it was.
        /// </summary>
        public void FormHtmlTaxedInfo(CancellationToken token)
        {
            // Direction decides the country source, which payments and requirements are shown, and
            // the pricesign used in the queries (1 for import, 2 for export).
            _import = CustomsRuleLibrary.IsImport(_customsDocument.Direction);
            CustomsGood _customsGoods = _customsDocument.Goods[0];
            // A six-character code gives false and a ten-character code gives true. Codes of any
            // other length are also treated as partial.
            _fullCode = _customsGoods.GoodsCode.Length == 10;
            // For export a destination country set on the document takes priority. Without one,
            // the origin country is used so that the country filters still have a value.
            if (_import)
                _countryCode = _customsGoods.OriginCountryCode;
            else
                _countryCode = string.IsNullOrEmpty(_customsDocument.CountryCode) ? _customsGoods.OriginCountryCode : _customsDocument.CountryCode;
            // The unit name is resolved for the document date, so a unit code that was renamed
            // over time shows the name valid on that date.
            if (!string.IsNullOrEmpty(_customsGoods.AddUnitAmount.Code))
                _measureUnitShortName = CustomsRuleLibrary.CodeUnitToShortString(_customsGoods.AddUnitAmount.Code, false, _customsDocument.Date);
            else
                _measureUnitShortName = null;
            // Without a goods code the tax calculation and the reference queries are skipped.
            // CreateHtml then shows only the description, or an empty header when there is none.
            if (!string.IsNullOrEmpty(_customsGoods.GoodsCode))
            {
                GetTaxedInfo();
                token.ThrowIfCancellationRequested();
                GetAdditionalGoodsInfo();
                token.ThrowIfCancellationRequested();
            }
            // Built in normal mode: styled head, logo table, short summaries and caption links to
            // the hot-spot pages.
            CreateHtml(false);
        }
        
        /// <summary>
        /// Returns the share-mode page. The finally block restores the previous _htmlString, so the
        /// page on screen is unchanged even if CreateHtml throws.
        /// </summary>
        public string FormHtmlShareInfo()
        {
            var prevHtmlString = _htmlString;
            try
            {
                CreateHtml(true);
                return _htmlString;
            }
            finally
            {
                _htmlString = prevHtmlString;
            }
        }

        /// <summary>
        /// Builds the detail view of one payment. Without shareMode it replaces _htmlString with a
        /// full page. With shareMode it appends only the section, which is how CreateHtml embeds
        /// payments in the share page.
        /// </summary>
        public void FormHotSpotPaymentInfo(PaymentType pt, bool shareMode)
        {
            var paymentName = CustomsRuleLibrary.GetPaymentName(pt, _import);
            var specName = string.Empty;
            CustomsGood _customsGoods = _customsDocument.Goods[0];
            // The duty title names the country when one is known. For import without a country it
            // says the base rate applies. Export without a country gets no suffix.
            if (pt == PaymentType.ptDuty)
            {
                if (!string.IsNullOrEmpty(_countryCode) && _countryCode != CustomsRuleTypes.UnknowCountryCode)
                    specName = NsiContent.WorldCountryName(_countryCode, _customsDocument.Date);
                else if (_import)
                    specName = "базовая ставка";
                if (specName != string.Empty)
                    paymentName += $" ({specName})";
            }
            if (!shareMode)
                _htmlString = GoodsTaxedInformer.HtmlHead + "<body>";
            _htmlString += $"<h3>{paymentName}</h3><hr color=\"gray\" width=\"%85\">";
            // Stays ptUncalculated unless WriteHotSpotHtmlPayment picks a type that has a history.
            // Recycling never sets it, so its page has no history link.
            var historyRateType = PaymentType.ptUncalculated;
            if (pt != PaymentType.ptRecycling)
                WriteHotSpotHtmlPayment(_customsGoods.Payments[pt], ref historyRateType);
            else
                WriteHtmlRecycling(true);
            // The detail and history links are added only on a standalone page, never inside a
            // shared page.
            if (!shareMode && historyRateType != PaymentType.ptUncalculated)
            {
                // The duty details link needs all of these: an import duty, no country chosen, the
                // new base-duty rule in force on the date, a code of at least 10 characters, and a
                // duty payment that is not empty.
                bool showDutyDetails = _import && pt == PaymentType.ptDuty && string.IsNullOrEmpty(_countryCode) && CustomsRuleLibrary.NewBaseDutyRuleDate(_customsDocument.Date) && _customsDocument.Goods[0].GoodsCode.Length >= 10 && !_customsDocument.Goods[0].Payments[PaymentType.ptDuty].Empty(false);
                if (showDutyDetails)
                    _htmlString += GoodsTaxedInformer.LinksBeginTags + "\"" + CommonUtil.FormLinkRef("link", GoodsTaxedInformer.DutyDetailsLink) + $"\">{GoodsTaxedInformer.DutyDetailsTitle}<img src = \"file:///android_asset/images/duty_details.png\" class=\"vcenterimg\" width=\"32\" height=\"32\" hspace=\"5\" align=\"middle\"></a>";
                // When the details link is present the history link continues the same h5 block
                // after some spacing. Otherwise the history link opens the block itself.
                if (showDutyDetails)
                    _htmlString += "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;<a href=";
                else
                    _htmlString += GoodsTaxedInformer.LinksBeginTags;
                _htmlString += $"\"{CommonUtil.FormLinkRef("hist", historyRateType.ToString())}\">{GoodsTaxedInformer.RateHistoryTitle}<img src = \"file:///android_asset/images/rate_history.png\" class=\"vcenterimg\" width=\"32\" height=\"32\" hspace=\"5\" align=\"middle\"></a></h5>";
            }
            if (!shareMode)
                _htmlString += "</body></html>";
        }

        /// <summary>
        /// Builds the duty details page. It lists the CIS and other free-trade countries, the
        /// countries for which the goods are withdrawn from free trade, the developing and
        /// least-developed country preferences, the country-specific additional duty rates, and
        /// finally the base-rate note.
        /// </summary>
        public void FormDutyDetailsInfo() 
        {
            List<string> ApplyCountriesPreference = new List<string>();
            // Collects distinct ApplyCountries strings from the obligatory preferential-regime
            // entries. Each string is kept whole, so "AA,BB" and "AA" are two separate entries.
            foreach (Requirement requirement in _customsDocument.Goods[0].CustomsRequirements[RequirementType.rtNonTariffPreferentialRegime].Requirements) 
            {
                if (requirement.Obligatory &&
                    !string.IsNullOrEmpty(requirement.ApplyCountries) &&
                    ApplyCountriesPreference.IndexOf(requirement.ApplyCountries) < 0)
                    ApplyCountriesPreference.Add(requirement.ApplyCountries);
            }
            _htmlString = HtmlHead + "<body>";
            AddText(@"Товары из стран, образующих вместе с Российской Федерацией зону свободной торговли (страны СНГ) ввозятся беспошлинно", null, null);
            string countryName = string.Empty;
            // A collected string counts as withdrawn unless it occurs as a substring of the
            // comma-separated FreeNoSngCountries text, compared case-insensitively. The names of
            // the withdrawn strings are joined with "; ".
            foreach (var ApplyCountry in ApplyCountriesPreference) 
            {
                if (CustomsRuleTypes.FreeNoSngCountries.IndexOf(ApplyCountry, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    if (!string.IsNullOrEmpty(countryName))
                        countryName += @"; ";
                    countryName += NsiContent.WorldCountryName(ApplyCountry, _customsDocument.Date);
                }
            }
            if (!string.IsNullOrEmpty(countryName)) 
            {
                string beginEndPhrase = "Товар изъят из режима свободной торговли для ";
                // A semicolon can only come from the joining above, so it means two or more names
                // and selects the plural phrasing.
                if (countryName.IndexOf(';') >= 0)
                    beginEndPhrase += $@"следующих стран: {countryName}";
                else
                    beginEndPhrase += countryName;
                AddText($"<br><b>Внимание!</b><i> {beginEndPhrase}. При ввозе применяется <b>базовая ставка</b> пошлины</i>", null, null);
            }
            countryName = string.Empty;
            // Each free-trade country code whose exact code was not collected as a withdrawn
            // string is named as duty-free.
            foreach (var CSN in CustomsRuleTypes.FreeNoSngCountries.Split(','))
            {
                if (ApplyCountriesPreference.IndexOf(CSN) < 0)
                {
                    if (!string.IsNullOrEmpty(countryName))
                        countryName += @"; ";
                    countryName += NsiContent.WorldCountryName(CSN, _customsDocument.Date);
                }
            }
            if (!string.IsNullOrEmpty(countryName))
                AddText($"<br><br>Товары из {countryName} ввозятся беспошлинно в соответствии с договорами о свободной торговле", null, null);
            // Страны, получающие преференции
            CheckGrantingPreference();
            // Holds the ApplyCountries of the previous additional-duty rate. Starting from an
            // empty string means a first rate with empty countries produces no heading.
            string curCountries = string.Empty;
            // A heading is printed each time ApplyCountries differs from the rate before it.
            // WriteHtmlCountryPayment then prints every rate that has that exact string. For the
            // sequence A, A, B the output is A with both of its rates, then B.
            foreach (var rateK in _customsDocument.Goods[0].Payments[PaymentType.ptDutyAdditional].Rates)
            { 
              if (!curCountries.Equals(rateK.ApplyCountries))
              {
                curCountries = rateK.ApplyCountries;
                countryName = string.Empty;
                // Each code of the comma-separated list is turned into a country name for the
                // heading.
                foreach (var countryCode in curCountries.Split(',')) 
                {
                  if (!string.IsNullOrEmpty(countryName))
                      countryName += @"; ";
                  countryName += NsiContent.WorldCountryName(countryCode, _customsDocument.Date);
                }
                AddText($"<br>Для товаров из {countryName} установлена ставка пошлины:", null, null);
                WriteHtmlCountryPayment(curCountries);
              }
            }
            AddText("<br>Для остальных стран применяется <b>базовая ставка</b> пошлины", null, null);
        }
        #endregion

        #region Private method
        /// <summary>
        /// Prints every additional-duty rate whose ApplyCountries equals the given string exactly.
        /// Each line is an optional note condition, the main rate with its additional part, then a
        /// minimum from AltRate and a maximum from MaxRate when those are not empty.
        /// </summary>
        private void WriteHtmlCountryPayment(string countries)
        {
            string rateInfo;
            foreach (var rodinaFactor in _customsDocument.Goods[0].Payments[PaymentType.ptDutyAdditional].Rates)
            {
                if (countries.Equals(rodinaFactor.ApplyCountries))
                {
                    if (!string.IsNullOrEmpty(rodinaFactor.Note))
                        rateInfo = "Если это " + rodinaFactor.Note;
                    else
                        rateInfo = string.Empty;
                    rateInfo += Indention + CustomsRuleLibrary.GetRateVisual(rodinaFactor.Rate.RateValue, rodinaFactor.Rate.Factor, rodinaFactor.Rate.RateSign, rodinaFactor.Rate.UnitCode, Options.TnvedViewDate) +
                                CustomsRuleLibrary.GetAddVisual(rodinaFactor.AddRate.RateValue, rodinaFactor.AddRate.Factor, rodinaFactor.AddRate.RateSign, rodinaFactor.AddRate.UnitCode, Options.TnvedViewDate);
                    if (!CommonUtil.Empty(rodinaFactor.AltRate.RateValue))
                        rateInfo += ", но не менее " +
                            CustomsRuleLibrary.GetRateVisual(rodinaFactor.AltRate.RateValue, rodinaFactor.AltRate.Factor, rodinaFactor.AltRate.RateSign, rodinaFactor.AltRate.UnitCode, Options.TnvedViewDate);
                    if (!CommonUtil.Empty(rodinaFactor.MaxRate.RateValue))
                        rateInfo += ", но не более " +
                            CustomsRuleLibrary.GetRateVisual(rodinaFactor.MaxRate.RateValue, rodinaFactor.MaxRate.Factor, rodinaFactor.MaxRate.RateSign, rodinaFactor.MaxRate.UnitCode, Options.TnvedViewDate);
                    AddText(rateInfo, null, null);
                }
            }
        }
        /// <summary>
        /// Works out which developing and least-developed preference lines to print from the
        /// non-tariff entries that are obligatory or carry a note. It tracks the last (countries,
        /// obligatory, note) combination. If a later entry differs only in its countries, the
        /// combination becomes the marker "СРРЗ". For example, {РЗ, obligatory} followed by {СР,
        /// obligatory} ends as "СРРЗ" with obligatory true, and then nothing is printed.
        /// </summary>
        private void CheckGrantingPreference()
        {
            string applyCountry = null;
            string note = null;
            bool obligatory = false;
            foreach (Requirement requirement in _customsDocument.Goods[0].CustomsRequirements[RequirementType.rtNonTariff].Requirements)
            {
                if (requirement.Obligatory || !string.IsNullOrEmpty(requirement.Note))
                {
                    // Only entries that change the tracked combination are considered, so repeated
                    // identical entries have no effect.
                    if (requirement.ApplyCountries != applyCountry || requirement.Obligatory != obligatory || requirement.Note != note)
                    {
                        // Once something has been tracked, a change in obligatory or note starts a
                        // new group with the entry's countries. A change in countries alone
                        // produces the marker.
                        if (obligatory || !string.IsNullOrEmpty(applyCountry) || !string.IsNullOrEmpty(note))
                        {
                            if (requirement.Obligatory != obligatory || requirement.Note != note)
                                applyCountry = requirement.ApplyCountries;
                            else
                                applyCountry = "СРРЗ";
                        }
                        else
                            applyCountry = requirement.ApplyCountries;
                        obligatory = requirement.Obligatory;
                        note = requirement.Note;
                    }
                }
            }
            // When no entry qualified, both default preference lines are printed.
            if (!string.IsNullOrEmpty(applyCountry))
            {
                // Nothing is added when the marker combines with obligatory. Every other case
                // prints at least the least-developed line.
                if (applyCountry != "СРРЗ" || !obligatory)
                {
                    AddText("<br>", null, null);
                    // For "РЗ" the developing-country line appears only when the entry is not
                    // obligatory, and it carries the note as a condition.
                    if (applyCountry == "РЗ")
                    {
                        AddText("Для товаров из наименее развитых стран применяется <b>нулевая ставка</b> пошлины<br>", null, null);
                        if (!obligatory)
                            AddText(@"Для товаров из развивающихся стран применяется ставка <b>0.75%</b> от базовой" + (string.IsNullOrEmpty(note) ? string.Empty : $", если это {note}"), null, null);
                    }
                    else
                    {
                        AddText("Для товаров из наименее развитых стран применяется <b>нулевая ставка</b> пошлины<br>", null, null);
                        AddText("Для товаров из развивающихся стран применяется ставка <b>0.75%</b> от базовой", null, null);

                    }
                }
            }
            else
            {
                AddText("<br>", null, null);
                AddText("Для товаров из наименее развитых стран применяется <b>нулевая ставка</b> пошлины<br>", null, null);
                AddText("Для товаров из развивающихся стран применяется ставка <b>0.75%</b> от базовой", null, null);
            }
        }
        /// <summary>
        /// Builds the detail view of one requirement group. It follows the same page and share
        /// rules as FormHotSpotPaymentInfo. License and safety certificate pass checkTaxed false,
        /// so their non-obligatory entries are listed too.
        /// </summary>
        public void FormHotSpotRequirementInfo(RequirementType rt, bool shareMode)
        {
            if (!shareMode)
                _htmlString = HtmlHead + "<body>";
            _htmlString += $"<h3>{CustomsRuleTypes.RequirementNames[(int)rt]}</h3><hr color=\"gray\" width=\"%85\">";
            CustomsGood _customsGoods = _customsDocument.Goods[0];
            // A new helper is created on every call, so its dedupe lists and heading tracking
            // start empty for each section.
            HotSpotHtmlRequirement htmlHotSpotRequirement = new HotSpotHtmlRequirement(this, _customsGoods.CustomsRequirements[rt]);
            htmlHotSpotRequirement.WriteHotSpotHtmlRequirement(rt != RequirementType.rtLicense && rt != RequirementType.rtSafetyCertificate);
            if (!shareMode)
                _htmlString += "</body></html>";
        }

        public void FormTnvedOkpd2TransitionInfo(bool isHotSpot, bool shareMode)
        {
            // Looks up OKPD-2 positions by the first six characters of the goods code. Each entry
            // holds a code in x[0] and an optional name in x[1]. When the list is empty nothing at
            // all is written.
            List<string[]> okpd2TnvedPositions = NsiContent.TnvedOkpd2Transition(_customsDocument.Goods[0].GoodsCode.Substring(0, 6), _customsDocument.Date);
            if (okpd2TnvedPositions.Any())
            {
                // In hot-spot mode the method starts and closes its own page. Otherwise it appends
                // to the page being built.
                if (isHotSpot)
                    _htmlString = HtmlHead + "<body>";
                // The summary page gets a caption link to the hot-spot view. The share and
                // hot-spot views get a plain heading instead.
                if (!isHotSpot && !shareMode)
                    AddCaption(TnvedOkpd2Caption, TnvedOkpd2Link);
                else
                    _htmlString += $"<h3>{TnvedOkpd2Caption}</h3><hr color=\"gray\" width=\"%85\">";
                okpd2TnvedPositions.ForEach(x =>
                {
                    // The name is appended after the separator only when it is present.
                    string delimiter = !string.IsNullOrEmpty(x[1]) ? Indention + x[1] : string.Empty;
                    // Summary and share views list plain codes. The hot-spot view makes each code
                    // a link of the OKPD-2 type.
                    if (!isHotSpot)
                    {
                        AddText(x[0] + delimiter, null, null);
                    }
                    else
                    {
                        AddText($"<a href=\"{CommonUtil.FormLinkRef(GoodsTaxedInformer.TnvedOkpd2Link, x[0])}\">{x[0]}</a>{delimiter}", null, null);
                    }
                });
                if (isHotSpot)
                    _htmlString += "</body></html>";
            }
        }
        
        /// <summary>
        /// Builds a page for one additional-info part from the lists that GetAdditionalGoodsInfo
        /// stored. The casts require the stored lists to be List instances and the owner to be an
        /// ActivityHtmlGoodsInfoCommon. Intellectual property and delivery places are written by
        /// the owner's fragment instead of here.
        /// </summary>
        public void FormHotSpotAdditionalInfo(Activity owner, GoodsInfoPartFlags gi)
        {
            _htmlString = HtmlHead + "<body>";
            CustomsGood _customsGoods = _customsDocument.Goods[0];
            switch (gi)
            {
                case GoodsInfoPartFlags.giAveragePrices:
                    WriteAveragePrices((List<AveragePriceModel>)_customsGoods.AdditionalInfo.AveragePrices);
                    break;
                case GoodsInfoPartFlags.giIntelPropertyCode:
                    WriteIntelPropInfo((ActivityHtmlGoodsInfoCommon)owner, _customsGoods.GoodsCode);
                    break;
                case GoodsInfoPartFlags.giIntelPropertyCommon:
                    // The "*" code asks the fragment for the entries common to the whole
                    // nomenclature instead of those for this goods code.
                    WriteIntelPropInfo((ActivityHtmlGoodsInfoCommon)owner, "*");
                    break;
                case GoodsInfoPartFlags.giTaxonomicDecisions:
                    WriteTaxonomicDecisions((List<TaxonomicDecisionsModel>)_customsGoods.AdditionalInfo.TaxonomicDecisions);
                    break;
                case GoodsInfoPartFlags.giDeliveryPlaces:
                    WriteDeliveryPlaces((ActivityHtmlGoodsInfoCommon)owner, (List<DeliveryPlacesModel>)_customsGoods.AdditionalInfo.DeliveryPlaces);
                    break;
                case GoodsInfoPartFlags.giPraxisCode:
                    WritePraxCode(_customsGoods.GoodsCode, _customsGoods.AdditionalInfo.PraxisCodes);
                    break;
                case GoodsInfoPartFlags.giGreyImport:
                    WriteGreyImport((ActivityHtmlGoodsInfoCommon)owner, (List<GreyImportModel>)_customsGoods.AdditionalInfo.GreyImport);
                    break;
                case GoodsInfoPartFlags.giEcolog:
                    WriteEcolog((ActivityHtmlGoodsInfoCommon)owner, (List<EcologModel>)_customsGoods.AdditionalInfo.Ecolog);
                    break;
            }
            _htmlString += "</body></html>";
        }

        /// <summary>
        /// Appends an empty page, then passes the result of CustomsDocument.DeepClone(), the
        /// payment type and CodeBeginDate to the owner's HTML fragment, which writes the payment
        /// history.
        /// </summary>
        public void FormHistoryPaymentInfo(Activity owner, PaymentType pt)
        {
            _htmlString += GoodsTaxedInformer.HtmlHead + "<body></body></html>";
            ((HtmlGoodsInfoFragment)((ActivityHtmlGoodsInfoCommon)owner)._htmlFragment).WriteHistoryPaymentInfo(CustomsDocument.DeepClone(), pt, CodeBeginDate);
        }
        /// <summary>
        /// Builds the history page of one payment type from a separate document whose first goods
        /// item holds one payment per history period. Cancellation is checked before each period.
        /// </summary>
        public void WriteHtmlHistoryPayment(GenericCustomsDocumentCore historyCustomsDocument, PaymentType pt, CancellationToken token)
        {
            _htmlString = GoodsTaxedInformer.HtmlHead + "<body>";
            _htmlString += $"<h3>{CustomsRuleLibrary.GetPaymentName(pt, _import)} (история ставки)</h3><hr color=\"gray\" width=\"%85\">";
            // A history document with no payments is shown as not taxed.
            if (historyCustomsDocument.Goods[0].Payments.Count == 0)
                AddText("Не облагается", null, null);
            else
            {
                foreach (var hisPayment in historyCustomsDocument.Goods[0].Payments)
                {
                    token.ThrowIfCancellationRequested();
                    WriteHtmlHistoryPayment(hisPayment);
                }
            }
            _htmlString += "</body></html>";
        }
        /// <summary>
        /// Runs the tax calculation on the document's first goods item in taxed mode, which fills
        /// the Payments and CustomsRequirements that the writers read. ViewMode is cleared for the
        /// calculation, and CreateHtml sets it back to true.
        /// </summary>
        private void GetTaxedInfo()
        {
            _customsDocument.ViewMode = false;
            // The calculation object is disposed as soon as AcceptData returns.
            using (AcceptCustomsData _acceptCustomsData = new AcceptCustomsData())
            {
                _acceptCustomsData.CarPowerUnitCode = CustomsRuleTypes.HPUnitCode;
                _acceptCustomsData.AcceptMode = AcceptMode.amTaxed;
                _acceptCustomsData.TaxedDoc = _customsDocument;
                _acceptCustomsData.TaxedGood = _customsDocument.Goods[0];
                _acceptCustomsData.AcceptData();
            }
        }
        /// <summary>
        /// Runs the reference database queries for the additional-info parts enabled in
        /// Options.GoodsInfoParts and stores the results in AdditionalInfo of the first goods item.
        /// Parts that are switched off keep whatever value they had.
        /// </summary>
        private void GetAdditionalGoodsInfo()
        {
            // The document date as the string form used by every query below for begin and end
            // date checks.
            var dateS = CommonUtil.SQLiteDate(_customsDocument.Date);
            if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giAveragePrices))
            {
                // Average prices need either a full code or a known country. A partial code
                // without a country gets no query.
                if (_fullCode || (!string.IsNullOrEmpty(_countryCode) && _countryCode != CustomsRuleTypes.UnknowCountryCode))
                { 
                  // Without a country only a full code reaches this point, so it is matched
                  // exactly across all countries. With a country, every code that starts with the
                  // goods code is matched for that country only.
                  if (string.IsNullOrEmpty(_countryCode) || _countryCode == CustomsRuleTypes.UnknowCountryCode)
                  {
                      _customsDocument.Goods[0].AdditionalInfo.AveragePrices =
                          Globals.NsiData.Query<AveragePriceModel>(@"select * from averageprices where code = ? and pricesign = ? and (begindate is null or begindate <= ?) order by begindate",
                              _customsDocument.Goods[0].GoodsCode, _import ? 1 : 2, dateS);
                  }
                  else
                  {
                     _customsDocument.Goods[0].AdditionalInfo.AveragePrices =
                          Globals.NsiData.Query<AveragePriceModel>(@"select * from averageprices where code like ? and pricesign = ? and applycountry = ? and (begindate is null or begindate <= ?) order by begindate",
                               _customsDocument.Goods[0].GoodsCode + "%", _import ? 1 : 2, _countryCode, dateS);
                  }     
                }
            }
            // Both intellectual property queries use the SQL text held in IntelPropsContent,
            // limited to one row. Their parameters are bound in order to its placeholders.
            if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giIntelPropertyCode))
                _customsDocument.Goods[0].AdditionalInfo.IntelPropertiesCode = 
                    Globals.NsiData.Query<IntelPropertyModel>($@"{IntelPropsContent.IntelPropsCodeSQL} limit 1", _customsDocument.Goods[0].GoodsCode, _customsDocument.Goods[0].GoodsCode, dateS, dateS);
            if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giIntelPropertyCommon))
                _customsDocument.Goods[0].AdditionalInfo.IntelPropertiesCommon =
                       Globals.NsiData.Query<IntelPropertyModel>($@"{IntelPropsContent.IntelPropsCommonSQL} limit 1", dateS, dateS);
            // Decisions are loaded only for full codes and for document dates at or after
            // TaxonomicDecisionsFromDtoS. Open-ended decisions come first, then the ones with the
            // latest end date.
            if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giTaxonomicDecisions) && _fullCode && 
                String.Compare(CommonUtil.DtoS(_customsDocument.Date), TaxonomicDecisionsFromDtoS, StringComparison.InvariantCulture) >= 0)
                _customsDocument.Goods[0].AdditionalInfo.TaxonomicDecisions =
                    Globals.NsiData.Query<TaxonomicDecisionsModel>("select * from taxonomicdecisions where code = ? order by case when enddate is null then 0 else 1 end,enddate desc",
                    _customsDocument.Goods[0].GoodsCode);
            if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giDeliveryPlaces))
            {
                // With no country the query gets an empty string, and the "? = ''" test in the SQL
                // then turns the country filters off. The value "00" has the same effect.
                var countryISO = _countryCode ?? string.Empty;
                // Matches delivery place records whose goods code relates to the goods code in
                // either direction through strindex. It keeps records for this direction or for
                // both (directionsign 3) that are valid on the date, and drops a head when one of
                // its except codes matches the goods code.
                _customsDocument.Goods[0].AdditionalInfo.DeliveryPlaces =
                    Globals.NsiData.Query<DeliveryPlacesModel>(@"select distinct h._id, h.name, h.customsmode,h.transportcode, h.countryalpha, h.origincountryalpha, h.note,h.begindate, g.note as GNote, c.code as CCode,c.exceptcode as CExceptCode, c.note as CNote,l.ordernumber, n.footnote, d.name as DName,d.comment as DComment, d.docid from deliveryplacesgoods g left outer join deliveryplaceshead h on g.fk_deliveryplaceshead = h._id left outer join deliveryplacescustoms c on c.fk_deliveryplaceshead = h._id left outer join deliveryplacescustoms_footnotes l on l.fk_deliveryplacescustoms = c._id left outer join deliveryplacesfootnotes n on n._id = l.fk_deliveryplacesfootnotes left outer join customsdocuments d on h.fk_customsdocuments = d._id where g.code is not null and (strindex(?, g.code) = 1 or strindex(g.code, ?) = 1) and (h.directionsign = 3 or h.directionsign = ?) and (? = '' or ? = '00' or (h.countryalpha is null or h.countryalpha = ?) and (h.origincountryalpha is null or h.origincountryalpha = ?)) and h.begindate <= ? and (h.enddate is null or h.enddate >= ?) and not exists(select code from deliveryplacesgoods where fk_deliveryplaceshead = h._id and exceptcode is not null and strindex(?, exceptcode) = 1) order by h._id, c.code",
                    _customsDocument.Goods[0].GoodsCode, _customsDocument.Goods[0].GoodsCode, _import ? 1 : 2, countryISO, countryISO, countryISO, countryISO, dateS, dateS, _customsDocument.Goods[0].GoodsCode);
            }
            // Grey import applies to import only. A row matches when its code is a prefix of the
            // goods code or starts with it, when no exceptcode matches in either direction, and
            // when it is valid on the date.
            if (_import && Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giGreyImport))
            {
                _customsDocument.Goods[0].AdditionalInfo.GreyImport =
                    Globals.NsiData.Query<GreyImportModel>(@"select h._id, h.Code, h.Position, h.SubPosition, h.TradeMarks as Name, h.BeginDate, h.EndDate, d.name as DName, d.comment as DComment, d.docid from greyimport h left outer join customsdocuments d on h.fk_customsdocuments = d._id where (? like(code || '%') or code like ?  || '%') and (exceptcode is null or not ? like(exceptcode || '%') and not exceptcode like ? || '%') and h.begindate <= ? and (h.enddate is null or h.enddate >= ?) order by h.position,h.subposition",
                        _customsDocument.Goods[0].GoodsCode, _customsDocument.Goods[0].GoodsCode, _customsDocument.Goods[0].GoodsCode, _customsDocument.Goods[0].GoodsCode, dateS, dateS);
            }
            if (_import && Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giEcolog))
            {
                // Upper bound of the code range. A partial code such as "8703" becomes
                // "8703999999", so every range reaching into that subheading matches.
                string codeEnd = _customsDocument.Goods[0].GoodsCode.PadRight(10, '9');
                // Для ТнВэд последние 2 символа не обязательны, кроме особых случаев, по умолчанию 00  
                string codeFind = !string.IsNullOrEmpty(_customsDocument.Goods[0].GoodsFindCode) ? _customsDocument.Goods[0].GoodsFindCode : _customsDocument.Goods[0].GoodsCode.PadRight(10, '0');
                // A row matches when its begincode is at most the padded upper bound and its
                // endcode is at least the search code. Together these select every range that
                // overlaps the span the code covers.
                _customsDocument.Goods[0].AdditionalInfo.Ecolog =
                    Globals.NsiData.Query<EcologModel>(@"select h.*, n.note as Note, d.name as DName, d.comment as DComment, d.docid from ecologdeposit h left outer join customsdocuments d on h.fk_customsdocuments = d._id left outer join taxbasenotes n on h.fk_taxbasenotes = n._id where h.begincode <= ? and h.endcode >= ? and h.begindate <= ? and (h.enddate is null or h.enddate >= ?) order by h._id, h.begincode",
                        codeEnd, codeFind, dateS, dateS);
            }
            if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giPraxisCode))
            {
                _customsDocument.Goods[0].AdditionalInfo.PraxisCodes = NsiContent.SelectPraxisCode(_customsDocument.Goods[0].GoodsCode);
            }

        }


        /// <summary>
        /// Builds the summary page. Normal mode adds the styled head and logo table, short payment
        /// and requirement lines with caption links, and titles for the additional-info parts.
        /// Share mode writes plain HTML and embeds the full hot-spot sections by calling the Form*
        /// methods with shareMode true.
        /// </summary>
        private void CreateHtml(bool shareMode)
        {
            
            _customsDocument.ViewMode = true;
            CustomsGood goods = _customsDocument.Goods[0];
            if (shareMode)
                _htmlString = "<html><body>";
            else
                _htmlString = GoodsTaxedInformer.HtmlHead;
            // When the goods have only a description and no code, the description is shown as a
            // gray message and the page ends there.
            if (string.IsNullOrEmpty(goods.GoodsCode) && !string.IsNullOrEmpty(goods.GoodsDescription))
            {
                _htmlString += $"<body><font size=\"+1\" color=gray>{goods.GoodsDescription}!</font></body></html>";
                return;
            }
            // The logo table is opened only in normal mode. Its two cells hold the header list and
            // the goods description.
            if (!shareMode)
                _htmlString += @"<body><table style=""height:90px; align:left; background-color:white"" cellspacing=""3""><tr><td style=""align:left; vertical-align: top; width:8%; text-align:left""><img src=""file:///android_asset/images/logo.png"" width=""43"" height=""42""></td><td align=""left"" style=""align:left; vertical-align: top; width:50%; text-align:left"">";
            // The additional code is appended to the goods code before typographic formatting.
            _htmlString += "<li> Код ТНВЭД: <b>" + CustomsRuleLibrary.GoodsCodeTypographicView(goods.GoodsCode + goods.AddGoodsCode, false) + "</b><br>";
            _htmlString += "<li> Направление перемещения: <b>" + (_import ? "Импорт" : "Экспорт") + "</b><br>";
            _htmlString += "<li> Дата расчета: <b>" + _customsDocument.Date.ToString(CommonConstants.DateFormat) + "</b><br>";
            string name;
            if (_import)
            {
                if (!string.IsNullOrEmpty(_countryCode))
                    name = NsiContent.WorldCountryName(_countryCode, _customsDocument.Date);
                else
                    name = CustomsRuleTypes.EmptyBaseCountryText;
                // The country modes are looked up even when no country is set, and their text
                // follows the name.
                CountryModes iMode = NsiContent.WorldCountryModes(_countryCode, _customsDocument.Date);
                _htmlString += $"<li> Страна происхождения: <b>{name}</b> {NsiContent.WorldCountryModesToString(iMode, _customsDocument.Date)}<br>";
            }
            else
            {
                if (!string.IsNullOrEmpty(_countryCode))
                    name = NsiContent.WorldCountryName(_countryCode, _customsDocument.Date);
                else
                    name = CommonConstants.CountryUnselected;
                _htmlString += "<li> Страна назначения: <b>" + name + "</b><br>";
            }
            // The unit name comes from the qualifier entry valid on the document date, in lower
            // case. If no entry matches, the name is null and the line shows an empty value.
            if (!string.IsNullOrEmpty(goods.AddUnitAmount.Code))
                name = Globals.MeasureUnitsQualifier.Where(x => x.Code == goods.AddUnitAmount.Code && (x.BeginDate <= _customsDocument.Date && (x.EndDate.Empty() || x.EndDate > _customsDocument.Date))).Select(x => x.Name.ToLower()).FirstOrDefault();
            else
                name = GoodsTaxedInformer.Indention;
            _htmlString += "<li> Доп. единица измерения: <b>" + name + "</b><br>";
            // Заносим на html-страницу основные данные просчета
            _htmlString += "</td><td style=\"align:left; vertical-align: top; text-align:left\">" + goods.GoodsDescription + "</td></tr></table><hr color=\"blue\" width=\"%85\">";
            // OKPD-2 positions are shown only for codes longer than six characters.
            if (goods.GoodsCode.Length > 6)
                FormTnvedOkpd2TransitionInfo(false, shareMode);
            if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giCustomsProhibition) &&
                !goods.CustomsRequirements[RequirementType.rtCustomsProhibition].Empty(false))
            {
                if (!shareMode)
                    WriteHtmlRequirement(goods.CustomsRequirements[RequirementType.rtCustomsProhibition], true);
                else
                    FormHotSpotRequirementInfo(RequirementType.rtCustomsProhibition, true);
            }
            // Начинаем с пошлины
            if (shareMode)
                FormHotSpotPaymentInfo(PaymentType.ptDuty, true);
            else if (WriteHtmlPayment(goods.Payments[PaymentType.ptDuty], false) && _import)
            {
                if (!goods.CustomsRequirements[RequirementType.rtNonTariffPreferentialRegime].Empty(false) && !string.IsNullOrEmpty(_countryCode))
                {
                    Requirement requirement = goods.CustomsRequirements[RequirementType.rtNonTariffPreferentialRegime].TaxedItem;
                    string takenReason;
                    // The regulatory document with ID 38247 selects the wording about a suspended
                    // agreement. Any other document selects the wording about withdrawal from free
                    // trade.
                    if (requirement.RegulatoryDoc.ID != 38247)
                    {
                        takenReason = "Товар изъят из режима свободной торговли";
                    } else
                    {
                        takenReason = "Действие договора о зоне свободной торговли приостановлено";
                    }
                    if (!string.IsNullOrEmpty(requirement.ApplyCountriesNote))
                        takenReason += " " + requirement.ApplyCountriesNote;
                    if (!string.IsNullOrEmpty(requirement.Note))
                        takenReason += ", если это " + requirement.Note;
                    AddText(takenReason, "i", "i");
                }
                // Выводим информацию о преференциях  
                WriteGrantingPreferences(goods, true);
            }
            // VAT, special duty and customs fees appear only when not empty. Excise and the
            // warranty-type duties are always written, so their captions appear even when there is
            // nothing to report.
            if (_import)
            {
                if (!goods.Payments[PaymentType.ptVAT].Empty(false))
                {
                    if (shareMode)
                        FormHotSpotPaymentInfo(PaymentType.ptVAT, true);
                    else
                        WriteHtmlPayment(goods.Payments[PaymentType.ptVAT], false);
                }
                if (!goods.Payments[PaymentType.ptSpecialDuty].Empty(false))
                {
                    if (shareMode)
                        FormHotSpotPaymentInfo(PaymentType.ptSpecialDuty, true);
                    else
                        WriteHtmlPayment(goods.Payments[PaymentType.ptSpecialDuty], false);
                }
                // Таможенные сборы
                if (!goods.Payments[PaymentType.ptCustoms].Empty(false))
                {
                    if (shareMode)
                        FormHotSpotPaymentInfo(PaymentType.ptCustoms, true);
                    else
                        WriteHtmlPayment(goods.Payments[PaymentType.ptCustoms], false);
                }
                // Акцизы
                if (shareMode)
                    FormHotSpotPaymentInfo(PaymentType.ptExcise, true);
                else
                    WriteHtmlPayment(goods.Payments[PaymentType.ptExcise], false);
                // Защитные пошлины
                if (shareMode)
                    FormHotSpotPaymentInfo(PaymentType.ptWarrantyDuty, true);
                else
                    WriteHtmlPayment(goods.Payments[PaymentType.ptWarrantyDuty], false);
                // Гарантийный сбор
                if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giWarrantyPolices) &&
                    !goods.Payments[PaymentType.ptWarrantyPolice].Empty(false))
                {
                    if (shareMode)
                        FormHotSpotPaymentInfo(PaymentType.ptWarrantyPolice, true);
                    else
                        WriteHtmlPayment(goods.Payments[PaymentType.ptWarrantyPolice], false);
                }
                // Recycling is shown only when the option is on and the payment has rates. In
                // normal mode it shows only a pointer to the details.
                if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giRecyclingDeposit) &&
                    !goods.Payments[PaymentType.ptRecycling].Empty(false))
                {
                    if (shareMode)
                        FormHotSpotPaymentInfo(PaymentType.ptRecycling, true);
                    else
                        WriteHtmlRecycling(false);
                }
            }

            // 1. Лицензирование
            if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giLicensing))
                if (shareMode)
                    FormHotSpotRequirementInfo(RequirementType.rtLicense, true);
                else
                    WriteHtmlRequirement(goods.CustomsRequirements[RequirementType.rtLicense], true);
            // 2. Декларирование безопасности
            if (_import)
            {
                if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giSafetyCertificate))
                    if (shareMode)
                        FormHotSpotRequirementInfo(RequirementType.rtSafetyCertificate, true);
                    else
                        WriteHtmlRequirement(goods.CustomsRequirements[RequirementType.rtSafetyCertificate], true);

                // 3. Страна происхождения
                if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giOriginCertificate) &&
                    !goods.CustomsRequirements[RequirementType.rtOriginCertificate].Empty(false))
                    if (shareMode)
                        FormHotSpotRequirementInfo(RequirementType.rtOriginCertificate, true);
                    else
                        WriteHtmlRequirement(goods.CustomsRequirements[RequirementType.rtOriginCertificate], true);
            }
            // 4. Представление документов
            if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giPresentDocuments) &&
                !goods.CustomsRequirements[RequirementType.rtPresentRegistration].Empty(false))
                if (shareMode)
                    FormHotSpotRequirementInfo(RequirementType.rtPresentRegistration, true);
                else
                    WriteHtmlRequirement(goods.CustomsRequirements[RequirementType.rtPresentRegistration], false);
            // 5. Экспертные операции
            if (_import && Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giExpertOperations) &&
                !goods.CustomsRequirements[RequirementType.rtExpertOperation].Empty(false))
                if (shareMode)
                    FormHotSpotRequirementInfo(RequirementType.rtExpertOperation, true);
                else
                    WriteHtmlRequirement(goods.CustomsRequirements[RequirementType.rtExpertOperation], true);
            // 6. Таможенная стоимость
            if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giCheckingCustomsCost) &&
                !goods.CustomsRequirements[RequirementType.rtCheckingCustomsCost].Empty(false))
                if (shareMode)
                    FormHotSpotRequirementInfo(RequirementType.rtCheckingCustomsCost, true);
                else
                    WriteHtmlRequirement(goods.CustomsRequirements[RequirementType.rtCheckingCustomsCost], false);
            // 7. Особые требвония к декларированию
            if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giSpecialGoodsRequirements) &&
                !goods.CustomsRequirements[RequirementType.rtSpecialDeclaration].Empty(false))
                if (shareMode)
                    FormHotSpotRequirementInfo(RequirementType.rtSpecialDeclaration, true);
                else
                    WriteHtmlRequirement(goods.CustomsRequirements[RequirementType.rtSpecialDeclaration], false);

            // 8. Культурная ценность
            if (!_import && Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giCulturalValue) &&
                !goods.CustomsRequirements[RequirementType.rtCulturalasValue].Empty(false))
                if (shareMode)
                    FormHotSpotRequirementInfo(RequirementType.rtCulturalasValue, true);
                else
                    WriteHtmlRequirement(goods.CustomsRequirements[RequirementType.rtCulturalasValue], false);

            // The additional-info parts are listed as titles linking to their hot-spot pages, and
            // only when the stored list is not null and has entries. They never appear in the
            // share page.
            if (!shareMode)
            {
                // 9. Cреднеконтрактные цены
                if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giAveragePrices) &&
                    goods.AdditionalInfo.AveragePrices != null &&
                    ((IList)goods.AdditionalInfo.AveragePrices).Count > 0)
                    WriteHtmlAdditionalInfoTitle("Среднеконтрактные цены в долларах США", GoodsInfoPartFlags.giAveragePrices);
                if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giIntelPropertyCode) &&
                    goods.AdditionalInfo.IntelPropertiesCode != null &&
                    ((IList)goods.AdditionalInfo.IntelPropertiesCode).Count > 0)
                    WriteHtmlAdditionalInfoTitle("Защита интеллектуальной собственности по коду товара", GoodsInfoPartFlags.giIntelPropertyCode);
                if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giIntelPropertyCommon) &&
                    goods.AdditionalInfo.IntelPropertiesCommon != null &&
                    ((IList)goods.AdditionalInfo.IntelPropertiesCommon).Count > 0)
                    WriteHtmlAdditionalInfoTitle("Защита интеллектуальной собственности общая для ТН ВЭД", GoodsInfoPartFlags.giIntelPropertyCommon);
                if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giTaxonomicDecisions) &&
                    goods.AdditionalInfo.TaxonomicDecisions != null &&
                    ((IList)goods.AdditionalInfo.TaxonomicDecisions).Count > 0)
                    WriteHtmlAdditionalInfoTitle("Предварительные решения по классификации товара", GoodsInfoPartFlags.giTaxonomicDecisions);
                if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giDeliveryPlaces) &&
                    goods.AdditionalInfo.DeliveryPlaces != null &&
                    ((IList)goods.AdditionalInfo.DeliveryPlaces).Count > 0)
                    WriteHtmlAdditionalInfoTitle("Места доставки, оформления товара", GoodsInfoPartFlags.giDeliveryPlaces);
                if (_import && Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giGreyImport) &&
                    goods.AdditionalInfo.GreyImport != null &&
                    ((IList)goods.AdditionalInfo.GreyImport).Count > 0)
                    WriteHtmlAdditionalInfoTitle("Параллельный импорт", GoodsInfoPartFlags.giGreyImport);
                if (_import && Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giEcolog) &&
                    goods.AdditionalInfo.Ecolog != null &&
                    ((IList)goods.AdditionalInfo.Ecolog).Count > 0)
                    WriteHtmlAdditionalInfoTitle("Экологический сбор", GoodsInfoPartFlags.giEcolog);
                // Praxis examples count as present when the nearest code in Item1 is set.
                if (Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giPraxisCode) &&
                    goods.AdditionalInfo.PraxisCodes != null && !string.IsNullOrEmpty(goods.AdditionalInfo.PraxisCodes.Item1))
                    WriteHtmlAdditionalInfoTitle(TnvedPraxisCaption, GoodsInfoPartFlags.giPraxisCode);
            }
            _htmlString += "</body></html>";
        }

        /// <summary>
        /// Adds a list item wrapped in a link of type "link" that carries linkType, usually a
        /// payment, requirement or info-part enum name, so a tap opens the matching hot-spot page.
        /// </summary>
        private void AddCaption(string caption, string linkType)
        {
            _htmlString += $"<br><a href=\"{CommonUtil.FormLinkRef("link", linkType)}\"><li><b>{caption}</b></a><br>";
        }

        /// <summary>
        /// Like AddText but starts a new list item, used for the main lines of hot-spot sections.
        /// </summary>
        private void AddSection(string text, string beginTag, string endTag)
        {
            AddText("<li>" + text, beginTag, endTag);
        }

        /// <summary>
        /// Wraps the text in tags only when beginTag is given. The closing tag is passed separately
        /// so that an opening tag with attributes, such as "font color=...", can be closed by
        /// "font". A line break always follows.
        /// </summary>
        private void AddText(string text, string beginTag, string endTag)
        {
            if (!string.IsNullOrEmpty(beginTag))
                _htmlString += $"<{beginTag}>{text}</{endTag}><br>";
            else
                _htmlString += text + "<br>";
        }

        /// <summary>
        /// Postpones a document link so that consecutive entries under the same document share one
        /// link after the last of them. For documents 5, 5, 7: the first makes 5 pending, the
        /// second adds only a line break, the third prints the link for 5 and makes 7 pending, and
        /// the final flush prints 7.
        /// </summary>
        private void AddRegulatoryDoc(RegulatoryDoc regulatoryDoc)
        {
            if (!string.IsNullOrEmpty(regulatoryDoc.Number) && _prevRegulatoryDoc.ID != regulatoryDoc.ID)
            {
                ForceWriteRegulatoryDoc(_prevRegulatoryDoc);
                // ID and Number are copied into the shared pending object instead of keeping the
                // argument, because ForceWriteRegulatoryDoc clears the pending state only when it
                // receives that exact object.
                _prevRegulatoryDoc.ID = regulatoryDoc.ID;
                _prevRegulatoryDoc.Number = regulatoryDoc.Number;
            }
            else
                _htmlString += "<br>";
        }

        /// <summary>
        /// Prints a document link only for positive IDs. When it is given the pending object
        /// itself, it resets the pending ID to -1 so the same link is not printed twice. Any other
        /// document is printed at once and the pending one is left alone.
        /// </summary>
        private void ForceWriteRegulatoryDoc(RegulatoryDoc regulatoryDoc)
        {
            if (regulatoryDoc.ID > 0)
            {
                _htmlString += $"<a href=\"{CommonUtil.FormLinkRef("doc", regulatoryDoc.ID.ToString())}\">Основание: {regulatoryDoc.Number}</a><br>";
                if (regulatoryDoc == _prevRegulatoryDoc)
                    _prevRegulatoryDoc.ID = -1;
            }
        }

        /// <summary>
        /// Hot-spot lines become list items and summary lines stay plain.
        /// </summary>
        private void AddPaymentText(string text, string beginTag, string endTag, bool hotSpotMode)
        {
            if (hotSpotMode)
                AddSection(text, beginTag, endTag);
            else
                AddText(text, beginTag, endTag);
        }

        /// <summary>
        /// Two rates count as equal when the values and signs of their main, alternative and
        /// additional parts match and their notes match after RusUpperCase and CharOne(' ', ...)
        /// normalisation. Factor, unit code and MaxRate are not compared.
        /// </summary>
        private bool EqualRates(CustomsRate rate1, CustomsRate rate2)
        {
            return CommonUtil.Equal(rate1.Rate.RateValue, rate2.Rate.RateValue) &&
                rate1.Rate.RateSign.StringEqual(rate2.Rate.RateSign) &&
                CommonUtil.Equal(rate1.AltRate.RateValue, rate2.AltRate.RateValue) &&
                rate1.AltRate.RateSign.StringEqual(rate2.AltRate.RateSign) &&
                CommonUtil.Equal(rate1.AddRate.RateValue, rate2.AddRate.RateValue) &&
                rate1.AddRate.RateSign.StringEqual(rate2.AddRate.RateSign) &&
                CommonUtil.CharOne(' ', CommonUtil.RusUpperCase(rate1.Note)) == CommonUtil.CharOne(' ', CommonUtil.RusUpperCase(rate2.Note));
        }

        /// <summary>
        /// Counts the distinct cases among the rates of a partial code. aLike stays true only while
        /// every rate equals the first. A rate without a note always adds one. A rate with a note,
        /// once aLike is false, adds one when it equals a rate already collected, and is otherwise
        /// added to the collection. Rates[0] is read first, so the payment must have at least one
        /// rate.
        /// </summary>
        private int EnumRates(CustomsPayment payment, ref bool aLike)
        {
            int result = 1;
            CustomsRates uniRates = new CustomsRates();
            // The collection starts with a copy of the first rate, and the count starts at 1 for
            // it.
            uniRates.Add(payment.Rates[0].DeepClone());
            for (int i = 1; i < payment.Rates.Count; i++)
            {
                aLike &= EqualRates(uniRates[0], payment.Rates[i]);
                if (string.IsNullOrEmpty(payment.Rates[i].Note))
                    result++;
                else if (!aLike)
                {
                    bool newRate = false;
                    foreach (CustomsRate rate in uniRates)
                    {
                        if (EqualRates(rate, payment.Rates[i]))
                        {
                            newRate = true;
                            break;
                        }
                    }
                    if (!newRate)
                        uniRates.Add(payment.Rates[i].DeepClone());
                    else
                        result++;
                }
            }
            return result;
        }

        /// <summary>
        /// Writes one preference line. "РЗ" selects developing countries and "СР" least-developed
        /// ones. Any other value, including null or the "СРРЗ" marker, names both groups. An
        /// obligatory entry turns the sentence into "not granted". Without a document the line is
        /// small italic; with one it is plain, followed by the deferred document link.
        /// </summary>
        private void WriteGrantingPreference(bool obligatory, string country, string note, RegulatoryDoc customsDoc)
        {
            string applyCountry;
            
            if (country == "РЗ")
                applyCountry = "развивающимся";
            else
                if (country == "СР")
                    applyCountry = "наименее развитым";
                else
                    applyCountry = "развивающимся и наименее развитым";
            // The leading line break is added only in the detailed form, where lines are separated
            // by document links.
            string line = customsDoc == null ? string.Empty : "<br>";
            line += $"Преференция {applyCountry} странам {(obligatory ? "НЕ " : string.Empty)}предоставляется{(string.IsNullOrEmpty(note) ? string.Empty : ", если это " + note)}";
            if (customsDoc == null)
                AddText($"<font size=\"-1\">{line}</font>", "i", "i");
            else
            {
                AddText(line, null, null);
                AddRegulatoryDoc(customsDoc);
            }
        }

        /// <summary>
        /// Writes the preference lines for the duty, provided the non-tariff group has notes and
        /// the duty is not empty. Entries are grouped the same way as in CheckGrantingPreference,
        /// but the previous group is written whenever obligatory or note changes.
        /// </summary>
        private void WriteGrantingPreferences(CustomsGood goods, bool quick)
        {
            if (!goods.CustomsRequirements[RequirementType.rtNonTariff].EmptyNote() && !goods.Payments[PaymentType.ptDuty].Empty(false))
            {
                string applyCountry = null;
                string note = null;
                bool obligatory = false;
                RegulatoryDoc customsDoc = null;
                foreach (Requirement requirement in goods.CustomsRequirements[RequirementType.rtNonTariff].Requirements)
                {
                    if (requirement.Obligatory || !string.IsNullOrEmpty(requirement.Note))
                    {
                        // Only entries that change the tracked countries, obligatory flag or note
                        // are considered.
                        if (requirement.ApplyCountries != applyCountry || requirement.Obligatory != obligatory || requirement.Note != note)
                        {
                            if (obligatory || !string.IsNullOrEmpty(applyCountry) || !string.IsNullOrEmpty(note))
                            {
                                // A change in obligatory or note closes the previous group and
                                // writes it with that group's own document. A change in countries
                                // alone sets the countries to null, which merges the groups into
                                // the "both" wording. Entries {РЗ, "x"} and {СР, "x"} give one
                                // line for both groups with the condition "x".
                                if (requirement.Obligatory != obligatory || requirement.Note != note)
                                {
                                    WriteGrantingPreference(obligatory, applyCountry, note, quick ? null : customsDoc);
                                    applyCountry = requirement.ApplyCountries;
                                }
                                else
                                    applyCountry = null;
                            }
                            else
                                applyCountry = requirement.ApplyCountries;
                            obligatory = requirement.Obligatory;
                            note = requirement.Note;
                            customsDoc = requirement.RegulatoryDoc;
                        }
                    }
                }
                // The last group is always written. If no entry qualified, this is a single line
                // granting the preference to both groups.
                WriteGrantingPreference(obligatory, applyCountry, note, quick ? null : customsDoc);
                // In detailed mode the last deferred document link is flushed here.
                if (!quick)
                    ForceWriteRegulatoryDoc(_prevRegulatoryDoc);
            }
        }
        /// <summary>
        /// The link target drops the space of a code like "45 2110" and becomes "452110". The
        /// visible text keeps the original form.
        /// </summary>
        private string OkpToHtml(Match match)
        {
            return $"<a href=\"{CommonUtil.FormLinkRef("okp", match.Value.Replace(" ", string.Empty))}\">{match.Value}</a>";
        }
        private string Okpd2ToHtml(Match match)
        {
            return $"<a href=\"{CommonUtil.FormLinkRef(GoodsTaxedInformer.TnvedOkpd2Link, match.Value)}\">{match.Value}</a>";
        }
        /// <summary>
        /// Turns the codes in a note into links. A note containing "ОКП:" gets its six-digit codes,
        /// optionally written as "NN NNNN", linked as OKP. A note containing "ОКПД-2:" gets dotted
        /// codes of the form NN.NN.N, NN.NN.NN or NN.NN.NN.NNN linked as OKPD-2. The check is done
        /// on the RusUpperCase form of the note.
        /// </summary>
        private string CheckOkpdNote(string note)
        {
            string result;
            if (CommonUtil.RusUpperCase(note).IndexOf("ОКП:", StringComparison.InvariantCulture) >= 0)
                result = Regex.Replace(note, @"\b[0-9]{2}\s?[0-9]{4}\b", new MatchEvaluator(OkpToHtml));
            else
                result = note;
            if (CommonUtil.RusUpperCase(result).IndexOf("ОКПД-2:", StringComparison.InvariantCulture) >= 0)
                result = Regex.Replace(result, @"\b[0-9]{2}\.[0-9]{2}\.[0-9]([0-9]\.[0-9]{3}|[0-9])?\b", new MatchEvaluator(Okpd2ToHtml));
            return result;
        }

        /// <summary>
        /// Writes one payment and reports whether actual rates were listed. It returns false for
        /// duty-free, for "specify the code" and for "depends on the description", and true
        /// otherwise, even when there are no rates. The summary form adds a caption link first. The
        /// hot-spot form lists every case with document links.
        /// </summary>
        private bool WriteHtmlPayment(CustomsPayment payment, bool hotSpotMode)
        {
            if (!hotSpotMode)
                AddCaption(CustomsRuleLibrary.GetPaymentName(payment.InternalType, _import), payment.InternalType.ToString());
            if (payment.DutyFree)
            {
                AddPaymentText($"На указанную дату - {NotTaxed}", null, null, hotSpotMode);
                // The duty-free hot-spot view still cites the document of the first rate when
                // there is one.
                if (hotSpotMode && payment.Rates.Count > 0)
                    ForceWriteRegulatoryDoc(payment.Rates[0].RegulatoryDoc);
                return false;
            }
            int enumRates;
            // aLike starts as true only for partial codes. For a full code it stays false and the
            // enumeration is skipped, so every rate is printed.
            bool aLike = !_fullCode;
            if (!_fullCode)
                enumRates = EnumRates(payment, ref aLike);
            else
                enumRates = 0;
            // A partial code whose rates differ in more than one case cannot be priced, so the
            // gray hint is shown.
            if (enumRates > 1 && !aLike)
            {
                AddPaymentText(SpecifyGoodsCode, $"font color={GoodsTaxedInformer.GrayText}", "font", hotSpotMode);
                return false;
            }
            // In the summary, several different rates collapse into one phrase. The hot-spot view
            // lists them all.
            if (!hotSpotMode && payment.Rates.Count > 1 && !aLike)
            {
                AddText("Ставка зависит от описания, назначения товара", null, null);
                return false;
            }
            foreach (CustomsRate rate in payment.Rates)
            {
                // The pending link is flushed when a rate cites a different document, so each link
                // follows the rates it covers.
                if (hotSpotMode && _prevRegulatoryDoc.ID > 0 && rate.RegulatoryDoc.ID != _prevRegulatoryDoc.ID)
                    ForceWriteRegulatoryDoc(_prevRegulatoryDoc);
                string res;
                // Only hot-spot notes get OKP and OKPD-2 links.
                if (!string.IsNullOrEmpty(rate.Note))
                    res = "Если это " + (hotSpotMode ? CheckOkpdNote(rate.Note) : rate.Note);
                else
                    res = DatedText;
                // A zero rate shows "not taxed" when its document is marked duty-free, and a bold
                // 0 when it has no note. A zero rate with a note under an ordinary document goes
                // through the normal formatting.
                if (CommonUtil.Empty(rate.Rate.RateValue) && (string.IsNullOrEmpty(rate.Note) || rate.RegulatoryDoc.DutyFree))
                {
                    if (rate.RegulatoryDoc.DutyFree)
                        res += " - " + NotTaxed;
                    else res += " - " + NullRate;
                }
                else
                {
                    // The main rate with its additional part, then optional lower ("не менее") and
                    // upper ("не более") limits from AltRate and MaxRate.
                    res += GoodsTaxedInformer.Indention + CustomsRuleLibrary.GetRateVisual(rate.Rate.RateValue, rate.Rate.Factor, rate.Rate.RateSign, rate.Rate.UnitCode, Options.TnvedViewDate) +
                        CustomsRuleLibrary.GetAddVisual(rate.AddRate.RateValue, rate.AddRate.Factor, rate.AddRate.RateSign, rate.AddRate.UnitCode, Options.TnvedViewDate);
                    if (!CommonUtil.Empty(rate.AltRate.RateValue))
                        res += ", но не менее " + CustomsRuleLibrary.GetRateVisual(rate.AltRate.RateValue, rate.AltRate.Factor, rate.AltRate.RateSign, rate.AltRate.UnitCode, Options.TnvedViewDate);
                    if (!CommonUtil.Empty(rate.MaxRate.RateValue))
                        res += ", но не более " + CustomsRuleLibrary.GetRateVisual(rate.MaxRate.RateValue, rate.MaxRate.Factor, rate.MaxRate.RateSign, rate.MaxRate.UnitCode, Options.TnvedViewDate);
                }
                AddPaymentText(res, null, null, hotSpotMode);
                if (!string.IsNullOrEmpty(rate.ApplyCountriesNote))
                    AddText(rate.ApplyCountriesNote, "i", "i");
                if (hotSpotMode)
                    AddRegulatoryDoc(rate.RegulatoryDoc);
                // When all rates are alike only the first is printed.
                if (aLike)
                    break;
            }
            if (hotSpotMode)
                ForceWriteRegulatoryDoc(_prevRegulatoryDoc);
            return true;
        }

        /// <summary>
        /// Hot-spot payment view: the rates, then extra text for some payment types, and finally
        /// the choice of payment type whose history link is offered. historyRateType is left
        /// untouched unless a history applies.
        /// </summary>
        private void WriteHotSpotHtmlPayment(CustomsPayment payment, ref PaymentType historyRateType)
        {
            var paymentIsCalculated = WriteHtmlPayment(payment, true);
            if (paymentIsCalculated)
            {
                CustomsGood goods = _customsDocument.Goods[0];
                // Действия с пошлиной
                //  - Выводим причину пошлины (для победившей пошлины)
                string line;
                // Import duty adds the free-trade withdrawal reason with its document, any common
                // parameter text, and the detailed preference lines with their document links.
                if (payment.InternalType == PaymentType.ptDuty && _import)
                {
                    if (!goods.CustomsRequirements[RequirementType.rtNonTariffPreferentialRegime].Empty(false) && !string.IsNullOrEmpty(_countryCode))
                    {
                        Requirement requirement = goods.CustomsRequirements[RequirementType.rtNonTariffPreferentialRegime].TaxedItem;
                        // The same document ID test as in CreateHtml selects the suspended or the
                        // withdrawn wording.
                        if (requirement.RegulatoryDoc.ID != 38247)
                            line = "<br>Товар изъят из режима свободной торговли";
                        else
                            line = "<br>Действие договора о зоне свободной торговли приостановлено";
                        if (!string.IsNullOrEmpty(requirement.ApplyCountriesNote))
                            line += requirement.ApplyCountriesNote;
                        if (!string.IsNullOrEmpty(requirement.Note))
                            line += $", если это {requirement.Note}";
                        AddText(line, null, null);
                        ForceWriteRegulatoryDoc(requirement.RegulatoryDoc);
                        if (!string.IsNullOrEmpty(requirement.AddParameters[AddParameterType.aptCommon].Value))
                            AddText(requirement.AddParameters[AddParameterType.aptCommon].Value, null, null);
                    }
                    WriteGrantingPreferences(goods, false);
                }
                else if (payment.InternalType == PaymentType.ptExcise && !goods.CustomsRequirements[RequirementType.rtExciseMark].Empty(false))
                {
                    line = "<br>Товар подлежит маркировке акцизными марками";
                    Requirement requirement = goods.CustomsRequirements[RequirementType.rtExciseMark].TaxedItem;
                    if (!string.IsNullOrEmpty(requirement.Note))
                        line += $", если это {requirement.Note}";
                    AddText(line, null, null);
                    ForceWriteRegulatoryDoc(requirement.RegulatoryDoc);
                }
            }
            // History is offered only for payment types between ptDuty and ptWarrantyDuty in the
            // enum order, and only when rates were printed or the payment is duty-free.
            if (payment.InternalType >= PaymentType.ptDuty && payment.InternalType <= PaymentType.ptWarrantyDuty) 
            { 
              if (paymentIsCalculated || payment.DutyFree)
                  historyRateType = payment.InternalType;
            }
          }

        /// <summary>
        /// Writes one history period as a list item: a date heading, then the rates with document
        /// links. A period with no rates writes nothing.
        /// </summary>
        public void WriteHtmlHistoryPayment(CustomsPayment payment)
        {
            if (payment.Rates.Count == 0)
            {
                return;
            }
            DateTime date = payment.Rates[0].EndDate;
            // Periods that ended before today are worded in the past tense.
            bool oldPayment = DateTime.Compare(date, DateTime.Now.Date) < 0;
            string s = "<li>";
            // A begin date is shown only when it is after CustomsSupportFromDtoS. Earlier begin
            // dates are left out.
            if (CommonUtil.DtoS(payment.Rates[0].BeginDate).CompareTo(CommonConstants.CustomsSupportFromDtoS) > 0)
                s += $"С <b>{payment.Rates[0].BeginDate.ToString(CommonConstants.DateFormat)}</b> ";
            // An end date is shown only when it is before the literal cutoff. "по" joins it to a
            // shown begin date, and "До" starts the heading when there is none. With both dates
            // the heading reads "С <b>d1</b> по <b>d2</b>".
            if (CommonUtil.DtoS(payment.Rates[0].EndDate).CompareTo("20500101") < 0)
                s += ((s != "<li>") ? "п" : "Д") + $"о <b>{payment.Rates[0].EndDate.ToString(CommonConstants.DateFormat)}</b> ";
            if (s != "<li>")
                s += "<br>";
            // The duty-free wording is capitalised only when no date heading precedes it.
            if (payment.DutyFree)
            {
                s += ((s != "<li>") ? " - н" : "Н") + "е облага" + (oldPayment ? "лся" : "ется");
                AddText(s, null, null);
                ForceWriteRegulatoryDoc(payment.Rates[0].RegulatoryDoc);
            }
            else
            {
                // Same partial-code check as in WriteHtmlPayment: a full code prints every rate,
                // and a partial code with differing cases shows the hint.
                bool aLike = !_fullCode;
                int enumRates = 0;
                if (!_fullCode)
                    enumRates = EnumRates(payment, ref aLike);
                if (enumRates > 1 && !aLike)
                {
                    AddText(SpecifyGoodsCode, $"font color={GoodsTaxedInformer.GrayText}", "font");
                    return;
                }
                // For the first rate, s still carries the date heading. After each rate it is
                // reset to a line break, so later rates start on a new line.
                foreach (CustomsRate rate in payment.Rates)
                {
                    if (_prevRegulatoryDoc.ID > 0 && rate.RegulatoryDoc.ID != _prevRegulatoryDoc.ID)
                        ForceWriteRegulatoryDoc(_prevRegulatoryDoc);
                    // A rate with a note starts its line with the condition text, with OKP and
                    // OKPD-2 codes linked, instead of the accumulated prefix.
                    if (!string.IsNullOrEmpty(rate.Note))
                        s = "Если это " + CheckOkpdNote(rate.Note);
                    // The "not taxed" wording needs a zero rate, no note and a duty-free document,
                    // and its tense follows oldPayment.
                    if (CommonUtil.Empty(rate.Rate.RateValue) && string.IsNullOrEmpty(rate.Note) && rate.RegulatoryDoc.DutyFree)
                        s += $"Не облага{(oldPayment ? "лся" : "ется")}";
                    else
                    {
                        // The separator is inserted only after a note. A rate without a note
                        // follows the date heading directly.
                        s += ((string.IsNullOrEmpty(rate.Note)) ? string.Empty : GoodsTaxedInformer.Indention) + CustomsRuleLibrary.GetRateVisual(rate.Rate.RateValue, rate.Rate.Factor, rate.Rate.RateSign, rate.Rate.UnitCode, Options.TnvedViewDate) +
                             CustomsRuleLibrary.GetAddVisual(rate.AddRate.RateValue, rate.AddRate.Factor, rate.AddRate.RateSign, rate.AddRate.UnitCode, Options.TnvedViewDate);
                        if (!CommonUtil.Empty(rate.AltRate.RateValue))
                            s += ", но не менее " + CustomsRuleLibrary.GetRateVisual(rate.AltRate.RateValue, rate.AltRate.Factor, rate.AltRate.RateSign, rate.AltRate.UnitCode, Options.TnvedViewDate);
                        if (!CommonUtil.Empty(rate.MaxRate.RateValue))
                            s += ", но не более " + CustomsRuleLibrary.GetRateVisual(rate.MaxRate.RateValue, rate.MaxRate.Factor, rate.MaxRate.RateSign, rate.MaxRate.UnitCode, Options.TnvedViewDate);
                    }
                    AddText(s, null, null);
                    if (!string.IsNullOrEmpty(rate.ApplyCountriesNote))
                        AddText(rate.ApplyCountriesNote, "i", "i");
                    AddRegulatoryDoc(rate.RegulatoryDoc);
                    if (aLike)
                        break;
                    s = "<br>";
                }
                ForceWriteRegulatoryDoc(_prevRegulatoryDoc);
            } 
        }

        /// <summary>
        /// The summary shows only a caption and a pointer to the details. The hot-spot view builds
        /// a table with one row per rate: Preference as the vehicle kind, Rate for new vehicles and
        /// AltRate for vehicles older than three years.
        /// </summary>
        private void WriteHtmlRecycling(bool hotSpotMode)
        {
            if (!hotSpotMode)
            {
                AddCaption(CustomsRuleLibrary.GetPaymentName(PaymentType.ptRecycling, _import), PaymentType.ptRecycling.ToString());
                AddText("Взимается, см.подробности", null, null);
                return;
            }
            _htmlString +=
                @"<table border bordercolorlight=""silver"" cellpadding=""4px""><tr valign=""middle""><th rowspan=""2"">Виды и категории транспортных средств</th><th colspan=""2"">Размер утилизационного сбора (руб)</th></tr><tr align=""center"" valign=""middle""><th width=""17%"">Новые транспортные средства</th><th width=""17%"">Транспортные средства, с даты выпуска которых прошло более 3 лет</th></tr>";
            CustomsGood goods = _customsDocument.Goods[0];
            string applyCountries = null;
            string note = null;
            // Получим ставки по удилизакционному сбору
            foreach (CustomsRate rate in goods.Payments[PaymentType.ptRecycling].Rates)
            {
                // A bold group row is inserted when both the normalised countries, with spaces and
                // commas removed, and the note differ from the previous group.
                if (rate.ApplyCountries.Replace(" ", string.Empty).Replace(",", string.Empty) != applyCountries && rate.Note != note)
                {
                    _htmlString += "<tr align=\"left\" valign=\"middle\"><td colspan=\"3\"><b>" + rate.Note + "</b></td></tr>";
                    applyCountries = rate.ApplyCountries.Replace(" ", string.Empty).Replace(",", string.Empty);
                    note = rate.Note;
                }
                // Amounts use a custom numeric pattern with space-separated digit groups and at
                // most two decimals.
                _htmlString += "<tr align=\"center\" valign=\"middle\"><td align=\"left\">" + rate.Preference + "</td><td align=\"right\">" + rate.Rate.RateValue.ToString("### ### ### ###.##") +
                     "</td><td align=\"right\">" + rate.AltRate.RateValue.ToString("### ### ### ###.##") + "</td>";
            }
        }

        /// <summary>
        /// Summary analysis of a requirement group. The return value counts 1 plus every later
        /// entry that has neither a note nor a local-obligatory value. aLike is true when every
        /// entry matches the first in obligatory, note, countries and document. Requirements[0] is
        /// read, so it is called only after the Empty check.
        /// </summary>
        private int EnumRequirements(CustomsRequirement requirement, out bool aLike,  out bool forceTaxed)
        {
            int result = 1;
            bool obligatory = requirement.Requirements[0].Obligatory;
            string note = requirement.Requirements[0].Note;
            string applyCountry = requirement.Requirements[0].ApplyCountries;
            var regDoc = requirement.Requirements[0].RegulatoryDoc.ID;
            aLike = true;
            // forceTaxed starts true for an obligatory first entry without a note. Each later
            // entry keeps it true only when that entry is obligatory and either the value was
            // already true or the entry has no note. For example, [obligatory with note,
            // obligatory without note] ends true, and [obligatory, not obligatory] ends false.
            forceTaxed = obligatory && string.IsNullOrEmpty(note);
            for (int i = 1; i < requirement.Requirements.Count; i++)
            {
                Requirement curReq = requirement.Requirements[i];
                aLike &= curReq.Obligatory == obligatory && curReq.Note.StringEqual(note) && curReq.ApplyCountries.StringEqual(applyCountry) && curReq.RegulatoryDoc.ID == regDoc;
                forceTaxed = curReq.Obligatory && (forceTaxed || string.IsNullOrEmpty(curReq.Note));
                if (string.IsNullOrEmpty(curReq.AddParameters[AddParameterType.aptLocalObligatory].Value) &&
                    string.IsNullOrEmpty(curReq.Note))
                    result++;
            }
            return result;
        }

        /// <summary>
        /// Writes the short summary of one requirement group under its caption link. checkForce
        /// lets an unconditional obligatory entry settle the answer even when other entries differ.
        /// </summary>
        private void WriteHtmlRequirement(CustomsRequirement requirement, bool checkForce)
        {
            string resRes;
            string lastCommon = string.Empty;

            AddCaption(CustomsRuleTypes.RequirementNames[(int)requirement.InternalType], requirement.InternalType.ToString());
            if (requirement.Empty(false))
            {
                AddText($"На указанную дату - {NotRequired}", null, null);
                return;
            }
            bool aLike;
            bool forceTaxed;
            int enumRequirements = EnumRequirements(requirement, out aLike, out forceTaxed);
            // A partial code with several differing cases shows the gray hint instead of a list.
            if (!_fullCode && enumRequirements > 1 && !aLike)
            {
                AddText(SpecifyGoodsCode, $"font color={GoodsTaxedInformer.GrayText}", "font");
                return;
            }
            // When no unconditional requirement decides the matter, differing entries or alike
            // entries that carry a condition are summed up as "depends on the description".
            if (checkForce && !forceTaxed)
            {
                if ((requirement.Requirements.Count > 1 && !aLike) ||
                    (aLike && !string.IsNullOrEmpty(requirement.Requirements[0].Note)))
                {
                    AddText("В зависимости от описания, назначения товара", null, null);
                    return;
                }
            }
            foreach (Requirement req in requirement.Requirements)
            {
                // The text depends on the group type. A license entry with extra info shows that
                // text as is. Special declaration forces aLike so that only its first entry is
                // written.
                if (requirement.InternalType == RequirementType.rtCustomsProhibition)
                    resRes = RequirementsExistText;
                else if (requirement.InternalType == RequirementType.rtLicense && !string.IsNullOrEmpty(req.AddParameters[AddParameterType.aptExtraInfo].Value))
                    resRes = req.AddParameters[AddParameterType.aptExtraInfo].Value;
                else if (requirement.InternalType == RequirementType.rtCheckingCustomsCost)
                    resRes = "Определяется нормативными документами";
                else if (requirement.InternalType == RequirementType.rtSpecialDeclaration)
                {
                    resRes = "При декларировании предъявляются особые требования к описанию товара в графе 31 ДТ";
                    aLike = true;
                }
                else
                {
                    if (requirement.InternalType == RequirementType.rtExpertOperation)
                        resRes = "В режиме выпуска в свободное обращение";
                    else if (requirement.InternalType == RequirementType.rtPresentRegistration)
                    {
                        // Present-registration entries are listed only by prefix text. Entries
                        // without one are skipped, and so is a prefix equal to the last one
                        // printed, so consecutive entries with the same prefix print once.
                        if (string.IsNullOrEmpty(req.AddParameters[AddParameterType.aptPrefixText].Value) ||
                            req.AddParameters[AddParameterType.aptPrefixText].Value.StringEqual(lastCommon))
                            continue;
                        resRes = req.AddParameters[AddParameterType.aptPrefixText].Value;
                        lastCommon = resRes;
                    }
                    else
                        resRes = DatedText;
                    if (!req.Obligatory)
                        resRes += " - " + NotRequired;
                    else
                        resRes += " - " + IsRequired;
                    if (!string.IsNullOrEmpty(req.Note))
                        resRes += " в зависимости от описания, назначения товара";
                } 
                AddText(resRes, null, null);
                if (!string.IsNullOrEmpty(req.ApplyCountriesNote))
                {
                    // The country note is shown for a single or alike entry, or when the forced
                    // answer is not in effect.
                    if (requirement.Requirements.Count == 1 | aLike || !checkForce || !forceTaxed)
                        AddText(req.ApplyCountriesNote, "i", "i");
                }
                if (aLike)
                    break;
                // With a forced answer in effect the first entry is enough and the loop stops.
                if (checkForce && forceTaxed)
                    return;
            }
        }

        /// <summary>
        /// Adds the caption link of an additional-info part followed by the hint that details
        /// exist.
        /// </summary>
        private void WriteHtmlAdditionalInfoTitle(string title, GoodsInfoPartFlags giFlag)
        {
            AddCaption(title, giFlag.ToString());
            AddText(AdditionalExistText, null, null);
        }

        /// <summary>
        /// Builds the average price table. The header rows are repeated every colCount data rows so
        /// the table stays readable on small screens. Nothing is written for a null or empty list.
        /// </summary>
        private void WriteAveragePrices(List<AveragePriceModel> averagePrices)
        {
            if (averagePrices == null || averagePrices.Count == 0)
                return;
            string htmlString = $"<table border bordercolorlight=\"silver\" cellpadding=\"4px\"><caption align=top>{string.Format(CommonConstants.AddGoodsInfoTitleStyle, "Среднеконтракнтые цены")}<br></caption>";
            DisplayMetrics metrics = Android.App.Application.Context.Resources.DisplayMetrics;
            // colCount is the shorter screen side in density-independent pixels divided by 70. For
            // example, 1080 px at density 3 gives 360 / 70, which truncates to 5.
            int colCount = (int)(Math.Min(metrics.HeightPixels, metrics.WidthPixels) / metrics.Density / 70);
            // Without a unit the column says "доп.ед.". With one, the unit word is adjusted for
            // the "За ..." phrase.
            var addMeasureName = !string.IsNullOrEmpty(_measureUnitShortName) ? _measureUnitShortName.Replace("пар", "пару") : "доп.ед.";
            foreach (var averagePrice in averagePrices)
            {
                if ((averagePrices.IndexOf(averagePrice) % colCount) == 0)
                {
                    htmlString += "<tr valign=\"middle\">";
                    // The country column is present only when no country was chosen, because the
                    // query then returned rows for many countries.
                    if (string.IsNullOrEmpty(_countryCode))
                        htmlString += "<th rowspan=\"2\">Страна</th>";
                    htmlString += "<th rowspan=\"2\">Операция</th><th colspan=\"2\">Среднеконтрактная цена (дол.США)</th><th colspan=\"2\">Среднестатистическое отклонение (дол.США)</th><th rowspan=\"2\">Учтено поставок</th><th rowspan=\"2\">Примечание</th></tr><tr align=\"center\" valign=\"middle\"><th width=\"17%\">За кг</th><th width=\"17%\">За " + addMeasureName + "</th><th width=\"17%\">За кг</th><th width=\"17%\">За " + addMeasureName + "</th></tr>";
                }
                htmlString += "<tr align=\"center\" valign=\"middle\">";
                if (string.IsNullOrEmpty(_countryCode))
                {
                    string countryName = NsiContent.WorldCountryName(averagePrice.ApplyCountry, _customsDocument.Date);
                    htmlString += "<td align=\"left\">" + (string.IsNullOrEmpty(countryName) ? "Неизвестна" : countryName) + "</td>";
                }
                htmlString += "<td align=\"left\">" + (_import ? "Импорт" : "Экспорт") + "</td>";
                htmlString += "<td>" + CustomsRuleLibrary.GetPriceVisual(averagePrice.AveragePrice) + "</td>";
                htmlString += "<td>" + (!string.IsNullOrEmpty(averagePrice.MeasureUnitCode) ? CustomsRuleLibrary.GetPriceVisual(averagePrice.AveragePriceAdd) : "-") + "</td>";
                htmlString += "<td>" + CustomsRuleLibrary.GetDeflection(averagePrice.AverageDeflection) + "</td>";
                htmlString += "<td>" + (!string.IsNullOrEmpty(averagePrice.MeasureUnitCode) ? CustomsRuleLibrary.GetDeflection(averagePrice.AverageDeflectionAdd) : "-") + "</td>";
                htmlString += "<td>" + averagePrice.AccountedGoods.ToString() + "</td>";
                // An empty begin date marks data older than 2005. Otherwise the quarter of the
                // begin date is shown.
                htmlString += "<td>" + (CommonUtil.Empty(averagePrice.BeginDate) ?
                    "Данные до 2005 г." :
                    CommonUtil.GetQuarter(averagePrice.BeginDate)) + "</td></tr>";
            }
            htmlString += "</table>";
            _htmlString += htmlString;
        }

        /// <summary>
        /// The intellectual property content is written by the owner's fragment, not into
        /// _htmlString here.
        /// </summary>
        private void WriteIntelPropInfo(ActivityHtmlGoodsInfoCommon owner, string goodsCode)
        {
            ((HtmlGoodsInfoFragment)owner._htmlFragment).WriteIntelPropInfo(goodsCode);
        }

        /// <summary>
        /// Builds the table of classification decisions with the fixed document link that cites
        /// them.
        /// </summary>
        private void WriteTaxonomicDecisions(List<TaxonomicDecisionsModel> taxonomicDecisions)
        {
            string htmlString = $"<table border bordercolorlight=\"silver\" cellpadding=\"4px\"><caption align=top>{string.Format(CommonConstants.AddGoodsInfoTitleStyle, "Предварительные решения по классификации товара")}<b>Ранее по товару принимались следующие решения</b></caption>" +
                "<tr align=\"center\" valign=\"middle\"><th width=\"12%\">По состоянию</th><th width=\"78%\">Наименование товара</th><th width=\"15%\">Обоснование</th></tr>";
            foreach (var taxonomicDecision in taxonomicDecisions)
            {
                // Decisions still valid on the document date, whether open-ended or ending on or
                // after it, say "на" with the state date. Expired ones say "до".
                var fillText = taxonomicDecision.EndDate.Empty() || taxonomicDecision.EndDate >= _customsDocument.Date ? "на" : "до";
                htmlString += $"<tr><td align=\"center\" valign=\"top\">{fillText} {taxonomicDecision._State.ToString(CommonConstants.DateFormat)}</td>";
                htmlString += "<td align=\"left\" valign=\"top\">" + taxonomicDecision.Name + "</td>";
                // A non-breaking space keeps empty note cells drawn.
                htmlString += "<td align=\"left\" valign=\"top\">" + (!string.IsNullOrEmpty(taxonomicDecision.Note) ? taxonomicDecision.Note : '\u00A0'.ToString()) + "</td></tr>";
            }
            htmlString += "</table><br>";
            // The link uses the fixed document ID 41711 and the number from CustomsRuleTypes.
            _htmlString += htmlString + $"<a href=\"{CommonUtil.FormLinkRef("doc", 41711.ToString())}\">Основание: {CustomsRuleTypes.TaxonomicDecisionsDocNumber}</a><br>";
        }

        private void WriteDeliveryPlaces(ActivityHtmlGoodsInfoCommon owner, List<DeliveryPlacesModel> deliveryPlaces)
        {
            ((HtmlGoodsInfoFragment)owner._htmlFragment).WriteDeliveryPlaces(deliveryPlaces, _customsDocument.Date, _import, _countryCode);
        }

        /// <summary>
        /// Builds the grey import table, then the footnote and one link per distinct document.
        /// </summary>
        private void WriteGreyImport(ActivityHtmlGoodsInfoCommon owner, List<GreyImportModel> greyImport)
        {
            string htmlString =  $"<table border bordercolorlight=\"silver\" cellpadding=\"4px\"><caption align=top>{string.Format(CommonConstants.AddGoodsInfoTitleStyle, "Товар может импортироваться без разрешения правообладателя")}" +
                "</caption><tr align=\"center\" valign=\"middle\"><th width=\"30%\">Позиция в списке</th><th width=\"70%\">Бренды/Товарные знаки</th></tr>";
            HashSet<int> docIds = new HashSet<int>();
            foreach (var item in greyImport)
            {
                // The subposition is appended only when it is positive, for example "3.2)".
                var subPositionName = item.SubPosition > 0 ? $".{item.SubPosition}" : string.Empty;
                htmlString += $"<tr><td align=\"left\" valign=\"top\">{item.Position}{subPositionName}) {CustomsRuleLibrary.GoodsCodeTypographicView(item.Code, false)}</td>";
                string tradeMarks;
                // An empty trademark list means all trademarks. A list that begins with an
                // exclusion clause is prefixed with "Любые".
                tradeMarks = string.IsNullOrEmpty(item.Name)?"Все" : item.Name.StartsWith("(за исключ", StringComparison.OrdinalIgnoreCase) ? $"Любые {item.Name}" : item.Name;
                htmlString += "<td align=\"left\" valign=\"top\">" + tradeMarks + "</td>";
                if (item.DocID > 0)
                    docIds.Add(item.DocID);
            }
            _htmlString += htmlString + "</table><br>";
            _htmlString += "<font size=\"-1\">*) при условии введения товара в оборот за пределами территории Российской Федерации самим правообладателем (патентообладателем) или с его согласия</font><br>";
            // For each distinct document ID, the first row carrying it supplies the name and
            // comment. Only the first link gets the "Основание:" label and a leading break.
            for (int i = 0; i < docIds.Count; i++)
            {
                var item = greyImport.First(x => x.DocID == docIds.ElementAt(i));
                _htmlString += $"{((i == 0) ? "<br>" : string.Empty)}<a href =\"{CommonUtil.FormLinkRef("doc", item.DocID.ToString())}\">{((i == 0) ? "Основание: " : string.Empty)}{item.DName}" + $"{GoodsTaxedInformer.Indention}{item.DComment}" + "</a><br>";
            }
        }

        /// <summary>
        /// Builds the ecological fee table. When every rated row shares one sign and unit, each
        /// cell shows the full rate text. Otherwise the header names the rate kind of the first
        /// rated row and cells show bare numbers. A cell that repeats the previous rate is drawn as
        /// a "same line" image.
        /// </summary>
        private void WriteEcolog(ActivityHtmlGoodsInfoCommon owner, List<EcologModel> ecolog)
        {
            string htmlString = "<table cellpadding=\"2px\"><tr align= \"center\" valign=\"middle\"><th>СТАВКИ СБОРА ПО ГРУППЕ ТОВАРОВ ИЛИ ГРУППЕ УПАКОВКИ ТОВАРОВ, ОТХОДЫ ОТ ИСПОЛЬЗОВАНИЯ КОТОРЫХ ПОДЛЕЖАТ УТИЛИЗАЦИИ, УПЛАЧИВАЕМОГО ИМПОРТЕРАМИ ТОВАРОВ, КОТОРЫЕ НЕ ОБЕСПЕЧИВАЮТ САМОСТОЯТЕЛЬНУЮ УТИЛИЗАЦИЮ ОТХОДОВ ОТ ИСПОЛЬЗОВАНИЯ ТОВАРОВ (ЭКОЛОГИЧЕСКОГО СБОРА)</th></tr></table><br><br>";
            // The first row that has both a rate and a unit supplies the default rate text, or
            // none when no such row exists.
            var rateInd = ecolog.FindIndex(x => !CommonUtil.Empty(x.Rate) && !string.IsNullOrEmpty(x.MeasureUnitCode));
            string deafaultRateHeader = (rateInd >= 0) ? CustomsRuleLibrary.GetRateVisual(ecolog[rateInd].Rate, 0, ecolog[rateInd].RateSign, ecolog[rateInd].MeasureUnitCode, ecolog[rateInd].BeginDate, false) : null;
            //Если есть ставки, но не во всех, весь столбец отображается с примечанием о ставке
            bool isAllDefaultRate = !string.IsNullOrEmpty(deafaultRateHeader) && (ecolog.FindIndex(x => !CommonUtil.Empty(x.Rate) && (((ecolog[rateInd].RateSign != x.RateSign) || 
                (!string.IsNullOrEmpty(x.MeasureUnitCode) && ecolog[rateInd].MeasureUnitCode != x.MeasureUnitCode)))) < 0);
            htmlString += $"<table border bordercolorlight=\"silver\" cellpadding=\"4px\"><tr align=\"center\" valign=\"middle\"><th width=\"80%\">Перечень товаров и его упаковки, подлежащих утилизации в случае утраты потребительских свойств</th><th width=\"20%\">Ставка экологического сбора{(!isAllDefaultRate && rateInd >= 0 ? $" ({CustomsRuleLibrary.FormRateName(ecolog[rateInd].Rate, 0, ecolog[rateInd].RateSign, ecolog[rateInd].MeasureUnitCode, false, ecolog[rateInd].BeginDate)})" : string.Empty)}</th></tr>";
            List<string> values = new List<string>();
            string prevValue = string.Empty;
            HashSet<int> docIds = new HashSet<int>();
            foreach (var item in ecolog)
            {
                // Пустые строки явно не нужны
                if (!CommonUtil.Empty(item.Rate) || !string.IsNullOrEmpty(item.Note))
                {
                    // The key is rate, note and document, so duplicate rows from the joined query
                    // appear only once.
                    var curValue = item.Rate.ToString(CultureInfo.InvariantCulture) + "|" + item.Note + "|" + item.DocID;
                    if (values.IndexOf(curValue) < 0) //исключаем значения в перечне, чтоб не дубировались
                    {
                        values.Add(curValue);
                        string note = string.IsNullOrEmpty(item.Note) ? "&nbsp;" : item.Note;
                        htmlString += "<tr valign=\"middle\">";
                        htmlString += "<td align=\"left\" valign=\"top\">" + note + "</td>";
                        string curRateStr = CustomsRuleLibrary.GetRateVisual(item.Rate, 0, item.RateSign, item.MeasureUnitCode, item.BeginDate, false);
                        // An empty rate, or a rate equal to the previous row's other than a
                        // still-pending default, is drawn as the image. For two rows that both
                        // show the default rate, the first prints the text and clears the default,
                        // and the second gets the image.
                        if (CommonUtil.Empty(item.Rate) || (prevValue == curRateStr && deafaultRateHeader != curRateStr))
                            htmlString += @"<td style=""vertical-align: top""><img src=""file:///android_asset/images/sameline.png"" class=""vcenterimg"" width=""43"" height=""9"" hspace=""5"" align=""right"">&nbsp;</td>";
                        else if (isAllDefaultRate)
                            htmlString += "<td align=\"right\">" + curRateStr + "</td>";
                        else
                            htmlString += "<td align=\"right\">" + item.Rate.ToString(CultureInfo.InvariantCulture) + "</td>";
                        htmlString += "</tr>";
                        prevValue = curRateStr;
                        // Once the default rate text has been printed, later repeats of it can
                        // collapse into the image.
                        if (deafaultRateHeader == curRateStr)
                            deafaultRateHeader = null;
                        if (item.DocID > 0)
                            docIds.Add(item.DocID);
                    }
                }
            }
            _htmlString += htmlString + "</table><br><br>";
            // Document links are built as in WriteGreyImport, with the first row for each document
            // ID supplying its name.
            for (int i = 0; i < docIds.Count; i++)
            {
                var item = ecolog.First(x => x.DocID == docIds.ElementAt(i));
                _htmlString += $"{((i == 0) ? "<br>" : string.Empty)}<a href =\"{CommonUtil.FormLinkRef("doc", item.DocID.ToString())}\">{((i == 0) ? "Основание: " : string.Empty)}{item.DName}" + $"{GoodsTaxedInformer.Indention}{item.DComment}" + "</a><br>";
            }
        }

        /// <summary>
        /// Links to the declaration examples. An exact match gets one link. Otherwise the nearest
        /// code in Item1 is linked, plus Item2 when present, with the wording switched to plural.
        /// </summary>
        private void WritePraxCode(string goodsCode, Tuple<string, string> praxisCodes)
        {
            _htmlString += $"<h3>{GoodsTaxedInformer.TnvedPraxisCaption}</h3><hr color=\"gray\" width=\"%85\">";
            if (goodsCode == praxisCodes.Item1)
                AddText($"<a href=\"{CommonUtil.FormLinkRef("tnv", goodsCode)}\">Смотреть примеры</a>", null, null);
            else
            {
                bool show2prax = !string.IsNullOrEmpty(praxisCodes.Item2);
                AddText("Код товара не найден в примерах декларирования. Ближайшие примеры есть для " + $"код{(show2prax ? "ов" : "а")} ТНВЭД " + $"<a href=\"{CommonUtil.FormLinkRef("tnv", praxisCodes.Item1)}\">{CustomsRuleLibrary.GoodsCodeTypographicView(praxisCodes.Item1, false)}</a>" +
                    (show2prax ? $", <a href=\"{CommonUtil.FormLinkRef("tnv", praxisCodes.Item2)}\">{CustomsRuleLibrary.GoodsCodeTypographicView(praxisCodes.Item2, false)}</a>" : string.Empty), null, null);
            }
        }

        #endregion
        
        #region Private class
        
        /// <summary>
        /// Writes the detailed hot-spot list of one requirement group into the owner's _htmlString.
        /// Fields carry state from one entry to the next, so one instance serves exactly one call
        /// of WriteHotSpotHtmlRequirement.
        /// </summary>
        private class HotSpotHtmlRequirement
        {
            private GoodsTaxedInformer _owner;
            private CustomsRequirement _requirement;
            /// <summary>
            /// Number of distinct cases found by EnumRequirements. 1 for the customs cost group.
            /// </summary>
            private int _reqCount;
            /// <summary>
            /// State of the last unconditional entry printed by WriteHtmlCommonRequirement: 0 for
            /// none yet, 1 for required, 2 for not required.
            /// </summary>
            private int _lastNeed;
            /// <summary>
            /// True when every counted entry matches the first, so only the first is written.
            /// </summary>
            private bool _aLike;
            /// <summary>
            /// Last heading text for safety certificates and documents, or the last note for
            /// special declarations.
            /// </summary>
            private string _lastParam = string.Empty;
            /// <summary>
            /// True until the first entry has been handled, so "На указанную дату" appears only
            /// once.
            /// </summary>
            private bool _firstReq = true;
            /// <summary>
            /// Keys of lines already written, mostly text plus "|" plus document ID, used to drop
            /// repeats. The safety and document writers clear it whenever a new heading starts.
            /// </summary>
            private List<string> _checkList = new List<string>();
            /// <summary>
            /// Keys of department plus "|" plus document ID already printed.
            /// </summary>
            private List<string> _departments = new List<string>();


            public HotSpotHtmlRequirement(GoodsTaxedInformer owner, CustomsRequirement requirement)
            {
                _owner = owner;
                _requirement = requirement;
            }

            /// <summary>
            /// Like the outer EnumRequirements but ignores countries when comparing, and counts
            /// only later entries without local-obligatory value, countries and note. With
            /// checkTaxed, non-obligatory entries are left out of both the comparison and the
            /// count.
            /// </summary>
            private int EnumRequirements(bool checkTaxed)
            {
                int result = 1;
                bool obligatory = _requirement.Requirements[0].Obligatory;
                string note = _requirement.Requirements[0].Note;
                var regDoc = _requirement.Requirements[0].RegulatoryDoc.ID;
                _aLike = true;
                for (int i = 1; i < _requirement.Requirements.Count; i++)
                {
                    Requirement curReq = _requirement.Requirements[i];
                    if (!checkTaxed || curReq.Obligatory)
                    {
                        _aLike &= curReq.Obligatory == obligatory && curReq.Note.StringEqual(note) && curReq.RegulatoryDoc.ID == regDoc;
                        if (string.IsNullOrEmpty(curReq.AddParameters[AddParameterType.aptLocalObligatory].Value) &&
                            string.IsNullOrEmpty(curReq.ApplyCountries) && 
                            string.IsNullOrEmpty(curReq.Note))
                            result++;
                    }
                }
                return result;
            }

            /// <summary>
            /// Writes one prohibition entry: a ban on customs modes, a ban on declaration features,
            /// or a ban on import or export. It returns true for every obligatory entry, even when
            /// the line was a repeat, so the caller still handles the entry's links.
            /// </summary>
            private bool WriteHtmlCustomsProhibition(Requirement req)
            {
                // The first comma-separated item counts as a declaration feature when it has three
                // characters and no digits: "ABC" does, "140" does not. Anything else is read as
                // customs mode codes.
                bool IsCustomsDeclarationFeature(string modes)
                {
                    string mode = modes.Split(',')[0];
                    if (mode.Length == 3)
                        return !mode.Any(char.IsDigit);
                    return false;
                }
                if (req.Obligatory)
                {
                    string res;
                    if (!string.IsNullOrEmpty(req.AddParameters[AddParameterType.aptLocalObligatory].Value))
                    {
                        if (!IsCustomsDeclarationFeature(req.AddParameters[AddParameterType.aptLocalObligatory].Value))
                        {
                            res = "Товар не может помещаться под ";
                            // A comma in the value means several modes, which selects the list
                            // wording.
                            if (req.AddParameters[AddParameterType.aptLocalObligatory].Value.Contains(','))
                                res += "следующие таможенные режимы:<br>";
                            else
                                res += "таможенный режим ";
                            res += NsiContent.CustomsModeNames(req.AddParameters[AddParameterType.aptLocalObligatory].Value, req.BeginDate);
                        }
                        else
                        {
                            res = "При таможенном оформлении для товара не ";
                            if (req.AddParameters[AddParameterType.aptLocalObligatory].Value.Contains(','))
                                res += "применяются:<br>";
                            else
                                res += "применяется ";
                            res += CustomsRuleLibrary.CustomsDeclarationFeatureHtmlName(req.AddParameters[AddParameterType.aptLocalObligatory].Value);
                        }
                    }
                    else
                    {
                        // A country note, when present, replaces the default direction phrase.
                        res = "Товар запрещен ";
                        if (!string.IsNullOrEmpty(req.ApplyCountriesNote))
                            res += req.ApplyCountriesNote;
                        else if (_owner._import)
                            res += "к ввозу";
                        else
                            res += "к вывозу";
                    }
                    if (!string.IsNullOrEmpty(req.Note))
                    {
                        // A note that starts with "установлен" joins with "если" alone. Other
                        // notes join with "если это".
                        if (req.Note.IndexOf("установлен", StringComparison.InvariantCulture) == 0)
                            res += $", если {req.Note}";
                        else
                            res += $", если это {req.Note}";
                    }
                    if (_checkList.IndexOf(res + "|" + req.RegulatoryDoc.ID.ToString()) < 0)
                    {
                        _owner.AddSection(res, null, null);
                        _checkList.Add(res + "|" + req.RegulatoryDoc.ID.ToString());
                    }
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Writes each obligatory entry with a document once per document: the note with one
            /// line per semicolon, then a direct "См." link. It returns nothing, so the caller's
            /// flag stays false and the shared link, department and footnote handling is skipped
            /// for this group.
            /// </summary>
            private void WriteHtmlCheckingCustomsCost(Requirement req)
            {
                if (req.Obligatory && req.RegulatoryDoc.ID != 0 && _checkList.IndexOf(req.RegulatoryDoc.ID.ToString()) < 0)
                {
                    if (!string.IsNullOrEmpty(req.Note))
                        _owner.AddSection(req.Note.Replace(";", ";<br>"), null, null);
                    _owner.AddText($"<a href=\"{CommonUtil.FormLinkRef("doc", req.RegulatoryDoc.ID.ToString())}\">См. {req.RegulatoryDoc.Number}</a><br>", null, null);
                    _checkList.Add(req.RegulatoryDoc.ID.ToString());
                }
            }

            /// <summary>
            /// Writes one expert-examination entry. The opening sentence appears only for the first
            /// entry printed, and later entries begin their condition with a capital letter.
            /// </summary>
            private bool WriteHtmlExpertOperations(Requirement req)
            {
                if (req.Obligatory)
                {
                    string objToText = string.Empty;
                    if (_checkList.Count == 0)
                        objToText = "Товар может быть исследован в режиме выпуска в свободное обращение";
                    if (!string.IsNullOrEmpty(req.Note))
                        objToText += (objToText == string.Empty ? "Е" : " е") + $"сли это {req.Note}";
                    string specText = string.Empty;
                    string supText = string.Empty;
                    if (!string.IsNullOrEmpty(req.AddParameters[AddParameterType.aptCommon].Value))
                    {
                        // The common parameter is split at its first '\r': text before it lists
                        // the indicators and text after it is the sample volume. "A\rB" gives "A"
                        // and "B". Without '\r' the whole value becomes the sample volume.
                        var pos = req.AddParameters[AddParameterType.aptCommon].Value.IndexOf('\r');
                        if (pos > 0)
                            specText = req.AddParameters[AddParameterType.aptCommon].Value.Substring(0, pos);
                        if (pos < req.AddParameters[AddParameterType.aptCommon].Value.Length - 1)
                            supText = req.AddParameters[AddParameterType.aptCommon].Value.Substring(pos + 1, req.AddParameters[AddParameterType.aptCommon].Value.Length - pos - 1);
                    }
                    // The full combination of texts is the dedupe key, so identical examinations
                    // are written once.
                    if (_checkList.IndexOf(objToText + "|" + specText + "|" + supText) < 0)
                    {
                        if (objToText != string.Empty)
                            _owner.AddSection(objToText, null, null);
                        if (specText != string.Empty)
                            _owner.AddText("<b>Определяемые показатели:</b><br> " + specText, "i", "i");
                        if (supText != string.Empty)
                            _owner.AddText("<b>Общий объем пробы:</b><br> " + supText, "i", "i");
                        _checkList.Add(objToText + "|" + specText + "|" + supText);
                    }
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Writes one safety certificate entry under a bold heading taken from the prefix text
            /// or the default label. A new heading starts after a rule when earlier lines exist and
            /// clears the dedupe list. Repeated headings add only "Требуется" on a new line. It
            /// returns true only when a line was written.
            /// </summary>
            private bool WriteHtmlSafetyCertificate(Requirement req)
            {
                if (req.Obligatory)
                {
                    string parText;
                    if (!string.IsNullOrEmpty(req.AddParameters[AddParameterType.aptPrefixText].Value))
                        parText = req.AddParameters[AddParameterType.aptPrefixText].Value;
                    else
                        parText = "Сертификат безопасности(соответствия)";
                    var resultText = parText;
                    if (_lastParam != parText)
                    {
                        _lastParam = parText;
                        parText = (_checkList.Count > 0 ? "<hr>" : string.Empty) + $"<li><b><font size=\"+1\">{parText}</font>:</b><br><b>";
                        _checkList.Clear();
                    }
                    else
                        parText = "<br><b>";
                    parText += "Требуется</b>";
                    if (!string.IsNullOrEmpty(req.Note))
                    {
                        parText += $", если это {_owner.CheckOkpdNote(req.Note)}";
                        // The dedupe key is heading plus note plus document, so the same condition
                        // under another heading is written again.
                        resultText += req.Note;
                    }
                    if (_checkList.IndexOf(resultText + "|" + req.RegulatoryDoc.ID.ToString()) < 0)
                    {
                        _owner.AddText(parText, null, null);
                        _checkList.Add(resultText + "|" + req.RegulatoryDoc.ID.ToString());
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Writes the cultural-value notice. When a common parameter is present, its
            /// semicolon-separated items are listed one per line, each ending with a semicolon.
            /// </summary>
            private bool WriteHtmlCulturalValue(Requirement req)
            {
                if (req.Obligatory)
                {
                    string curText = "Возможен досмотр товара таможней";
                    if (!string.IsNullOrEmpty(req.Note))
                        curText += $", если это {req.Note}";
                    curText += $", так как он относится к перечню товаров, под видом которых могут вывозиться {(!string.IsNullOrEmpty(req.AddParameters[AddParameterType.aptCommon].Value) ? "следующие " : string.Empty)}культурные ценности";
                    if (!string.IsNullOrEmpty(req.AddParameters[AddParameterType.aptCommon].Value))
                    {
                        curText += ":";
                        var parts = req.AddParameters[AddParameterType.aptCommon].Value.Split(';');
                        for (int i = 0; i < parts.Length; i++)
                        {
                            var part = parts[i];
                            curText += "<br>" + part.Trim() + ";";
                        }
                    }
                    if (_checkList.IndexOf(curText + "|" + req.RegulatoryDoc.ID.ToString()) < 0)
                    {
                        _owner.AddSection(curText, null, null);
                        _checkList.Add(curText + "|" + req.RegulatoryDoc.ID.ToString());
                    }
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Same heading and dedupe scheme as the safety certificate. It adds the country note
            /// and, when local-obligatory modes are set, the customs modes the requirement applies
            /// to.
            /// </summary>
            private bool WriteHtmlPresentDocuments(Requirement req)
            {
                if (req.Obligatory)
                {
                    string prefText;
                    if (!string.IsNullOrEmpty(req.AddParameters[AddParameterType.aptPrefixText].Value))
                        prefText = req.AddParameters[AddParameterType.aptPrefixText].Value;
                    else
                        prefText = "Разрешение на поставку";
                    var resultText = prefText;
                    if (_lastParam != prefText)
                    {
                        _lastParam = prefText;
                        prefText = (_checkList.Count > 0 ? "<hr>" : string.Empty) + $"<li><b><font size=\"+1\">{prefText}</font>:</b><br><b>";
                        _checkList.Clear();
                    }
                    else
                        prefText = "<br><b>";
                    prefText += "Требуется</b>";
                    if (!string.IsNullOrEmpty(req.Note))
                    {
                        prefText += $", если это {req.Note}";
                        resultText += req.Note;
                    }
                    if (!string.IsNullOrEmpty(req.ApplyCountriesNote))
                        prefText += $", {req.ApplyCountriesNote}";
                    if (_checkList.IndexOf(resultText + "|" + req.RegulatoryDoc.ID.ToString()) < 0)
                    {
                        if (!string.IsNullOrEmpty(req.AddParameters[AddParameterType.aptLocalObligatory].Value))
                        {
                            prefText += "<br>при помещении товара под ";
                            if (req.AddParameters[AddParameterType.aptLocalObligatory].Value.Contains(','))
                                prefText += "следующие таможенные режимы:<br>";
                            else
                                prefText += "таможенный режим ";
                            prefText += NsiContent.CustomsModeNames(req.AddParameters[AddParameterType.aptLocalObligatory].Value, req.BeginDate);
                        }
                        _owner.AddText(prefText, null, null);
                        _checkList.Add(resultText + "|" + req.RegulatoryDoc.ID.ToString());
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// The first written entry states the whole requirement with its modes and note. Later
            /// entries add only their mode clause and a note that differs from the previous entry's
            /// note. Nothing is written when a later entry has neither.
            /// </summary>
            private bool WriteHtmlSpecialGoodsRequirements(Requirement req)
            {
                if (req.Obligatory)
                {
                    string curText = string.Empty;
                    string declaration = null;
                    if (!string.IsNullOrEmpty(req.AddParameters[AddParameterType.aptLocalObligatory].Value))
                    {
                        declaration = "заявлении ";
                        if (req.AddParameters[AddParameterType.aptLocalObligatory].Value.Contains(','))
                            declaration += "следующих таможенных режимов:<br>";
                        else
                            declaration += "таможенного режима ";
                        declaration += $"{NsiContent.CustomsModeNames(req.AddParameters[AddParameterType.aptLocalObligatory].Value, req.BeginDate)}<br>";
                    }
                    if (_checkList.Count == 0)
                    {
                        curText = "Предъявляются особые требования к графе 31 ДТ при ";
                        if (!string.IsNullOrEmpty(declaration))
                            curText += declaration;
                        else
                            curText += "декларировании товара";
                        if (!string.IsNullOrEmpty(req.Note))
                            curText += $"<br>Если это {req.Note}";
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(declaration))
                            curText = "При " + declaration;
                        if (!string.IsNullOrEmpty(req.Note) && req.Note != _lastParam)
                            curText += $"Если это {req.Note}";
                    }
                    // Remembered even when nothing was written, so a note is compared with the
                    // entry just before it.
                    _lastParam = req.Note;
                    if (curText != string.Empty)
                    {
                        if (_checkList.IndexOf(curText + "|" + req.RegulatoryDoc.ID) < 0)
                        {
                            _owner.AddSection(curText, null, null);
                            _checkList.Add(curText + "|" + req.RegulatoryDoc.ID);
                        }
                    }
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Writes the plain required or not-required line used by the group types without a
            /// dedicated writer. Lines with a condition or country note are always written.
            /// Unconditional lines are written only when their state differs from the last
            /// unconditional one.
            /// </summary>
            private bool WriteHtmlCommonRequirement(Requirement req)
            {
                string res = string.Empty;
                if (_firstReq)
                    res = "На указанную дату ";
                if (req.Obligatory)
                    res += IsRequired;
                else
                    res += NotRequired;
                if (!string.IsNullOrEmpty(req.Note))
                    res += $", если это {req.Note}";
                if (!string.IsNullOrEmpty(req.ApplyCountriesNote))
                    res += $", {req.ApplyCountriesNote}";
                if (_checkList.IndexOf(res + "|" + req.RegulatoryDoc.ID.ToString()) < 0)
                {
                    if (string.IsNullOrEmpty(req.Note) && string.IsNullOrEmpty(req.ApplyCountriesNote))
                    {
                        // For two unconditional required entries, the first prints "На указанную
                        // дату <b>требуется</b>". The second has a different key because it lacks
                        // the prefix, but it is hidden because _lastNeed is already 1.
                        if (!(_lastNeed == 1 && req.Obligatory) && !((_lastNeed == 2) && !req.Obligatory))
                            _owner.AddSection(res, null, null);
                        _lastNeed = req.Obligatory ? 1 : 2;
                    }
                    else
                        _owner.AddSection(res, null, null);
                    _checkList.Add(res + "|" + req.RegulatoryDoc.ID.ToString());
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Returns the document word in the form used after "выдачу" when agreeing is true, and
            /// after "выдающее" otherwise.
            /// </summary>
            private string GiveDocName(RequirementType rt, bool agreeing)
            {
                if (rt == RequirementType.rtLicense)
                    return $"лицензи{(agreeing ? "и" : "ю")}";
                if (rt == RequirementType.rtSafetyCertificate)
                    return $"сертификат{(agreeing ? "а" : string.Empty)}";
                return $"документ{(agreeing ? "а" : string.Empty)}";
            }

            /// <summary>
            /// When the entry's first common parameter is non-empty, every common parameter is
            /// written, with carriage returns turned into spaces. Safety certificate lines are
            /// marked "*)". Extra info follows as a warning.
            /// </summary>
            private void WriteFootNote(Requirement req, RequirementType rt)
            {
                if (!string.IsNullOrEmpty(req.AddParameters[AddParameterType.aptCommon].Value))
                {
                    if (rt == RequirementType.rtSpecialDeclaration)
                        _owner.AddText("Требуется указать:", "i", "i");
                    foreach (AddParameter param in req.AddParameters)
                    {
                        if (param.InternalType == AddParameterType.aptCommon)
                            _owner.AddText($"<br>{((rt == RequirementType.rtSafetyCertificate) ? "*) " : string.Empty)}" + param.Value.Replace("\r", " "), null, null);
                    }
                }
                if (!string.IsNullOrEmpty(req.AddParameters[AddParameterType.aptExtraInfo].Value))
                    _owner.AddText("<b>Внимание!</b> " + req.AddParameters[AddParameterType.aptExtraInfo].Value, null, null);
            }

            /// <summary>
            /// Writes the detailed list of the group. An empty group gets "not required" with the
            /// first entry's document. Otherwise each qualifying entry goes to its type's writer,
            /// and entries that produced output get their document link, departments and footnotes.
            /// </summary>
            public void WriteHotSpotHtmlRequirement(bool checkTaxed)
            {
                bool htmlWasWrite = false;

                if (_requirement.Empty(false))
                {
                    _owner.AddText($"На указанную дату - {NotRequired}", null, null);
                    if (_requirement.Requirements.Count > 0)
                        _owner.ForceWriteRegulatoryDoc(_requirement.Requirements[0].RegulatoryDoc);
                    return;
                }
                // The customs cost group skips the enumeration and lists every entry.
                if (_requirement.InternalType != RequirementType.rtCheckingCustomsCost)
                    _reqCount = EnumRequirements(checkTaxed);
                else
                {
                    _reqCount = 1;
                    _aLike = false;
                }
                // A partial code with several differing cases shows the gray hint instead of a
                // list.
                if (!_owner._fullCode && _reqCount > 1 && !_aLike)
                {
                    _owner.AddText(SpecifyGoodsCode, $"font color={GoodsTaxedInformer.GrayText}", "font");
                    return;
                }
                foreach (Requirement req in _requirement.Requirements)
                {
                    // With checkTaxed only obligatory entries are handled.
                    if (!checkTaxed || req.Obligatory)
                    {
                        // The pending link is flushed when the entry cites another document, so
                        // each link follows its own entries.
                        if (_owner._prevRegulatoryDoc.ID > 0 && req.RegulatoryDoc.ID != _owner._prevRegulatoryDoc.ID)
                            _owner.ForceWriteRegulatoryDoc(_owner._prevRegulatoryDoc);
                        switch (_requirement.InternalType)
                        {
                            case RequirementType.rtCustomsProhibition:
                                htmlWasWrite = WriteHtmlCustomsProhibition(req);
                                break;
                            case RequirementType.rtCheckingCustomsCost:
                                WriteHtmlCheckingCustomsCost(req);
                                break;
                            case RequirementType.rtExpertOperation:
                                htmlWasWrite = WriteHtmlExpertOperations(req);
                                break;
                            case RequirementType.rtSafetyCertificate:
                                htmlWasWrite = WriteHtmlSafetyCertificate(req);
                                break;
                            case RequirementType.rtCulturalasValue:
                                htmlWasWrite = WriteHtmlCulturalValue(req);
                                break;
                            case RequirementType.rtPresentRegistration:
                                htmlWasWrite = WriteHtmlPresentDocuments(req);
                                break;
                            case RequirementType.rtSpecialDeclaration:
                                htmlWasWrite = WriteHtmlSpecialGoodsRequirements(req);
                                break;
                            default:
                                htmlWasWrite = WriteHtmlCommonRequirement(req);
                                break;
                        }

                        if (htmlWasWrite)
                        {
                            // The document link normally comes before departments and footnotes.
                            // For special declarations it comes after the footnote.
                            if (req.RegulatoryDoc.ID != 0 && _requirement.InternalType != RequirementType.rtSpecialDeclaration)
                                _owner.AddRegulatoryDoc(req.RegulatoryDoc);
                            if (!string.IsNullOrEmpty(req.AddParameters[AddParameterType.aptAgreeingDepartment].Value))
                            {
                                // The same department under the same document is named once.
                                if (_departments.IndexOf(req.AddParameters[AddParameterType.aptAgreeingDepartment].Value + "|" + req.RegulatoryDoc.ID) < 0)
                                {
                                    _owner.AddText($"<br><i>Ведомство, согласующее выдачу {GiveDocName(_requirement.InternalType, true)}:</i> {req.AddParameters[AddParameterType.aptAgreeingDepartment].Value}<br>", null, null);
                                    _departments.Add(req.AddParameters[AddParameterType.aptAgreeingDepartment].Value + "|" + req.RegulatoryDoc.ID);
                                }
                            }
                            if (!string.IsNullOrEmpty(req.AddParameters[AddParameterType.aptOrgDepartment].Value))
                            {
                                if (_departments.IndexOf(req.AddParameters[AddParameterType.aptOrgDepartment].Value + "|" + req.RegulatoryDoc.ID) < 0)
                                {
                                    _owner.AddText($"<br><i>Ведомство, выдающее  {GiveDocName(_requirement.InternalType, false)}:</i> {req.AddParameters[AddParameterType.aptOrgDepartment].Value}<br>", null, null);
                                    _departments.Add(req.AddParameters[AddParameterType.aptOrgDepartment].Value + "|" + req.RegulatoryDoc.ID);
                                }
                            }
                            // Expert and cultural-value entries print their common parameter
                            // themselves, so their footnotes are skipped.
                            if (_requirement.InternalType != RequirementType.rtExpertOperation && _requirement.InternalType != RequirementType.rtCulturalasValue)
                                WriteFootNote(req, _requirement.InternalType);
                            if (req.RegulatoryDoc.ID != 0 && _requirement.InternalType == RequirementType.rtSpecialDeclaration)
                                _owner.AddRegulatoryDoc(req.RegulatoryDoc);
                        }
                        if (_aLike)
                            //Если параметры для разных дат условия, оставялем только первый
                            break;
                        // Cleared after the first handled entry, so only the first common line
                        // gets the date prefix.
                        _firstReq = false;
                    }
                }
                // Prints the link still pending after the last entry.
                _owner.ForceWriteRegulatoryDoc(_owner._prevRegulatoryDoc);
            }
        }
        #endregion
    }
}
