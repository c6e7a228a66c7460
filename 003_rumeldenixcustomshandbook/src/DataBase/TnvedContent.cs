  /*
   * Reads the customs goods nomenclature tree from the SQLite reference database in
   * Globals.NsiData. Each lookup joins TnvedHead rows with their TnvedDates validity ranges and,
   * in most cases, keeps only rows valid on a given date. Private helpers build and run the SQL
   * and return null on empty input or on any exception. Public methods turn the first row, or
   * every row, into tree-view models for browsing levels, free-text search, code lookups, code
   * history and goods code checks. The two async methods run the query on a task and check the
   * cancellation token once the query returns.
   */
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading;
  using System.Threading.Tasks;
  using ru.meldenix.customs.handbook.Common;
  using static ru.meldenix.customs.handbook.Common.NsiContentCommon;
  using static ru.meldenix.customs.handbook.Common.Options;
  using ru.meldenix.customs.handbook.Models;
  using ru.meldenix.customs.handbook.Utils;
  namespace ru.meldenix.customs.handbook.DataBase
{
  /// <summary>
  /// Stateless static query layer over the nomenclature tables; all data comes from Globals.NsiData
  /// at call time, and nothing is cached between calls.
  /// </summary>
  public class TnvedContent : TreeViewContentCommon
  {
    /// <summary>
    /// A position index made of TnvedIndexLength blanks, so it is 30 characters long like a stored
    /// index.
    /// </summary>
    public static readonly string TnvedRootIndex = new string(' ', 30);
    private const string TnvedDateTableName = "TnvedDates";
    private const int TnvedIndexLength = 30;
    /// <summary>
    /// SQL expression that joins the code and the additional code, with NULL treated as empty, so
    /// the pair can be matched as one string.
    /// </summary>
    private const string FindTitleParam = "coalesce(th.code,'')||coalesce(th.addcode,'')";
    /// <summary>
    /// Row shape that Query&lt;T&gt; fills from the columns of TnvedSelectSQL; the property names
    /// match the selected column names.
    /// </summary>
    private class TnvedQualifier
    {
      public int _id { get; set; }
      public string Code { get; set; }
      public string AddCode { get; set; }
      public bool HasChild { get; set; }
      public string Name { get; set; }
      public string LongName { get; set; }
      public string MeasureUnitQualifierCode { get; set; }
      public string PositionIndex { get; set; }
      public DateTime BeginDate { get; set; }
      public DateTime EndDate { get; set; }
      /// <summary>
      /// Chooses the tree level from the trimmed position index length and the code length. For
      /// example, Code "0101" with a 6-character index gives tlPos, and Code "0101210000" gives
      /// tlCode. Rows without a code are subgroups when the index is shorter than 8, and
      /// tlEmpSubPos otherwise.
      /// </summary>
      public TnvedLevel GetNodeLevel()
      {
        int posLen = PositionIndex.Trim().Length;
        if (!string.IsNullOrEmpty(Code))
        {
          if (posLen == 2)
            return TnvedLevel.tlSection;
          if (posLen == 4)
            return TnvedLevel.tlGroup;
          if (Code.Length < 6)
            return TnvedLevel.tlPos;
          if (Code.Length <= 9)
            return TnvedLevel.tlSubPos;
          return TnvedLevel.tlCode;
        }
        if (posLen < 8)
          return TnvedLevel.tlSubGroup;
        else
          return TnvedLevel.tlEmpSubPos;
      }
    }
    
    /// <summary>
    /// The left outer join keeps heads that have no date rows. Such rows carry NULL dates and pass
    /// every "is null" date check below. A head with several date ranges comes back once per range,
    /// which the history queries rely on.
    /// </summary>
    private const string TnvedSelectSQL = "select th._id," +
                                          "th.code," +
                                          "th.addcode," +
                                          "th.haschild," +
                                          "th.name," +
                                          "th.longname," +
                                          "th.measureunitqualifiercode," +
                                          "th.positionindex," +
                                          "td.begindate," +
                                          "td.enddate " +
                                          "from TnvedHead th " +
                                          "left outer join TnvedDates td on td.fk_TnvedHead = th._id ";
    
