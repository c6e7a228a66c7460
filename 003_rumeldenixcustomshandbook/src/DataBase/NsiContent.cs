/*
 * Answers customs reference-data questions: country names and trade-regime flags, customs
 * procedure names, currency names and rates, payment types, TNVED and OKPD2 transitions, customs
 * dues, the nearest customs office to a point, personal-use goods tables, recycling deposit rates
 * and neighbouring codes in praxisgoodscodes. Country and procedure names come from in-memory
 * qualifier lists on the shared globals. Everything else is read by SQL, from NsiData for
 * reference tables and from UserData for stored rates and user choices. Untyped query results are
 * read as if element 0 were a header, so data is taken from index 1 or after removing element 0.
 * Several reads retry once after a 200 ms pause and then fall back to an empty or default value
 * instead of throwing.
 */
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace ru.meldenix.customs.handbook.DataBase
{
    /// <summary>
    /// обработка исключительно контента НСИ
    /// </summary>
    public static class NsiContent
    {
        /// <summary>
        /// Evaluated on every access, so a replaced ApplicationCommon.Globals object takes effect
        /// at once and nothing is cached here.
        /// </summary>
        private static GlobalObjs Globals => ApplicationCommon.Globals;


        /// <summary>
        /// A null or empty code gives an empty string, and the unknown-country code and "EU" bypass
        /// the qualifier. Any other code takes the first qualifier entry whose BeginDate is on or
        /// before the date and whose EndDate is empty or later than it. When no entry matches, the
        /// result is null, not an empty string.
        /// </summary>
        public static String WorldCountryName(String alphaCode, DateTime date)
        {
            if (String.IsNullOrEmpty(alphaCode))
                return String.Empty;

            if (alphaCode == CustomsRuleTypes.UnknowCountryCode)
                return CustomsRuleTypes.UnknowCountryName;

            if (alphaCode == "EU")
                return CustomsRuleTypes.EuroUnionCountryName;

            return Globals.WorldCountriesQualifier.Where(x => x.AlphaCode == alphaCode && x.BeginDate <= date &&
                                                             (CommonUtil.Empty(x.EndDate) || x.EndDate > date))
                                                  .Select(x => x.ShortName)
                                                  .FirstOrDefault();
        }

        /// <summary>
        /// Compares CommonUtil.DtoS strings with fixed literals, so string order must equal date
        /// order. Before the first cut-off only the Yugoslavia code counts, before the second only
        /// the Serbia-and-Montenegro code, and afterwards either of the two successor codes.
        /// </summary>
        private static Boolean IsYugoslavia(String code, DateTime date)
        {
            if (CommonUtil.DtoS(date).CompareTo("20040101") < 0)
                return code == CustomsRuleTypes.YugoslaviaCountryCode;

            if (CommonUtil.DtoS(date).CompareTo("20070101") < 0)
                return code == CustomsRuleTypes.SerbiaMontenegroCountryCode;

            return code == CustomsRuleTypes.SerbiaCountryCode || code == CustomsRuleTypes.MontenegroCountryCode;
        }

        /// <summary>
        /// Exact match against the comma-separated entries, with no trimming: "10,14" contains
        /// "14", "110" does not contain "10", and "10, 14" does not contain "14" because of the
        /// space. A null area is treated as empty.
        /// </summary>
        private static Boolean FindEconomicCode(String area, String code)
        {
            return (area ?? String.Empty).Split(',').Any(c => code == c);
        }

        /// <summary>
        /// Uses the same string comparison as IsYugoslavia; from this cut-off on, WorldCountryModes
        /// no longer adds cmNoMostFavored.
        /// </summary>
        private static Boolean MostFavoredAllDate(DateTime date)
        {
            return CommonUtil.DtoS(date).CompareTo("20120812") >= 0;
        }

        /// <summary>
        /// Anything but a two-character code yields cmNone. The unknown, Russian, "EU", Abkhazia
        /// and South Ossetia codes get fixed flags and skip both the qualifier lookup and the
        /// Yugoslavia check. Other codes take flags from the first qualifier entry valid on the
        /// date, via its EconomicArea list, DutySign and CountrySign. A code with no valid entry
        /// can still receive cmYugoslavia.
        /// </summary>
        public static CountryModes WorldCountryModes(String alphaCode, DateTime date)
        {
            var result = CountryModes.cmNone;
            if (!String.IsNullOrEmpty(alphaCode) && alphaCode.Length == 2)
            {
                if (alphaCode == CustomsRuleTypes.UnknowCountryCode)
                    result = CountryModes.cmUnknown;
                else if (alphaCode == CustomsRuleTypes.RusCountryCode)
                    result = CountryModes.cmUnionRussia;
                else if (alphaCode == "EU")
                    result = CountryModes.cmUnionEurope;
                else if (alphaCode == CustomsRuleTypes.AbkhaziaCountryCode ||
                         alphaCode == CustomsRuleTypes.SouthOssetiaCountryCode)
                    result = CountryModes.cmDeveloping | CountryModes.cmUnitedNations;
                else
                {
                    var countryCodeData = Globals.WorldCountriesQualifier.Where(x => x.AlphaCode == alphaCode
                                                                                     && x.BeginDate <= date &&
                                                                                     (CommonUtil.Empty(x.EndDate) ||
                                                                                      x.EndDate > date))
                                                         .Select(x => new
                                                         {
                                                             x.CountrySign, x.DutySign, x.EconomicArea,
                                                         })
                                                         .FirstOrDefault();

                    if (countryCodeData != null)
                    {
                        // Area "10" excludes the whole else branch, so such a country never gets
                        // development or most-favoured flags.
                        if (FindEconomicCode(countryCodeData.EconomicArea, "10")) // тс
                        {
                            result |= CountryModes.cmCstSng;

                            if (!countryCodeData.DutySign)
                                result |= CountryModes.cmNoFreeTrade;

                            // && binds tighter than ||, so area "14" alone sets cmCstEurasia,
                            // while area "11" sets it for every code except Tajikistan's;
                            // EconomicArea "10,11" for Tajikistan gives cmCstSng without
                            // cmCstEurasia.
                            if (FindEconomicCode(countryCodeData.EconomicArea, "14") ||
                                FindEconomicCode(countryCodeData.EconomicArea, "11") &&
                                alphaCode != CustomsRuleTypes.TajikistanCountryCode)
                                result |= CountryModes.cmCstEurasia;
                        }
                        else
                        {
                            // Georgia's code is tested before CountrySign and overrides it;
                            // CountrySign 1 and 2 are the only other values that add a development
                            // flag.
                            if (alphaCode == CustomsRuleTypes.GeorgiaCountryCode)
                                result |= CountryModes.cmDeveloping | CountryModes.cmMftForAll;
                            else if (countryCodeData.CountrySign == 1)
                                result |= CountryModes.cmLeastDeveloped;
                            else if (countryCodeData.CountrySign == 2)
                                result |= CountryModes.cmDeveloping;

                            // Without DutySign, cmNoMostFavored is added only for dates before the
                            // MostFavoredAllDate cut-off.
                            if (!countryCodeData.DutySign && !MostFavoredAllDate(date))
                                result |= CountryModes.cmNoMostFavored;

                            if (FindEconomicCode(countryCodeData.EconomicArea, "21")) // geu
                                result |= CountryModes.cmUnionEurope;
                        }
                    }

                    // Runs for every non-special code even when no qualifier entry was found,
                    // since it needs only the code and the date.
                    if (IsYugoslavia(alphaCode, date))
                        result |= CountryModes.cmYugoslavia;
                }
            }

            return result;
        }

        /// <summary>
        /// Checks the flags in a fixed order and stops at the first group that applies: CIS
        /// membership with an optional free-trade note, then least developed, then developing, then
        /// no most-favoured treatment. A developing country that also lacks most-favoured treatment
        /// therefore shows only "Развивающаяся". Flags outside these groups give an empty string.
        /// </summary>
        public static String WorldCountryModesToString(CountryModes modes, DateTime date)
        {
            var result = String.Empty;

            if (modes.HasFlag(CountryModes.cmCstSng))
            {
                // The union name depends only on date.Year: from the year in the condition onward
                // it prints "ЕАЭС", for earlier years "таможенного союза".
                if (modes.HasFlag(CountryModes.cmCstEurasia))
                    result = $"Член {(date.Year >= 2015 ? "ЕАЭС" : "таможенного союза")}";
                else
                    result = "Член СНГ";

                if (modes.HasFlag(CountryModes.cmNoFreeTrade))
                    result += ", не действует режим свободной торговли";
            }
            else if (modes.HasFlag(CountryModes.cmLeastDeveloped))
                result = "Наименее развитая";
            else if (modes.HasFlag(CountryModes.cmDeveloping))
                result = "Развивающаяся";
            else if (modes.HasFlag(CountryModes.cmNoMostFavored))
                result += result != String.Empty ? ", р" : "Режим наибольшего благоприятствования не предоставлен";

            return result;
        }

        /// <summary>
        /// Same date window as WorldCountryName, over the customs-procedure qualifier; null when no
        /// entry matches.
        /// </summary>
        public static String CustomsModeName(String code, DateTime date) =>
            Globals.CustomsModesQualifier.Where(x => x.Code == code && x.BeginDate <= date && (CommonUtil.Empty(x.EndDate) || x.EndDate > date))
                                         .Select(x => x.Name)
                                         .FirstOrDefault();

        /// <summary>
        /// With a comma in codes, every found name gets an HTML line break and a dash before its
        /// quotes; otherwise it is only quoted. Names are joined by "; ", so "10,40" with both
        /// found gives &lt;br&gt;- "A"; &lt;br&gt;- "B". Codes are not trimmed, codes without a
        /// name are skipped, and codes must not be null.
        /// </summary>
        public static string CustomsModeNames(string codes, DateTime date)
        {
            var result = String.Empty;
            var firstLineStart = codes.Contains(',') ? "<br>- \"" : "\"";

            foreach (var code in codes.Split(','))
            {
                var modeName = CustomsModeName(code, date);
                if (!String.IsNullOrEmpty(modeName))
                    result += (result == String.Empty ? String.Empty : "; ") + firstLineStart + modeName + "\"";
            }

            return result;
        }

        /// <summary>
        /// With shortForm, a fixed abbreviation is returned for either of each listed currency's
        /// two constants (_A or _D). Other codes, and every code when shortForm is false, fall
        /// through to the currency table.
        /// </summary>
        public static String CurrencyName(String code, DateTime date, Boolean shortForm)
        {
            if (shortForm)
            {
                if (code == CustomsRuleTypes.RusCurrencyCode_A || code == CustomsRuleTypes.RusCurrencyCode_D)
                    return "руб";
                if (code == CustomsRuleTypes.USACurrencyCode_A || code == CustomsRuleTypes.USACurrencyCode_D)
                    return "дол.США";
                if (code == CustomsRuleTypes.EurCurrencyCode_A || code == CustomsRuleTypes.EurCurrencyCode_D)
                    return "евро";
                if (code == CustomsRuleTypes.GBRCurrencyCode_A || code == CustomsRuleTypes.GBRCurrencyCode_D)
                    return "фунт.ст.";
                if (code == CustomsRuleTypes.FINCurrencyCode_A || code == CustomsRuleTypes.FINCurrencyCode_D)
                    return "фин.мар.";
                if (code == CustomsRuleTypes.SWECurrencyCode_A || code == CustomsRuleTypes.SWECurrencyCode_D)
                    return "шв.крон";
                if (code == CustomsRuleTypes.CHICurrencyCode_A || code == CustomsRuleTypes.CHICurrencyCode_D)
                    return "юаней";
                if (code == CustomsRuleTypes.JAPCurrencyCode_A || code == CustomsRuleTypes.JAPCurrencyCode_D)
                    return "йен";
            }

            // Only one of these two literal column names enters the SQL text; the code itself is
            // passed as a parameter. Codes for which CommonUtil.IsNumber holds are matched on
            // code, all others on alphacode.
            var field = CommonUtil.IsNumber(code) ? "code" : "alphacode";
            var str = CommonUtil.SQLiteDate(date);
            List<Object[]> rows;

            try
            {
                // Null bounds are open, and unlike the in-memory qualifier lookups an enddate
                // equal to the date still counts.
                rows = Globals.NsiData.QueryUntyped($"select shortname from currency where {field} = ? and (begindate is null or begindate <= ?) and (enddate is null or enddate >= ?)", code, str, str);
            }
            catch
            {
                // A failed query is retried once after a 200 ms pause; a second failure returns an
                // empty string instead of throwing.
                try
                {
                    Thread.Sleep(200);
                    rows = Globals.NsiData.QueryUntyped($"select shortname from currency where {field} = ? and (begindate is null or begindate <= ?) and (enddate is null or enddate >= ?)", code, str, str);
                }
                catch
                {
                    return String.Empty;
                }
            }

            // Element 0 is treated as a header, so the name is read from element 1 and only the
            // first matching row is used.
            return rows.Count > 1 ? (String)rows[1][0] : String.Empty;
        }

        /// <summary>
        /// Same table lookup as CurrencyName but over paymenttypes by code, without the retry, so
        /// query errors reach the caller.
        /// </summary>
        public static String PaymentName(String code, DateTime date)
        {
            String str = CommonUtil.SQLiteDate(date);
            var rows = Globals.NsiData.QueryUntyped("select name from paymenttypes where code = ? and (begindate is null or begindate <= ?) and (enddate is null or enddate >= ?)", code, str, str);
            return rows.Count > 1 ? (String)rows[1][0] : String.Empty;
        }

        /// <summary>
        /// Pairs of okpdcode and okpdname mapped from a TNVED code on the date, ordered by
        /// okpdcode. The header element is dropped first, so the result is an empty list when
        /// nothing matches.
        /// </summary>
        public static List<String[]> TnvedOkpd2Transition(String code, DateTime date)
        {
            String str = CommonUtil.SQLiteDate(date);
            var rows = Globals.NsiData.QueryUntyped("select okpdcode,okpdname from tnvedokpd2transition where tnvedcode=? and (begindate is null or begindate <= ?) and (enddate is null or enddate >= ?) order by okpdcode", code, str, str);
            if (rows.Any())
                rows.RemoveAt(0);
            return rows.ConvertAll(x => new [] { (String)x[0], (String)x[1],}).ToList();
        }

        /// <summary>
        /// Reverse of TnvedOkpd2Transition: TNVED codes mapped from an OKPD2 code, filtered and
        /// ordered the same way.
        /// </summary>
        public static List<String> Okpd2TnvedTransition(String code, DateTime date)
        {
            String str = CommonUtil.SQLiteDate(date);
            var rows = Globals.NsiData.QueryUntyped("select tnvedcode from tnvedokpd2transition where okpdcode = ? and (begindate is null or begindate <= ?) and (enddate is null or enddate >= ?) order by tnvedcode", code, str, str);
            if (rows.Any())
                rows.RemoveAt(0);
            return rows.ConvertAll(x => (String)x[0]);
        }

        /// <summary>
        /// Reads from UserData the newest rate on or before the date and the one before it, newest
        /// first. The result carries the newest rate, its amount and begin date, and RateOffset is
        /// the change from the earlier one: 90.5 after 90.0 gives 0.5. With no rows, or after two
        /// failed attempts, the rate is 0 with amount 1 and DateTime.MinValue. The unboxing casts
        /// need rate stored as a real and amount as an integer.
        /// </summary>
        public static CurrencyRate CurrencyRate(String code, DateTime date)
        {
            String str = CommonUtil.SQLiteDate(date);
            String field = CommonUtil.IsNumber(code) ? "code" : "alphacode";

            List<Object[]> rows;
            try
            {
                rows = Globals.UserData.QueryUntyped($"select rate, amount, begindate from currencyrates where {field} = ? and begindate <= ? order by begindate desc limit 2", code, str);
            }
            catch
            {
                try
                {
                    Thread.Sleep(200);
                    rows = Globals.UserData.QueryUntyped($"select rate, amount, begindate from currencyrates where {field} = ? and begindate <= ? order by begindate desc limit 2", code, str);
                }
                catch
                {
                    rows = new List<Object[]>();
                }
            }

            if (rows.Count > 1)
            {
                var result = new CurrencyRate(code, String.Empty, (Double)rows[1][0], 0, (Int32)rows[1][1], CommonUtil.DateSQLite((String)rows[1][2]));

                // Counting the header, three elements mean two rate rows, so a previous rate
                // exists for the offset.
                if (rows.Count > 2)
                    result.RateOffset = result.Rate - (Double)rows[2][0];

                return result;
            }

            return new CurrencyRate(code, String.Empty, 0, 0, 1, DateTime.MinValue);
        }

        /// <summary>
        /// Starts with retried false, which lets the private overload retry itself once.
        /// </summary>
        public static DateTime CurrencyRateLastDate() => CurrencyRateLastDate(false);

        /// <summary>
        /// Returns the earlier of the newest begin dates of EurCurrencyCode_A and
        /// SWICurrencyCode_A, or the newest date of one of them when the other has no rows. Returns
        /// DateTime.Today when no rows exist at all or after a failed retry.
        /// </summary>
        private static DateTime CurrencyRateLastDate(Boolean retried)
        {
            try
            {
                // The two newest rows across both currencies, newest first, are either one row of
                // each currency or two rows of the same one.
                var rows = Globals.UserData.QueryUntyped("select alphacode,begindate from currencyrates where strindex(?, alphacode) > 0 order by begindate desc limit 2", (CustomsRuleTypes.EurCurrencyCode_A + "|" + CustomsRuleTypes.SWICurrencyCode_A));
                if (rows.Count > 1)
                {
                    rows.RemoveAt(0);

                    if (rows.Count == 1)
                        return CommonUtil.DateSQLite(rows[0][1].ToString());
                    else if (rows[0][0].ToString() != rows[1][0].ToString())
                    {
                        // Different currencies: the earlier date text, compared as SQLite date
                        // strings, is returned.
                        if (String.Compare(rows[0][1].ToString(), rows[1][1].ToString(), StringComparison.InvariantCulture) < 0)
                            return CommonUtil.DateSQLite(rows[0][1].ToString());
                        else
                            return CommonUtil.DateSQLite(rows[1][1].ToString());
                    }
                    else
                    {
                        // Both newest rows belong to one currency, so the other currency's newest
                        // date is fetched and the earlier of the two is returned. EUR rows for day
                        // 5 and day 4 plus a SWI row for day 3 give day 3; without rows for the
                        // other currency the first date stands.
                        var date = CommonUtil.DateSQLite(rows[0][1].ToString());

                        var cod = rows[0][0].ToString() == CustomsRuleTypes.EurCurrencyCode_A ? CustomsRuleTypes.SWICurrencyCode_A : CustomsRuleTypes.EurCurrencyCode_A;
                        rows = Globals.UserData.QueryUntyped("select begindate from currencyrates where alphacode = ? order by begindate desc limit 1", cod);
                        if (rows.Count > 1)
                        {
                            var cfDate = CommonUtil.DateSQLite(rows[1][0].ToString());
                            return cfDate < date ? cfDate : date;
                        }
                        else
                            return date;
                    }
                }
            }
            catch
            {
                // The retried call returns today on failure. The first call sleeps 200 ms and
                // calls itself once with retried set; that call catches its own errors, so at most
                // two attempts are made.
                if (retried)
                    return DateTime.Today;
                try
                {
                    Thread.Sleep(200);
                    return CurrencyRateLastDate(true);
                }
                catch
                {
                    return DateTime.Today;
                }
            }

            return DateTime.Today;
        }

        /// <summary>
        /// Looks for a missing day in the stored rates within the 90 days ending at lastDate, first
        /// for EurCurrencyCode_A, then for SWICurrencyCode_A. The expected day starts at lastDate
        /// and moves back one day per row, and the first row dated earlier than expected gives
        /// fromDate as that row's date and toDate as the expected day. For lastDate day 10 with
        /// rows for days 10, 9 and 7, the result is day 7 to day 8. Returns false with both outputs
        /// at DateTime.MinValue when nothing is missing.
        /// </summary>
        public static Boolean CurrencyMissingIntervalExists(DateTime lastDate, out DateTime fromDate, out DateTime toDate)
        {
            fromDate = DateTime.MinValue;
            toDate = DateTime.MinValue;

            var latestEurDate = DateTime.MinValue;
            var stDate = CommonUtil.SQLiteDate(lastDate.AddDays(-90));
            var endDate = CommonUtil.SQLiteDate(lastDate);

            var rows = Globals.UserData.QueryUntyped("select begindate from currencyrates where alphacode = ? and begindate >= ? and begindate <= ? order by begindate desc limit ?", CustomsRuleTypes.EurCurrencyCode_A, stDate, endDate, 90);
            if (rows.Count > 1)
            {
                rows.RemoveAt(0);

                var prevDate = lastDate;
                foreach (var row in rows)
                {
                    var currDate = CommonUtil.DateSQLite(row[0].ToString());
                    if (currDate < prevDate)
                    {
                        fromDate = currDate;
                        toDate = prevDate;

                        break;
                    }

                    prevDate = prevDate.AddDays(-1);
                }

                // After an unbroken run, latestEurDate is the next day that would have been
                // expected, one day before the oldest row; it stays DateTime.MinValue when there
                // are no EUR rows.
                latestEurDate = prevDate;
            }
            // A gap in the EUR rates is reported before the second currency is examined.
            if (!CommonUtil.Empty(fromDate))
                return true;

            rows = Globals.UserData.QueryUntyped("select begindate from currencyrates where alphacode = ? and begindate >= ? and begindate <= ? order by begindate desc limit ?", CustomsRuleTypes.SWICurrencyCode_A, stDate, endDate, 90);
            if (rows.Count > 1)
            {
                rows.RemoveAt(0);

                var prevDate = lastDate;
                foreach (var row in rows)
                {
                    var currDate = CommonUtil.DateSQLite(row[0].ToString());
                    if (currDate < prevDate)
                    {
                        fromDate = currDate;
                        toDate = prevDate;

                        break;
                    }

                    prevDate = prevDate.AddDays(-1);
                }
                if (prevDate < latestEurDate)
                    prevDate = latestEurDate;
            }
            if (!CommonUtil.Empty(fromDate))
                return true;

            // Neither currency has a gap, but if the unbroken EUR run stops more than 14 days
            // after the window start, the older uncovered part is reported. With lastDate day 100
            // the window starts on day 10, and EUR rows unbroken back to day 60 give the interval
            // day 10 to day 59. Without EUR rows latestEurDate is MinValue and the result is
            // false.
            if (latestEurDate > CommonUtil.DateSQLite(stDate).AddDays(14))
            {
                fromDate = CommonUtil.DateSQLite(stDate);
                toDate = latestEurDate;
                return true;
            }

            return false;
        }

        /// <summary>
        /// When UserData's usercurrency holds any rows, their alpha codes are joined in ordernumber
        /// order into one string such as "USD,EUR". That string is passed twice, to filter
        /// currencies by strindex and to order them by the same strindex value. Without any user
        /// rows, all currencies valid on the date are returned by short name.
        /// </summary>
        public static List<CurrencySimplifiedModel> UserCurrencySelect(DateTime date)
        {
            var rows = Globals.UserData.QueryUntyped("select alphacode from usercurrency order by ordernumber");

            var currencies = String.Empty;
            if (rows.Count > 1)
            {
                rows.RemoveAt(0);

                currencies = rows.Aggregate(new StringBuilder(), (bld, item) =>
                                            {
                                               if (bld.Length > 0) bld.Append(',');
                                               bld.Append(item[0]);
                                               return (bld);
                                            }).ToString();
            }

            var str = CommonUtil.SQLiteDate(date);
            if (!String.IsNullOrEmpty(currencies))
                return Globals.NsiData.Query<CurrencySimplifiedModel>("select code,alphacode,shortname from currency where strindex(?, alphacode) > 0 and (begindate is null or begindate <= ?) and (enddate is null or enddate >= ?) order by strindex(?, alphacode)", currencies, str, str, currencies);

            return Globals.NsiData.Query<CurrencySimplifiedModel>("select code,alphacode,shortname from currency where (begindate is null or begindate <= ?) and (enddate is null or enddate >= ?) order by shortname", str, str);
        }

        /// <summary>
        /// A non-empty exclude keeps only rows whose strindex against it is 0, the opposite of the
        /// filter in UserCurrencySelect. A null or empty exclude returns every currency valid on
        /// the date.
        /// </summary>
        public static List<CurrencySimplifiedModel> CurrencySelect(DateTime date, String exclude)
        {
            var str = CommonUtil.SQLiteDate(date);
            if (!String.IsNullOrEmpty(exclude))
                return Globals.NsiData.Query<CurrencySimplifiedModel>("select code,alphacode,shortname from currency where strindex(?, alphacode) = 0 and (begindate is null or begindate <= ?) and (enddate is null or enddate >= ?) order by shortname", exclude, str, str);

            return Globals.NsiData.Query<CurrencySimplifiedModel>("select code,alphacode,shortname from currency where (begindate is null or begindate <= ?) and (enddate is null or enddate >= ?) order by shortname", str, str);
        }

        /// <summary>
        /// Raw rows of begincode, endcode, rate and requirement valid on the date, ordered by
        /// begincode. Element 0 is removed whenever the list is non-empty, so callers get only data
        /// rows.
        /// </summary>
        public static List<Object[]> SelectCustomsDues(DateTime date)
        {
            var str = CommonUtil.SQLiteDate(date);
            var rows = Globals.NsiData.QueryUntyped("select begincode, endcode, rate, requirement from customsdues where (begindate is null or begindate <= ?) and (enddate is null or enddate >= ?) order by begincode", str, str);
            
            if (rows.Count > 0)
                rows.RemoveAt(0);
            
            return rows;
        }

        /// <summary>
        /// Searches GPSCustomsGrid within half a degree of the point, then keeps the row with the
        /// smallest sum of absolute latitude and longitude differences; on a tie the earlier row
        /// stays because the comparison is strict. For 55.0, 37.0, a row at 55.2, 37.1 scores 0.3
        /// and one at 54.9, 36.9 scores 0.2, so the second code wins. Returns null when nothing
        /// lies in the box.
        /// </summary>
        public static String FindNearestCustom(Double latitude, Double longitude)
        {
            var rows = Globals.NsiData.QueryUntyped("select code,latitude,longitude from GPSCustomsGrid where latitude >= ? and latitude <= ? and longitude >= ? and longitude <= ?", latitude - 0.5, latitude + 0.5, longitude - 0.5, longitude + 0.5);

            if (rows.Count > 1)
            {
                rows.RemoveAt(0);

                return (String)rows.Aggregate((prev, cur) => ((Math.Abs(latitude - (Double)prev[1]) + Math.Abs(longitude - (Double)prev[2])  > 
                                                       Math.Abs(latitude -  (Double)cur[1])  + Math.Abs(longitude - (Double)cur[2])) ? cur : prev))[0];
            }

            return null;
        }

        /// <summary>
        /// Joins the price row up through goods, group and category using each descriptor's FKName.
        /// Returns the category, group and goods ids, or (0, 0, 0) when the price id is not found.
        /// Table names and aliases come from PersonalNsiDescriptors indexed by the
        /// PersonalNsiTableTypes value; only priceID is a parameter.
        /// </summary>
        public static Tuple<Int32, Int32, Int32> PersonalUseSelectedID(Int32 priceID)
        {
            var categoryTableID = ContractsCommon.PersonalNsiDescriptors[(Int32)PersonalNsiTableTypes.ttCategories];
            var groupTableID    = ContractsCommon.PersonalNsiDescriptors[(Int32)PersonalNsiTableTypes.ttGroups];
            var goodsTableID    = ContractsCommon.PersonalNsiDescriptors[(Int32)PersonalNsiTableTypes.ttGoods];
            var priceTableID    = ContractsCommon.PersonalNsiDescriptors[(Int32)PersonalNsiTableTypes.ttPrices];
            
            var rows = Globals.NsiData.QueryUntyped($@"select {categoryTableID.Alias}._id as CategID,{groupTableID.Alias}._id as GroupID,{goodsTableID.Alias}._id as GoodsID 
                                                       from   {categoryTableID.TableName} {categoryTableID.Alias},{groupTableID.TableName} {groupTableID.Alias},{goodsTableID.TableName} {goodsTableID.Alias},{priceTableID.TableName} {priceTableID.Alias} " +
                                                        $@"where {categoryTableID.Alias}._id = {groupTableID.Alias}.{groupTableID.FKName} and {groupTableID.Alias}._id = {goodsTableID.Alias}.{goodsTableID.FKName} and 
                                                             {goodsTableID.Alias}._id = {priceTableID.Alias}.{priceTableID.FKName} and {priceTableID.Alias}._id = ?", priceID);

            return rows.Count > 1 ? new Tuple<Int32, Int32, Int32>((Int32)rows[1][0], (Int32)rows[1][1], (Int32)rows[1][2])
                                  : new Tuple<Int32, Int32, Int32>(0, 0, 0);
        }

        /// <summary>
        /// A table whose descriptor has an FKName is filtered to children of parentID, which is
        /// written into the SQL as an integer; a table without one returns all its rows valid on
        /// the date. Each table is read into its own model type and cast to the base type. ttPrices
        /// and any other value take the default branch.
        /// </summary>
        public static List<PersonalUseQualifierModel> SelectPersonalUse(PersonalNsiTableTypes tt, Int32 parentID, DateTime date)
        {
            var parent = String.Empty;
            if (!String.IsNullOrEmpty(ContractsCommon.PersonalNsiDescriptors[(Int32)tt].FKName))
                parent = $"{ContractsCommon.PersonalNsiDescriptors[(Int32)tt].FKName}={parentID} and ";

            var sql = String.Format("select * from {0} where {1}(begindate is null or begindate <= ?) and (enddate is null or enddate >= ?) order by _id", ContractsCommon.PersonalNsiDescriptors[(Int32)tt].TableName, parent);

            var str = CommonUtil.SQLiteDate(date);
            switch (tt)
            {
                case PersonalNsiTableTypes.ttCategories: return Globals.NsiData.Query<PersonalUseQualifierModel>(sql, str, str);
                case PersonalNsiTableTypes.ttGroups:     return Globals.NsiData.Query<PersonalUseGroupsQualifierModel>(sql, str, str).ConvertAll(x => (PersonalUseQualifierModel)x);
                case PersonalNsiTableTypes.ttGoods:      return Globals.NsiData.Query<PersonalUseGoodsQualifierModel>(sql, str, str).ConvertAll(x => (PersonalUseQualifierModel)x);
                default:                                 return Globals.NsiData.Query<PersonalUsePriceQualifierModel>(sql, str, str).ConvertAll(x => (PersonalUseQualifierModel)x);
            }
        }

        /// <summary>
        /// Reads one price row by _id from the table described for ttPrices; null when none.
        /// </summary>
        public static PersonalUsePriceQualifierModel SelectPersonalUsePrice(Int32 id) =>
            Globals.NsiData.Query<PersonalUsePriceQualifierModel>("select * from " + ContractsCommon.PersonalNsiDescriptors[(Int32)PersonalNsiTableTypes.ttPrices].TableName + " where _id=?", id).FirstOrDefault();

        /// <summary>
        /// Returns (baserate × factor, baserate × factorused) from the first matching
        /// recyclingdeposit row with vehicletype 0 valid on the date, or (0, 0). A row matches when
        /// one of its trimmed comma-separated codes and the given code are prefixes of each other,
        /// so "8703" matches "870321" and the reverse.
        /// </summary>
        public static Tuple<Double, Double> SelectRecyclingDepositRate(String code, Double engineVol, DateTime date)
        {
            var str = CommonUtil.SQLiteDate(date);
            var rows = Globals.NsiData.QueryUntyped("select codes,qualification,baserate,factor,factorused,begindate,enddate from recyclingdeposit where (vehicletype = 0) and (begindate is null or begindate <= ?) and (enddate is null or enddate >= ?) order by _id", str, str);

            if (rows.Count > 1)
            {
                // The older rule applies when DatabaseVersion sorts before "1.212" by ordinal
                // order or the date precedes RecyclingNewRate2023Begin; it takes only rows with an
                // empty qualification. '_' sorts after digits, so the fallback version "_.___|…"
                // never counts as older. Each read of DatabaseVersion runs its own query.
                if (String.Compare(DatabaseVersion, "1.212", StringComparison.Ordinal) < 0 ||
                    date < CustomsRuleTypes.RecyclingNewRate2023Begin)
                {
                    var rateBase = rows.Where(x => (x[0] as String).Split(',').Any(y => y.Trim().StartsWith(code) || code.StartsWith(y.Trim())) && String.IsNullOrEmpty(x[1] as String)).Select(x => new { baseRate = (Double) x[2], factor = (Double) x[3], factorUsed = (Double) x[4] }).FirstOrDefault();
                    if (rateBase != null)
                        return new Tuple<Double, Double>(rateBase.baseRate * rateBase.factor, rateBase.baseRate * rateBase.factorUsed);
                }
                else
                {
                    // Volumes above 99999 are matched as 99999.
                    if (engineVol > 99999.0)
                        engineVol = 99999.0;

                    // The qualification holds "low-high" integers and matches when low < engineVol
                    // <= high: with "1000-2000", volumes 1500 and 2000 match and 1000 does not.
                    var rateBase = rows.Where(x => (x[0] as String).Split(',').Any(y => (y.Trim().StartsWith(code)) || (code.StartsWith(y.Trim()))) && (!String.IsNullOrEmpty(x[1] as String) && (Int32.Parse((x[1] as String).Split('-').ElementAt(0)) < engineVol) && (Int32.Parse((x[1] as String).Split('-').ElementAt(1)) >= engineVol)))
                                       .Select(x => new { baseRate = (Double)x[2], factor = (Double)x[3], factorUsed = (Double)x[4] }).FirstOrDefault();
                    if (rateBase != null)
                        return new Tuple<Double, Double>(rateBase.baseRate * rateBase.factor, rateBase.baseRate * rateBase.factorUsed);
                }
            }

            return new Tuple<Double, Double>(0, 0);
        }

        /// <summary>
        /// Returns the closer existing neighbour of the entered code first and the other one
        /// second, both cut to the entered length by BySourceLength; returns two empty strings when
        /// nothing decides.
        /// </summary>
        public static Tuple<String, String> SelectPraxisCode(String code)
        {
            String BySourceLength(String prCode) => CommonUtil.Substring(prCode, 0, code.Length);

            // The greatest stored code not above the entered one in string order, i.e. the
            // previous neighbour.
            var str = String.Format("select code from praxisgoodscodes where code {0} ? order by code{1} limit 1", "<=", " desc");
            var rows = Globals.NsiData.QueryUntyped(str, code);

            var prevCode = String.Empty;
            if (rows.Count > 1)
                prevCode = (String)rows[1][0];

            // prevCode sorts at or before code, so it can start with code only when it equals it;
            // this handles an exact hit and returns no second code.
            if (prevCode.IndexOf(code, StringComparison.Ordinal) == 0) // текущий код явл прародителем введённого
                return new Tuple<String, String>(BySourceLength(prevCode), String.Empty);

            var nextCode = String.Empty;
            // The smallest stored code strictly after the entered one, i.e. the next neighbour.
            str = String.Format("select code from praxisgoodscodes where code {0} ? order by code{1} limit 1", ">", String.Empty);
            rows = Globals.NsiData.QueryUntyped(str, code);
            if (rows.Count > 1)
                nextCode = (String)rows[1][0];

            prevCode = BySourceLength(prevCode);
            nextCode = BySourceLength(nextCode);

            // A longer stored code extending the entered one, such as "870321" for "8703", has
            // been cut to "8703" and is returned first, with the previous neighbour second.
            if (nextCode.IndexOf(code, StringComparison.Ordinal) == 0) // последующий код явл прародителем введённого
                return new Tuple<String, String>(nextCode, prevCode);

            // When one neighbour is missing, the other is returned alone.
            if (String.IsNullOrEmpty(nextCode))
                return new Tuple<String, String>(prevCode, String.Empty);

            if (String.IsNullOrEmpty(prevCode))
                return new Tuple<String, String>(nextCode, String.Empty);

            // The neighbour that agrees with the entered code for more leading characters is the
            // closer one. The next neighbour here has at least the entered length, because a
            // shorter one has a differing character before its end. A shorter previous code
            // counts as differing past its end.
            for (var i = 0; i < code.Length; i++)
            {
                // "8704" between "8703" and "8705": both neighbours differ only at the last index,
                // so the loop breaks and the numeric comparison decides.
                if (nextCode[i] != code[i])
                {
                    if (i >= prevCode.Length || prevCode[i] != code[i])
                        break; // тут уже не отличить, кто ближе к введённому
                    else
                        return new Tuple<String, String>(prevCode, nextCode);
                }
                else
                {
                    // "8710" between "8709" and "8711": the previous code differs at index 2 while
                    // the next one still agrees, so the next is returned first.
                    if (i >= prevCode.Length || prevCode[i] != code[i])
                        return new Tuple<String, String>(nextCode, prevCode);
                }
            }

            // The smaller absolute numeric difference wins and a tie goes to the previous code, so
            // "8704" gives ("8703", "8705"). If any of the three is not numeric, two empty strings
            // are returned.
            if (Int64.TryParse(code, out var srcVal) && Int64.TryParse(prevCode, out var prevVal) && Int64.TryParse(nextCode, out var nextVal))
            {
                if (Math.Abs(srcVal - nextVal) < Math.Abs(srcVal - prevVal))
                    return new Tuple<String, String>(nextCode, prevCode);
                else
                    return new Tuple<String, String>(prevCode, nextCode);
            }

            return new Tuple<String, String>(String.Empty, String.Empty);
        }

        /// <summary>
        /// Case-insensitive, since both the stored name and the argument are lowercased; true only
        /// when exactly one table matches.
        /// </summary>
        public static Boolean TableExists(String tableName)
        {
            var rows = Globals.NsiData.QueryUntyped("select count(*) from sqlite_master where type = 'table' and lower(name) = ?", tableName.ToLower());
            return rows.Count > 1 && Convert.ToInt16(rows[1][0]) == 1;
        }

        /// <summary>
        /// Reads the Options row with paratype 0, retrying once after 200 ms. Without a value it
        /// returns "_.___|" followed by today's date in CommonConstants.DateFormat.
        /// </summary>
        public static String DatabaseVersion
        {
            get
            {
                List<Object[]> rows;
                try
                {
                    rows = Globals.NsiData.QueryUntyped("select paravalue from Options where paratype = 0");
                }
                catch
                {
                    try
                    {
                        Thread.Sleep(200);
                        rows = Globals.NsiData.QueryUntyped("select paravalue from Options where paratype = 0");
                    }
                    catch
                    {
                        rows = new List<Object[]>();
                    }
                }

                return rows.Count > 1 ? rows[1][0].ToString() : $"_.___|{DateTime.Today.ToString(CommonConstants.DateFormat)}";
            }
        }

        /// <summary>
        /// Same retrying read for paratype 1, with an empty string as fallback.
        /// </summary>
        public static String DatabaseNews
        {
            get
            {
                List<Object[]> rows;
                try
                {
                    rows = Globals.NsiData.QueryUntyped("select paravalue from Options where paratype = 1");
                }
                catch
                {
                    try
                    {
                        Thread.Sleep(200);
                        rows = Globals.NsiData.QueryUntyped("select paravalue from Options where paratype = 1");
                    }
                    catch
                    {
                        rows = new List<Object[]>();
                    }
                }

                return rows.Count > 1 ? rows[1][0].ToString() : String.Empty;
            }
        }
    }
}
