using System;
using System.Collections.Generic;
using SQLitePCL;

namespace ru.meldenix.customs.handbook.SQLite
{
  /// <summary>
  /// The sqlite-net connection opened with this app's flags. Dates are stored as text
  /// (yyyy-MM-dd), as in the reference database, unless ticks are asked for.
  /// </summary>
  public class SQLiteConnection : global::SQLite.SQLiteConnection
  {
    public SQLiteConnection(string databasePath, SQLiteOpenFlags openFlags, bool storeDateTimeAsTicks = false)
      : base(databasePath, (global::SQLite.SQLiteOpenFlags)openFlags, storeDateTimeAsTicks)
    {
    }

    public new SQLiteCommand CreateCommand(string cmdText, params object[] args)
    {
      var cmd = new SQLiteCommand(this) { CommandText = cmdText };
      foreach (var arg in args)
        cmd.Bind(arg);
      return cmd;
    }

    /// <summary>
    /// Runs a query and returns its rows as arrays of column values. The first row holds the
    /// column names; the data starts at index 1. INTEGER values come back as int (long when
    /// they do not fit), REAL as double, TEXT as string, BLOB as byte[] and NULL as null.
    /// </summary>
    public List<object[]> QueryUntyped(string query, params object[] args)
    {
      var rows = new List<object[]>();
      var stmt = global::SQLite.SQLite3.Prepare2(Handle, query);
      try
      {
        for (int i = 0; i < args.Length; i++)
          Bind(stmt, i + 1, args[i]);
        int count = raw.sqlite3_column_count(stmt);
        var names = new object[count];
        for (int i = 0; i < count; i++)
          names[i] = raw.sqlite3_column_name(stmt, i).utf8_to_string();
        rows.Add(names);
        while (raw.sqlite3_step(stmt) == raw.SQLITE_ROW)
        {
          var row = new object[count];
          for (int i = 0; i < count; i++)
          {
            switch (raw.sqlite3_column_type(stmt, i))
            {
              case raw.SQLITE_INTEGER:
                long value = raw.sqlite3_column_int64(stmt, i);
                row[i] = value >= int.MinValue && value <= int.MaxValue ? (object)(int)value : value;
                break;
              case raw.SQLITE_FLOAT:
                row[i] = raw.sqlite3_column_double(stmt, i);
                break;
              case raw.SQLITE_TEXT:
                row[i] = raw.sqlite3_column_text(stmt, i).utf8_to_string();
                break;
              case raw.SQLITE_BLOB:
                row[i] = raw.sqlite3_column_blob(stmt, i).ToArray();
                break;
              default:
                row[i] = null;
                break;
            }
          }
          rows.Add(row);
        }
      }
      finally
      {
        raw.sqlite3_finalize(stmt);
      }
      return rows;
    }

    private void Bind(sqlite3_stmt stmt, int index, object value)
    {
      switch (value)
      {
        case null:
          raw.sqlite3_bind_null(stmt, index);
          break;
        case string text:
          raw.sqlite3_bind_text(stmt, index, text);
          break;
        case bool flag:
          raw.sqlite3_bind_int(stmt, index, flag ? 1 : 0);
          break;
        case int or long or short or byte or Enum:
          raw.sqlite3_bind_int64(stmt, index, Convert.ToInt64(value));
          break;
        case double or float or decimal:
          raw.sqlite3_bind_double(stmt, index, Convert.ToDouble(value));
          break;
        case DateTime date:
          if (StoreDateTimeAsTicks)
            raw.sqlite3_bind_int64(stmt, index, date.Ticks);
          else
            raw.sqlite3_bind_text(stmt, index, date.ToString(DateTimeStringFormat, System.Globalization.CultureInfo.InvariantCulture));
          break;
        case byte[] blob:
          raw.sqlite3_bind_blob(stmt, index, blob);
          break;
        default:
          raw.sqlite3_bind_text(stmt, index, value.ToString());
          break;
      }
    }
  }

  public class SQLiteCommand : global::SQLite.SQLiteCommand
  {
    public SQLiteCommand(SQLiteConnection conn) : base(conn)
    {
    }
  }
}
