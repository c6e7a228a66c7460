using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.CustomsTools
{
    /// <summary>
    /// The customs rules engine: for TaxedGood of TaxedDoc it reads from the reference database
    /// the rates in force on the document date for the goods code, direction, customs mode and
    /// country, and fills the good's payments (indexed by PaymentType, each with its rates), its
    /// requirements, its preference string and the export duty sign. The app supplies the queries
    /// (NsiQuery, parameterised SQL) and the country data. Amounts are calculated afterwards by
    /// GenericCustomsDocumentCore.CalculatePayments.
    /// </summary>
    public abstract class AcceptCustomsDataCore : IDisposable
    {
        #region Tables

        private const string ImportDutyTable = "ImportDuty";
        private const string ExportDutyTable = "ExportDuty";
        private const string ExciseTable = "Excise";
        private const string VatTable = "VAT";

        /// <summary>Import direction in the requirement column of CustomsDues and Licensing.</summary>
        private const int ImportRequirement = 1;
        private const int ExportRequirement = 2;
        private const int BothRequirement = 3;

        /// <summary>The developing countries' preference: 75 % of the base duty.</summary>
        private const double DevelopingFactor = 0.75;
        /// <summary>Goods from countries without the most-favoured-nation treatment pay double.</summary>
        private const double NoMostFavoredFactor = 2;

        private static readonly DateTime VietNamTreatyBegin = new DateTime(2016, 5, 22);
        private static readonly DateTime IranTreatyBegin = new DateTime(2019, 10, 27);
        private static readonly DateTime OpenEnd = new DateTime(9999, 12, 31);

        #endregion

        private readonly Dictionary<string, string> _nameCache = new Dictionary<string, string>();
        private bool _disposed;

        #region Properties

        public AcceptMode AcceptMode { get; set; }

        /// <summary>The unit in which the power of cars is charged (horsepower or kilowatts).</summary>
        public string CarPowerUnitCode { get; set; } = CustomsRuleTypes.HPUnitCode;

        public GenericCustomsDocumentCore TaxedDoc { get; set; }
        public CustomsGood TaxedGood { get; set; }

        /// <summary>Keep payments that are not paid (preferences, payment-free modes) as conditional accruals.</summary>
        public bool CalcImputation { get; set; }

        /// <summary>In a payment-free customs mode keep its payments as the security to be given.</summary>
        public bool CalcWarranties { get; set; }

        public CalcRecyclingMode CalcRecycling { get; set; }

        /// <summary>The first date of the rate history.</summary>
        public DateTime HistoryDate { get; set; }

        /// <summary>The goods carry an export duty on the document date.</summary>
        public bool ExportDutySign { get; private set; }

        /// <summary>The preference string AcceptData worked out for the good.</summary>
        internal string ResultPreferences { get; private set; }

        #endregion

        #region Hooks

        protected abstract List<T> NsiQuery<T>(string SQL, params object[] args);

        protected abstract CountryModes WorldCountryModes(string alphaCode, DateTime date);

        protected abstract string WorldCountryName(string alphaCode, DateTime date);

        #endregion

        #region Accepting

        /// <summary>
        /// Fills TaxedGood. Payments it had before keep their chosen rate when that rate still
        /// exists; payments with no rates are dropped.
        /// </summary>
        public void AcceptData()
        {
            CheckReady();
            var context = new GoodsContext(this);
            var good = TaxedGood;

            var presets = new Dictionary<PaymentType, int>();
            foreach (var payment in good.Payments)
            {
                if (!presets.ContainsKey(payment.InternalType))
                    presets.Add(payment.InternalType, payment.ValidRate);
            }
            good.Payments.Clear();
            good.CustomsRequirements.Clear();
            good.DevelPref = false;

            AcceptRequirements(context);

            ExportDutySign = NsiQuery<IGoodsCodeRangeModel>(
                $"select _id, begincode, endcode from {ExportDutyTable} where begincode <= ? and endcode >= ? and {DatedCondition(string.Empty)} and (rate > 0 or altrate > 0 or addrate > 0)",
                context.CodeTo, context.CodeFrom, context.DateText, context.DateText).Count > 0;
            good.ExportDutySign = ExportDutySign;

            if (context.Import)
            {
                AcceptImportDuty(context);
                AcceptPayment(context, PaymentType.ptExcise, ReadPayments(ExciseTable, context).Where(x => context.AppliesTo(x.ApplyCountries)));
                AcceptPayment(context, PaymentType.ptVAT, ReadPayments(VatTable, context).Where(x => context.AppliesTo(x.ApplyCountries)));
                AcceptRecycling(context);
            }
            else
                AcceptPayment(context, PaymentType.ptDuty, ReadPayments(ExportDutyTable, context).Where(x => context.AppliesTo(x.ApplyCountries)));
            if (AcceptMode == AcceptMode.amTaxed)
                AcceptCustomsFee(context);

            ApplyCustomsMode(context);
            good.Payments.RemoveAll(x => x.Rates.Count == 0);
            good.Payments.Sort((x, y) => x.InternalType.CompareTo(y.InternalType));
            foreach (var payment in good.Payments)
                ChooseRate(payment, presets);
            ResultPreferences = ComposePreferences(context);
        }

        /// <summary>
        /// Fills TaxedGood's payments with the history of the rates of one payment from
        /// HistoryDate: one payment per period in which the same rates were in force, latest
        /// first, its rates carrying the period (an open end is 31.12.9999).
        /// </summary>
        public void AcceptHistoryData(PaymentType pt)
        {
            CheckReady();
            var context = new GoodsContext(this);
            TaxedGood.Payments.Clear();
            string table = pt == PaymentType.ptDuty ? (context.Import ? ImportDutyTable : ExportDutyTable) :
                pt == PaymentType.ptExcise ? ExciseTable :
                pt == PaymentType.ptVAT ? VatTable : null;
            if (table == null)
                return;
            var historyDate = HistoryDate.Date;
            var rows = NsiQuery<IPaymentsModel>(
                $"select p.*, d.docid as docid, d.name as name, d.comment as comment from {table} p left outer join CustomsDocuments d on p.fk_customsdocuments = d._id " +
                "where p.begincode <= ? and p.endcode >= ? and (p.enddate is null or p.enddate >= ?) order by p._id",
                context.CodeTo, context.CodeFrom, CommonDate(historyDate));
            rows = rows.Where(x => string.IsNullOrEmpty(x.ApplyCountries) || context.AppliesTo(x.ApplyCountries)).ToList();

            var bounds = new SortedSet<DateTime> { historyDate };
            foreach (var row in rows)
            {
                if (row.BeginDate > historyDate)
                    bounds.Add(row.BeginDate.Date);
                if (!IsOpen(row.EndDate) && row.EndDate.Date >= historyDate && row.EndDate.Date < OpenEnd)
                    bounds.Add(row.EndDate.Date.AddDays(1));
            }
            var periods = new List<Tuple<DateTime, DateTime, List<IPaymentsModel>>>();
            var starts = bounds.ToList();
            for (int i = 0; i < starts.Count; i++)
            {
                var begin = starts[i];
                var end = i + 1 < starts.Count ? starts[i + 1].AddDays(-1) : OpenEnd;
                var active = rows.Where(x => x.BeginDate.Date <= begin && (IsOpen(x.EndDate) || x.EndDate.Date >= begin)).ToList();
                if (pt == PaymentType.ptDuty && context.Import && active.Any(x => !string.IsNullOrEmpty(x.ApplyCountries)))
                    active = active.Where(x => !string.IsNullOrEmpty(x.ApplyCountries)).ToList();
                if (active.Count == 0)
                    continue;
                var last = periods.LastOrDefault();
                if (last != null && last.Item2.AddDays(1) == begin && last.Item3.Select(x => x._id).SequenceEqual(active.Select(x => x._id)))
                    periods[periods.Count - 1] = Tuple.Create(last.Item1, end, last.Item3);
                else
                    periods.Add(Tuple.Create(begin, end, active));
            }
            foreach (var period in Enumerable.Reverse(periods))
            {
                var payment = new CustomsPayment { InternalType = pt };
                foreach (var row in period.Item3)
                {
                    var rate = ToRate(context, pt, row);
                    rate.BeginDate = period.Item1;
                    rate.EndDate = period.Item2;
                    payment.Rates.Add(rate);
                }
                TaxedGood.Payments.Add(payment);
            }
        }

        public void Dispose()
        {
            _nameCache.Clear();
            _disposed = true;
        }

        private void CheckReady()
        {
            if (_disposed)
                throw new ObjectDisposedException(nameof(AcceptCustomsDataCore));
            if (TaxedDoc == null || TaxedGood == null)
                throw new InvalidOperationException("Не заданы документ и товар для расчета платежей");
        }

        #endregion

        #region Payments

        /// <summary>
        /// The import duty. Rows for particular countries (or the groups "РЗ", "СР") replace the
        /// base rows for goods from them; the goods info also lists all of them as
        /// ptDutyAdditional. Otherwise the base duty is lowered or lifted by the preferences of
        /// the origin country: none for EAEU members and, with a certificate of origin, for free
        /// trade countries whose goods are not withdrawn from free trade and for least developed
        /// countries; 75 % for developing countries; double for countries without the
        /// most-favoured-nation treatment. A duty that is not paid is kept as a conditional
        /// accrual when CalcImputation is set.
        /// </summary>
        private void AcceptImportDuty(GoodsContext context)
        {
            var rows = ReadPayments(ImportDutyTable, context);
            var countryRows = rows.Where(x => !string.IsNullOrEmpty(x.ApplyCountries)).ToList();
            if (AcceptMode == AcceptMode.amTaxed)
                AcceptPayment(context, PaymentType.ptDutyAdditional, countryRows);

            var treatyRows = countryRows.Where(x => context.AppliesTo(x.ApplyCountries) && context.HasCountry).ToList();
            if (treatyRows.Count > 0)
            {
                var treaty = AcceptPayment(context, PaymentType.ptDuty, treatyRows);
                treaty.Rates.ForEach(x => x.SuitableRate = SuitableRate.Treaty);
                return;
            }

            var payment = AcceptPayment(context, PaymentType.ptDuty, rows.Where(x => string.IsNullOrEmpty(x.ApplyCountries)));
            if (payment.Rates.Count == 0 || !context.HasCountry)
                return;
            var good = TaxedGood;
            bool certified = good.OriginCertPresence;
            bool union = context.Modes.HasFlag(CountryModes.cmCstEurasia) || context.Modes.HasFlag(CountryModes.cmUnionRussia);
            bool freeTrade = certified && !context.WithdrawnFromFreeTrade &&
                (context.Modes.HasFlag(CountryModes.cmCstSng) && !context.Modes.HasFlag(CountryModes.cmNoFreeTrade) ||
                 CustomsRuleTypes.FreeNoSngCountries.Split(',').Contains(context.Country));
            bool leastDeveloped = certified && context.Modes.HasFlag(CountryModes.cmLeastDeveloped) && context.PreferenceGranted(CustomsRuleTypes.LeastDevelopedCountriesGroup);
            bool developing = certified && context.Modes.HasFlag(CountryModes.cmDeveloping) && context.PreferenceGranted(CustomsRuleTypes.DevelopingCountriesGroup);

            if (union || freeTrade || leastDeveloped)
                Impute(payment);
            else if (developing)
            {
                ScaleRates(payment, DevelopingFactor);
                good.DevelPref = true;
            }
            else if (context.Modes.HasFlag(CountryModes.cmNoMostFavored))
                ScaleRates(payment, NoMostFavoredFactor);
        }

        private static void ScaleRates(CustomsPayment payment, double factor)
        {
            foreach (var rate in payment.Rates)
            {
                foreach (var part in new[] { rate.Rate, rate.AltRate, rate.AddRate, rate.MaxRate })
                    part.RateValue *= factor;
            }
        }

        /// <summary>
        /// A payment that is not due: dropped, or with CalcImputation kept as a conditional
        /// accrual.
        /// </summary>
        private void Impute(CustomsPayment payment)
        {
            if (CalcImputation)
                payment.EngineImputation = payment.Imputation = true;
            else
                payment.Rates.Clear();
        }

        /// <summary>
        /// In a payment-free customs mode nothing is paid: payments stay as conditional
        /// accruals with CalcImputation, or as the security with CalcWarranties.
        /// </summary>
        private void ApplyCustomsMode(GoodsContext context)
        {
            if (!CustomsRuleLibrary.PaymentsFreeMode(TaxedDoc.CustomsMode, context.Date))
                return;
            foreach (var payment in TaxedGood.Payments.Where(x => x.InternalType != PaymentType.ptCustoms))
            {
                if (CalcImputation || CalcWarranties)
                    payment.EngineImputation = payment.Imputation = true;
                else
                    payment.Rates.Clear();
            }
        }

        private CustomsPayment AcceptPayment(GoodsContext context, PaymentType type, IEnumerable<IPaymentsModel> rows)
        {
            var payment = TaxedGood.Payments.GetOrAdd(type);
            foreach (var row in rows)
                payment.Rates.Add(ToRate(context, type, row));
            return payment;
        }

        private List<IPaymentsModel> ReadPayments(string table, GoodsContext context) =>
            NsiQuery<IPaymentsModel>(
                $"select p.*, d.docid as docid, d.name as name, d.comment as comment from {table} p left outer join CustomsDocuments d on p.fk_customsdocuments = d._id " +
                $"where p.begincode <= ? and p.endcode >= ? and {DatedCondition("p.")} order by p._id",
                context.CodeTo, context.CodeFrom, context.DateText, context.DateText);

        /// <summary>
        /// Whether the row has bounds and the given quantity of the good in the row's unit lies in
        /// (ApplyMinValue, ApplyMaxValue], as the car excise is banded by engine power. The rows
        /// are not narrowed to the band: a calculation keeps the position of the rate chosen among
        /// all of them, and a met band only stands for a rate not chosen yet (ChooseRate).
        /// </summary>
        private bool InBounds(IPaymentsModel row)
        {
            if (row.ApplyMaxValue <= 0)
                return false;
            double quantity = TaxedGood.Quantity(row.MeasureUnitCode);
            return quantity > 0 && quantity > row.ApplyMinValue && quantity <= row.ApplyMaxValue;
        }

        private CustomsRate ToRate(GoodsContext context, PaymentType type, IPaymentsModel row)
        {
            var rate = new CustomsRate
            {
                Code = string.IsNullOrEmpty(row.PaymentCode) ? CustomsRuleLibrary.PaymentCode(type, context.Import, context.Date, context.Country) : row.PaymentCode,
                Note = row.Note,
                ApplyCountries = row.ApplyCountries ?? string.Empty,
                ApplyCountriesNote = CountriesNote(context, row.ApplyCountries),
                Preference = row.Preference,
                BeginDate = row.BeginDate,
                EndDate = row.EndDate,
                RegulatoryDoc = ToRegulatoryDoc(row.DocID, row.Name, row.Comment),
                BoundsMet = InBounds(row)
            };
            SetRate(rate.Rate, row.Rate, row.RateSign, row.MeasureUnitCode);
            SetRate(rate.AltRate, row.AltRate, row.AltRateSign, row.AltMeasureUnitCode);
            SetRate(rate.AddRate, row.AddRate, row.AddRateSign, row.AddMeasureUnitCode);
            if (rate.IsZero && string.IsNullOrEmpty(row.RateSign))
            {
                rate.RegulatoryDoc.DutyFree = true;
                if (rate.RegulatoryDoc.ID > 0)
                    CustomsRuleTypes.DutyFreeDocs.TryAdd(rate.RegulatoryDoc.ID, true);
            }
            return rate;
        }

        /// <summary>
        /// A rate per unit of engine power is charged in CarPowerUnitCode.
        /// </summary>
        private void SetRate(Rate rate, double value, string sign, string unitCode)
        {
            rate.RateValue = value;
            rate.RateSign = sign;
            rate.UnitCode = unitCode;
            if (!string.IsNullOrEmpty(CarPowerUnitCode) && unitCode != CarPowerUnitCode)
            {
                if (unitCode == CustomsRuleTypes.HPUnitCode && CarPowerUnitCode == CustomsRuleTypes.KWUnitCode)
                {
                    rate.RateValue = value * CustomsRuleLibrary.HorsePowerPerKilowatt;
                    rate.UnitCode = CarPowerUnitCode;
                }
                else if (unitCode == CustomsRuleTypes.KWUnitCode && CarPowerUnitCode == CustomsRuleTypes.HPUnitCode)
                {
                    rate.RateValue = value / CustomsRuleLibrary.HorsePowerPerKilowatt;
                    rate.UnitCode = CarPowerUnitCode;
                }
            }
        }

        private static RegulatoryDoc ToRegulatoryDoc(int docId, string name, string comment) =>
            new RegulatoryDoc
            {
                ID = docId,
                Number = string.IsNullOrEmpty(comment) ? name : $"{name} - {comment}"
            };

        /// <summary>
        /// The customs fee of the goods info: the fee that table CustomsDues fixes for the code
        /// and direction, in roubles per declaration.
        /// </summary>
        private void AcceptCustomsFee(GoodsContext context)
        {
            var rows = NsiQuery<IPaymentsModel>(
                $"select begincode, endcode, rate, begindate, enddate from CustomsDues where begincode <= ? and endcode >= ? and {DatedCondition(string.Empty)} and (requirement = ? or requirement = ?) order by begincode",
                context.CodeTo, context.CodeFrom, context.DateText, context.DateText, BothRequirement, context.Import ? ImportRequirement : ExportRequirement);
            var payment = TaxedGood.Payments.GetOrAdd(PaymentType.ptCustoms);
            foreach (var row in rows)
            {
                var rate = new CustomsRate
                {
                    Code = CustomsRuleLibrary.PaymentCode(PaymentType.ptCustoms, context.Import, context.Date, context.Country),
                    BeginDate = row.BeginDate,
                    EndDate = row.EndDate
                };
                SetRate(rate.Rate, row.Rate, CustomsRuleTypes.RusCurrencyCode_D, null);
                payment.Rates.Add(rate);
            }
        }

        /// <summary>
        /// The recycling fee for vehicles from table RecyclingDeposit: the goods info shows each
        /// category with the fee for new vehicles (Rate) and for those older than three years
        /// (AltRate); a calculation offers both as separate rates, by the commercial rows (codes
        /// marked "!", the rates that a personal car also pays when it is sold on) or by the
        /// personal-use ones, as the fee of a personal calculation. The calculation keeps the
        /// position of the rate chosen among all of them, so they are not narrowed to the engine
        /// volume.
        /// </summary>
        private void AcceptRecycling(GoodsContext context)
        {
            bool personal;
            if (AcceptMode == AcceptMode.amTaxed)
                personal = false;
            else if (CalcRecycling == CalcRecyclingMode.irNone)
                return;
            else
                personal = CalcRecycling == CalcRecyclingMode.irPersonal;

            string code = TaxedGood.GoodsCode ?? string.Empty;
            var rows = NsiQuery<IRecyclingDepositModel>(
                $"select * from RecyclingDeposit where vehicletype = 0 and {DatedCondition(string.Empty)} order by _id",
                context.DateText, context.DateText)
                .Where(x => MatchesRecyclingCodes(x.Codes, code, personal))
                .ToList();

            var payment = TaxedGood.Payments.GetOrAdd(personal ? PaymentType.pkRecyclingDeposit : PaymentType.ptRecycling);
            foreach (var row in rows)
            {
                var doc = new RegulatoryDoc { ID = 0 };
                if (AcceptMode == AcceptMode.amTaxed)
                {
                    var rate = RecyclingRate(context, row, doc);
                    rate.Preference = row.Name;
                    SetRate(rate.Rate, row.BaseRate * row.Factor, CustomsRuleTypes.RusCurrencyCode_D, CustomsRuleTypes.PCUnitCode);
                    SetRate(rate.AltRate, row.BaseRate * row.FactorUsed, CustomsRuleTypes.RusCurrencyCode_D, CustomsRuleTypes.PCUnitCode);
                    payment.Rates.Add(rate);
                }
                else
                {
                    var rate = RecyclingRate(context, row, doc);
                    rate.Note = $"{row.Name}, новые";
                    SetRate(rate.Rate, row.BaseRate * row.Factor, CustomsRuleTypes.RusCurrencyCode_D, CustomsRuleTypes.PCUnitCode);
                    payment.Rates.Add(rate);
                    rate = RecyclingRate(context, row, doc);
                    rate.Note = $"{row.Name}, старше 3 лет";
                    SetRate(rate.Rate, row.BaseRate * row.FactorUsed, CustomsRuleTypes.RusCurrencyCode_D, CustomsRuleTypes.PCUnitCode);
                    payment.Rates.Add(rate);
                }
            }
        }

        private static CustomsRate RecyclingRate(GoodsContext context, IRecyclingDepositModel row, RegulatoryDoc doc) =>
            new CustomsRate
            {
                Code = CustomsRuleLibrary.PaymentCode(PaymentType.ptRecycling, context.Import, context.Date, context.Country),
                RegulatoryDoc = doc.DeepClone(),
                BeginDate = row.BeginDate,
                EndDate = row.EndDate
            };

        /// <summary>
        /// A code list matches when one of its codes and the goods code start one with the other;
        /// codes marked "!" are the commercial rows, the others the personal-use ones.
        /// </summary>
        private static bool MatchesRecyclingCodes(string codes, string code, bool personal)
        {
            if (string.IsNullOrEmpty(codes) || string.IsNullOrEmpty(code))
                return false;
            foreach (var item in codes.Split(','))
            {
                var entry = item.Trim();
                bool marked = entry.StartsWith("!", StringComparison.Ordinal);
                if (marked == personal)
                    continue;
                entry = entry.TrimStart('!');
                if (entry.Length > 0 && (entry.StartsWith(code, StringComparison.Ordinal) || code.StartsWith(entry, StringComparison.Ordinal)))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The chosen rate: the one chosen before when it still exists; the rate whose bounds the
        /// good's quantity meets; the only rate; or, for a calculation among several rates, none
        /// yet (-1). A calculation whose rates all carry a condition that the good's quantity does
        /// not meet also gets an empty rate, for goods that fit none of them.
        /// </summary>
        private void ChooseRate(CustomsPayment payment, Dictionary<PaymentType, int> presets)
        {
            if (AcceptMode == AcceptMode.amPrecalc && payment.Rates.Count > 0 && payment.Rates.All(x => !string.IsNullOrEmpty(x.Note) && !x.BoundsMet))
            {
                payment.Rates.Add(new CustomsRate
                {
                    Code = payment.Rates[0].Code,
                    BeginDate = TaxedDoc.Date,
                    EndDate = DateTime.MinValue
                });
            }
            if (presets.TryGetValue(payment.InternalType, out var preset) && preset >= 0 && preset < payment.Rates.Count)
                payment.ValidRate = preset;
            else if (payment.Rates.Any(x => x.BoundsMet))
                payment.ValidRate = payment.Rates.FindIndex(x => x.BoundsMet);
            else
                payment.ValidRate = payment.Rates.Count == 1 || AcceptMode != AcceptMode.amPrecalc ? 0 : -1;
        }

        #endregion

        #region Requirements

        /// <summary>
        /// The requirements of table Requirements (its requirement column is the
        /// RequirementType) for the direction, when their customs modes name one of it, and the
        /// licences of table Licensing for the direction (its requirement column: 1 import, 2
        /// export, 3 both; the table has no dates).
        /// </summary>
        private void AcceptRequirements(GoodsContext context)
        {
            var rows = NsiQuery<IRequirementsModel>(
                "select r.*, d.docid as docid, d.name as name, d.comment as comment from Requirements r left outer join CustomsDocuments d on r.fk_customsdocuments = d._id " +
                $"where r.begincode <= ? and r.endcode >= ? and {DatedCondition("r.")} order by r.requirement, r._id",
                context.CodeTo, context.CodeFrom, context.DateText, context.DateText);
            foreach (var row in rows)
            {
                if (!Enum.IsDefined(typeof(RequirementType), row.Requirement))
                    continue;
                if (!string.IsNullOrEmpty(row.CustomsModeCodes) && !row.CustomsModeCodes.Split(',').Any(x => CustomsRuleLibrary.ValidCustomsMode(x.Trim(), TaxedDoc.Direction, context.Date)))
                    continue;
                var type = (RequirementType)row.Requirement;
                var requirement = new Requirement
                {
                    Note = row.Note,
                    ApplyCountries = row.ApplyCountries ?? string.Empty,
                    RegulatoryDoc = ToRegulatoryDoc(row.DocID, row.Name, row.Comment),
                    BeginDate = row.BeginDate
                };
                if (type == RequirementType.rtNonTariff)
                {
                    requirement.Obligatory = true;
                    requirement.ApplyCountriesNote = CountriesNote(context, row.ApplyCountries);
                }
                else
                {
                    requirement.Obligatory = !context.HasCountry || context.AppliesTo(row.ApplyCountries);
                    requirement.ApplyCountriesNote = CountriesNote(context, row.ApplyCountries);
                }
                FillParameters(type, row, requirement.AddParameters);
                TaxedGood.CustomsRequirements.GetOrAdd(type).Requirements.Add(requirement);
            }

            var licences = NsiQuery<ILicensingModel>(
                "select _id, begincode, endcode, requirement, applycountries, note from Licensing " +
                "where begincode <= ? and endcode >= ? and (requirement = ? or requirement = ?) order by _id",
                context.CodeTo, context.CodeFrom, BothRequirement, context.Import ? ImportRequirement : ExportRequirement);
            foreach (var row in licences)
            {
                TaxedGood.CustomsRequirements.GetOrAdd(RequirementType.rtLicense).Requirements.Add(new Requirement
                {
                    Note = row.Note,
                    ApplyCountries = row.ApplyCountries ?? string.Empty,
                    ApplyCountriesNote = CountriesNote(context, row.ApplyCountries),
                    Obligatory = !context.HasCountry || context.AppliesTo(row.ApplyCountries),
                    BeginDate = context.Date
                });
            }
        }

        /// <summary>
        /// The customs modes (or declaration features) the requirement is limited to, the
        /// document type, the departments, the explanation, and for expert operations the
        /// indicators and the sample size separated by a CR.
        /// </summary>
        private void FillParameters(RequirementType type, IRequirementsModel row, AddParameters parameters)
        {
            string documentModes = null;
            if (row.fk_PresentedDocumentTypes > 0)
            {
                var documentType = NsiQuery<IPresentedDocumentTypesModel>("select name, documentmodecodes from PresentedDocumentTypes where _id = ?", row.fk_PresentedDocumentTypes).FirstOrDefault();
                if (documentType != null)
                {
                    parameters.Add(AddParameterType.aptPrefixText, documentType.Name);
                    documentModes = documentType.DocumentModeCodes;
                }
            }
            parameters.Add(AddParameterType.aptLocalObligatory, string.IsNullOrEmpty(row.CustomsModeCodes) ? documentModes : row.CustomsModeCodes);
            if (row.fk_AgreeingDepartments > 0)
                parameters.Add(AddParameterType.aptAgreeingDepartment, DepartmentName("AgreeingDepartments", row.fk_AgreeingDepartments));
            if (row.fk_GivingDepartments > 0)
                parameters.Add(AddParameterType.aptOrgDepartment, DepartmentName("GivingDepartments", row.fk_GivingDepartments));
            if (type == RequirementType.rtExpertOperation)
            {
                if (!string.IsNullOrEmpty(row.Factors) || !string.IsNullOrEmpty(row.TestAmount))
                    parameters.Add(AddParameterType.aptCommon, $"{row.Factors}\r{row.TestAmount}");
            }
            else
                parameters.Add(AddParameterType.aptCommon, row.Contents);
            if (row.fk_TaxBaseExplan > 0)
            {
                var explanation = NsiQuery<IExplanationsModel>("select _id, explanation from TaxBaseExplan where _id = ?", row.fk_TaxBaseExplan).FirstOrDefault();
                parameters.Add(AddParameterType.aptCommon, explanation?.Explanation);
            }
            if (row.DoublePurposeSign != 0)
                parameters.Add(AddParameterType.aptExtraInfo, "Товар может относиться к продукции двойного назначения");
        }

        private string DepartmentName(string table, int id)
        {
            string key = table + "|" + id.ToString(CultureInfo.InvariantCulture);
            if (!_nameCache.TryGetValue(key, out var name))
            {
                name = NsiQuery<IAgreeingDepartmentsModel>($"select name from {table} where _id = ?", id).FirstOrDefault()?.Name;
                _nameCache[key] = name;
            }
            return name;
        }

        #endregion

        #region Preferences

        /// <summary>
        /// The good's preference string in the layout of the document date: the releases chosen
        /// in it are kept; otherwise the duty shows the developing countries' preference or the
        /// free trade rate of Vietnam or Iran, and the rest the general order.
        /// </summary>
        private string ComposePreferences(GoodsContext context)
        {
            var preferences = GoodsPreferences.Read(TaxedGood.Preferences, context.Date);
            bool wide = preferences.Wide;
            if (!preferences.DutyExempt)
            {
                if (TaxedGood.DevelPref)
                    preferences.Duty = wide ? "ГГ" : "Г";
                else if (context.Import && context.Country == CustomsRuleTypes.VietNamCountryCode && context.Date >= VietNamTreatyBegin && TaxedGood.OriginCertPresence)
                    preferences.Duty = wide ? "ВТ" : "О";
                else if (context.Import && context.Country == CustomsRuleTypes.IranCountryCode && context.Date >= IranTreatyBegin && TaxedGood.OriginCertPresence)
                    preferences.Duty = wide ? "ИР" : "О";
                else
                    preferences.Duty = GoodsPreferences.General(wide, 2);
            }
            if (!preferences.ExciseExempt)
                preferences.Excise = "О";
            if (!preferences.VatExempt)
                preferences.Vat = GoodsPreferences.General(wide, 2);
            return preferences.ToString();
        }

        #endregion

        #region Helpers

        private static string CommonDate(DateTime date) => date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        private static bool IsOpen(DateTime endDate) => endDate <= DateTime.MinValue;

        private static string DatedCondition(string alias) =>
            $"({alias}begindate is null or {alias}begindate <= ?) and ({alias}enddate is null or {alias}enddate >= ?)";

        /// <summary>
        /// Which countries an entry is for, in words: "при ввозе из: ..." or "при вывозе в: ...".
        /// </summary>
        private string CountriesNote(GoodsContext context, string applyCountries)
        {
            if (string.IsNullOrEmpty(applyCountries))
                return null;
            var names = applyCountries.Split(',').Select(x => x.Trim()).Where(x => x.Length > 0).Select(x =>
                x == CustomsRuleTypes.DevelopingCountriesGroup ? "развивающиеся страны" :
                x == CustomsRuleTypes.LeastDevelopedCountriesGroup ? "наименее развитые страны" :
                CountryName(x, context.Date));
            return (context.Import ? "при ввозе из: " : "при вывозе в: ") + string.Join(", ", names);
        }

        private string CountryName(string alphaCode, DateTime date)
        {
            string key = "country|" + alphaCode;
            if (!_nameCache.TryGetValue(key, out var name))
            {
                name = WorldCountryName(alphaCode, date);
                if (string.IsNullOrEmpty(name))
                    name = alphaCode;
                _nameCache[key] = name;
            }
            return name;
        }

        /// <summary>
        /// What the rules need to know about the good: the code range it matches, the date, the
        /// direction and the country with its trade regime.
        /// </summary>
        private sealed class GoodsContext
        {
            private readonly AcceptCustomsDataCore _owner;

            public GoodsContext(AcceptCustomsDataCore owner)
            {
                _owner = owner;
                var doc = owner.TaxedDoc;
                var good = owner.TaxedGood;
                Date = doc.Date.Date;
                DateText = CommonDate(Date);
                Import = CustomsRuleLibrary.IsImport(doc.Direction);
                Country = Import || string.IsNullOrEmpty(doc.CountryCode) ? good.OriginCountryCode : doc.CountryCode;
                HasCountry = !string.IsNullOrEmpty(Country) && Country != CustomsRuleTypes.UnknowCountryCode;
                Modes = HasCountry ? owner.WorldCountryModes(Country, Date) : CountryModes.cmNone;
                string code = good.GoodsCode ?? string.Empty;
                if (code.Length >= 10)
                    CodeFrom = CodeTo = code.Substring(0, 10);
                else
                {
                    CodeFrom = string.IsNullOrEmpty(good.GoodsFindCode) ? code.PadRight(10, '0') : good.GoodsFindCode;
                    CodeTo = code.PadRight(10, '9');
                }
            }

            public DateTime Date { get; }
            public string DateText { get; }
            public bool Import { get; }
            public string Country { get; }
            public bool HasCountry { get; }
            public CountryModes Modes { get; }
            public string CodeFrom { get; }
            public string CodeTo { get; }

            /// <summary>
            /// Whether a list of countries takes in the good's country; an empty list takes
            /// every country, "РЗ" the developing and "СР" the least developed ones.
            /// </summary>
            public bool AppliesTo(string applyCountries)
            {
                if (string.IsNullOrEmpty(applyCountries))
                    return true;
                if (!HasCountry)
                    return false;
                foreach (var item in applyCountries.Split(','))
                {
                    var entry = item.Trim();
                    if (entry == Country ||
                        entry == CustomsRuleTypes.DevelopingCountriesGroup && Modes.HasFlag(CountryModes.cmDeveloping) ||
                        entry == CustomsRuleTypes.LeastDevelopedCountriesGroup && Modes.HasFlag(CountryModes.cmLeastDeveloped))
                        return true;
                }
                return false;
            }

            /// <summary>
            /// The goods are withdrawn from free trade with the country.
            /// </summary>
            public bool WithdrawnFromFreeTrade =>
                _owner.TaxedGood.CustomsRequirements[RequirementType.rtNonTariffPreferentialRegime].Requirements
                    .Any(x => x.Obligatory && string.IsNullOrEmpty(x.Note));

            /// <summary>
            /// The preference for a group of countries is granted unless an unconditional
            /// rtNonTariff entry for that group (or for both groups) refuses it.
            /// </summary>
            public bool PreferenceGranted(string group) =>
                !_owner.TaxedGood.CustomsRequirements[RequirementType.rtNonTariff].Requirements
                    .Any(x => x.Obligatory && string.IsNullOrEmpty(x.Note) &&
                              (string.IsNullOrEmpty(x.ApplyCountries) || x.ApplyCountries.Split(',').Select(y => y.Trim()).Contains(group)));
        }

        #endregion
    }
}
