/*
 * Loads and searches the TaxonomicDecisions table from Globals.NsiData as TaxonomicDecisionsModel
 * lists. Rows are ordered by code, with decisions that have no end date ahead of dated ones, and
 * later end dates first. Search adds a computed checkdate column built from the end date or from
 * today's date, so validity text can be matched along with code and name. string.Format puts
 * today's date and the where condition into the SQL template before the query runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.DataBase
    {
    /// <summary>
    /// Static query helpers for taxonomic decisions, with no instance state.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Стили именования", Justification = "<Ожидание>")]
    public class TaxonomicDecisionsContent : NsiContentCommon
        {
        #region Preparing

        private const string TaxDecisionsTableName = "TaxonomicDecisions";

        /// <summary>
        /// Within each code, the case expression sorts null end dates first, and the remaining rows
        /// follow by enddate descending.
        /// </summary>
        private const string TaxDecisionsSelectSQL =
            "select * from " + TaxDecisionsTableName + " order by code,case when enddate is null then 0 else 1 end,enddate desc";

        /// <summary>
        /// checkdate: a stored enddate laid out as YYYY-MM-DD becomes 'до DD.MM.YYYY' through the
        /// substr calls. When enddate is null the concatenation is null, and coalesce falls back to
        /// 'на ' plus today's date. {0} and {1} are string.Format slots for that date and the where
        /// condition; the doubled braces in the interpolated part produce the literal {1}.
        /// </summary>
        private const string TaxDecisionsFindSQL = 
            "select _id,code,name,enddate," +
            "coalesce('до '||substr(enddate,9,2)||'.'||substr(enddate,6,2)||'.'||substr(enddate,1,4), 'на {0}') " +
            $"as checkdate from {TaxDecisionsTableName} where {{1}} order by code,case when enddate is null then 0 else 1 end,enddate desc";

        #endregion

        /// <summary>
        /// Returns the full list. Any exception yields an empty list, while the search path yields
        /// null on failure.
        /// </summary>
        public static Task<List<TaxonomicDecisionsModel>> GetTaxonomicDecisionsQualifierListAsync(CancellationToken token)
            {
            var task = Task<List<TaxonomicDecisionsModel>>.Factory.StartNew(() =>
                {
                try
                    {
                    return Globals.NsiData.Query<TaxonomicDecisionsModel>(TaxDecisionsSelectSQL);
                    }
                catch
                    {
                    return new List<TaxonomicDecisionsModel>();
                    }
                }, token);
            return task;
            }

        /// <summary>
        /// Overload for a condition without placeholders; it binds an empty argument array.
        /// </summary>
        private static List<TaxonomicDecisionsModel> TaxDecisionsFind(string whereExpr)
            {
            return TaxDecisionsFind(whereExpr, Array.Empty<object>());
            }

        /// <summary>
        /// Fills the template and runs it with args. A null or empty whereExpr and any query
        /// failure return null.
        /// </summary>
        private static List<TaxonomicDecisionsModel> TaxDecisionsFind(string whereExpr, object[] args)
            {
            if (string.IsNullOrEmpty(whereExpr))
                return null;

            // Today's date is formatted with CommonConstants.DateFormat on each call, so the 'на'
            // text follows the current day.
            var querySQL = string.Format(TaxDecisionsFindSQL, DateTime.Today.ToString(CommonConstants.DateFormat), whereExpr);

            List<TaxonomicDecisionsModel> dsRez;
            try
                {
                dsRez = Globals.NsiData.Query<TaxonomicDecisionsModel>(querySQL, args);
                }
            catch
                {
                return null;
                }

            return dsRez;
            }

        /// <summary>
        /// Text search over code, checkdate and name, or over code and name for numbers typed with
        /// spaces. Terms are joined with and when SearchMode is 0 and with or otherwise. No
        /// cancellation check follows the query; the token only stops a task that has not started.
        /// </summary>
        public static Task<List<TaxonomicDecisionsModel>> FindTaxonomicDecisionsQualifierValueAsync(
            QualifierSearchContent searchContent, CancellationTokenSource tokenSource)
            {
            var task = Task<List<TaxonomicDecisionsModel>>.Factory.StartNew(() =>
                {
                var stringParams = searchContent.SearchValue;
                string searchValue;
                var findNumber = false;
                if (CommonUtil.IsNumber(stringParams.Replace(" ", string.Empty)))
                    {
                    searchValue = stringParams.Replace(" ", string.Empty);
                    findNumber = stringParams.IndexOf(' ') >= 0;
                    }
                else if (searchContent.CaseSensitive)
                    {
                    searchValue = searchContent.SearchValue;
                    }
                else
                    {
                    searchValue = searchContent.SearchValue.ToLower();
                    }

                var orValue = CommonUtil.CharOne(' ', searchValue).Split(' ');
                var filterWhere = string.Empty;
                var filterArgs = new List<object>();
                foreach (var orItem in orValue)
                    {
                    var param = CommonUtil.PreparingDirtyFind(orItem);
                    if (!string.IsNullOrEmpty(filterWhere))
                        filterWhere += searchContent.SearchMode == 0 ? " and " : " or ";
                    if (!findNumber)
                        {
                        // The filter uses checkdate, the alias from the select list of
                        // TaxDecisionsFindSQL, and coalesce stops a null code or name from nulling
                        // the whole string.
                        var fld = searchContent.CaseSensitive
                            ? "coalesce(code, '')||'\u0001'||checkdate||'\u0001'||coalesce(name,'')"
                            : "ruslower(coalesce(code, '')||'\u0001'||checkdate||'\u0001'||coalesce(name,''))";
                        filterWhere += fld + " like ?";
                        filterArgs.Add("%" + param + "%");
                        }
                    else
                        {
                        filterWhere +=
                            "(coalesce(code, '') like ? or coalesce(name,'') like ?)";
                        filterArgs.Add("%" + param + "%");
                        filterArgs.Add("%" + searchContent.SearchValue + "%");
                        }
                    }

                // Returns whatever TaxDecisionsFind gives, including null on failure.
                return TaxDecisionsFind(filterWhere, filterArgs.ToArray());
                }, tokenSource.Token);
            return task;
            }
        }
    }