    /// <summary>
    /// Accepts only numeric codes of at least 10 characters; null or empty input is rejected first.
    /// </summary>
    private static bool ValidCode(string code)
    {
      return !string.IsNullOrEmpty(code) && code.IsNumber() && code.Length >= 10;
    }
    
    /// <summary>
    /// Changes rows in place. It clears HasChild on 10-digit numeric codes that have no additional
    /// code when nothing beneath them exists on the date. Each such row costs one extra count
    /// query.
    /// </summary>
    private static void Validate(List<TnvedQualifier> dsFind, DateTime date)
    {
      var strdate = date.SQLiteDate();
      foreach (var row in dsFind)
      {
        if (ValidCode(row.Code) && row.Code.Length == 10 && string.IsNullOrEmpty(row.AddCode) && row.HasChild)
        {
          // The date's DtoS text is compared ordinally with "20090101". Before that date, such
          // codes are always shown as leaves and no query is run.
          if (string.Compare(date.DtoS(), "20090101", StringComparison.Ordinal) < 0)
            row.HasChild = false;
          else if (Globals.NsiData.CreateCommand(
                       "select count(*) from TnvedHead th left outer join TnvedDates td on td.fk_TnvedHead = th._id where th.positionindex like ? and (td.begindate is null or td.begindate <= ?) and (td.enddate is null or td.enddate >= ?)", 
                       ShiftPositionDown(row.PositionIndex) + '%', strdate, strdate)
                   .ExecuteScalar<int>() == 0)
            row.HasChild = false;
        }
      }
    }
    
    /// <summary>
    /// Returns every row whose position index starts with indexpref and that is valid on the date,
    /// in index order, after Validate has adjusted HasChild. An exception from either the query or
    /// Validate yields null.
    /// </summary>
    private static List<TnvedQualifier> TnvedSelect(string indexpref, DateTime date)
    {
      if (string.IsNullOrEmpty(indexpref))
        return null;
      List<TnvedQualifier> result;
      try
      {
        var sql = TnvedSelectSQL + 
                  "where th.positionindex like ? " +
                  "and (td.begindate is null or td.begindate <= ?) " +
                  "and (td.enddate is null or td.enddate >= ?) " +
                  "order by th.positionindex";
        var strdate = date.SQLiteDate();
        result = Globals.NsiData.Query<TnvedQualifier>(sql, indexpref + '%', strdate, strdate);
        Validate(result, date);
      }
      catch
      {
        return null;
      }
      return result;
    }
    
    /// <summary>
    /// Matches the joined code and additional code by prefix and keeps only the first row by code.
    /// For example, "0101" can return "0101210000" when that row is valid on the date.
    /// </summary>
    private static List<TnvedQualifier> TnvedSelectCode(string code, DateTime date)
    {
      if (string.IsNullOrEmpty(code))
        return null;
      List<TnvedQualifier> result;
      try
      {
        var sql = TnvedSelectSQL +
                  "where coalesce(th.code,'')||coalesce(th.addcode,'') like ? " +
                  "and (td.begindate is null or td.begindate <= ?) " +
                  "and (td.enddate is null or td.enddate >= ?) " +
                  "order by th.code limit 1";
        var strdate = date.SQLiteDate();
        result = Globals.NsiData.Query<TnvedQualifier>(sql, code + '%', strdate, strdate);
      }
      catch
      {
        return null;
      }
      return result;
    }
    
    /// <summary>
    /// Has no date filter and returns every validity range, oldest first. With anotherRequest false
    /// it needs an exact match on code plus additional code. With true it finds sibling codes of
    /// the same trimmed length that share all but the last character, excluding the code itself.
    /// For example, "0101210000" searches "010121000%" with length 10.
    /// </summary>
    private static List<TnvedQualifier> TnvedSelectHistoryCodes(string code, bool anotherRequest)
    {
      if (string.IsNullOrEmpty(code))
        return null;
      List<TnvedQualifier> result;
      try
      {
        var sql = TnvedSelectSQL + "where {0} order by td.begindate";
        if (!anotherRequest)
          result = Globals.NsiData.Query<TnvedQualifier>(string.Format(sql, FindTitleParam + "=?"), code);
        else
          result = Globals.NsiData.Query<TnvedQualifier>(string.Format(sql, "th.code like ? and th.code<>? and length(trim(th.code))=?"), code.Substring(0, code.Length - 1) + '%', code, code.Length);
      }
      catch
      {
        return null;
      }
      return result;
    }

