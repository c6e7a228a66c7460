/*
 * Reads the OKP classifier table from the shared Globals.NsiData connection and turns its rows
 * into OkpTreeViewQualifierModel items for a tree view. Tree levels are addressed by positionindex
 * prefixes: a parent's index is passed through ShiftPositionDown and matched with LIKE 'prefix%'.
 * Each row loaded that way gets a second count query to set HasChild. Free-text search builds a
 * WHERE clause of LIKE terms, and lookups by code or by child index return a single model. The
 * list and search methods run their query inside Task.Factory.StartNew and check cancellation only
 * after the query returns.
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
    /// Static data-access helpers for the OKP table with no instance state; every public method
    /// reaches the database through OkpSelect or OkpFind.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Стили именования", Justification = "<Ожидание>")]
    public class OkpContent : TreeViewContentCommon
        {
        #region Preparing

        private const string OkpTableName = "OKP";
        /// <summary>
        /// Root index made of fourteen spaces, one per OkpIndexLength position; using the const
        /// here works even though it is declared below.
        /// </summary>
        public static readonly string OkpRootIndex = new(' ', OkpIndexLength);
        public static readonly int OkpRootIndexWidth = TreeViewOffsetWidth;
        private const int OkpIndexLength = 14;
        /// <summary>
        /// Shared column list without a condition; callers append their own where and order by
        /// text, and the trailing space keeps that text separated.
        /// </summary>
        private const string OkpSelectSQL = "select _id,code,name,checknumber,positionindex from OKP ";

        #endregion

        #region SQLite

        /// <summary>
        /// Sets HasChild on each row by counting OKP rows whose positionindex starts with the row's
        /// own index after ShiftPositionDown, so a list of n rows costs n extra scalar queries.
        /// Only OkpSelect calls it, so rows from OkpFind keep HasChild false.
        /// </summary>
        private static void Validate(List<OkpQualifier> dsFind)
            {
            foreach (var row in dsFind)
                {
                var cmd = Globals.NsiData.CreateCommand($@"select count(*) from OKP where positionindex like ?", ShiftPositionDown(row.PositionIndex) + "%");
                row.HasChild = cmd.ExecuteScalar<int>() > 0;
                }
            }


        /// <summary>
        /// Returns the rows whose positionindex starts with indexpref, ordered by positionindex,
        /// with HasChild filled in. A null or empty prefix, or any exception from the query or from
        /// Validate, yields null rather than an empty list.
        /// </summary>
        private static List<OkpQualifier> OkpSelect(string indexpref)
            {
            if (string.IsNullOrEmpty(indexpref))
                return null;
            List<OkpQualifier> dsRez;
            try
                {
                dsRez = Globals.NsiData.Query<OkpQualifier>(OkpSelectSQL + "where positionindex like ? order by positionindex", 
                                                    indexpref + "%");
                Validate(dsRez);
                }
            catch
                {
                return null;
                }

            return dsRez;
            }


        /// <summary>
        /// Runs OkpSelectSQL with a caller-built condition and positional ? arguments, ordered by
        /// positionindex. A null or empty whereExpr and any query failure return null, and HasChild
        /// is not computed here.
        /// </summary>
        private static List<OkpQualifier> OkpFind(string whereExpr, params object[] args)
            {
            if (string.IsNullOrEmpty(whereExpr))
                return null;
            List<OkpQualifier> dsRez;
            try
                {
                dsRez = Globals.NsiData.Query<OkpQualifier>(OkpSelectSQL + "where " + whereExpr + " order by positionindex", args);
                }
            catch
                {
                return null;
                }

            return dsRez;
            }

        /// <summary>
        /// Loads the children of parentIndex: the index is shifted down to the child prefix, and
        /// every row under that prefix becomes a model whose Level is derived from its code.
        /// </summary>
        public static Task<List<OkpTreeViewQualifierModel>> GetOkpQualifierLeveListAsync(string parentIndex,
            CancellationToken token)
            {
            var task = Task<List<OkpTreeViewQualifierModel>>.Factory.StartNew(() =>
                {
                var ds = OkpSelect(ShiftPositionDown(parentIndex));
                // A cancelled token turns the task Canceled here instead of returning the list.
                token.ThrowIfCancellationRequested();
                var listQualifiers = ds.Select(row => new OkpTreeViewQualifierModel
                    {
                    _id = row._id,
                    HasChild = row.HasChild,
                    Level = row.GetNodeLevel(),
                    Title = row.Code,
                    Name = row.Name,
                    CheckNumber = row.CheckNumber,
                    Index = row.PositionIndex
                    }).ToList();
                return listQualifiers;
                }, token);
            return task;
            }

        /// <summary>
        /// Searches code and name. A value that is all digits once spaces are removed is searched
        /// as a number. Any other text is split on spaces into terms, which are joined with and
        /// when SearchMode is 0 and with or otherwise.
        /// </summary>
        public static Task<List<OkpTreeViewQualifierModel>> FindOkpQualifierValueAsync(
            QualifierSearchContent searchContent, CancellationTokenSource tokenSource)
            {
            var task = Task<List<OkpTreeViewQualifierModel>>.Factory.StartNew(() =>
                {
                var stringParams = searchContent.SearchValue;
                string searchValue;
                var findNumber = false;
                // Example: "12 34" passes the digit test, so searchValue becomes "1234" and
                // findNumber is true because the input held a space. Plain "1234" leaves
                // findNumber false and goes through the text branch.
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
                    // In case-insensitive mode the term is lowered here, and the column side is
                    // wrapped in ruslower below.
                    searchValue = searchContent.SearchValue.ToLower();
                    }

                // After the numeric branch the spaces are already gone, so a number always
                // produces a single term.
                var orValue = CommonUtil.CharOne(' ', searchValue).Split(' ');
                var findString = string.Empty;
                var findArgs = new List<object>();
                foreach (var orItem in orValue)
                    {
                    var param = CommonUtil.PreparingDirtyFind(orItem);
                    if (!string.IsNullOrEmpty(findString))
                        findString += searchContent.SearchMode == 0 ? " and " : " or ";
                    if (!findNumber)
                        {
                        var fld = searchContent.CaseSensitive
                            ? "code||'\u0001'||name"
                            : $"ruslower(code||'\u0001'||name)";
                        findString += fld + " like ?";
                        findArgs.Add("%" + param + "%");
                        }
                    else
                        {
                        // Numeric search with spaces: code is matched against the term from
                        // PreparingDirtyFind, and name against the raw input with its spaces kept,
                        // e.g. %12 34%.
                        findString += "(code like ? or name like ?)";
                        findArgs.Add("%" + param + "%");
                        findArgs.Add("%" + searchContent.SearchValue + "%");
                        }
                    }

                var searchResultList = OkpFind(findString, findArgs.ToArray());
                tokenSource.Token.ThrowIfCancellationRequested();
                var listQualifiers = searchResultList.Select(row => new OkpTreeViewQualifierModel
                    {
                    _id = row._id,
                    HasChild = row.HasChild,
                    Level = row.GetNodeLevel(),
                    Title = row.Code,
                    Name = row.Name,
                    CheckNumber = row.CheckNumber,
                    Index = row.PositionIndex
                    }).ToList()
                    ;

                return listQualifiers;
                }, tokenSource.Token);
            return task;
            }

        /// <summary>
        /// Returns the first row, by positionindex, under the prefix that ShiftPositionUp gives for
        /// childIndex, or null when nothing matches.
        /// </summary>
        public static OkpTreeViewQualifierModel GetOkpQualifierPrevLevel(string childIndex)
            {
            var ds = OkpSelect(ShiftPositionUp(childIndex));
            if (ds.Any())
                {
                var row = ds[0];
                var qualifier = new OkpTreeViewQualifierModel
                    {
                    _id = row._id,
                    HasChild = row.HasChild,
                    Level = row.GetNodeLevel(),
                    Title = row.Code,
                    Name = row.Name,
                    CheckNumber = row.CheckNumber,
                    Index = row.PositionIndex
                    };
                return qualifier;
                }
            
            return null;
            }

        /// <summary>
        /// Exact lookup by code. When several rows share the code, the one with the lowest
        /// positionindex is used, and no match gives null.
        /// </summary>
        public static OkpTreeViewQualifierModel GetOkpQualifierIndex(string code)
            {
            var ds = OkpFind("code=?", code);
            if (ds.Any())
                {
                var row = ds[0];
                var qualifier = new OkpTreeViewQualifierModel
                    {
                    _id = row._id,
                    HasChild = row.HasChild,
                    Level = row.GetNodeLevel(),
                    Title = row.Code,
                    Name = row.Name,
                    CheckNumber = row.CheckNumber,
                    Index = row.PositionIndex
                    };
                return qualifier;
                }

            return null;
            }

        #endregion

        #region Help class
        
        /// <summary>
        /// Row shape for the OKP queries. The property names line up with the selected columns, and
        /// HasChild is filled by Validate rather than read from the table.
        /// </summary>
        private class OkpQualifier
            {
            public int _id { get; set; }

            public string Code { get; set; }
        
            public bool HasChild { get; set; }
        
            public string Name { get; set; }
        
            public int CheckNumber { get; set; }
        
            public string PositionIndex  { get; set; }

            /// <summary>
            /// Level comes from the trailing zeros of the code, checked longest first. For example,
            /// "1234560000" is olClass, "1234567000" is olSubClass, "1234567800" is olGroup,
            /// "1234567890" is olSubGroup and "1234567891" is olProd. Codes shorter than four
            /// characters are olNone.
            /// </summary>
            public OkpLevel GetNodeLevel()
                {
                if (Code.Length >= 4)
                    {
                    if (Code.Substring(Code.Length - 4) == "0000")
                        return OkpLevel.olClass;
                    if (Code.Substring(Code.Length - 3) == "000")
                        return OkpLevel.olSubClass;
                    if (Code.Substring(Code.Length - 2) == "00")
                        return OkpLevel.olGroup;
                    return Code.Substring(Code.Length - 1) == "0" ? OkpLevel.olSubGroup : OkpLevel.olProd;
                    }

                return OkpLevel.olNone;
                }

            }

        #endregion
        }
    }
