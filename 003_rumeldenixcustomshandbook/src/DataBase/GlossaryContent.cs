/*
 * Reads rows of the AlphabeticalIndex table through the shared NsiData connection and maps them to
 * ApuTreeViewQualifierModel tree nodes. Rows come by group order, by a position-index prefix for
 * one branch, or by a WHERE expression built from search words. Each path goes through a private
 * query helper that turns any database error into null. Only the group-order path runs Validate,
 * so only those nodes get a computed HasChild and a Level derived from it.
 */
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.SQLite;
using ru.meldenix.customs.handbook.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ru.meldenix.customs.handbook.DataBase;

public class GlossaryContent : NsiContentCommon
{
    /// <summary>
    /// Row shape filled by the queries below. Their select lists name only code, name, detailname
    /// and positionindex, so _id is not read from the table, and HasChild is set afterwards by
    /// Validate.
    /// </summary>
    private class ApuQualifier
    {
        public int _id { get; set; }

        public string Code { get; set; }

        public bool HasChild { get; set; }

        public string Name { get; set; }

        public string DetailName { get; set; }

        public string PositionIndex { get; set; }
    }

    private const string GlossaryTableName = "AlphabeticalIndex";

    public const int GlossaryGroupIndexLength = 5;

    private const int GlossaryOffsetWidth = 4;

    private const string GlossarySelectSQL = "select code,name,detailname,positionindex from AlphabeticalIndex ";

    /// <summary>
    /// Passes offset 4 and length Length - 4 to CommonUtil.Substring. posIndex.Length is read while
    /// building the arguments, so a null index throws here.
    /// </summary>
    protected static string ShiftPositionDown(string posIndex)
    {
        return CommonUtil.Substring(posIndex, 4, posIndex.Length - 4);
    }

    /// <summary>
    /// Sets HasChild when a count of rows whose positionindex begins with this row's index (LIKE
    /// with a trailing %) is above zero. One count query runs per row.
    /// </summary>
    private static void Validate(List<ApuQualifier> dsFind)
    {
        foreach (ApuQualifier item in dsFind)
        {
            SQLiteCommand sQLiteCommand = NsiContentCommon.Globals.NsiData.CreateCommand("select count(*) from AlphabeticalIndex where positionindex like ?", item.PositionIndex + "%");
            item.HasChild = sQLiteCommand.ExecuteScalar<int>() > 0;
        }
    }

    /// <summary>
    /// Loads one group ordered by positionindex, then runs Validate. A failure in either step
    /// yields null, not a partial list.
    /// </summary>
    private static List<ApuQualifier> GlossarySelect(int groupOrder)
    {
        List<ApuQualifier> result;
        try
        {
            result = NsiContentCommon.Globals.NsiData.Query<ApuQualifier>("select code,name,detailname,positionindex from AlphabeticalIndex where grouporder = ? order by positionindex", groupOrder);
            Validate(result);
        }
        catch
        {
            return null;
        }
        return result;
    }

