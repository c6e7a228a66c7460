/*
 * Runs the client side of the data server's update protocol, and a subclass supplies the storage
 * through abstract hooks. UpdateRates downloads the rate letter and passes its lines to a
 * CurrencyRatesUpdateCore. UpdateCbrRate fetches one central bank daily page per missing day,
 * oldest first, and passes each page to a CbrCurrencyRatesUpdateCore. UpdateDataBase reads the
 * update manifest, fills _fileList and downloads each listed file into _updateFolderName with a
 * CRC check. Downloads block and turn failures into null or false, so each step stops at its first
 * failure.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Update
{
    /// <summary>
    /// The update protocol of the data server: the rate letter, the central bank's daily rate
    /// pages for the days missing since the last rate, and database updates announced by the
    /// update manifest. The app side (UpdateEngine) decides where files go and what is stored.
    /// </summary>
    public abstract class UpdateEngineCore
    {
        /// <summary>
        /// One file named by the manifest: its server path fragment and the CRC-32 it should have.
        /// A Crc of 0 means the download is not checked.
        /// </summary>
        protected class DownloadFile
        {
            public string FileName { get; set; }
            public uint Crc { get; set; }
        }

        /// <summary>
        /// These are path fragments; CommonUtil.FormDnlFileName puts the server address in front of
        /// them.
        /// </summary>
        protected const string LetterLink = "r5ws0cqmt8vz1nlx3jdpa/letter.txt?k7b2e9hq4m1vz6xw3ct8pfa0n";
        protected const string UpdateManifestLink = "h3xq9mv1tz7kc4bn0wpe2/UpdateDatabase.xml?u1q8wd3mf6zk0cv9nb2xr5t7e";
        /// <summary>
        /// A longer gap is cut to the 31 days before toDate. Both ends are included, so at most 32
        /// daily pages are fetched.
        /// </summary>
        private const int MaxMissingDays = 31;

        protected static string TestCbrHost => CommonConstants.ServerUrl + "cbr/";

        /// <summary>
        /// Subclasses must set this before UpdateDataBase runs, because every local file path is
        /// combined with it.
        /// </summary>
        protected string _updateFolderName;
        protected bool _doUpdate;
        /// <summary>
        /// UpdateDataBase fills this from the manifest and BeforeDataBaseUpdate reads it. It keeps
        /// the last list even when the update stops early.
        /// </summary>
        protected List<DownloadFile> _fileList = new List<DownloadFile>();

        #region Hooks

        protected abstract DateTime CurrencyRateLastDate();
        /// <summary>
        /// Returns false when no rates are missing. Otherwise it gives the first and last day to
        /// fetch, and both are included.
        /// </summary>
        protected abstract bool CurrencyMissingIntervalExists(DateTime lastDate, out DateTime fromDate, out DateTime toDate);
        protected abstract CurrencyRatesUpdateCore CreateCurrencyRatesUpdater(List<string> letter);
        protected abstract CbrCurrencyRatesUpdateCore CreateCbrCurrencyRatesUpdater(string cbrRates, DateTime date);
        protected abstract string DatabaseVersion { get; }
        protected abstract void AfterDataBaseUpdate();
        protected abstract bool CreateDataBaseUpdateFolder();
        protected abstract bool TryReconnect(string host);
        /// <summary>
        /// Checks the manifest's VersionCode; a false result skips the database update entirely.
        /// </summary>
        protected abstract bool ValidVersionCode(int vercode);

        /// <summary>
        /// Deletes any earlier copy of a listed file from the update folder, so no listed file left
        /// by an earlier attempt survives into this run.
        /// </summary>
        protected virtual void BeforeDataBaseUpdate()
        {
            foreach (var file in _fileList)
            {
                // The local name is the last path part without its query key, which is the same
                // name DownloadFileChecked writes.
                var name = Path.Combine(_updateFolderName, CommonUtil.CleanDnlFileName(file.FileName));
                if (File.Exists(name))
                    File.Delete(name);
            }
        }

        #endregion

        #region Steps

        /// <summary>Reads the rates of the central bank's letter.</summary>
        protected void UpdateRates()
        {
            // DownloadString gives null on any failure, and then no rates are applied. Lines are
            // split on CRLF or LF, and empty lines are kept.
            var letter = DownloadString(CommonUtil.FormDnlFileName(LetterLink));
            if (letter != null)
                CreateCurrencyRatesUpdater(letter.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).ToList()).Apply();
        }

        /// <summary>Reads the daily rate pages of the days that have no rates yet.</summary>
        protected void UpdateCbrRate()
        {
            if (!CurrencyMissingIntervalExists(CurrencyRateLastDate(), out var fromDate, out var toDate))
                return;
            // For example, a 40-day gap moves fromDate to 31 days before toDate.
            if ((toDate - fromDate).TotalDays > MaxMissingDays)
                fromDate = toDate.AddDays(-MaxMissingDays);
            // Only the date parts are compared, so a time of day on either end does not drop the
            // last day.
            for (var date = fromDate.Date; date <= toDate.Date; date = date.AddDays(1))
            {
                var page = DownloadString(TestCbrHost + "daily?date_req=" + date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture));
                // A failed page ends the loop, and the later days stay unfetched; the days already
                // applied are kept.
                if (page == null)
                    return;
                CreateCbrCurrencyRatesUpdater(page, date).Apply();
            }
        }

        /// <summary>
        /// Downloads a database update when the server announces a newer database version that this
        /// app version can read.
        /// </summary>
        protected void UpdateDataBase()
        {
            var manifest = DownloadString(CommonUtil.FormDnlFileName(UpdateManifestLink));
            // An unreadable manifest ends the update quietly, just as a failed download does.
            if (manifest == null)
                return;
            XElement root;
            try
            {
                root = XDocument.Parse(manifest).Root;
            }
            catch (System.Xml.XmlException)
            {
                return;
            }
            var versions = root?.Element("Versions");
            // The manifest needs a Versions element whose VersionCode parses as an int that
            // ValidVersionCode accepts.
            if (versions == null || !int.TryParse(versions.Attribute("VersionCode")?.Value, out var versionCode) || !ValidVersionCode(versionCode))
                return;
            var serverVersion = versions.Attribute("DataBaseVersion")?.Value;
            if (!IsNewerVersion(serverVersion, DatabaseVersion))
                return;
            // Each File element gives a Path and a Crc. A missing or non-numeric Crc becomes 0,
            // which turns the check off, and entries without a Path are dropped.
            _fileList = root.Elements("File")
                .Select(x => new DownloadFile { FileName = x.Attribute("Path")?.Value, Crc = uint.TryParse(x.Attribute("Crc")?.Value, out var crc) ? crc : 0 })
                .Where(x => !string.IsNullOrEmpty(x.FileName))
                .ToList();
            // An empty list, or a folder that cannot be created, stops the update before any file
            // is touched.
            if (_fileList.Count == 0 || !CreateDataBaseUpdateFolder())
                return;
            BeforeDataBaseUpdate();
            foreach (var file in _fileList)
            {
                var link = CommonUtil.FormDnlFileName(file.FileName);
                // A failed file gets one retry, but only after TryReconnect succeeds. If the
                // reconnect or the retry fails, the update ends without AfterDataBaseUpdate and
                // the files already downloaded stay in the folder.
                if (!DownloadFileChecked(link, file) && (!TryReconnect(CommonConstants.TestDrbHost) || !DownloadFileChecked(link, file)))
                    return;
            }
            // Reached only when every listed file has downloaded and passed its check.
            AfterDataBaseUpdate();
        }

        /// <summary>"ver|date" of the server is newer when its version number is greater.</summary>
        protected static bool IsNewerVersion(string serverVersion, string localVersion)
        {
            // Takes the text before the first '|'; null becomes an empty string, which does not
            // parse.
            string Number(string version) => (version ?? string.Empty).Split('|')[0].Trim();
            // For example, server "13|…" against local "12.5|…" gives 13 > 12.5, so true. An
            // unreadable server number gives false, and an unreadable local number gives true.
            return decimal.TryParse(Number(serverVersion), NumberStyles.Number, CultureInfo.InvariantCulture, out var server)
                && (!decimal.TryParse(Number(localVersion), NumberStyles.Number, CultureInfo.InvariantCulture, out var local) || server > local);
        }

        #endregion

        #region Transfer

        protected static string DownloadString(string url)
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) })
                {
                    // The call blocks on .Result, and the 30-second timeout covers each request.
                    var response = client.GetAsync(url).Result;
                    // A non-success status gives null, the same as a failure.
                    return response.IsSuccessStatusCode ? response.Content.ReadAsStringAsync().Result : null;
                }
            }
            catch (AggregateException)
            {
                // Network errors and timeouts reach this point wrapped in AggregateException by
                // .Result.
                return null;
            }
        }

        private bool DownloadFileChecked(string url, DownloadFile file)
        {
            var fileName = Path.Combine(_updateFolderName, CommonUtil.CleanDnlFileName(file.FileName));
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromMinutes(10) })
                {
                    var response = client.GetAsync(url).Result;
                    // A failed status returns false before anything is written.
                    if (!response.IsSuccessStatusCode)
                        return false;
                    using (var output = File.Create(fileName))
                        response.Content.ReadAsStreamAsync().Result.CopyTo(output);
                }
                // The CRC-32 is read in 1 MiB blocks, and a Crc of 0 skips the check.
                if (file.Crc == 0 || CommonUtil.GetFileCrcAsync(fileName, 1048576).Result == file.Crc)
                    return true;
            }
            catch (AggregateException)
            {
            }
            catch (IOException)
            {
            }
            // A mismatched or partly written file is deleted, so it cannot pass for a good one.
            if (File.Exists(fileName))
                File.Delete(fileName);
            return false;
        }

        #endregion
    }

    /// <summary>
    /// A currency that the rate letter is read for (table RateUpdateRules).
    /// </summary>
    public class RateUpdateRulesModel
    {
        public int _id { get; set; }
        public string Code { get; set; }
        public string AlphaCode { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Reads the central bank's letter: the line that names the date from which the rates are set,
    /// then one line per currency ("code alphacode units name rate", tab-separated, the rate with
    /// a decimal comma) for each currency that RateUpdateRules lists.
    /// </summary>
    public abstract class CurrencyRatesUpdateCore
    {
        /// <summary>
        /// Reads numbers with a decimal comma, so "12,5" becomes 12.5.
        /// </summary>
        private static readonly NumberFormatInfo DecimalComma = new NumberFormatInfo { NumberDecimalSeparator = "," };

        /// <summary>
        /// This list is static, so every instance of every subclass shares it.
        /// </summary>
        protected static List<RateUpdateRulesModel> _finder;
        protected readonly List<string> _letter;
        protected DateTime _rateDate;

        protected CurrencyRatesUpdateCore(List<string> letter)
        {
            // A null letter becomes an empty list, so the searches find nothing instead of
            // throwing.
            _letter = letter ?? new List<string>();
        }

        protected abstract void Update();

        protected abstract void UpdateRate(string code, string alphaCode, double rate, double factor);

        public void Apply() => Update();

        /// <summary>The first captured group of the first matching line, or the whole line.</summary>
        protected string FindInList(string pattern, bool ignoreCase)
        {
            var regex = new Regex(pattern, ignoreCase ? RegexOptions.IgnoreCase | RegexOptions.CultureInvariant : RegexOptions.None);
            foreach (var line in _letter)
            {
                var match = regex.Match(line);
                // With a capture group, the first group's text is returned; without one, the whole
                // line is returned. The method returns null when no line matches.
                if (match.Success)
                    return match.Groups.Count > 1 ? match.Groups[1].Value : line;
            }
            return null;
        }

        protected static DateTime ExtractRateDate(string text)
        {
            // Takes the first dd.MM.yyyy run in the text. No match, or an impossible date, gives
            // DateTime.MinValue.
            var match = Regex.Match(text ?? string.Empty, @"\d{2}\.\d{2}\.\d{4}");
            return match.Success && DateTime.TryParseExact(match.Value, "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                ? date
                : DateTime.MinValue;
        }

        protected void AppendCurrencyRate(RateUpdateRulesModel currency)
        {
            foreach (var line in _letter)
            {
                var cols = line.Split('\t').Select(x => x.Trim()).ToArray();
                // The code must match exactly, while the alpha code is compared ignoring case.
                // Units come from the third column and the rate from the last. For example, the
                // columns code, alpha, "10", name, "25,5" give rate 25.5 and factor 10.
                if (cols.Length >= 5 && cols[0] == currency.Code && string.Equals(cols[1], currency.AlphaCode, StringComparison.OrdinalIgnoreCase)
                    && double.TryParse(cols[2], NumberStyles.Number, DecimalComma, out var units)
                    && double.TryParse(cols[cols.Length - 1], NumberStyles.Number, DecimalComma, out var rate))
                {
                    UpdateRate(currency.Code, currency.AlphaCode, rate, units);
                    // Only the first matching line counts.
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Reads a daily rate page of the central bank: the rows of its data table, each with the
    /// cells numeric code, alpha code, units, name and rate.
    /// </summary>
    public abstract class CbrCurrencyRatesUpdateCore
    {
        private static readonly NumberFormatInfo DecimalComma = new NumberFormatInfo { NumberDecimalSeparator = "," };

        protected readonly string _cbrRates;
        protected DateTime _rateDate;

        protected CbrCurrencyRatesUpdateCore(string cbrRates, DateTime date)
        {
            // A null page becomes an empty string, so GetCbrTable then finds no table.
            _cbrRates = cbrRates ?? string.Empty;
            _rateDate = date;
        }

        protected abstract void Update();

        protected abstract void UpdateRate(string code, string alphaCode, double rate, double factor);

        public void Apply() => Update();

        /// <summary>The inside of the page's data table, or null when the page has none.</summary>
        protected string GetCbrTable()
        {
            // Only the first table with class="data" counts, and the lazy match stops at that
            // table's first closing tag.
            var match = Regex.Match(_cbrRates, @"<table[^>]*class=""data""[^>]*>(.*?)</table>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            return match.Success ? match.Groups[1].Value : null;
        }

        /// <summary>Takes the next row with data cells off the table and returns its inside.</summary>
        protected string GetTableRow(ref string table)
        {
            while (true)
            {
                var match = Regex.Match(table ?? string.Empty, @"<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                if (!match.Success)
                    return null;
                // The matched row is cut off the front of the caller's string, so the next call
                // continues after it.
                table = table.Substring(match.Index + match.Length);
                var row = match.Groups[1].Value.Trim();
                // Rows without a plain <td> tag, such as header rows, are skipped. The method
                // returns null once no rows remain.
                if (row.IndexOf("<td>", StringComparison.OrdinalIgnoreCase) >= 0)
                    return row;
            }
        }

        protected void AppendCurrencyRate(string[] cols)
        {
            // Empty cells are dropped before indexing, so an empty cell shifts the cells after it.
            var cells = cols.Select(x => x.Trim()).Where(x => x.Length > 0).ToArray();
            // Cell 2 gives the units and cell 4 the rate, while cell 3 is not used. A row where
            // either number fails to parse is ignored.
            if (cells.Length >= 5
                && double.TryParse(cells[2], NumberStyles.Number, DecimalComma, out var units)
                && double.TryParse(cells[4], NumberStyles.Number, DecimalComma, out var rate))
                UpdateRate(cells[0], cells[1], rate, units);
        }
    }
}
