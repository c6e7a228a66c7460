/*
 * Serves the OKPD2 classifier from Globals.NsiData for a tree view and attaches to each code the
 * TNVED codes linked through the TNVEDOKPD2Transition table. Every query goes through one SELECT
 * template whose {0} slot takes a where condition. In that template the transition table is
 * left-joined on the first eight characters of the code and grouped, so each OKPD2 code yields one
 * row with its TNVED codes comma-joined. Tree children are found by positionindex prefix and get
 * HasChild from a per-row count query. Search wraps its filter in a subquery, so a match on one
 * TNVED code still returns the full joined list.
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
    /// Static helpers only; the public methods reach the database through OkpD2Select or OkpD2Find.
    /// </summary>
    public class OkpD2Content : TreeViewContentCommon
        {

        #region Preparing

        private const string OkpD2TableName = "OKPD2";
        private const string OkpD2TnvedTransitionTableName = "TNVEDOKPD2Transition";

        /// <summary>
        /// Root index made of eighteen spaces, one per OkpD2IndexLength position.
        /// </summary>
        public static readonly string OkpD2RootIndex = new(' ', OkpD2IndexLength);
        public static readonly int OkpD2RootIndexWidth = TreeViewOffsetWidth;
        private const int OkpD2IndexLength = 18;

        /// <summary>
        /// string.Format fills {0} with a where condition. The left join keeps OKPD2 codes that
        /// have no TNVED link, and for those TnvedCodes comes back null. group by code collapses
        /// the joined rows, and group_concat joins their tnvedcode values with commas.
        /// </summary>
        private const string OkpD2SelectSQL = "select o._id,code,name,note,positionindex,group_concat(tnvedcode,',') as TnvedCodes from OKPD2 o " +
                                              $"left outer join {OkpD2TnvedTransitionTableName} t on okpdcode=substr(code,1,8) " +
                                              "where {0} " +
                                              "group by code " +
                                              "order by positionindex,tnvedcode";

        /// <summary>
        /// Filter wrapper used by search. The condition runs in a subquery over the same join, and
        /// the outer template keeps every OKPD2 row whose _id matched, so a code found through one
        /// TNVED value still lists all of its TNVED codes after grouping. This {0} is filled first,
        /// and the result then goes into the {0} of OkpD2SelectSQL.
        /// </summary>
        private const string OkpD2FindNestedSQL = "o._id in (select o1._id from " + OkpD2TableName + 
                                                  $" o1 left outer join {OkpD2TnvedTransitionTableName} on okpdcode = substr(code, 1, 8) " +
                                                  "where {0})";

        #endregion

        #region SQLite

        /// <summary>
        /// One count query per row over OKPD2 positionindex values that start with the row's index
        /// after ShiftPositionDown; a non-zero count sets HasChild.
        /// </summary>
        private static void Validate(List<OkpD2Qualifier> dsFind)
            {
            foreach (var row in dsFind)
                {
                var cmd = Globals.NsiData.CreateCommand($@"select count(*) from OKPD2 where positionindex like ?",
                        ShiftPositionDown(row.PositionIndex) + "%");
                row.HasChild = cmd.ExecuteScalar<int>() > 0;
                }
            }


        /// <summary>
        /// Children under a positionindex prefix, ordered by positionindex and then tnvedcode, with
        /// HasChild set. A null or empty prefix, or any failure, gives null.
        /// </summary>
        private static List<OkpD2Qualifier> OkpD2Select(string indexpref)
            {
            var querySQL = string.Format(OkpD2SelectSQL, "o.positionindex like ?");

            if (string.IsNullOrEmpty(indexpref))
                return null;
            List<OkpD2Qualifier> dsRez;
            try
                {
                dsRez = Globals.NsiData.Query<OkpD2Qualifier>(querySQL, indexpref + "%");
                Validate(dsRez);
                }
            catch
                {
                return null;
                }

            return dsRez;
            }

        /// <summary>
        /// Inserts whereExpr into the grouped template and binds args in order. Empty input or any
        /// exception returns null, and HasChild stays false.
        /// </summary>
        private static List<OkpD2Qualifier> OkpD2Find(string whereExpr, params object[] args)
            {
            if (string.IsNullOrEmpty(whereExpr))
                return null;

            var querySQL = string.Format(OkpD2SelectSQL, whereExpr);

            List<OkpD2Qualifier> dsRez;
            try
                {
                dsRez = Globals.NsiData.Query<OkpD2Qualifier>(querySQL, args);
                }
            catch
                {
                return null;
                }

            return dsRez;
            }

        /// <summary>
        /// Children of parentIndex as tree models that carry the comma-joined TNVED codes;
        /// cancellation is checked only after the query returns.
        /// </summary>
        public static Task<List<OkpD2TreeViewQualifierModel>> GetOkpD2QualifierLeveListAsync(string parentIndex,
            CancellationToken token)
            {
            var task = Task<List<OkpD2TreeViewQualifierModel>>.Factory.StartNew(() =>
                {
                var ds = OkpD2Select(ShiftPositionDown(parentIndex));
                token.ThrowIfCancellationRequested();
                var listQualifiers = ds.Select(row => new OkpD2TreeViewQualifierModel
                    {
                    _id = row._id,
                    HasChild = row.HasChild,
                    Level = row.GetNodeLevel(),
                    Title = row.Code,
                    Name = row.Name,
                    Note = row.Note,
                    Index = row.PositionIndex,
                    TnvedCodes = row.TnvedCodes
                    }).ToList();
                return listQualifiers;
                }, token);
            return task;
            }

        /// <summary>
        /// Digits-only input and space-split text terms are handled the same way as in the OKP
        /// search. Here each text term also matches the linked TNVED codes, and the combined filter
        /// is evaluated per joined row inside OkpD2FindNestedSQL.
        /// </summary>
        public static Task<List<OkpD2TreeViewQualifierModel>> FindOkpD2QualifierValueAsync(
            QualifierSearchContent searchContent, CancellationTokenSource tokenSource)
            {
            var task = Task<List<OkpD2TreeViewQualifierModel>>.Factory.StartNew(() =>
                {
                var stringParams = searchContent.SearchValue;
                string searchValue;
                var findNumber = false;
                // Example: "01 11" gives searchValue "0111" and sets findNumber because of the
                // space; without a space findNumber stays false.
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
                        var fld = searchContent.CaseSensitive
                            ? "code||'\u0001'||coalesce(name,'')||'\u0001'||coalesce(tnvedcode,'')"
                            : $"ruslower(code||'\u0001'||coalesce(name,'')||'\u0001'||coalesce(tnvedcode,''))";
                        filterWhere += fld + " like ?";
                        filterArgs.Add("%" + param + "%");
                        }
                    else
                        {
                        // Three placeholders, bound in this order: the prepared term for code, the
                        // raw input with its spaces for name, and the prepared term again for
                        // tnvedcode.
                        filterWhere +=
                            "(code like ? or coalesce(name,'') like ?) or coalesce(tnvedcode,'') like ?";
                        filterArgs.Add("%" + param + "%");
                        filterArgs.Add("%" + searchContent.SearchValue + "%");
                        filterArgs.Add("%" + param + "%");
                        }
                    }

                // Only the condition text is wrapped here; the args keep their order for the
                // subquery's placeholders.
                var findString = string.Format(OkpD2FindNestedSQL, filterWhere);

                var searchResultList = OkpD2Find(findString, filterArgs.ToArray());
                tokenSource.Token.ThrowIfCancellationRequested();
                var listQualifiers = searchResultList.Select(row => new OkpD2TreeViewQualifierModel
                    {
                    _id = row._id,
                    HasChild = row.HasChild,
                    Level = row.GetNodeLevel(),
                    Title = row.Code,
                    Name = row.Name,
                    Note = row.Note,
                    Index = row.PositionIndex,
                    TnvedCodes = row.TnvedCodes
                    }).ToList();

                return listQualifiers;
                }, tokenSource.Token);
            return task;
            }

        /// <summary>
        /// First row under the ShiftPositionUp prefix of childIndex, or null if there is none;
        /// TnvedCodes is not copied into this model.
        /// </summary>
        public static OkpD2TreeViewQualifierModel GetOkpD2QualifierPrevLevel(string childIndex)
            {
            var ds = OkpD2Select(ShiftPositionUp(childIndex));
            if (ds.Any())
                {
                var row = ds[0];
                var qualifier = new OkpD2TreeViewQualifierModel
                    {
                        _id = row._id,
                        HasChild = row.HasChild,
                        Level = row.GetNodeLevel(),
                        Title = row.Code,
                        Name = row.Name,
                        Note = row.Note,
                        Index = row.PositionIndex
                    };
                return qualifier;
                }

            return null;
            }

        /// <summary>
        /// Exact code lookup through the grouped template. The first row wins, no match gives null,
        /// and TnvedCodes is left unset in the model.
        /// </summary>
        public static OkpD2TreeViewQualifierModel GetOkpD2QualifierIndex(string code)
            {
            var ds = OkpD2Find("code=?", code);
            if (ds.Any())
                {
                var row = ds[0];
                var qualifier = new OkpD2TreeViewQualifierModel
                    {
                    _id = row._id,
                    HasChild = row.HasChild,
                    Level = row.GetNodeLevel(),
                    Title = row.Code,
                    Name = row.Name,
                    Note = row.Note,
                    Index = row.PositionIndex
                    };
                return qualifier;
                }

            return null;
            }

        #endregion

        #region Help class

        /// <summary>
        /// Row shape for the OKPD2 template. TnvedCodes receives the group_concat alias, and
        /// HasChild is set by Validate, not by the query.
        /// </summary>
        private class OkpD2Qualifier
            {
            public int _id { get; set; }

            public string Code { get; set; }

            public bool HasChild { get; set; }

            public string Name { get; set; }

            public string Note { get; set; }

            public string PositionIndex { get; set; }

            public string TnvedCodes { get; set; }


            public OkpD2Level GetNodeLevel()
                {
                // A code containing РАЗДЕЛ after RusUpperCase is a section whatever its length;
                // this is checked before the length rules so such codes never reach them.
                switch (CommonUtil.RusUpperCase(Code).IndexOf("РАЗДЕЛ", StringComparison.InvariantCulture))
                    {
                    case >= 0:
                        return OkpD2Level.odSection;
                    }

                // Otherwise the level follows the code length: "01" (2) is class, "01.1" (4)
                // subclass, "01.11" (5) group, "01.11.1" (7) subgroup and "01.11.11" (8) kind.
                switch (Code.Length)
                    {
                    case 2:
                        return OkpD2Level.odClass;

                    case 4:
                        return OkpD2Level.odSubClass;

                    case 5:
                        return OkpD2Level.odGroup;

                    case 7:
                        return OkpD2Level.odSubGroup;

                    case 8:
                        return OkpD2Level.odKind;
                    }

                if (Code.Length == 12)
                    return Code.Substring(Code.Length -1, 1) == "0" ? OkpD2Level.odCategory : OkpD2Level.odSubCategory;
                return OkpD2Level.odNone;
                }
            }

        #endregion
        }
    }