    /// <summary>
    /// Finds the first 10-character code that starts with codeBegin, has a trimmed index longer
    /// than 5 and is valid on the date.
    /// </summary>
    private static List<TnvedQualifier> TnvedSelectCodeByPart(string codeBegin, DateTime date)
    {
      if (string.IsNullOrEmpty(codeBegin))
        return null;
      List<TnvedQualifier> result;
      try
      {
        var sql = TnvedSelectSQL + "where th.code like ? and length(trim(th.positionindex)) > 5 and length(th.code) = ? and (td.begindate is null or td.begindate <= ?) and (td.enddate is null or td.enddate >= ?) order by th.code limit 1";
        var strdate = date.SQLiteDate();
        result = Globals.NsiData.Query<TnvedQualifier>(sql, 
                                                       codeBegin + '%', 
                                                       10,
                                                       strdate, strdate);
      }
      catch
      {
        return null;
      }
      return result;
    }
    
    /// <summary>
    /// whereExpr is placed into the SQL with string.Format, and its own ? placeholders come before
    /// the two date placeholders. For that reason args go first and the date string is appended
    /// twice. A null args array counts as no arguments.
    /// </summary>
    private static List<TnvedQualifier> TnvedFind(string whereExpr, DateTime date, params object[] args)
    {
      if (string.IsNullOrEmpty(whereExpr)) 
        return null;
      List<TnvedQualifier> result;
      try
      {
        var sql = TnvedSelectSQL + "where {0} " +
                                   "and (td.begindate is null or td.begindate <= ?) " +
                                   "and (td.enddate is null or td.enddate >= ?) " +
                                   "order by th.positionindex";
        var strdate = date.SQLiteDate();
        var queryArgs = (args ?? new object[0]).Concat(new object[] { strdate, strdate }).ToArray();
        result = Globals.NsiData.Query<TnvedQualifier>(string.Format(sql, whereExpr), queryArgs);
      }
      catch
      {
        return null;
      }
      return result;
    }
    
    /// <summary>
    /// Both the stored index (trimmed) and the prefix (leading blanks dropped) are matched without
    /// padding. Only rows that carry a code qualify, and the first one in index order is returned.
    /// </summary>
    private static List<TnvedQualifier> TnvedSelectCodeByIndex(string indexpref, DateTime date)
    {
      if (string.IsNullOrEmpty(indexpref))
        return null;
      List<TnvedQualifier> result;
      try
      {
        var sql = TnvedSelectSQL + "where trim(th.positionindex) like ? and th.code is not null and (td.begindate is null or td.begindate <= ?) and (td.enddate is null or td.enddate >= ?) order by th.positionindex limit 1";
        var strdate = date.SQLiteDate();
        result = Globals.NsiData.Query<TnvedQualifier>(sql, indexpref.TrimStart() + '%', strdate, strdate);
      }
      catch
      {
        return null;
      }
      return result;
    }

    /// <summary>
    /// Prefix match on the code alone, ignoring the additional code; the first row in index order
    /// is returned.
    /// </summary>
    private static List<TnvedQualifier> TnvedFindCodeDirty(string code, DateTime date)
    {
      if (string.IsNullOrEmpty(code))
        return null;
      List<TnvedQualifier> result;
      try
      {
        var sql = TnvedSelectSQL + "where th.code like ? and (td.begindate is null or td.begindate <= ?) and (td.enddate is null or td.enddate >= ?) order by th.positionindex limit 1";
        var strdate = date.SQLiteDate();
        result = Globals.NsiData.Query<TnvedQualifier>(sql, code + '%', strdate, strdate);
      }
      catch
      {
        return null;
      }
      return result;
    }
    