    /// <summary>
    /// An empty prefix returns null rather than matching every row. Validate is not called, so
    /// HasChild keeps its default of false.
    /// </summary>
    private static List<ApuQualifier> GlossarySelect(string indexpref)
    {
        if (string.IsNullOrEmpty(indexpref))
        {
            return null;
        }
        try
        {
            return NsiContentCommon.Globals.NsiData.Query<ApuQualifier>("select code,name,detailname,positionindex from AlphabeticalIndex where positionindex like ? order by positionindex", indexpref + "%");
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// whereExpr is inserted verbatim into the fixed select, so args must supply one value per ? in
    /// it, in the same order.
    /// </summary>
    private static List<ApuQualifier> GlossaryFind(string whereExpr, params object[] args)
    {
        if (string.IsNullOrEmpty(whereExpr))
        {
            return null;
        }
        List<ApuQualifier> result;
        try
        {
            result = NsiContentCommon.Globals.NsiData.Query<ApuQualifier>($"select code,name,detailname,positionindex from AlphabeticalIndex where {whereExpr} order by positionindex", args);
        }
        catch
        {
            return null;
        }
        return result;
    }

    public static List<ApuTreeViewQualifierModel> GetGlossaryQualifierAlphabeticalList(int groupOrder)
    {
        return GlossarySelect(groupOrder).Select((ApuQualifier row) => new ApuTreeViewQualifierModel
        {
            _id = row._id,
            HasChild = row.HasChild,
            Level = (row.HasChild ? GlossaryLevel.glGroup : GlossaryLevel.glTarget),
            Title = row.Code,
            Name = row.Name,
            DetailName = row.DetailName,
            Index = row.PositionIndex
        }).ToList();
    }

    /// <summary>
    /// A token already cancelled before the task starts keeps it from running. Once it is running,
    /// cancellation is only checked after GlossarySelect returns.
    /// </summary>
    public static Task<List<ApuTreeViewQualifierModel>> GetGlossaryQualifierAlphabeticalListAsync(int groupOrder, CancellationToken token)
    {
        return Task.Factory.StartNew(() =>
        {
            List<ApuQualifier> rows = GlossarySelect(groupOrder);
            token.ThrowIfCancellationRequested();
            return rows.Select((ApuQualifier row) => new ApuTreeViewQualifierModel
            {
                _id = row._id,
                HasChild = row.HasChild,
                Level = (row.HasChild ? GlossaryLevel.glGroup : GlossaryLevel.glTarget),
                Title = row.Code,
                Name = row.Name,
                DetailName = row.DetailName,
                Index = row.PositionIndex
            }).ToList();
        }, token);
    }

    /// <summary>
    /// Children are found by using the parent index, minus its first four characters, as the LIKE
    /// prefix.
    /// </summary>
    public static List<ApuTreeViewQualifierModel> GetGlossaryQualifierLeveList(string parentIndex)
    {
        return GlossarySelect(ShiftPositionDown(parentIndex)).Select((ApuQualifier row) => new ApuTreeViewQualifierModel
        {
            _id = row._id,
            HasChild = row.HasChild,
            Level = (row.HasChild ? GlossaryLevel.glGroup : GlossaryLevel.glTarget),
            Title = row.Code,
            Name = row.Name,
            DetailName = row.DetailName,
            Index = row.PositionIndex
        }).ToList();
    }

    /// <summary>
    /// Case-insensitive mode wraps the joined name and detailname in ruslower, while the search
    /// value is lowercased with ToLower below.
    /// </summary>
    public static Task<List<ApuTreeViewQualifierModel>> FindGlossaryQualifierValueAsync(QualifierSearchContent searchContent, CancellationTokenSource tokenSource)
    {
        string findBodyParam = "coalesce(name,'')||' '||coalesce(detailname,'') like ?";
        string arg = "ruslower(coalesce(name,'')||' '||coalesce(detailname,'')) like ?";
        string findAllParam = "(coalesce(code,'') like ? or " + (searchContent.CaseSensitive ? findBodyParam : arg) + ")";
        return Task<List<ApuTreeViewQualifierModel>>.Factory.StartNew(delegate
        {
            string sQueryValue;
            bool flag = false;
            // Spaces are stripped before the number test, and flag records that the value had
            // them. For example, "01 02" is tested as "0102"; if IsNumber accepts it, "0102"
            // becomes the only token and flag is true.
            if (CommonUtil.IsNumber(searchContent.SearchValue.Replace(" ", string.Empty)))
            {
                flag = searchContent.SearchValue.IndexOf(' ') >= 0;
                sQueryValue = searchContent.SearchValue.Replace(" ", string.Empty);
            }
            else if (searchContent.CaseSensitive)
            {
                sQueryValue = searchContent.SearchValue;
            }
            else
            {
                sQueryValue = searchContent.SearchValue.ToLower();
            }
            // Each token adds one parenthesised condition, joined by "and" for AllWords and "or"
            // otherwise. Two words in AllWords mode give (A) and (B) with four arguments.
            string[] array = CommonUtil.CharOne(' ', sQueryValue).Split(' ');
            string text = string.Empty;
            List<object> args = new List<object>();
            string[] array2 = array;
            foreach (string text2 in array2)
            {
                string text3 = CommonUtil.PreparingDirtyFind(text2);
                if (!string.IsNullOrEmpty(text))
                {
                    text += ((searchContent.SearchMode == QualifierSearchMode.AllWords) ? " and " : " or ");
                }
                if (!flag)
                {
                    text += findAllParam;
                    args.Add("%" + text3 + "%");
                    args.Add("%" + text3 + "%");
                    continue;
                }
                // The code column is matched against the space-free token, while name and
                // detailname are matched case-sensitively against the original spaced value. Each
                // token still adds two arguments to stay aligned with its two ? marks.
                text += $"(coalesce(code,'') like ? or {findBodyParam})";
                args.Add("%" + text3 + "%");
                args.Add("%" + searchContent.SearchValue + "%");
            }
            // GlossaryFind does not run Validate and no Level is assigned below, so search nodes
            // keep defaults for both.
            List<ApuQualifier> rows = GlossaryFind(text, args.ToArray());
            tokenSource.Token.ThrowIfCancellationRequested();
            return rows.Select((ApuQualifier row) => new ApuTreeViewQualifierModel
            {
                _id = row._id,
                HasChild = row.HasChild,
                Title = row.Code,
                Name = row.Name,
                DetailName = row.DetailName,
                Index = row.PositionIndex
            }).ToList();
        }, tokenSource.Token);
    }
}
