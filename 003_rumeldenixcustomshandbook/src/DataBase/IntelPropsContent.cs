/*
 * Queries the intellectual-property tables (head, goods, documents, trade marks) for records in
 * force on a given date, and returns them as IntelPropertyModel lists. All queries are built from
 * one template that is specialised by extra columns and by which table drives the join. The list
 * and search paths group goods codes per head record with group_concat. The search path assembles
 * a LIKE condition per word over a long concatenation of fields. Both run on a task, and each
 * returns its own fallback on failure.
 */
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ru.meldenix.customs.handbook.DataBase;

public class IntelPropsContent : NsiContentCommon
{
    private const string IntelPropsHeadTableName = "IntelPropertyHead";

    private const string IntelPropsGoodsTableName = "IntelPropertyGoods";

    private const string IntelPropsDocumentsTableName = "IntelPropertyDocuments";

    private const string IntelPropsTradeMarksTableName = "IntelPropertyTradeMarks";

    private const string GoodsInfoFields = "g.code";

    private const string SelectIntelPropsFields = "h.mktu,group_concat(g.code,',') as Code,h.enddate";

    /// <summary>
    /// {0} adds extra select columns and {1} supplies the driving table plus the joined one. The
    /// join condition that follows ties goods to head. Documents and trade marks are left-joined to
    /// the head in every variant.
    /// </summary>
    private static readonly string IntelPropsSQL = "select h._id,h.regnumber,h.intelpropertyname as Name,h.goodsnames as ShortName,h.ownername,h.agents,h.intelrightnumber,h.intelrightdate,h.commentary,d.letters,t.image,t.note,{0} {1} on g.fk_IntelPropertyHead = h._id left outer join IntelPropertyDocuments d on d.fk_IntelPropertyHead = h._id left outer join IntelPropertyTradeMarks t on t.fk_IntelPropertyHead = h._id ";

    private static readonly string IntelPropsJoinFromGoods = "from IntelPropertyGoods g left outer join IntelPropertyHead h";

    private static readonly string IntelPropsJoinFromHead = "from IntelPropertyHead h left outer join IntelPropertyGoods g";

    /// <summary>
    /// Takes four parameters in order: the code twice, then the date twice. Longer matching codes
    /// sort first.
    /// </summary>
    public static readonly string IntelPropsCodeSQL = string.Format(IntelPropsSQL, "g.code", IntelPropsJoinFromGoods) + "where g.code is not null and (strindex(?, g.code) = 1 or strindex(g.code, ?) = 1) and (h.intelrightdate is null or h.intelrightdate <= ?) and h.enddate >= ? order by length(g.code) desc,h._id";

    /// <summary>
    /// Selects only goods rows whose code is the literal '*'. Takes two date parameters.
    /// </summary>
    public static readonly string IntelPropsCommonSQL = string.Format(IntelPropsSQL, "g.code", IntelPropsJoinFromGoods) + "where g.code = '*' and (h.intelrightdate is null or h.intelrightdate <= ?) and h.enddate >= ? order by h._id";

    private static readonly string IntelPropsSelectSQL = string.Format(IntelPropsSQL, "h.mktu,group_concat(g.code,',') as Code,h.enddate", IntelPropsJoinFromHead) + "where (h.intelrightdate is null or h.intelrightdate <= ?) and enddate>=? group by h._id order by h._id";

    /// <summary>
    /// The {0} is appended after string.Format has run, so it survives for IntelPropsFind to fill
    /// in. checkdate rearranges an enddate stored as YYYY-MM-DD into DD.MM.YYYY so that form can be
    /// searched.
    /// </summary>
    private static readonly string IntelPropsFindSQL = string.Format(IntelPropsSQL, "h.mktu,group_concat(g.code,',') as Code,h.enddate,substr(enddate,9,2)||'.'||substr(enddate,6,2)||'.'||substr(enddate,1,4) as checkdate ", IntelPropsJoinFromHead) + "where (h.intelrightdate is null or h.intelrightdate <= ?) and enddate>=? and {0} group by h._id order by h._id";

