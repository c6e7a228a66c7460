/*
 * Reads accredited bank records from the reference database as asynchronous tasks, keeping only
 * rows that are in effect on a given date. One shared SELECT template holds a slot for an optional
 * filter placed before the two date checks. The list method leaves the slot empty, and the search
 * method builds a LIKE filter from the user's words and sends it through BanksFind. The two paths
 * report failure differently: an empty list for the full list, null for a search.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.DataBase
{
    public class AccreditedBanksContent : NsiContentCommon
    {
        private const string BanksTableName = "AccreditedBanks";
        /// <summary>
        /// {0} is filled with either nothing or a filter ending in " and ", so it always comes
        /// before the two date placeholders. The same date string binds both '?' marks, and a null
        /// begin or end date counts as open-ended.
        /// </summary>
        private const string BanksSelectSQL = "select _id,okpo as Code,shortname,address from " +
            BanksTableName + " where {0} (begindate is null or begindate <= ?) and " +
                "(enddate is null or enddate >= ?) order by _id";

        public static Task<List<AccreditedBanksSimplifiedModel>> GetAccreditedBanksQualifierListAsync(DateTime date,
            CancellationToken token)
        {
            return Task<List<AccreditedBanksSimplifiedModel>>.Factory.StartNew(() =>
            {
                List<AccreditedBanksSimplifiedModel> list;

                try
                {
                    string strDate = CommonUtil.SQLiteDate(date);
                    // An empty filter leaves only the date conditions. Any exception is swallowed
                    // and turned into an empty list rather than a faulted task.
                    list = Globals.NsiData.Query<AccreditedBanksSimplifiedModel>(string.Format(
                        BanksSelectSQL, string.Empty), strDate, strDate);
                }
                catch
                { return new List<AccreditedBanksSimplifiedModel>(); }
                return list;
            }, token);
        }

        private static List<AccreditedBanksSimplifiedModel> BanksFind(string whereExpr, DateTime date, List<object> whereArgs)
        {
            // Returns null, not an empty list, for a missing filter or a failed query, so callers
            // must handle null. The search method always passes at least "()", so that check does
            // not fire from there.
            if (string.IsNullOrEmpty(whereExpr)) return null;

            List<AccreditedBanksSimplifiedModel> list;

            try
            {
                string strDate = CommonUtil.SQLiteDate(date);
                // Filter arguments come first and the two date strings last, matching the order of
                // the '?' marks in the formatted SQL.
                List<object> queryArgs = new List<object>(whereArgs) { strDate, strDate };
                list = Globals.NsiData.Query<AccreditedBanksSimplifiedModel>(string.Format(
                    BanksSelectSQL, whereExpr + " and "), queryArgs.ToArray());
            }
            catch
            { return null; }
            return list;
        }

        public static Task<List<AccreditedBanksSimplifiedModel>> FindAccreditedBanksQualifierValueAsync(
            Options.QualifierSearchContent searchContent, DateTime date, CancellationTokenSource tokenSource)
        {
            return Task<List<AccreditedBanksSimplifiedModel>>.Factory.StartNew(() =>
            {
                // With case-insensitive search, the value is lower-cased here and the concatenated
                // field is passed through ruslower below, so both sides are compared in lower
                // case.
                string value = searchContent.CaseSensitive ? searchContent.SearchValue : searchContent.SearchValue.ToLower();
                string[] vals = CommonUtil.CharOne(' ', value).Split(' ');
                string where = string.Empty;
                List<object> whereArgs = new List<object>();
                foreach (string val in vals)
                {
                    string forFind = CommonUtil.PreparingDirtyFind(val);
                    if (!string.IsNullOrEmpty(where))
                        where += searchContent.SearchMode == 0 ? " and " : " or ";
                    // OKPO, short name and address are joined with a separator character into one
                    // searchable string, so a word may match in any of the three. Null fields are
                    // turned into empty strings so they do not null out the whole string.
                    string field = searchContent.CaseSensitive ?
                        "coalesce(okpo, '')||'\x1'||coalesce(shortname,'')||'\x1'||coalesce(address,'')" :
                        "ruslower(coalesce(okpo, '')||'\x1'||coalesce(shortname,'')||'\x1'||coalesce(address,''))";
                    where += field + " like ?";
                    whereArgs.Add("%" + forFind + "%");
                }
                // The filter is wrapped in parentheses so that its OR terms cannot bind with the
                // date conditions that are ANDed after it.
                return BanksFind("(" + where + ")", date, whereArgs);
            }, tokenSource.Token);
        }
    }
}