    /// <summary>
    /// Loads the children of a tree node. The parent index goes through ShiftPositionDown and is
    /// used as a prefix, so HasChild values have already been corrected by Validate.
    /// </summary>
    public static Task<List<TnvedTreeViewQualifierModel>> GetTnvedQualifierLeveListAsync(string parentIndex, DateTime date, CancellationToken token)
    {
      // Passing the token to StartNew stops the task from starting if cancellation was requested
      // first; the check after the query drops the result if cancellation came during it.
      return Task<List<TnvedTreeViewQualifierModel>>.Factory.StartNew(() => {
                                                                        var ds = TnvedSelect(ShiftPositionDown(parentIndex), date);
                                                                        token.ThrowIfCancellationRequested();
                                                                        // A failed or empty query gives an empty list, never
                                                                        // null. Title joins Code and AddCode, and a null
                                                                        // part adds nothing.
                                                                        return (ds ?? new List<TnvedQualifier>()).Select(row => new TnvedTreeViewQualifierModel
                                                                                                {
                                                                                                  _id = row._id,
                                                                                                  HasChild = row.HasChild,
                                                                                                  Level = row.GetNodeLevel(),
                                                                                                  Title = row.Code + row.AddCode,
                                                                                                  Name = row.Name,
                                                                                                  LongName = row.LongName,
                                                                                                  MeasureUnitCode = row.MeasureUnitQualifierCode,
                                                                                                  Index = row.PositionIndex,
                                                                                                  BeginDate = row.BeginDate
                                                                                                })
                                                                                 .ToList();
                                                                      }, token);
    }

    /// <summary>
    /// Builds one LIKE condition per word of the search value, joined with "and" or "or" by
    /// SearchMode, and runs them through TnvedFind for the given date.
    /// </summary>
    public static Task<List<TnvedTreeViewQualifierModel>> FindTnvedQualifierValueAsync(QualifierSearchContent searchContent, DateTime date, CancellationTokenSource tokenSource)
    {
      return Task<List<TnvedTreeViewQualifierModel>>.Factory.StartNew(() => {
                                                                        var filterExpr = string.Empty;
                                                                        var findArgs = new List<object>();
                                                                        var hasSpaceInValue = false;
                                                                        string tempVal;
                                                                        // A value made only of digits once spaces are
                                                                        // removed is treated as a code. Its spaces are
                                                                        // dropped and only their presence is remembered.
                                                                        // Text values keep their spaces and are lowercased
                                                                        // unless the search is case sensitive.
                                                                        if (searchContent.SearchValue.Replace(" ", string.Empty).IsNumber())
                                                                        {
                                                                          tempVal = searchContent.SearchValue.Replace(" ", string.Empty);
                                                                          hasSpaceInValue = searchContent.SearchValue.IndexOf(' ') >= 0; 
                                                                        }
                                                                        else
                                                                        {
                                                                          if (searchContent.CaseSensitive)
                                                                            tempVal = searchContent.SearchValue;
                                                                          else
                                                                            tempVal = searchContent.SearchValue.ToLower();
                                                                        }//if
                                                                        // In the numeric case tempVal has no spaces, so it
                                                                        // is searched as a single part.
                                                                        var parts = CommonUtil.CharOne(' ', tempVal).Split(' ');
                                                                        foreach (var part in parts)
                                                                        {
                                                                          var preparingPart = part.PreparingDirtyFind();
                                                                          // The join word goes between parts, never before the
                                                                          // first one, so a single part produces a bare
                                                                          // condition.
                                                                          if (!string.IsNullOrEmpty(filterExpr))
                                                                            filterExpr += searchContent.SearchMode == QualifierSearchMode.AND ? " and " : " or ";
                                                                          // A code typed with spaces is matched twice: the
                                                                          // cleaned digits against the joined code, and the
                                                                          // original spaced text against the names. For
                                                                          // example, "0101 21" searches the codes with the
                                                                          // prepared "010121" and the names with "%0101 21%".
                                                                          if (hasSpaceInValue)
                                                                          {
                                                                            filterExpr+='(' + FindTitleParam +   
                                                                                     " like ?" +
                                                                                     " or coalesce(th.name,'')||'\u0001'||coalesce(th.longname,'') like ?)";
                                                                            findArgs.Add('%' + preparingPart + '%');
                                                                            findArgs.Add('%' + searchContent.SearchValue + '%');
                                                                          }
                                                                          else
                                                                          {
                                                                            if (searchContent.CaseSensitive)
                                                                              filterExpr += FindTitleParam + "||'\u0001'||coalesce(th.name,'')||'\u0001'||coalesce(th.longname,'')";
                                                                            else
                                                                              filterExpr += "ruslower(" + FindTitleParam + "||'\u0001'||coalesce(th.name,'')||'\u0001'||coalesce(th.longname,''))";  
                                                                            filterExpr += " like ?";
                                                                            findArgs.Add('%' + preparingPart + '%');
                                                                          }  
                                                                        }//for  
                                                                        // The whole expression is put in parentheses before
                                                                        // TnvedFind appends its date conditions with "and".
                                                                        // Without them, an "or" between parts would bind
                                                                        // only to the first date check.
                                                                        var ds = TnvedFind('(' + filterExpr + ')', date, findArgs.ToArray());
                                                                        tokenSource.Token.ThrowIfCancellationRequested();
                                                                        return (ds ?? new List<TnvedQualifier>()).Select(row => new TnvedTreeViewQualifierModel
                                                                                                {
                                                                                                  _id = row._id,
                                                                                                  HasChild = row.HasChild,
                                                                                                  Level = row.GetNodeLevel(),
                                                                                                  Title = row.Code + row.AddCode,
                                                                                                  Name = row.Name,
                                                                                                  LongName = row.LongName,
                                                                                                  MeasureUnitCode = row.MeasureUnitQualifierCode,
                                                                                                  Index = row.PositionIndex,
                                                                                                  BeginDate = row.BeginDate
                                                                                                })
                                                                                 .ToList();
                                                                      }, tokenSource.Token);
    }
    
