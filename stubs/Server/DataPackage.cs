// Stand-in of the app's web server: builds the three databases from the SQL scripts of data/ in a
// folder, checks that the update matches the reference layout, and packs the two zips the server
// publishes (flat entries, as the app's Unpack expects).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using SQLite;

namespace CustomsServer
{
    internal sealed class DataPackage
    {
        public const string ReferenceDbName = "CustomsReference.DB";
        public const string UserDbName = "UserData.DB";
        public const string UpdateDbName = "Update.DB";
        public const string InstallZipName = "CustomsReference.zip";
        public const string UpdateZipName = "Update.zip";

        private sealed class ColumnInfo
        {
            public string Name { get; set; }

            public string Type { get; set; }
        }

        private sealed class RateRow
        {
            public string AlphaCode { get; set; }
        }

        public string Folder { get; private set; }

        public byte[] InstallZip { get; private set; }

        public uint InstallZipCrc { get; private set; }

        public byte[] UpdateZip { get; private set; }

        public uint UpdateZipCrc { get; private set; }

        public static DataPackage Build(string folder, RateTable rates, DateTime today, int recentRateDays)
        {
            Directory.CreateDirectory(folder);
            string referencePath = Path.Combine(folder, ReferenceDbName);
            string userPath = Path.Combine(folder, UserDbName);
            string updatePath = Path.Combine(folder, UpdateDbName);

            BuildDatabase(referencePath, DataScripts.Reference, null);
            BuildDatabase(userPath, DataScripts.UserData, connection => SeedRecentRates(connection, rates, today, recentRateDays));
            BuildDatabase(updatePath, DataScripts.Update, null);
            CheckUpdateLayout(referencePath, updatePath);

            var package = new DataPackage { Folder = folder };
            package.InstallZip = Pack(Path.Combine(folder, InstallZipName), referencePath, userPath);
            package.InstallZipCrc = Crc32.Compute(package.InstallZip);
            package.UpdateZip = Pack(Path.Combine(folder, UpdateZipName), updatePath);
            package.UpdateZipCrc = Crc32.Compute(package.UpdateZip);
            return package;
        }

        private static void BuildDatabase(string path, string script, Action<SQLiteConnection> afterScript)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            // Text dates, as the app's own connections use; the default rollback journal leaves
            // nothing beside the file once the connection is closed.
            using var connection = new SQLiteConnection(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, false);
            DataScripts.Execute(connection, script);
            afterScript?.Invoke(connection);
        }

        /// <summary>
        /// Adds the rates of the last days up to today for every currency that the script's
        /// CurrencyRates already lists, so the calculators find current EUR and CHF rates. A day
        /// that the script already covers is kept as it is.
        /// </summary>
        private static void SeedRecentRates(SQLiteConnection connection, RateTable rates, DateTime today, int days)
        {
            if (days <= 0)
            {
                return;
            }
            List<string> currencies = connection.Query<RateRow>("select distinct alphacode from CurrencyRates order by _id")
                .Select(row => row.AlphaCode)
                .ToList();
            connection.RunInTransaction(() =>
            {
                for (DateTime date = today.Date.AddDays(1 - days); date <= today.Date; date = date.AddDays(1))
                {
                    string dateText = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    foreach (string alphaCode in currencies)
                    {
                        CurrencyRate rate = rates.RateOn(alphaCode, date);
                        if (rate == null || connection.ExecuteScalar<int>("select count(*) from CurrencyRates where alphacode = ? and begindate = ?", alphaCode, dateText) > 0)
                        {
                            continue;
                        }
                        connection.Execute("insert into CurrencyRates (code, alphacode, rate, amount, begindate) values (?, ?, ?, ?, ?)",
                            rate.Code, rate.AlphaCode, (double)rate.Rate, rate.Units, dateText);
                    }
                }
            });
        }

        /// <summary>
        /// The app copies each table of updaterules with "insert into T select * from
        /// updatedb.T", and Options the same way, so the columns must match the reference
        /// database's in number, name and order.
        /// </summary>
        private static void CheckUpdateLayout(string referencePath, string updatePath)
        {
            using var reference = new SQLiteConnection(referencePath, SQLiteOpenFlags.ReadOnly, false);
            using var update = new SQLiteConnection(updatePath, SQLiteOpenFlags.ReadOnly, false);
            List<string> tables = update.QueryScalars<string>("select tablename from updaterules order by ordernumber");
            tables.Add("Options");
            foreach (string table in tables)
            {
                string referenceColumns = ColumnList(reference, table);
                string updateColumns = ColumnList(update, table);
                if (referenceColumns.Length == 0 || !string.Equals(referenceColumns, updateColumns, StringComparison.OrdinalIgnoreCase))
                {
                    throw new InvalidOperationException($"data/update.sql: table {table} ({updateColumns}) does not match data/reference.sql ({referenceColumns})");
                }
            }
        }

        private static string ColumnList(SQLiteConnection connection, string table) =>
            string.Join(",", connection.Query<ColumnInfo>($"select name, type from pragma_table_info('{table.Replace("'", "''")}')")
                .Select(column => column.Name + " " + column.Type));

        private static byte[] Pack(string zipPath, params string[] files)
        {
            using (var output = new FileStream(zipPath, FileMode.Create, FileAccess.Write))
            using (var zip = new ZipArchive(output, ZipArchiveMode.Create))
            {
                foreach (string file in files)
                {
                    zip.CreateEntryFromFile(file, Path.GetFileName(file), CompressionLevel.Optimal);
                }
            }
            return File.ReadAllBytes(zipPath);
        }
    }
}
