/*
 * Filters the in-memory list in Globals.MeasureUnitsQualifier instead of querying the database. A
 * unit is in force on a date when BeginDate is on or before it and EndDate is empty or after it.
 * The search variant first applies ValidConditional's word matching, then the same date test. Both
 * variants order results by Code.
 */
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ru.meldenix.customs.handbook.DataBase;

public class MeasureUnitsContent : NsiContentCommon
{
    public static Task<List<MeasureUnitsQualifierModel>> GetMeasureUnitsQualifierListAsync(DateTime date, CancellationToken token)
    {
        return Task<List<MeasureUnitsQualifierModel>>.Factory.StartNew(delegate
        {
            try
            {
                return (from x in NsiContentCommon.Globals.MeasureUnitsQualifier
                        where x.BeginDate <= date 
                        && (x.EndDate.Empty() || x.EndDate > date)
                        select x into row
                        orderby row.Code
                        select row).ToList();
            }
            catch
            {
                return new List<MeasureUnitsQualifierModel>();
            }
        }, token);
    }

    /// <summary>
    /// Code and the joined names are checked separately for each word. In AllWords mode, the first
    /// miss returns false and finishing the loop returns true. In AnyWord mode, the first hit
    /// returns true and no hit returns false. For example, "kg litre" in AnyWord matches a unit
    /// whose code contains "kg".
    /// </summary>
    private static bool ValidConditional(string code, string shortName, string name, QualifierSearchContent searchContent)
    {
        string text = code;
        string text2 = shortName + " " + name;
        string text3 = searchContent.SearchValue;
        if (!searchContent.CaseSensitive)
        {
            text = text.ToLower();
            text2 = text2.ToLower();
            text3 = text3.ToLower();
        }
        string[] array = CommonUtil.CharOne(' ', text3).Split(' ');
        foreach (string value in array)
        {
            bool flag = text.Contains(value) || text2.Contains(value);
            if (!flag && searchContent.SearchMode == QualifierSearchMode.AllWords)
            {
                return false;
            }
            if (flag && searchContent.SearchMode == QualifierSearchMode.AnyWord)
            {
                return true;
            }
        }
        return searchContent.SearchMode == QualifierSearchMode.AllWords;
    }

    public static Task<List<MeasureUnitsQualifierModel>> FindMeasureUnitsQualifierValueAsync(QualifierSearchContent searchContent, DateTime date, CancellationTokenSource tokenSource)
    {
        return Task<List<MeasureUnitsQualifierModel>>.Factory.StartNew(delegate
        {
            try
            {
                return (from x in NsiContentCommon.Globals.MeasureUnitsQualifier
                        where ValidConditional(x.Code, x.ShortName, x.Name, searchContent) 
                        && x.BeginDate <= date 
                        && (x.EndDate.Empty() || x.EndDate > date)
                        select x into row
                        orderby row.Code
                        select row).ToList();
            }
            catch
            {
                // Unlike the list method, a failure here returns null rather than an empty list.
                return null;
            }
        }, tokenSource.Token);
    }
}