    /// <summary>
    /// Looks up the parent of a node. The child index goes through ShiftPositionUp and is used as a
    /// prefix, and the first row in index order is returned. Null means nothing matched or the
    /// query failed.
    /// </summary>
    public static TnvedTreeViewQualifierModel GetTnvedQualifierPrevLevel(string childIndex, DateTime date)
    {
      var ds = TnvedSelect(ShiftPositionUp(childIndex), date);
      if (ds != null && ds.Any())
      {
        var row = ds[0];
        return new TnvedTreeViewQualifierModel
               {
                 _id = row._id,
                 HasChild = row.HasChild,
                 Level = row.GetNodeLevel(),
                 Title = row.Code + row.AddCode,
                 Name = row.Name,
                 LongName = row.LongName,
                 MeasureUnitCode = row.MeasureUnitQualifierCode,
                 Index = row.PositionIndex,
                 BeginDate = row.BeginDate
               };
      }//if
      return null;
    }

    /// <summary>
    /// Tries ever shorter prefixes of the code until some row matches. It drops one trailing
    /// character after each attempt and stops after trying a 4-character prefix. For example,
    /// "0101219999" tries lengths 10, 9, ... and finally 4. A code shorter than 5 characters is
    /// tried only once.
    /// </summary>
    public static TnvedTreeViewQualifierModel FindTnvedQualifierCodeDirty(string code, DateTime date)
    {
      List<TnvedQualifier> ds;
      do
      {
        ds = TnvedFindCodeDirty(code, date);
        // The code is shortened after the query, so the prefix that matched is already gone when
        // the loop exits; only ds holds the result.
        code = code.Substring(0, code.Length - 1);
        if (ds != null && ds.Any())
          break;
      } while (code.Length >= 4);

      if (ds != null && ds.Any())
      {
        var row = ds[0];
        return new TnvedTreeViewQualifierModel
               {
                 _id = row._id,
                 HasChild = row.HasChild,
                 Level = row.GetNodeLevel(),
                 Title = row.Code + row.AddCode,
                 Name = row.Name,
                 LongName = row.LongName,
                 MeasureUnitCode = row.MeasureUnitQualifierCode,
                 Index = row.PositionIndex,
                 BeginDate = row.BeginDate
               };
      }//if
      return null;
    }
    
