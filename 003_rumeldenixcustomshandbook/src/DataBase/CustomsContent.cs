/*
 * Reads customs offices from the Customs table as a tree keyed by the positionindex column and
 * turns the rows into CustomTreeViewQualifierModel items. Level listing builds a prefix from a
 * node's index and passes it to CustomsSelect, which keeps rows active on the given date and then
 * runs Validate to set HasChild. Free-text search builds a LIKE condition and passes it to
 * CustomsFind, which applies the same date filter but never sets HasChild. Both helpers return
 * null for empty input or when the query throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.NsiContentCommon;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.SQLite;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.DataBase
{

    public class CustomsContent : TreeViewContentCommon
    {

        /// <summary>
        /// One Customs row as mapped by the queries; HasChild is not a column and stays false
        /// unless Validate fills it.
        /// </summary>
        private class CustomQualifier
        {
            public int _id { get; set; }

            public string Code { get; set; }

            public bool HasChild { get; set; }

            public string Name { get; set; }

            public string Address { get; set; }

            public string PositionIndex { get; set; }

            public DateTime BeginDate { get; set; }
            public DateTime EndDate { get; set; }

            /// <summary>
            /// Picks the level from the trimmed PositionIndex length: 2 gives clFts, 8 gives
            /// clCustPoint, and any other length except 4 is decided by whether Code ends in 000.
            /// For length 4 with an 8-character Code, positions 0 and 2 are zeroed; all zeros gives
            /// clRtu, otherwise position 4 is zeroed too and all zeros gives clCustom, else
            /// clFtsSubs. For example, 10100000 becomes 00000000 and is clRtu, while 10104000 needs
            /// the second step and is clCustom.
            /// </summary>
            public CustomLevel GetNodeLevel()
            {
                int lenght = PositionIndex.Trim().Length;
                if (lenght == 2)
                {
                    return CustomLevel.clFts;
                }
                if (lenght == 4)
                {
                    var result = CustomLevel.clFtsSubs;
                    if (Code.Length == 8) // рСК 8 знаков - для ФТС/ОТ/ТО или ФТС/ТП
                    {
                        var sb = new StringBuilder(Code);
                        sb[0] = '0';
                        sb[2] = '0';
                        if (sb.ToString() == new string('0', 8))
                        {
                            result = CustomLevel.clRtu;
                        }
                        else
                        {
                            sb[4] = '0';
                            if (sb.ToString() == new string('0', 8))
                            {
                                result = CustomLevel.clCustom;
                            }
                        }
                    }
                    return result;
                }
                if (lenght == 8)
                {
                    return CustomLevel.clCustPoint;
                }
                return Code.Substring(Code.Length - 3) == "000" ? CustomLevel.clCustom : CustomLevel.clCustPoint;
            }
        }

        public static readonly string CustomsRootIndex = new(' ', 8);

        private const string CustomsTableName = "Customs";

        private const string FindTitleParam = "code";

        private const int CustomsIndexLength = 8;

        /// <summary>
        /// The columns match the CustomQualifier properties; callers append their own where and
        /// order by clauses after the trailing space.
        /// </summary>
        private const string CustomsSelectSQL = "select _id,code,name,address,positionindex,begindate,enddate from Customs ";


        /// <summary>
        /// Sets HasChild by counting the rows under ShiftPositionDown of each row's index that are
        /// active on the date, with one scalar query per row. The date is bound twice, once for the
        /// begindate placeholder and once for the enddate placeholder.
        /// </summary>
        private static void Validate(List<CustomQualifier> dsFind, DateTime date)
        {
            string beginDate = CommonUtil.SQLiteDate(date);
            foreach (var row in dsFind)
            {
                var dsHasChild = Globals.NsiData.CreateCommand(
                    "select count(*) from Customs where positionindex like ? " +
                    "and (begindate is null or begindate <= ?) " +
                    "and (enddate is null or enddate >= ?)",
                    ShiftPositionDown(row.PositionIndex) + "%", beginDate, beginDate);
                row.HasChild = dsHasChild.ExecuteScalar<int>() > 0;
            }
        }

        /// <summary>
        /// Returns the rows whose positionindex starts with indexpref and that are active on the
        /// date, ordered by positionindex and with HasChild filled in. It returns null for an empty
        /// prefix or if the query or Validate throws.
        /// </summary>
        private static List<CustomQualifier> CustomsSelect(string indexpref, DateTime date)
        {
            if (string.IsNullOrEmpty(indexpref))
            {
                return null;
            }
            try
            {
                string fnCondition = CommonUtil.SQLiteDate(date);
                var ads = Globals.NsiData.Query<CustomQualifier>
                    (CustomsSelectSQL + "where positionindex like ? and (begindate is null or begindate <= ?) " +
                    "and (enddate is null or enddate >= ?) order by positionindex",
                    indexpref + "%", fnCondition, fnCondition);
                Validate(ads, date);
                return ads;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The caller's whereArgs bind first and the two date values last, matching the order of
        /// the placeholders in the formatted SQL.
        /// </summary>
        private static List<CustomQualifier> CustomsFind(string whereExpr, DateTime date, params object[] whereArgs)
        {
            if (string.IsNullOrEmpty(whereExpr))
            {
                return null;
            }
            List<CustomQualifier> ads;
            try
            {
                string fnCondition = CommonUtil.SQLiteDate(date);
                ads = Globals.NsiData.Query<CustomQualifier>
                    (string.Format(CustomsSelectSQL + "where {0} and (begindate is null or begindate <= ?) " +
                    "and (enddate is null or enddate >= ?) order by positionindex", whereExpr),
                    whereArgs.Concat(new object[] { fnCondition, fnCondition }).ToArray());
            }
            catch
            {
                return null;
            }
            return ads;
        }

        /// <summary>
        /// Loads the children of parentIndex on a background task; cancellation is checked only
        /// after the query finishes.
        /// </summary>
        public static Task<List<CustomTreeViewQualifierModel>> GetCustomsQualifierLeveListAsync(string parentIndex, DateTime date, CancellationToken token)
        {
            return Task<List<CustomTreeViewQualifierModel>>.Factory.StartNew(() =>
            {
                var ds = CustomsSelect(ShiftPositionDown(parentIndex), date);
                token.ThrowIfCancellationRequested();
                return [.. ds.Select(row => new CustomTreeViewQualifierModel() { _id = row._id, HasChild = row.HasChild, Level = row.GetNodeLevel(), Title = row.Code, Name = row.Name, Address = row.Address, Index = row.PositionIndex, BeginDate = row.BeginDate })];
            }, token);
        }

        /// <summary>
        /// Each space-separated word adds one LIKE test, joined by and or or per SearchMode. For
        /// example, moscow post in AND mode gives (col like ? and col like ?) with the arguments
        /// %moscow% and %post%.
        /// </summary>
        public static Task<List<CustomTreeViewQualifierModel>> FindCustomsQualifierValueAsync(QualifierSearchContent searchContent, DateTime date, CancellationTokenSource tokenSource)
        {
            return Task<List<CustomTreeViewQualifierModel>>.Factory.StartNew(() =>
            {
                string value = searchContent.CaseSensitive ? searchContent.SearchValue : searchContent.SearchValue.ToLower();
                var findElements = CommonUtil.CharOne(' ', value).Split(' ');
                string condition = string.Empty;
                var conditionArgs = new List<object>();
                foreach (var element in findElements)
                {
                    string part = CommonUtil.PreparingDirtyFind(element);
                    if (!string.IsNullOrEmpty(condition))
                    {
                        condition += searchContent.SearchMode == QualifierSearchMode.AND ? " and " : " or ";
                    }
                    // The fields are joined with a control character, so a word cannot match
                    // across the end of one field and the start of the next. Case-insensitive
                    // search lowers the text with ruslower to match the value lowered in C#.
                    string find_col = searchContent.CaseSensitive ? "code||'\x0001'||coalesce(name,'')||'\x0001'||coalesce(address,'')" : "ruslower(code||'\x0001'||coalesce(name,'')||'\x0001'||coalesce(address,''))";
                    condition += $"{find_col} like ?";
                    conditionArgs.Add("%" + part + "%");
                }
                var ds = CustomsFind("(" + condition + ")", date, conditionArgs.ToArray());
                tokenSource.Token.ThrowIfCancellationRequested();
                return [.. ds.Select(row => new CustomTreeViewQualifierModel() { _id = row._id, HasChild = row.HasChild, Level = row.GetNodeLevel(), Title = row.Code, Name = row.Name, Address = row.Address, Index = row.PositionIndex, BeginDate = row.BeginDate })];
            }, tokenSource.Token);
        }

        /// <summary>
        /// Returns the first row, in positionindex order, under ShiftPositionUp of childIndex, or
        /// null when there is none or the query fails.
        /// </summary>
        public static CustomTreeViewQualifierModel GetCustomsQualifierPrevLevel(string childIndex, DateTime date)
        {
            var ds = CustomsSelect(ShiftPositionUp(childIndex), date);
            if (ds != null && ds.Any())
            {
                var row = ds[0];
                return new CustomTreeViewQualifierModel() { _id = row._id, HasChild = row.HasChild, Level = row.GetNodeLevel(), Title = row.Code, Name = row.Name, Address = row.Address, Index = row.PositionIndex, BeginDate = row.BeginDate };
            }
            return null;
        }

        /// <summary>
        /// Returns the positionindex of the first row, in positionindex order, whose code starts
        /// with the given code, or null if no row matches.
        /// </summary>
        public static string GeCustomsQualifierIndex(string code, DateTime date)
        {
            var ds = CustomsFind("code like ?", date, code + "%");
            if (!ds.Any())
            {
                return null;
            }
            var row = ds[0];
            return row.PositionIndex;
        }

        /// <summary>
        /// Does the same code-prefix lookup but returns the whole model; HasChild is false because
        /// CustomsFind does not run Validate.
        /// </summary>
        public static CustomTreeViewQualifierModel GetCustomsQualifierCodeSimple(string code, DateTime date)
        {
            var ds = CustomsFind("code like ?", date, code + "%");
            if (ds != null && ds.Any())
            {
                var row = ds[0];
                return new CustomTreeViewQualifierModel() { _id = row._id, HasChild = row.HasChild, Level = row.GetNodeLevel(), Title = row.Code, Name = row.Name, Address = row.Address, Index = row.PositionIndex, BeginDate = row.BeginDate };
            }
            return null;
        }

    }
}
