/*
 * Keeps the app's user settings and small pieces of runtime state in static fields, backed by two
 * private SharedPreferences files: one for normal options and one for crash data. Read loads every
 * persisted value into the cached fields and must run before the string and search-history
 * properties are used, because their setters call Equals or Count on those fields, which stay null
 * until then. Each persisted setter compares the new value with the cached field and writes to
 * preferences only when it differs. Search histories and the update task's file list are stored as
 * single strings joined by control characters. Nested helpers count app usage for a background
 * "max" request, find the customs post nearest the device's location, and track a pending database
 * update folder.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.Net;
using Android.OS;
using AndroidX.Core.Content;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ru.meldenix.customs.handbook.Common
{
    public static class Options
    {
        public const string UpdateDisconnectMessage = "!!!";
        public const string UpdateIncompatMessage = "***";

        /// <summary>
        /// A mutable struct held in a static field. The properties below change the field in place,
        /// so the writes stick. Copying the struct into a local variable and changing that copy
        /// would not update the stored options.
        /// </summary>
        private struct CustomsInfoOptions
        {
            public bool IsImport { get; set; }
            public string CountryCode { get; set; }
        }

        /// <summary>
        /// Usage-counter state shared by ReceiveMaxCount and ReceiveMaxCallBack.OnReceiveMax. All
        /// four values are persisted under the Max*Key entries.
        /// </summary>
        private struct MaxInfoOptions
        {
            public int MaxCode { get; set; }
            public DateTime MaxDate { get; set; }
            public int MaxCount { get; set; }
            public bool MaxForce { get; set; }
        }

        private struct AveragePricesOptions
        {
            public bool IsImport { get; set; }
            public string TnvedCode { get; set; }
            public string CountryCode { get; set; }
        }

        /// <summary>
        /// Only IsImport, TnvedCode and CountryCode are persisted. Date lives only in memory and
        /// starts at today's date.
        /// </summary>
        private struct CustomsInfoDirectOptions
        {
            public bool IsImport { get; set; }
            public string TnvedCode { get; set; }
            public string CountryCode { get; set; }
            public DateTime Date { get; set; }
        }

        /// <summary>
        /// Names of the two preference files. Troubles holds only the crash timestamp and the kill
        /// flag, and those are read and written directly with no cached field.
        /// </summary>
        private const string OptionsFilename = @"options";
        private const string TroublesFilename = @"troubles";

        /// <summary>
        /// The key strings are the names stored on the device. Changing any of them leaves the old
        /// stored value behind, so the next Read falls back to its default.
        /// </summary>
        private const string FirstRunKey = @"firstRun";
        private const string FirstPraxisKey = @"firstPraxis";
        private const string FirstGreyImportKey = @"firstGreyImpor";
        private const string FirstEcologKey = @"firstEcolog";
        private const string RateLaunchCountKey = @"rateLaunchCount";
        private const string DeployPlaceKey = @"dbPlace";

        private const string TnvedSearchKey = @"tnvedSearchHistory";
        private const string ContractsSearchKey = @"contractsSearchHistory";
        private const string PersonalSearchKey = @"personalSearchHistory";
        private const string CustomsSearchKey = @"customsSearchHistory";
        private const string IntelPropsSearchKey = @"intelPropsSearchHistory";
        private const string OkpD2SearchKey = @"okpD2SearchHistory";
        private const string OkpSearchKey = @"okpSearchHistory";
        private const string GlossarySearchKey = @"glossarySearchHistory";
        private const string BanksSearchKey = @"banksSearchHistory";
        private const string CountriesSearchKey = @"countriesSearchHistory";
        private const string MeasureUnitsSearchKey = @"measureUnitsSearchHistory";
        private const string TaxDecisionsSearchKey = @"taxDecisionsSearchHistory";

        /// <summary>
        /// The spelling of these key strings is what is already stored on devices, so they must
        /// stay exactly as they are for saved values to load.
        /// </summary>
        private const string CustInfoIsImportKey = @"custInfoIsImport";
        private const string CustInfoContryCodeKey = @"custInfoContryCode";

        private const string AveragePricesIsImportKey = @"averagePricesIsImport";
        private const string AveragePricesTnvedCodeKey = @"averagePricesTnvedCode";
        private const string AveragePricesContryCodeKey = @"averagePricesContryCode";

        private const string CustInfoDirectIsImportKey = @"custInfoDirectIsImport";
        private const string CustInfoDirectTnvedCodeKey = @"custInfoDirectTnvedCode";
        private const string CustInfoDirectContryCodeKey = @"custInfoDirectContryCode";

        private const string GoodsInfoPartsKey = @"goodsInfoPartFlags";
        private const string CalculatePaymentsKey = @"calculatePaymentsFlags";

        private const string DataBaseUpdateKey = @"DataBaseUpdateFlags";
        private const string UserThemeKey = @"UserThemeFlags";
        private const string SupportDarkThemeKey = @"supportDarkTheme";

        private const string HideGlossaryGoKey = @"hideGlossaryGo";

        private const string BanksLastIdKey = @"banksLastId";
        private const string CountriesLastIdKey = @"countriesLastId";
        private const string MeasureUnitsLastIdKey = @"measureUnitsLastId";
        private const string TaxDecisionsLastIdKey = @"taxDecisionsLastId";
        private const string IntelPropsLastIdKey = @"intelPropsLastId";
        private const string UpdateJobIdKey = @"UpdateJobId";

        private const string ContractsJournalLastIdKey = @"contractsLastIdKey";
        private const string PersonalJournalLastIdKey = @"personalLastIdKey";
        private const string UserCurrenciesLastIdKey = @"userCurrenciesLastIdKey";

        private const string RegCustomsCodeKey = @"RegCustomsCode";

        private const string CurrencyCalcSumKey = @"currencyCalcSum";
        private const string CurrencyCalcFromKey = @"currencyCalcFrom";
        private const string CurrencyCalcToKey = @"currencyCalcTo";

        /// <summary>
        /// These two keys are written together by WriteUpdateOptions and read back in Read into the
        /// shared BaseUpdateTask.
        /// </summary>
        private const string ShowVersionNewsKey = "showVersionNews";

        private const string UpdateTaskFolderKey = "UpdateTaskFolder";
        private const string UpdateTaskFilesKey = "UpdateTaskFiles";

        /// <summary>
        /// These two keys live in the Troubles file, not in Settings.
        /// </summary>
        private const string LastCrashTimestampKey = @"lastCrashTimestamp";
        private const string ForceKillAppKey = @"forceKillApp";

        private const string MaxCodeKey = @"maxCode";
        private const string MaxDateKey = "maxDate";
        private const string MaxCountKey = "maxCount";
        private const string MaxForceKey = "maxForce";

        /// <summary>
        /// Sentinel stored when a location lookup found no customs post. RegCustomsCode reports it
        /// as empty, while CheckCustomsLocation sees a non-empty raw field and does not search
        /// again.
        /// </summary>
        private const string EmptyCustoms = "00000000";

        /// <summary>
        /// This is the pattern the persisted properties below share. The cached field is updated
        /// first, and preferences are written only on a real change. Apply updates the in-memory
        /// preferences at once and writes to disk in the background, so a stored value is not
        /// guaranteed on disk if the process dies right away.
        /// </summary>
        public static DbDeployPlace DbPlace
        {
            get => _dbPlace;
            set
            {
                if (_dbPlace != value)
                {
                    _dbPlace = value;
                    Settings.Edit().PutInt(DeployPlaceKey, (int)_dbPlace).Apply();
                }
            }
        }

        /// <summary>
        /// Read defaults this and the other "first" flags to true, so they start true until a
        /// setter stores false.
        /// </summary>
        public static bool IsFirstRun
        {
            get => _firstRun;
            set
            {
                if (_firstRun != value)
                {
                    _firstRun = value;
                    Settings.Edit().PutBoolean(FirstRunKey, _firstRun).Apply();
                }
            }
        }

        public static bool IsFirstPraxis
        {
            get => _firstPraxis;
            set
            {
                if (_firstPraxis != value)
                {
                    _firstPraxis = value;
                    Settings.Edit().PutBoolean(FirstPraxisKey, _firstPraxis).Apply();
                }
            }
        }

        public static bool IsFirstGreyImport
        {
            get => _firstGreyImport;
            set
            {
                if (_firstGreyImport != value)
                {
                    _firstGreyImport = value;
                    Settings.Edit().PutBoolean(FirstGreyImportKey, _firstGreyImport).Apply();
                }
            }
        }

        public static bool IsFirstEcolog
        {
            get => _firstEcolog;
            set
            {
                if (_firstEcolog != value)
                {
                    _firstEcolog = value;
                    Settings.Edit().PutBoolean(FirstEcologKey, _firstEcolog).Apply();
                }
            }
        }

        /// <summary>
        /// The guard tests the current value, not the new one. Once a negative number has been
        /// stored, every later assignment is ignored. For example, with the field at -1, setting 5
        /// leaves it at -1.
        /// </summary>
        public static int RateLaunchCount
        {
            get => _rateLaunchCount;
            set
            {
                if (_rateLaunchCount >= 0 && _rateLaunchCount != value)
                {
                    _rateLaunchCount = value;
                    Settings.Edit().PutInt(RateLaunchCountKey, _rateLaunchCount).Apply();
                }
            }
        }

        /// <summary>
        /// The view dates are held only in memory. They start at today's date when the class
        /// initializes and are never written to preferences.
        /// </summary>
        public static DateTime TnvedViewDate { get => _tnvedViewDate; set => _tnvedViewDate = value; }
        public static DateTime CustomsViewDate { get => _customsViewDate; set => _customsViewDate = value; }
        public static DateTime BanksViewDate { get => _banksViewDate; set => _banksViewDate = value; }
        public static DateTime CountriesViewDate { get => _countriesViewDate; set => _countriesViewDate = value; }
        public static DateTime MeasureUnitsViewDate { get => _measureUnitsViewDate; set => _measureUnitsViewDate = value; }
        public static DateTime IntelPropsViewDate { get => _intelPropsViewDate; set => _intelPropsViewDate = value; }
        public static DateTime UserCurrenciesViewDate { get => _userCurrenciesViewDate; set => _userCurrenciesViewDate = value; }

        public static bool CustomsInfoIsImport
        {
            get => _customsInfoOptions.IsImport;
            set
            {
                if (_customsInfoOptions.IsImport != value)
                {
                    _customsInfoOptions.IsImport = value;
                    Settings.Edit().PutBoolean(CustInfoIsImportKey, _customsInfoOptions.IsImport).Apply();
                }
            }
        }

        /// <summary>
        /// Read loads an empty-string default, so the Equals call has a non-null receiver once Read
        /// has run. This and the other string setters compare with ordinal string equality.
        /// </summary>
        public static string CustomsInfoCountryCode
        {
            get => _customsInfoOptions.CountryCode;
            set
            {
                if (!_customsInfoOptions.CountryCode.Equals(value))
                {
                    _customsInfoOptions.CountryCode = value;
                    Settings.Edit().PutString(CustInfoContryCodeKey, _customsInfoOptions.CountryCode).Apply();
                }
            }
        }

        public static bool AveragePricesIsImport
        {
            get => _averagePricesOptions.IsImport;
            set
            {
                if (_averagePricesOptions.IsImport != value)
                {
                    _averagePricesOptions.IsImport = value;
                    Settings.Edit().PutBoolean(AveragePricesIsImportKey, _averagePricesOptions.IsImport).Apply();
                }
            }
        }

        public static string AveragePricesTnvedCode
        {
            get => _averagePricesOptions.TnvedCode;
            set
            {
                if (!_averagePricesOptions.TnvedCode.Equals(value))
                {
                    _averagePricesOptions.TnvedCode = value;
                    Settings.Edit().PutString(AveragePricesTnvedCodeKey, _averagePricesOptions.TnvedCode).Apply();
                }
            }
        }

        public static string AveragePricesCountryCode
        {
            get => _averagePricesOptions.CountryCode;
            set
            {
                if (!_averagePricesOptions.CountryCode.Equals(value))
                {
                    _averagePricesOptions.CountryCode = value;
                    Settings.Edit().PutString(AveragePricesContryCodeKey, _averagePricesOptions.CountryCode).Apply();
                }
            }
        }

        public static int MaxInfoCode
        {
            get => _maxInfoOptions.MaxCode;
            set
            {
                if (_maxInfoOptions.MaxCode != value)
                {
                    _maxInfoOptions.MaxCode = value;
                    Settings.Edit().PutInt(MaxCodeKey, _maxInfoOptions.MaxCode).Apply();
                }
            }
        }

        /// <summary>
        /// The date is stored as text using DateTime.ToString() in the current culture, and Read
        /// parses it with the current culture. If the text cannot be parsed, Read resets the value
        /// to the current time.
        /// </summary>
        public static DateTime MaxInfoDate
        {
            get => _maxInfoOptions.MaxDate;
            set
            {
                if (_maxInfoOptions.MaxDate != value)
                {
                    _maxInfoOptions.MaxDate = value;
                    Settings.Edit().PutString(MaxDateKey, _maxInfoOptions.MaxDate.ToString()).Apply();
                }
            }
        }

        public static int MaxInfoCount
        {
            get => _maxInfoOptions.MaxCount;
            set
            {
                if (_maxInfoOptions.MaxCount != value)
                {
                    _maxInfoOptions.MaxCount = value;
                    Settings.Edit().PutInt(MaxCountKey, _maxInfoOptions.MaxCount).Apply();
                }
            }
        }

        /// <summary>
        /// ReceiveMaxCount sets this to true after each dispatch, and OnReceiveMax sets it back to
        /// false when a result arrives.
        /// </summary>
        public static bool MaxInfoForce
        {
            get => _maxInfoOptions.MaxForce;
            set
            {
                if (_maxInfoOptions.MaxForce != value)
                {
                    _maxInfoOptions.MaxForce = value;
                    Settings.Edit().PutBoolean(MaxForceKey, _maxInfoOptions.MaxForce).Apply();
                }
            }
        }

        public static bool CustomsInfoDirectIsImport
        {
            get => _customsInfoDirectOptions.IsImport;
            set
            {
                if (_customsInfoDirectOptions.IsImport != value)
                {
                    _customsInfoDirectOptions.IsImport = value;
                    Settings.Edit().PutBoolean(CustInfoDirectIsImportKey, _customsInfoDirectOptions.IsImport).Apply();
                }
            }
        }

        public static string CustomsInfoDirectTnvedCode
        {
            get => _customsInfoDirectOptions.TnvedCode;
            set
            {
                if (!_customsInfoDirectOptions.TnvedCode.Equals(value))
                {
                    _customsInfoDirectOptions.TnvedCode = value;
                    Settings.Edit().PutString(CustInfoDirectTnvedCodeKey, _customsInfoDirectOptions.TnvedCode).Apply();
                }
            }
        }

        public static string CustomsInfoDirectCountryCode
        {
            get => _customsInfoDirectOptions.CountryCode;
            set
            {
                if (!_customsInfoDirectOptions.CountryCode.Equals(value))
                {
                    _customsInfoDirectOptions.CountryCode = value;
                    Settings.Edit().PutString(CustInfoDirectContryCodeKey, _customsInfoDirectOptions.CountryCode).Apply();
                }
            }
        }

        /// <summary>
        /// In memory only; it is never persisted.
        /// </summary>
        public static DateTime CustomsInfoDirectDate { get => _customsInfoDirectOptions.Date; set => _customsInfoDirectOptions.Date = value; }

        public static CalculatePaymentsFlags CalculatePayments
        {
            get => _calculatePayments;
            set
            {
                if (_calculatePayments != value)
                {
                    _calculatePayments = value;
                    // This writes through the CalculatePayments getter, which already returns the
                    // new value because the field was assigned on the line above.
                    Settings.Edit().PutInt(CalculatePaymentsKey, (int)CalculatePayments).Apply();
                }
            }
        }

        public static DataBaseUpdateFlags DataBaseUpdateMode
        {
            get => _dataBaseUpdateMode;
            set
            {
                if (_dataBaseUpdateMode != value)
                {
                    _dataBaseUpdateMode = value;
                    Settings.Edit().PutInt(DataBaseUpdateKey, (int)_dataBaseUpdateMode).Apply();
                }
            }
        }

        public static UserThemeFlags UserTheme
        {
            get => _userTheme;
            set
            {
                if (_userTheme != value)
                {
                    _userTheme = value;
                    Settings.Edit().PutInt(UserThemeKey, (int)_userTheme).Apply();
                }
            }
        }

        public static bool SupportDarkTheme
        {
            get => _supportDarkTheme;
            set
            {
                if (_supportDarkTheme != value)
                {
                    _supportDarkTheme = value;
                    Settings.Edit().PutBoolean(SupportDarkThemeKey, _supportDarkTheme).Apply();
                }
            }
        }

        /// <summary>
        /// Returns the stored theme unchanged unless night mode is active. In night mode, utBlue
        /// maps to utBlueNight and utTeal maps to utTealNight. Every other value, including themes
        /// that are already night themes, maps to utDefaultNight. Example: stored utTeal with night
        /// mode on returns utTealNight, and the stored value is not changed.
        /// </summary>
        public static UserThemeFlags SmartUserTheme(Context context)
        {
            if (!Tools.IsNightModeActive(context))
                return _userTheme;
            switch (_userTheme)
            {
                case UserThemeFlags.utBlue:
                    return UserThemeFlags.utBlueNight;
                case UserThemeFlags.utTeal:
                    return UserThemeFlags.utTealNight;
                default:
                    return UserThemeFlags.utDefaultNight;
            }
        }

        /// <summary>
        /// HasFlag with a combined mask is true only when both bits are set. Expert mode alone, or
        /// imputation alone, gives false.
        /// </summary>
        public static bool ExpertCalculateImputation
        {
            get => _calculatePayments.HasFlag(CalculatePaymentsFlags.pfExpertMode | CalculatePaymentsFlags.pfCalcImputation);
        }
        public static bool ExpertCalculateCalcWarranties
        {
            get => _calculatePayments.HasFlag(CalculatePaymentsFlags.pfExpertMode | CalculatePaymentsFlags.pfCalcWarranties);
        }
        /// <summary>
        /// Hard-wired to true; no stored flag backs it.
        /// </summary>
        public static bool ExpertCalculateRecyclingDeposit { get => true; }

        public static GoodsInfoPartFlags GoodsInfoParts
        {
            get => _goodsInfoParts;
            set
            {
                if (_goodsInfoParts != value)
                {
                    _goodsInfoParts = value;
                    Settings.Edit().PutInt(GoodsInfoPartsKey, (int)_goodsInfoParts).Apply();
                }
            }
        }

        public class QualifierSearchContent : ICloneable
        {
            public string SearchValue { get; set; }
            public int SearchMode { get; set; }
            public bool CaseSensitive { get; set; }

            public QualifierSearchContent(string searchValue, int searchMode, bool caseSensitive)
            {
                SearchValue = searchValue;
                SearchMode = searchMode;
                CaseSensitive = caseSensitive;
            }

            public QualifierSearchContent(string source)
            {
                var c = source.Split('\u0002');
                try
                {
                    SearchValue = c[0];
                    SearchMode = int.Parse(c[1]);
                    if (SearchMode > 1)
                        SearchMode = 0;
                    CaseSensitive = bool.Parse(c[2]);
                }
                catch
                {
                    SearchMode = 0;
                    CaseSensitive = false;
                }
            }

            /// <summary>
            /// Declared without override, so this formatting is used only through references typed
            /// as QualifierSearchContent, which is how Clone and SearchHistToString call it. A bool
            /// formats as "True" or "False", which bool.Parse in the parsing constructor accepts.
            /// </summary>
            public string ToString()
            {
                return string.Format("{0}{3}{1}{3}{2}", SearchValue, SearchMode, CaseSensitive, '\u0002');
            }

            public object Clone()
            {
                return new QualifierSearchContent(ToString());
            }
        }

        /// <summary>
        /// This is the pattern shared by all twelve history properties. The getter returns the
        /// result of Clone, not the cached list. The setter writes only when the count differs or
        /// an element differs under SearchHistoryComparer, comparing by position, so the same
        /// entries in another order count as a change. A null value throws on value.Count. The
        /// stored list then passes through SearchHistToString, which removes null entries from it.
        /// </summary>
        public static List<QualifierSearchContent> TnvedSearchHist
        {
            get => (List<QualifierSearchContent>)_tnvedSearchHist.Clone();
            set
            {
                if (_tnvedSearchHist.Count != value.Count || !_tnvedSearchHist.SequenceEqual(value, new SearchHistoryComparer()))
                {
                    _tnvedSearchHist = (List<QualifierSearchContent>)value.Clone();
                    Settings.Edit().PutString(TnvedSearchKey, SearchHistToString(_tnvedSearchHist)).Apply();
                }
            }
        }

        public static List<QualifierSearchContent> ContractsSearchHist
        {
            get => (List<QualifierSearchContent>)_contractsSearchHist.Clone();
            set
            {
                if (_contractsSearchHist.Count != value.Count || !_contractsSearchHist.SequenceEqual(value, new SearchHistoryComparer()))
                {
                    _contractsSearchHist = (List<QualifierSearchContent>)value.Clone();
                    Settings.Edit().PutString(ContractsSearchKey, SearchHistToString(_contractsSearchHist)).Apply();
                }
            }
        }

        public static List<QualifierSearchContent> PersonalSearchHist
        {
            get => (List<QualifierSearchContent>)_personalSearchHist.Clone();
            set
            {
                if (_personalSearchHist.Count != value.Count || !_personalSearchHist.SequenceEqual(value, new SearchHistoryComparer()))
                {
                    _personalSearchHist = (List<QualifierSearchContent>)value.Clone();
                    Settings.Edit().PutString(PersonalSearchKey, SearchHistToString(_personalSearchHist)).Apply();
                }
            }
        }

        public static List<QualifierSearchContent> CustomsSearchHist
        {
            get => (List<QualifierSearchContent>)_customsSearchHist.Clone();
            set
            {
                if (_customsSearchHist.Count != value.Count || !_customsSearchHist.SequenceEqual(value, new SearchHistoryComparer()))
                {
                    _customsSearchHist = (List<QualifierSearchContent>)value.Clone();
                    Settings.Edit().PutString(CustomsSearchKey, SearchHistToString(_customsSearchHist)).Apply();
                }
            }
        }

        public static List<QualifierSearchContent> IntelPropsSearchHist
        {
            get => (List<QualifierSearchContent>)_intelPropsSearchHist.Clone();
            set
            {
                if (_intelPropsSearchHist.Count != value.Count || !_intelPropsSearchHist.SequenceEqual(value, new SearchHistoryComparer()))
                {
                    _intelPropsSearchHist = (List<QualifierSearchContent>)value.Clone();
                    Settings.Edit().PutString(IntelPropsSearchKey, SearchHistToString(_intelPropsSearchHist)).Apply();
                }
            }
        }

        public static List<QualifierSearchContent> OkpD2SearchHist
        {
            get => (List<QualifierSearchContent>)_okpD2SearchHist.Clone();
            set
            {
                if (_okpD2SearchHist.Count != value.Count || !_okpD2SearchHist.SequenceEqual(value, new SearchHistoryComparer()))
                {
                    _okpD2SearchHist = (List<QualifierSearchContent>)value.Clone();
                    Settings.Edit().PutString(OkpD2SearchKey, SearchHistToString(_okpD2SearchHist)).Apply();
                }
            }

        }

        public static List<QualifierSearchContent> OkpSearchHist
        {
            get => (List<QualifierSearchContent>)_okpSearchHist.Clone();
            set
            {
                if (_okpSearchHist.Count != value.Count || !_okpSearchHist.SequenceEqual(value, new SearchHistoryComparer()))
                {
                    _okpSearchHist = (List<QualifierSearchContent>)value.Clone();
                    Settings.Edit().PutString(OkpSearchKey, SearchHistToString(_okpSearchHist)).Apply();
                }
            }
        }

        public static List<QualifierSearchContent> GlossarySearchHist
        {
            get => (List<QualifierSearchContent>)_glossarySearchHist.Clone();
            set
            {
                if (_glossarySearchHist.Count != value.Count || !_glossarySearchHist.SequenceEqual(value, new SearchHistoryComparer()))
                {
                    _glossarySearchHist = (List<QualifierSearchContent>)value.Clone();
                    Settings.Edit().PutString(GlossarySearchKey, SearchHistToString(_glossarySearchHist)).Apply();
                }
            }
        }

        public static List<QualifierSearchContent> BanksSearchHist
        {
            get => (List<QualifierSearchContent>)_banksSearchHist.Clone();
            set
            {
                if (_banksSearchHist.Count != value.Count || !_banksSearchHist.SequenceEqual(value, new SearchHistoryComparer()))
                {
                    _banksSearchHist = (List<QualifierSearchContent>)value.Clone();
                    Settings.Edit().PutString(BanksSearchKey, SearchHistToString(_banksSearchHist)).Apply();
                }
            }
        }

        public static List<QualifierSearchContent> CountriesSearchHist
        {
            get => (List<QualifierSearchContent>)_countriesSearchHist.Clone();
            set
            {
                if (_countriesSearchHist.Count != value.Count || !_countriesSearchHist.SequenceEqual(value, new SearchHistoryComparer()))
                {
                    _countriesSearchHist = (List<QualifierSearchContent>)value.Clone();
                    Settings.Edit().PutString(CountriesSearchKey, SearchHistToString(_countriesSearchHist)).Apply();
                }
            }
        }

        public static List<QualifierSearchContent> MeasureUnitsSearchHist
        {
            get => (List<QualifierSearchContent>)_measureUnitsSearchHist.Clone();
            set
            {
                if (_measureUnitsSearchHist.Count != value.Count || !_measureUnitsSearchHist.SequenceEqual(value, new SearchHistoryComparer()))
                {
                    _measureUnitsSearchHist = (List<QualifierSearchContent>)value.Clone();
                    Settings.Edit().PutString(MeasureUnitsSearchKey, SearchHistToString(_measureUnitsSearchHist)).Apply();
                }
            }
        }

        public static List<QualifierSearchContent> TaxDecisionsSearchHist
        {
            get => (List<QualifierSearchContent>)_taxDecisionsSearchHist.Clone();
            set
            {
                if (_taxDecisionsSearchHist.Count != value.Count || !_taxDecisionsSearchHist.SequenceEqual(value, new SearchHistoryComparer()))
                {
                    _taxDecisionsSearchHist = (List<QualifierSearchContent>)value.Clone();
                    Settings.Edit().PutString(TaxDecisionsSearchKey, SearchHistToString(_taxDecisionsSearchHist)).Apply();
                }
            }
        }

        /// <summary>
        /// One instance shared by the whole app. Its folder and file list reach preferences only
        /// through WriteUpdateOptions, which Clear also calls.
        /// </summary>
        public static BaseUpdateTask DataBaseUpdateTask => _dataBaseUpdateTask;

        public static bool ShowVersionNews
        {
            get => _showVersionNews;
            set
            {
                if (_showVersionNews != value)
                {
                    _showVersionNews = value;
                    Settings.Edit().PutBoolean(ShowVersionNewsKey, _showVersionNews).Apply();
                }
            }
        }

        public static bool HideGlossaryGo
        {
            get => _hideGlossaryGo;
            set
            {
                if (_hideGlossaryGo != value)
                {
                    _hideGlossaryGo = value;
                    Settings.Edit().PutBoolean(HideGlossaryGoKey, _hideGlossaryGo).Apply();
                }
            }
        }

        /// <summary>
        /// A saved list scroll position, given as the first visible item index and its top offset.
        /// A position at the very top (0, 0) is reported as empty.
        /// </summary>
        public class ListViewScrollPosition
        {
            public int ListIndex { get; set; }

            public int ItemTop { get; set; }

            public bool IsEmpty { get => ListIndex == 0 && ItemTop == 0; }
        }

        /// <summary>
        /// These dictionaries are in memory only. Callers add and read entries directly through the
        /// returned reference, and nothing here persists or clears them.
        /// </summary>
        public static Dictionary<string, ListViewScrollPosition> TnvedListViewPositions
        {
            get => _tnvedListViewPositions;
        }

        public static Dictionary<string, ListViewScrollPosition> CustomsListViewPositions
        {
            get => _customsListViewPositions;
        }

        public static Dictionary<string, ListViewScrollPosition> OkpD2ListViewPositions
        {
            get => _okpD2ListViewPositions;
        }

        public static Dictionary<string, ListViewScrollPosition> OkpListViewPositions
        {
            get => _okpListViewPositions;
        }

        /// <summary>
        /// These last-id values use the same write-on-change pattern and default to 0 in Read.
        /// </summary>
        public static int BanksLastId
        {
            get => _banksLastId;
            set
            {
                if (_banksLastId != value)
                {
                    _banksLastId = value;
                    Settings.Edit().PutInt(BanksLastIdKey, _banksLastId).Apply();
                }
            }
        }

        public static int CountriesLastId
        {
            get => _countriesLastId;
            set
            {
                if (_countriesLastId != value)
                {
                    _countriesLastId = value;
                    Settings.Edit().PutInt(CountriesLastIdKey, _countriesLastId).Apply();
                }
            }
        }

        public static int MeasureUnitsLastId
        {
            get => _measureUnitsLastId;
            set
            {
                if (_measureUnitsLastId != value)
                {
                    _measureUnitsLastId = value;
                    Settings.Edit().PutInt(MeasureUnitsLastIdKey, _measureUnitsLastId).Apply();
                }
            }
        }

        public static int TaxDecisionsLastId
        {
            get => _taxDecisionsLastId;
            set
            {
                if (_taxDecisionsLastId != value)
                {
                    _taxDecisionsLastId = value;
                    Settings.Edit().PutInt(TaxDecisionsLastIdKey, _taxDecisionsLastId).Apply();
                }
            }
        }

        public static int IntelPropsLastId
        {
            get => _intelPropsLastId;
            set
            {
                if (_intelPropsLastId != value)
                {
                    _intelPropsLastId = value;
                    Settings.Edit().PutInt(IntelPropsLastIdKey, _intelPropsLastId).Apply();
                }
            }
        }

        public static int ContractsJournalLastId
        {
            get => _contractsJournalLastId;
            set
            {
                if (_contractsJournalLastId != value)
                {
                    _contractsJournalLastId = value;
                    Settings.Edit().PutInt(ContractsJournalLastIdKey, _contractsJournalLastId).Apply();
                }
            }
        }

        public static int PersonalJournalLastId
        {
            get => _personalJournalLastId;
            set
            {
                if (_personalJournalLastId != value)
                {
                    _personalJournalLastId = value;
                    Settings.Edit().PutInt(PersonalJournalLastIdKey, _personalJournalLastId).Apply();
                }
            }
        }

        public static int UserCurrenciesLastId
        {
            get => _userCurrenciesLastId;
            set
            {
                if (_userCurrenciesLastId != value)
                {
                    _userCurrenciesLastId = value;
                    Settings.Edit().PutInt(UserCurrenciesLastIdKey, _userCurrenciesLastId).Apply();
                }
            }
        }

        /// <summary>
        /// The getter hides the "no post found" sentinel as an empty string. The setter compares
        /// with the raw field, so assigning "" while the sentinel is stored really writes "". After
        /// that, CheckCustomsLocation will search again.
        /// </summary>
        public static string RegCustomsCode
        {
            get
            {
                if (_regCustomsCode == EmptyCustoms)
                    return string.Empty;
                return _regCustomsCode;
            }
            set
            {
                if (_regCustomsCode != value)
                {
                    _regCustomsCode = value;
                    Settings.Edit().PutString(RegCustomsCodeKey, _regCustomsCode).Apply();
                }
            }
        }

        /// <summary>
        /// Stored as invariant-culture text with exactly four decimals. For example, 1234.56789 is
        /// written as "1234.5679", so digits beyond the fourth decimal are lost on the next Read.
        /// </summary>
        public static double CurrencyCalcSum
        {
            get => _currencyCalcSum;
            set
            {
                if (!CommonUtil.Equal(_currencyCalcSum, value))
                {
                    _currencyCalcSum = value;
                    Settings.Edit().PutString(CurrencyCalcSumKey, _currencyCalcSum.ToString("#0.0000", CultureInfo.InvariantCulture)).Apply();
                }
            }
        }

        public static string CurrencyCalcFrom
        {
            get => _currencyCalcFrom;
            set
            {
                if (_currencyCalcFrom != value)
                {
                    _currencyCalcFrom = value;
                    Settings.Edit().PutString(CurrencyCalcFromKey, _currencyCalcFrom).Apply();
                }
            }
        }

        public static string CurrencyCalcTo
        {
            get => _currencyCalcTo;
            set
            {
                if (_currencyCalcTo != value)
                {
                    _currencyCalcTo = value;
                    Settings.Edit().PutString(CurrencyCalcToKey, _currencyCalcTo).Apply();
                }
            }
        }

        /// <summary>
        /// In memory only. It has no initializer, so it stays DateTime.MinValue until something
        /// assigns it.
        /// </summary>
        public static DateTime CurrencyCalcDate { get => _currencyCalcDate; set => _currencyCalcDate = value; }

        /// <summary>
        /// This flag and the failure message below are plain in-memory auto-properties and are not
        /// persisted.
        /// </summary>
        public static bool DataBaseUpdateNow { get; set; }

        public static string UpdateFailureMessage { get; set; }

        public static int UpdateJobLastId
        {
            get => _updateJobLastId;
            set
            {
                if (_updateJobLastId != value)
                {
                    _updateJobLastId = value;
                    Settings.Edit().PutInt(UpdateJobIdKey, _updateJobLastId).Apply();
                }
            }
        }

        private static string SearchHistToString(List<QualifierSearchContent> source)
        {
            if (source != null && source.Count > 0)
                source.RemoveAll(x => x is null);
            if (source != null && source.Count > 0)
                return (from x in source select x.ToString()).Aggregate((prev, cur) => prev + "\u0001" + cur);
            else return string.Empty;
        }

        private static List<QualifierSearchContent> StringToSearchHist(string source)
        {
            if (source != string.Empty)
                return source.Split('\u0001').Select(x => new QualifierSearchContent(x)).ToList();
            return new List<QualifierSearchContent>();
        }

        /// <summary>
        /// Callback handed to UsageReceiver.RunMaxBackground. It stores the returned values into
        /// the persisted max-info properties.
        /// </summary>
        public class ReceiveMaxCallBack : UsageReceiver.IOnReceiveMaxCallBack
        {
            private Context _appContext;

            public ReceiveMaxCallBack(Context appContext)
            {
                _appContext = appContext;
            }

            /// <summary>
            /// Intentionally empty; log output from UsageReceiver is discarded.
            /// </summary>
            public void Log(string Info)
            {

            }

            /// <summary>
            /// Reports a usable connection only when the device is connected and the test host
            /// answers. The Connectivity object is disposed after the check by the using block.
            /// </summary>
            public bool ValidConnection()
            {
                using (Connectivity connect = new Connectivity(_appContext))
                {
                    return connect.IsConnected && Connectivity.IsHostReachable(CommonConstants.TestDrbHost);
                }
            }

            /// <summary>
            /// Saves the received code, date and count, and clears the force flag. If this callback
            /// never runs, the flag stays true and the next ReceiveMaxCount dispatches again.
            /// </summary>
            public void OnReceiveMax(int maxCode, DateTime maxDate, int maxReal)
            {
                MaxInfoCode = maxCode;
                MaxInfoDate = maxDate;
                MaxInfoCount = maxReal;
                MaxInfoForce = false;
            }
        }

        /// <summary>
        /// Does anything only on the main thread. Calls from other threads neither count nor
        /// dispatch. Each main-thread call increments the persisted count and dispatches a
        /// background request when forced, when no code is known yet (0 or less), or on every fifth
        /// count. Example: count 9 becomes 10 with code 3 and force false; 10 % 5 is 0, so it
        /// dispatches and sets force to true. The next call then dispatches again unless
        /// OnReceiveMax has cleared force in between.
        /// </summary>
        public static void ReceiveMaxCount(Context context)
        {
            if (Looper.MainLooper.Thread == Java.Lang.Thread.CurrentThread())
            {
                MaxInfoCount++;
                if (MaxInfoForce || MaxInfoCode <= 0 || (MaxInfoCount % 5) == 0)
                {
                    UsageReceiver.RunMaxBackground(MaxInfoCount, MaxInfoDate, MaxInfoForce, new ReceiveMaxCallBack(context));
                    MaxInfoForce = true;
                }
            }
        }

        // Поиск и запись кода ввоздного таможенного поста текущего положения
        public static void CheckCustomsLocation(Context context)
        {
            // Tests the raw field, not RegCustomsCode, so the stored sentinel counts as "already
            // looked up". A search happens only when nothing has been stored yet.
            if (string.IsNullOrEmpty(_regCustomsCode))
            {
                // Null when the permission is missing or no fix is known. In that case nothing is
                // stored and the lookup is retried on the next call.
                Location loc = GetLastBestLocation(context);
                if (loc != null)
                {
                    var cust = NsiContent.FindNearestCustom(loc.Latitude, loc.Longitude);
                    if (!string.IsNullOrEmpty(cust))
                    {
                        RegCustomsCode = cust;
                        return;
                    }
                    else
                        RegCustomsCode = EmptyCustoms;
                }
            }
        }

        /// <summary>
        /// Read straight from the Troubles file on every access, with -1 when the key is absent.
        /// Unlike the Settings-backed properties, the setter writes every time, even when the value
        /// is unchanged.
        /// </summary>
        public static int LastCrashTimestamp
        {
            get => Troubles.GetInt(LastCrashTimestampKey, -1);
            set => Troubles.Edit().PutInt(LastCrashTimestampKey, value).Apply();
        }

        public static bool ForceKillApp
        {
            get => Troubles.GetBoolean(ForceKillAppKey, false);
            set => Troubles.Edit().PutBoolean(ForceKillAppKey, value).Apply();
        }

        /// <summary>
        /// Returns the newer of the last known GPS and network fixes, or null when fine-location
        /// permission is not granted or there is no LocationManager. A missing fix counts as time
        /// 0. Ties and a missing GPS fix both pick the network fix, so with both fixes missing the
        /// result is null. Example: GPS time 5000 and network time 7000 give a gap of -2000, so the
        /// network fix is returned.
        /// </summary>
        private static Location GetLastBestLocation(Context context)
        {
            if (ContextCompat.CheckSelfPermission(context, Manifest.Permission.AccessFineLocation) != Permission.Granted)
                return null;

            var locationManager = (LocationManager)context.GetSystemService(Context.LocationService);
            if (locationManager == null)
                return null;

            Location gpsLocation = locationManager.GetLastKnownLocation(LocationManager.GpsProvider);
            Location networkLocation = locationManager.GetLastKnownLocation(LocationManager.NetworkProvider);

            long lastGpsTime = 0;
            if (gpsLocation != null)
                lastGpsTime = gpsLocation.Time;

            long lastNetTime = 0;
            if (networkLocation != null)
                lastNetTime = networkLocation.Time;

            long timeGap = lastGpsTime - lastNetTime;
            if (timeGap > 0)
                return gpsLocation;
            else
                return networkLocation;
        }

        /// <summary>
        /// Loads every persisted option into the cached fields, using the defaults given for
        /// missing keys. The view dates, scroll positions and other memory-only values are not
        /// touched.
        /// </summary>
        public static void Read()
        {
            _firstRun = Settings.GetBoolean(FirstRunKey, true);
            _firstPraxis = Settings.GetBoolean(FirstPraxisKey, true);
            _firstGreyImport = Settings.GetBoolean(FirstGreyImportKey, true);
            _firstEcolog = Settings.GetBoolean(FirstEcologKey, true);
            _rateLaunchCount = Settings.GetInt(RateLaunchCountKey, 0);
            _dbPlace = (DbDeployPlace)Settings.GetInt(DeployPlaceKey, 0);

            _customsInfoOptions.IsImport = Settings.GetBoolean(CustInfoIsImportKey, true);
            _customsInfoOptions.CountryCode = Settings.GetString(CustInfoContryCodeKey, string.Empty);

            _averagePricesOptions.IsImport = Settings.GetBoolean(AveragePricesIsImportKey, true);
            _averagePricesOptions.TnvedCode = Settings.GetString(AveragePricesTnvedCodeKey, string.Empty);
            _averagePricesOptions.CountryCode = Settings.GetString(AveragePricesContryCodeKey, string.Empty);

            _maxInfoOptions.MaxCode = Settings.GetInt(MaxCodeKey, 0);
            // If the stored date cannot be parsed, or is missing, the current time is assigned
            // through the property. The field still holds DateTime.MinValue, so the values differ,
            // and the new time is persisted at once.
            if (DateTime.TryParse(Settings.GetString(MaxDateKey, string.Empty), out DateTime maxInfoDate))
                _maxInfoOptions.MaxDate = maxInfoDate;
            else
                MaxInfoDate = DateTime.Now;
            _maxInfoOptions.MaxCount = Settings.GetInt(MaxCountKey, 0);
            _maxInfoOptions.MaxForce = Settings.GetBoolean(MaxForceKey, false);

            _customsInfoDirectOptions.IsImport = Settings.GetBoolean(CustInfoDirectIsImportKey, true);
            _customsInfoDirectOptions.TnvedCode = Settings.GetString(CustInfoDirectTnvedCodeKey, string.Empty);
            _customsInfoDirectOptions.CountryCode = Settings.GetString(CustInfoDirectContryCodeKey, string.Empty);

            _tnvedSearchHist = StringToSearchHist(Settings.GetString(TnvedSearchKey, string.Empty));
            _contractsSearchHist = StringToSearchHist(Settings.GetString(ContractsSearchKey, string.Empty));
            _personalSearchHist = StringToSearchHist(Settings.GetString(PersonalSearchKey, string.Empty));
            _customsSearchHist = StringToSearchHist(Settings.GetString(CustomsSearchKey, string.Empty));
            _intelPropsSearchHist = StringToSearchHist(Settings.GetString(IntelPropsSearchKey, string.Empty));
            _okpD2SearchHist = StringToSearchHist(Settings.GetString(OkpD2SearchKey, string.Empty));
            _okpSearchHist = StringToSearchHist(Settings.GetString(OkpSearchKey, string.Empty));
            _glossarySearchHist = StringToSearchHist(Settings.GetString(GlossarySearchKey, string.Empty));
            _banksSearchHist = StringToSearchHist(Settings.GetString(BanksSearchKey, string.Empty));
            _countriesSearchHist = StringToSearchHist(Settings.GetString(CountriesSearchKey, string.Empty));
            _measureUnitsSearchHist = StringToSearchHist(Settings.GetString(MeasureUnitsSearchKey, string.Empty));
            _taxDecisionsSearchHist = StringToSearchHist(Settings.GetString(TaxDecisionsSearchKey, string.Empty));
            _hideGlossaryGo = Settings.GetBoolean(HideGlossaryGoKey, false);

            _banksLastId = Settings.GetInt(BanksLastIdKey, 0);
            _countriesLastId = Settings.GetInt(CountriesLastIdKey, 0);
            _measureUnitsLastId = Settings.GetInt(MeasureUnitsLastIdKey, 0);
            _taxDecisionsLastId = Settings.GetInt(TaxDecisionsLastIdKey, 0);
            _intelPropsLastId = Settings.GetInt(IntelPropsLastIdKey, 0);
            _updateJobLastId = Settings.GetInt(UpdateJobIdKey, 0);
            _contractsJournalLastId = Settings.GetInt(ContractsJournalLastIdKey, 0);
            _personalJournalLastId = Settings.GetInt(PersonalJournalLastIdKey, 0);
            _userCurrenciesLastId = Settings.GetInt(UserCurrenciesLastIdKey, 0);

            _goodsInfoParts = (GoodsInfoPartFlags)Settings.GetInt(GoodsInfoPartsKey, 1032190);
            _calculatePayments = (CalculatePaymentsFlags)Settings.GetInt(CalculatePaymentsKey, (int)CalculatePaymentsFlags.pfDefault);
            _dataBaseUpdateMode = (DataBaseUpdateFlags)Settings.GetInt(DataBaseUpdateKey, (int)DataBaseUpdateFlags.ufAny);
            _userTheme = (UserThemeFlags)Settings.GetInt(UserThemeKey, (int)UserThemeFlags.utDefault);
            _supportDarkTheme = Settings.GetBoolean(SupportDarkThemeKey, false);
            _regCustomsCode = Settings.GetString(RegCustomsCodeKey, string.Empty);

            // An absent key yields the default text "10000". The value 1000.0 is used only when
            // stored text exists but fails to parse.
            if (!double.TryParse(Settings.GetString(CurrencyCalcSumKey, "10000"),
                NumberStyles.Number, CultureInfo.InvariantCulture, out _currencyCalcSum))
                _currencyCalcSum = 1000.0;
            _currencyCalcFrom = Settings.GetString(CurrencyCalcFromKey, CustomsRuleTypes.RusCurrencyCode_A);
            _currencyCalcTo = Settings.GetString(CurrencyCalcToKey, CustomsRuleTypes.USACurrencyCode_A);

            _showVersionNews = Settings.GetBoolean(ShowVersionNewsKey, false);

            // StringToFileList appends to the existing list without clearing it, so a second call
            // to Read would add the stored names again.
            _dataBaseUpdateTask.FolderName = Settings.GetString(UpdateTaskFolderKey, string.Empty);
            _dataBaseUpdateTask.StringToFileList(Settings.GetString(UpdateTaskFilesKey, string.Empty));
        }

        /// <summary>
        /// Writes the folder and the file list in one edit, so both values are committed together.
        /// </summary>
        public static void WriteUpdateOptions()
        {
            var edt = Settings.Edit();
            edt.PutString(UpdateTaskFolderKey, _dataBaseUpdateTask.FolderName);
            edt.PutString(UpdateTaskFilesKey, _dataBaseUpdateTask.FileListToString());
            edt.Apply();
        }

        /// <summary>
        /// A pending database update: a folder plus the bare names of files expected inside it.
        /// Lock is exposed for callers to synchronize on; no code here takes it.
        /// </summary>
        public class BaseUpdateTask
        {
            public string FolderName { get; set; }
            public List<string> FileList { get; } = new List<string>();

            public object Lock { get; } = new object();

            /// <summary>
            /// Replaces the list with the file-name parts of the given paths, for example
            /// "/data/x/a.db" becomes "a.db". It does not persist anything; WriteUpdateOptions must
            /// be called for that.
            /// </summary>
            public void AddFiles(List<string> fileList)
            {
                FileList.Clear();
                foreach (string file in fileList)
                    FileList.Add(Path.GetFileName(file));
            }

            public string FileListToString()
            {
                try
                {
                    if (FileList.Count > 0)
                        return (from x in FileList select x.ToString()).Aggregate((prev, cur) => prev + "\u0001" + cur);
                    else return string.Empty;
                }
                catch { return string.Empty; }
            }

            public void StringToFileList(string source)
            {
                if (!string.IsNullOrEmpty(source))
                {
                    var temp = source.Split('\u0001').ToList();
                    temp.ForEach(x => FileList.Add(x));
                }
            }

            /// <summary>
            /// Deletes the folder's contents through CommonUtil.ClearDirectory when the folder
            /// exists, resets both fields, and persists the now-empty task.
            /// </summary>
            public void Clear()
            {
                if (!string.IsNullOrEmpty(FolderName) && Directory.Exists(FolderName))
                    CommonUtil.ClearDirectory(FolderName, true);
                FolderName = string.Empty;
                FileList.Clear();
                WriteUpdateOptions();
            }

            /// <summary>
            /// The local result means "the task is complete": a folder is set, the list is
            /// non-empty, the folder exists and every listed file exists in it. The property
            /// returns the opposite. When a folder and files are recorded but the folder or any
            /// file is missing, reading this property also calls Clear, which deletes the folder
            /// contents and persists the reset. Example: folder "u" with files "a" and "b", where
            /// "b" is missing, triggers Clear and returns true.
            /// </summary>
            public bool IsEmpty
            {
                get
                {
                    var result = !string.IsNullOrEmpty(FolderName) && FileList.Count > 0;
                    if (result)
                    {
                        if (!Directory.Exists(FolderName))
                            result = false;
                        else
                        {
                            foreach (var file in FileList)
                                if (!File.Exists(Path.Combine(FolderName, file)))
                                {
                                    result = false;
                                    break;
                                }
                        }
                        if (!result)
                            Clear();
                    }
                    return !result;
                }
            }
        }

        /// <summary>
        /// Value equality over all three fields, used by the history setters' SequenceEqual calls.
        /// Equals calls SearchValue.Equals on the first argument, so a null SearchValue there
        /// throws. GetHashCode treats a null value as 0 and XORs the three hashes.
        /// </summary>
        private class SearchHistoryComparer : IEqualityComparer<QualifierSearchContent>
        {
            public bool Equals(QualifierSearchContent h, QualifierSearchContent h2)
            {
                if (h.SearchValue.Equals(h2.SearchValue))
                    if (h.SearchMode.Equals(h2.SearchMode))
                        return h.CaseSensitive.Equals(h2.CaseSensitive);
                return false;
            }

            public int GetHashCode(QualifierSearchContent obj)
            {
                int hashName = obj.SearchValue == null ? 0 : obj.SearchValue.GetHashCode();
                int hashMode = obj.SearchMode.GetHashCode();
                int hashCaseSens = obj.CaseSensitive.GetHashCode();
                return hashName ^ hashMode ^ hashCaseSens;
            }
        }

        /// <summary>
        /// Set to today's date once, when the class initializes, not on each Read.
        /// </summary>
        private static DateTime _tnvedViewDate = DateTime.Today;
        private static DateTime _customsViewDate = DateTime.Today;
        private static DateTime _banksViewDate = DateTime.Today;
        private static DateTime _countriesViewDate = DateTime.Today;
        private static DateTime _measureUnitsViewDate = DateTime.Today;
        private static DateTime _intelPropsViewDate = DateTime.Today;
        private static DateTime _userCurrenciesViewDate = DateTime.Today;

        /// <summary>
        /// Both preference files are opened once, from the application context, when the class
        /// first initializes.
        /// </summary>
        private static readonly ISharedPreferences Settings = Application.Context.GetSharedPreferences(OptionsFilename, FileCreationMode.Private);
        private static readonly ISharedPreferences Troubles = Application.Context.GetSharedPreferences(TroublesFilename, FileCreationMode.Private);

        static bool _firstRun;
        private static bool _firstPraxis;
        private static bool _firstGreyImport;
        private static bool _firstEcolog;
        private static int _rateLaunchCount;
        private static DbDeployPlace _dbPlace;

        /// <summary>
        /// Start with default values: false and null strings until Read fills them.
        /// </summary>
        private static CustomsInfoOptions _customsInfoOptions;
        private static AveragePricesOptions _averagePricesOptions;
        private static MaxInfoOptions _maxInfoOptions;
        /// <summary>
        /// Date is the only field given a start value; the other fields stay null or false until
        /// Read loads them.
        /// </summary>
        private static CustomsInfoDirectOptions _customsInfoDirectOptions = new CustomsInfoDirectOptions()
        {
            Date = DateTime.Today
        };

        /// <summary>
        /// Сохранённые позиции первого уровня в TN VED
        /// </summary>
        private readonly static Dictionary<string, ListViewScrollPosition> _tnvedListViewPositions = new Dictionary<string, ListViewScrollPosition>();
        /// <summary>
        /// Сохранённые позиции для всех уровней таможенных таблиц НСИ
        /// </summary>
        private readonly static Dictionary<string, ListViewScrollPosition> _customsListViewPositions = new Dictionary<string, ListViewScrollPosition>();
        /// <summary>
        /// These two dictionaries work like the two documented above. Entries are kept per key for
        /// the life of the process.
        /// </summary>
        private readonly static Dictionary<string, ListViewScrollPosition> _okpD2ListViewPositions = new Dictionary<string, ListViewScrollPosition>();
        private readonly static Dictionary<string, ListViewScrollPosition> _okpListViewPositions = new Dictionary<string, ListViewScrollPosition>();

        /// <summary>
        /// Null until Read runs; the history getters and setters dereference them directly.
        /// </summary>
        private static List<QualifierSearchContent> _tnvedSearchHist;
        private static List<QualifierSearchContent> _contractsSearchHist;
        private static List<QualifierSearchContent> _personalSearchHist;
        private static List<QualifierSearchContent> _customsSearchHist;
        private static List<QualifierSearchContent> _intelPropsSearchHist;
        private static List<QualifierSearchContent> _okpD2SearchHist;
        private static List<QualifierSearchContent> _okpSearchHist;
        private static List<QualifierSearchContent> _glossarySearchHist;
        private static List<QualifierSearchContent> _banksSearchHist;
        private static List<QualifierSearchContent> _countriesSearchHist;
        private static List<QualifierSearchContent> _measureUnitsSearchHist;
        private static List<QualifierSearchContent> _taxDecisionsSearchHist;

        private static int _banksLastId;
        private static int _countriesLastId;
        private static int _measureUnitsLastId;
        private static int _taxDecisionsLastId;
        private static int _intelPropsLastId;
        private static int _updateJobLastId;
        private static int _contractsJournalLastId;
        private static int _personalJournalLastId;
		private static int _userCurrenciesLastId;
        private static bool _showVersionNews;
        private static bool _hideGlossaryGo;
        private static double _currencyCalcSum;
        private static string _currencyCalcFrom;
        private static string _currencyCalcTo;
        private static DateTime _currencyCalcDate;
        /// <summary>
        /// Created at class initialization. Read fills it, and Clear and WriteUpdateOptions persist
        /// it.
        /// </summary>
        private static BaseUpdateTask _dataBaseUpdateTask = new BaseUpdateTask();
        private static GoodsInfoPartFlags _goodsInfoParts;
        private static CalculatePaymentsFlags _calculatePayments;
        private static DataBaseUpdateFlags _dataBaseUpdateMode;
        private static UserThemeFlags _userTheme;
        private static bool _supportDarkTheme;
        /// <summary>
        /// Null before Read and empty when no lookup has stored a code. When the last lookup found
        /// no post, it holds the sentinel.
        /// </summary>
        private static string _regCustomsCode;
    }
}