    /// <summary>
    /// Expands a partial code to the first full 10-digit code that starts with it and is valid on
    /// the date, or returns null.
    /// </summary>
    public static TnvedTreeViewQualifierModel GetTnvedQualifierFullCode(string codeBegin, DateTime date)
    {
      var ds = TnvedSelectCodeByPart(codeBegin, date);
      if (ds != null && ds.Any())
      {
        var row = ds[0];
        return new TnvedTreeViewQualifierModel
               {
                 _id = row._id,
                 HasChild = row.HasChild,
                 Level = row.GetNodeLevel(),
                 Title = row.Code + row.AddCode,
                 Name = row.Name,
                 LongName = row.LongName,
                 MeasureUnitCode = row.MeasureUnitQualifierCode,
                 Index = row.PositionIndex,
                 BeginDate = row.BeginDate
               };
      }//if
      return null;
    }

    /// <summary>
    /// Returns the first coded row at or under the given position index on the date. Leading blanks
    /// of the index are ignored.
    /// </summary>
    public static TnvedTreeViewQualifierModel GetTnvedQualifierCode(string index, DateTime date)
    {
      var ds = TnvedSelectCodeByIndex(index, date);
      if (ds != null && ds.Any())
      {
        var row = ds[0];
        return new TnvedTreeViewQualifierModel
               {
                 _id = row._id,
                 HasChild = row.HasChild,
                 Level = row.GetNodeLevel(),
                 Title = row.Code + row.AddCode,
                 Name = row.Name,
                 LongName = row.LongName,
                 MeasureUnitCode = row.MeasureUnitQualifierCode,
                 Index = row.PositionIndex,
                 BeginDate = row.BeginDate
               };
      }//if
      return null;
    }
    
    /// <summary>
    /// Looks up by the prefix of code plus additional code; the row with the lowest code wins.
    /// </summary>
    public static TnvedTreeViewQualifierModel GetTnvedQualifierCodeSimple(string code, DateTime date)
    {
      var ds = TnvedSelectCode(code, date);
      if (ds != null && ds.Any())
      {
        var row = ds[0];
        return new TnvedTreeViewQualifierModel
               {
                 _id = row._id,
                 HasChild = row.HasChild,
                 Level = row.GetNodeLevel(),
                 Title = row.Code + row.AddCode,
                 Name = row.Name,
                 LongName = row.LongName,
                 MeasureUnitCode = row.MeasureUnitQualifierCode,
                 Index = row.PositionIndex,
                 BeginDate = row.BeginDate
               };
      }//if
      return null;
    }
    
    /// <summary>
    /// Picks one validity range of an exact code. A range covering the date wins. Otherwise it
    /// takes the first range that starts after the date, and failing that the last range that began
    /// before it. For example, ranges 2010–2012 and 2015–open with date 2013 give the 2015 range.
    /// </summary>
    public static Tuple<DateTime, DateTime> GetTnvedQualifierCodeForNearestDate(string code, DateTime date)
    {
      var ds = TnvedSelectHistoryCodes(code, false);
      if (ds != null)
      {
        TnvedQualifier itemFind = null;
        foreach (var row in ds)
        {
          // An empty EndDate counts as open-ended. Because rows are sorted by begin date, any
          // covering range is reached before any range that starts later.
          if (row.BeginDate <= date && (row.EndDate.Empty() || row.EndDate >= date))
          {
            itemFind = row;
            break;
          }//if
          // Reaching this branch means the range starts after the date. Any candidate kept so far
          // began earlier and has already ended, so it is replaced.
          if (row.EndDate.Empty() || row.EndDate > date)
          {
            if (itemFind == null || itemFind.EndDate < date)
            {
              itemFind = row;
              break;
            }
          }//if
          // Remembers a range that has already ended; a later row may still replace it.
          if (row.BeginDate < date)
            itemFind = row;
        }//foreach
        // Null is returned when there are no rows, no range fits, or the query failed.
        if (itemFind != null)
          return Tuple.Create(itemFind.BeginDate, itemFind.EndDate);
      }//if
      return null;
    }
    