    /// <summary>
    /// Both date parameters receive the same SQLiteDate text. On failure this returns an empty
    /// list, whereas the search path returns null.
    /// </summary>
    public static Task<List<IntelPropertyModel>> GetIntelPropsQualifierListAsync(DateTime date, CancellationToken token)
    {
        return Task<List<IntelPropertyModel>>.Factory.StartNew(delegate
        {
            try
            {
                string obj = CommonUtil.SQLiteDate(date);
                return NsiContentCommon.Globals.NsiData.Query<IntelPropertyModel>(IntelPropsSelectSQL, obj, obj);
            }
            catch
            {
                return new List<IntelPropertyModel>();
            }
        }, token);
    }

    /// <summary>
    /// The two date values go first because their ? marks come before the inserted condition in the
    /// WHERE clause. The caller's args then fill the ? marks inside whereExpr.
    /// </summary>
    private static List<IntelPropertyModel> IntelPropsFind(string whereExpr, DateTime date, List<object> args)
    {
        if (string.IsNullOrEmpty(whereExpr))
        {
            return null;
        }
        List<IntelPropertyModel> result;
        try
        {
            string param = CommonUtil.SQLiteDate(date);
            List<object> queryArgs = new List<object> { param, param };
            queryArgs.AddRange(args);
            result = NsiContentCommon.Globals.NsiData.Query<IntelPropertyModel>(string.Format(IntelPropsFindSQL, whereExpr), queryArgs.ToArray());
        }
        catch
        {
            return null;
        }
        return result;
    }

    public static Task<List<IntelPropertyModel>> FindIntelPropsQualifierValueAsync(QualifierSearchContent searchContent, DateTime date, CancellationTokenSource tokenSource)
    {
        return Task<List<IntelPropertyModel>>.Factory.StartNew(delegate
        {
            string text = (searchContent.CaseSensitive ? searchContent.SearchValue : searchContent.SearchValue.ToLower());
            string[] array = CommonUtil.CharOne(' ', text).Split(' ');
            string text2 = string.Empty;
            List<object> args = new List<object>();
            string[] array2 = array;
            foreach (string searchValue in array2)
            {
                string values = CommonUtil.PreparingDirtyFind(searchValue);
                if (!string.IsNullOrEmpty(text2))
                {
                    text2 += ((searchContent.SearchMode == QualifierSearchMode.AllWords) ? " and " : " or ");
                }
                string arg = (searchContent.CaseSensitive ? "coalesce(regnumber, '')||'\u0001'||coalesce(name,'')||'\u0001'||coalesce(mktu, '')||'/'||coalesce(code, '')||'\u0001'||checkdate||'\u0001'||replace(replace(coalesce(ownername,''),'&lt;', '<'),'&gt;', '>')||'\u0001'||replace(replace(coalesce(goodsnames,''),'&lt;', '<'),'&gt;', '>')||'\u0001'||replace(replace(coalesce(note,''),'&lt;', '<'),'&gt;', '>')" : "ruslower(coalesce(regnumber, '')||'\u0001'||coalesce(name,'')||'\u0001'||coalesce(mktu, '')||'/'||coalesce(code, '')||'\u0001'||checkdate||'\u0001'||replace(replace(coalesce(ownername,''),'&lt;', '<'),'&gt;', '>')||'\u0001'||replace(replace(coalesce(goodsnames,''),'&lt;', '<'),'&gt;', '>')||'\u0001'||replace(replace(coalesce(note,''),'&lt;', '<'),'&gt;', '>'))");
                text2 = text2 + arg + " like ?";
                args.Add("%" + values + "%");
            }
            // The outer parentheses keep words joined by "or" together, so the date conditions
            // combined with "and" still limit every alternative.
            return IntelPropsFind("(" + text2 + ")", date, args);
        }, tokenSource.Token);
    }
}
