/*
 * Opens the read-only reference database and the read-write user database, then registers custom
 * SQL functions and a collation on each connection. It also caches three qualifier lists from the
 * reference data. SQLite3Extension adds ruslower, rusupper, strindex and the RU collation through
 * raw SQLitePCL calls. The DataBaseMain constructor retries each open and the qualifier load once;
 * after a second failure it deletes the affected database file and rethrows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.NsiContentCommon;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.SQLite;

using SQLitePCL;
using SQLite3 = SQLite.SQLite3;
using SQLiteException = SQLite.SQLiteException;

namespace ru.meldenix.customs.handbook.DataBase
{
    internal static class SQLite3Extension
    {
        /// <summary>
        /// Registers the functions in sequence and stops at the first non-OK result, which becomes
        /// a SQLiteException carrying the connection's error message. Any functions registered
        /// before that failure stay in place. The RU collation compares strings ordinally, ignoring
        /// case.
        /// </summary>
        public static void Register(sqlite3 db)
        {
            if (db == null)
            {
                throw new ArgumentNullException("db");
            }
            SQLite3.Result ret = (SQLite3.Result)raw.sqlite3_create_function(db, "ruslower", 1, null, RusLower);
            if (ret == SQLite3.Result.OK)
            {
                ret = (SQLite3.Result)raw.sqlite3_create_function(db, "rusupper", 1, null, RusUpper);
            }
            if (ret == SQLite3.Result.OK)
            {
                ret = (SQLite3.Result)raw.sqlite3_create_function(db, "strindex", 2, null, StrIndex);
            }
            if (ret == SQLite3.Result.OK)
            {
                ret = (SQLite3.Result)raw.sqlite3_create_collation(db, "RU", null, (_, s1, s2) => string.Compare(s1, s2, StringComparison.OrdinalIgnoreCase));
            }

            if (ret != SQLite3.Result.OK)
            {
                throw SQLiteException.New(ret, SQLite3.GetErrmsg(db));
            }
        }

        /// <summary>
        /// SQL ruslower(x) lowers the text with the current culture's rules, so it also handles
        /// Cyrillic letters, which SQLite's built-in lower leaves unchanged. A NULL argument or a
        /// missing argument yields an empty string rather than NULL.
        /// </summary>
        static void RusLower(sqlite3_context ctx, object user_data, sqlite3_value[] args)
        {
            string argText;
            if (args.Length == 0 || raw.sqlite3_value_type(args[0]) == raw.SQLITE_NULL)
            {
                argText = string.Empty;
            }
            else
            {
                argText = raw.sqlite3_value_text(args[0]).utf8_to_string();
            }
            raw.sqlite3_result_text(ctx, argText.ToLower());
        }

        /// <summary>
        /// Upper-case twin of RusLower, with the same empty-string result for NULL.
        /// </summary>
        private static void RusUpper(sqlite3_context ctx, object user_data, sqlite3_value[] args)
        {
            string argText;
            if (args.Length == 0 || raw.sqlite3_value_type(args[0]) == raw.SQLITE_NULL)
            {
                argText = string.Empty;
            }
            else
            {
                argText = raw.sqlite3_value_text(args[0]).utf8_to_string();
            }
            raw.sqlite3_result_text(ctx, argText.ToUpper());
        }

        /// <summary>
        /// SQL strindex(text, pattern) returns the one-based position of the first match. For
        /// example, strindex('abc','c') gives 3, and a miss gives -1 + 1 = 0. A NULL argument, a
        /// wrong argument count or an empty pattern also gives 0.
        /// </summary>
        static void StrIndex(sqlite3_context ctx, object user_data, sqlite3_value[] args)
        {
            int i;
            if ((args.Length != 2) || (raw.sqlite3_value_type(args[0]) == raw.SQLITE_NULL) || (raw.sqlite3_value_type(args[1]) == raw.SQLITE_NULL))
            {
                i = 0;
            }
            else
            {
                string argText = raw.sqlite3_value_text(args[0]).utf8_to_string();
                string pattern = raw.sqlite3_value_text(args[1]).utf8_to_string();
                i = string.IsNullOrEmpty(pattern) ? 0 : argText.IndexOf(pattern, StringComparison.InvariantCulture) + 1;
            }
            raw.sqlite3_result_int(ctx, i);
        }
    }

    public class DataBaseMain
    {
        private readonly SQLiteConnection _refConnection;

        private readonly SQLiteConnection _userConnection;

        private List<CustomsModesQualifierModel> _customsModesQualifier;

        private List<MeasureUnitsQualifierModel> _measureUnitsQualifier;

        private List<WorldCountriesSimplifiedModel> _worldCountriesQualifier;

        /// <summary>
        /// Each connection is opened at most twice; if the second attempt throws, the database file
        /// is deleted before the exception propagates. Functions are registered right after each
        /// open so that later queries can call them.
        /// </summary>
        public DataBaseMain()
        {
            try
            {
                _refConnection = new SQLiteConnection(DataBaseCommon.ReferenceDbFileName, SQLiteOpenFlags.ReadOnly);
            }
            catch
            {
                try
                {
                    _refConnection = new SQLiteConnection(DataBaseCommon.ReferenceDbFileName, SQLiteOpenFlags.ReadOnly);
                }
                catch
                {
                    File.Delete(DataBaseCommon.ReferenceDbFileName);
                    throw;
                }
            }
            SQLite3Extension.Register(_refConnection.Handle);
            try
            {
                _userConnection = new SQLiteConnection(DataBaseCommon.UserDbFileName, SQLiteOpenFlags.ReadWrite);
            }
            catch
            {
                try
                {
                    _userConnection = new SQLiteConnection(DataBaseCommon.UserDbFileName, SQLiteOpenFlags.ReadWrite);
                }
                catch
                {
                    File.Delete(DataBaseCommon.UserDbFileName);
                    throw;
                }
            }
            SQLite3Extension.Register(_userConnection.Handle);
            try
            {
                CreateStaticQualifiers();
            }
            catch
            {
                try
                {
                    CreateStaticQualifiers();
                }
                catch
                {
                    // The reference connection is closed before its file is deleted, since the
                    // connection still holds the file open.
                    _refConnection.Close();
                    File.Delete(DataBaseCommon.ReferenceDbFileName);
                    throw;
                }
            }
        }

        /// <summary>
        /// Reads the three qualifier tables through NsiData, so _refConnection must already be
        /// assigned. It also copies the measurement units into CustomsRuleLibrary as
        /// MeasureUnitsQualifierCore items. Any failure is rethrown as DbFaultException carrying
        /// the original message.
        /// </summary>
        private void CreateStaticQualifiers()
        {
            try
            {
                _customsModesQualifier = NsiData.Query<CustomsModesQualifierModel>("select _id,code,name,begindate,enddate from CustomsModes");
                _measureUnitsQualifier = NsiData.Query<MeasureUnitsQualifierModel>("select _id,code,shortname,name,begindate,enddate from MeasurementUnits");
                _worldCountriesQualifier = NsiData.Query<WorldCountriesSimplifiedModel>("select _id,code,alphacode,shortname,countrysign,dutysign,economicarea,begindate,enddate from WorldCountries");
                CustomsRuleLibrary.MeasureUnitsQualifier = [.. _measureUnitsQualifier.Select(x => new MeasureUnitsQualifierCore() { Code = x.Code, ShortName = x.ShortName, BeginDate = x.BeginDate, EndDate = x.EndDate })];
            }
            catch (Exception e)
            {
                throw new DbFaultException("Ошибка чтения классификатора (\"{0}\")!", e.Message);
            }
        }

        /// <summary>
        /// Expose the two connections and the lists cached at construction.
        /// </summary>
        public SQLiteConnection NsiData => _refConnection;
        public SQLiteConnection UserData => _userConnection;
        public List<CustomsModesQualifierModel> CustomsModesQualifier => _customsModesQualifier;
        public List<MeasureUnitsQualifierModel> MeasureUnitsQualifier => _measureUnitsQualifier;
        public List<WorldCountriesSimplifiedModel> WorldCountriesQualifier => _worldCountriesQualifier;
    }
}