    /// <summary>
    /// Lists every dated version of the exact code. For codes of 5 to 10 characters it appends
    /// sibling codes that differ only in the last character. A null or empty code, or a failed
    /// first query, gives an empty list and no sibling query.
    /// </summary>
    public static List<TnvedTreeViewQualifierHistoryModel> GetTnvedQualifierCodeHistory(string code)
    {
      var ds = TnvedSelectHistoryCodes(code, false);
      if (ds == null)
        return new List<TnvedTreeViewQualifierHistoryModel>();
      var result = ds.Select(row => new TnvedTreeViewQualifierHistoryModel
                                    {
                                      _id = row._id,
                                      HasChild = row.HasChild,
                                      Level = row.GetNodeLevel(),
                                      Title = row.Code + row.AddCode,
                                      Name = row.Name,
                                      LongName = row.LongName,
                                      MeasureUnitCode = row.MeasureUnitQualifierCode,
                                      Index = row.PositionIndex,
                                      BeginDate = row.BeginDate,
                                      EndDate = row.EndDate
                                    })
                     .ToList();
      if (code.Length > 4 && code.Length <= 10)
      {
        // A failed sibling query adds nothing and leaves the exact-code history in place.
        ds = TnvedSelectHistoryCodes(code, true) ?? new List<TnvedQualifier>();
        result.AddRange(ds.Select(row => new TnvedTreeViewQualifierHistoryModel
                                         {
                                           _id = row._id,
                                           HasChild = row.HasChild,
                                           Level = row.GetNodeLevel(),
                                           Title = row.Code + row.AddCode,
                                           Name = row.Name,
                                           LongName = row.LongName,
                                           MeasureUnitCode = row.MeasureUnitQualifierCode,
                                           Index = row.PositionIndex,
                                           BeginDate = row.BeginDate,
                                           EndDate = row.EndDate
                                         })
                                 .ToList());
      }
      return result;
    }

    /// <summary>
    /// Returns the position index of the row with the lowest code that starts with the given code
    /// and is valid on the date, or null.
    /// </summary>
    public static string GetTnvedQualifierIndex(string code, DateTime date)
    {
      var ds = TnvedSelectCode(code, date);
      if (ds != null && ds.Any())
        return ds[0].PositionIndex;
      return null;
    }
    
    /// <summary>
    /// Only 10- and 14-character codes are checked; other lengths return ctBadFormat without a
    /// query. unitcode is always assigned and stays empty unless a row is found.
    /// </summary>
    public static CheckTnvedCodeTypes CheckGoodsCode(string code, DateTime date, out string unitcode)
    {
      unitcode = string.Empty;
      if (code.Length != 10 && code.Length != 14)
        return CheckTnvedCodeTypes.ctBadFormat;
      // The code must begin the joined code and additional code. For a 10-digit code,
      // any match carrying an additional code means the code is not complete on its own and yields
      // ctNoWhole.
      var ds = TnvedFind("coalesce(th.code,'')||coalesce(th.addcode,'') like ?", date, code + '%');
      CheckTnvedCodeTypes result;
      // The unit code is taken from the first matching row in index order. A failed query is
      // reported as ctNoFound, the same as no match.
      if (ds != null && ds.Any())
      {
        result = CheckTnvedCodeTypes.ctValid;
        unitcode = ds[0].MeasureUnitQualifierCode;
        // A 14-character code already includes its additional code, so only a 10-character code
        // can be ctNoWhole.
        if (code.Length != 14)
        {
          if (ds.Any(row => !string.IsNullOrEmpty(row.AddCode)))
            result = CheckTnvedCodeTypes.ctNoWhole;
        }//if
      }
      else
        result = CheckTnvedCodeTypes.ctNoFound;
      return result;
    }
  }
}
