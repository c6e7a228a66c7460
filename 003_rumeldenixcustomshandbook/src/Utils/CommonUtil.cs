using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ru.meldenix.customs.handbook.Common;

namespace ru.meldenix.customs.handbook.Utils
{
    /// <summary>
    /// Helpers shared by the whole app: dates in their stored forms, codes, search text, links of
    /// the data server and files.
    /// </summary>
    public static class CommonUtil
    {
        private const double Epsilon = 0.000001;

        #region Values

        public static bool Empty(this double value) => Math.Abs(value) < Epsilon;

        public static bool Empty(this DateTime value) => value.Date <= DateTime.MinValue.Date;

        public static bool Empty(this int value) => value == 0;

        public static bool Empty(this string value) => string.IsNullOrEmpty(value);

        public static bool Equal(this double value1, double value2) => Math.Abs(value1 - value2) < Epsilon;

        /// <summary>Ordinal equality in which null and an empty string are equal.</summary>
        public static bool StringEqual(this string value, string other) => string.Equals(value ?? string.Empty, other ?? string.Empty, StringComparison.Ordinal);

        public static bool IsNumber(this string value) => !string.IsNullOrEmpty(value) && value.All(char.IsDigit);

        #endregion

        #region Dates

        /// <summary>A date as the databases store it: yyyy-MM-dd.</summary>
        public static string SQLiteDate(this DateTime date) => date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        /// <summary>A date read from the databases; MinValue when it is empty or unreadable.</summary>
        public static DateTime DateSQLite(string value)
        {
            if (string.IsNullOrEmpty(value))
                return DateTime.MinValue;
            return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : DateTime.MinValue;
        }

        /// <summary>A date as a sortable string: yyyyMMdd.</summary>
        public static string DtoS(this DateTime date) => date.ToString("yyyyMMdd", CultureInfo.InvariantCulture);

        /// <summary>A date written by DtoS; a text that is no such date throws FormatException.</summary>
        public static DateTime StoD(this string value) => DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture);

        /// <summary>A date as the screens show it (CommonConstants.DateFormat); MinValue when it is unreadable.</summary>
        public static DateTime CtoD(this string value) =>
            DateTime.TryParseExact(value, CommonConstants.DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : DateTime.MinValue;

        public static int GetQuarter(DateTime date) => (date.Month - 1) / 3 + 1;

        #endregion

        #region Strings

        public static string Substring(string value, int startIndex, int length)
        {
            if (string.IsNullOrEmpty(value) || startIndex >= value.Length)
                return string.Empty;
            return value.Substring(startIndex, Math.Min(length, value.Length - startIndex));
        }

        public static string Substring(string value, int startIndex) => Substring(value, startIndex, int.MaxValue);

        /// <summary>Runs of the character become one.</summary>
        public static string CharOne(char c, string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            var result = new StringBuilder(value.Length);
            foreach (var ch in value)
                if (ch != c || result.Length == 0 || result[result.Length - 1] != c)
                    result.Append(ch);
            return result.ToString().Trim(c);
        }

        public static string RusUpperCase(string value) => value?.ToUpperInvariant() ?? string.Empty;

        /// <summary>
        /// A search word typed by the user as a LIKE pattern: trimmed, its * and ? wildcards
        /// turned into SQL's % and _.
        /// </summary>
        public static string PreparingDirtyFind(this string value) =>
            (value ?? string.Empty).Trim().Replace('*', '%').Replace('?', '_');

        /// <summary>The other name a country is known by, or an empty string.</summary>
        public static string QualityRenameCountry(string name)
        {
            var alternatives = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "беларусь", "белоруссия" }, { "белоруссия", "беларусь" },
                { "молдова", "молдавия" }, { "молдавия", "молдова" },
                { "киргизия", "кыргызстан" }, { "кыргызстан", "киргизия" },
                { "сша", "соединенные штаты" }, { "великобритания", "соединенное королевство" },
            };
            return alternatives.TryGetValue((name ?? string.Empty).Trim(), out var other) ? other : string.Empty;
        }

        public static string ToRoman(int number)
        {
            var values = new[] { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            var numerals = new[] { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
            var result = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
                for (; number >= values[i]; number -= values[i])
                    result.Append(numerals[i]);
            return result.ToString();
        }

        #endregion

        #region Lists

        /// <summary>A copy of the list holding a clone of each item.</summary>
        public static object Clone<T>(this List<T> list) where T : ICloneable =>
            list.Select(item => (T)item?.Clone()).ToList();

        #endregion

        #region Links

        /// <summary>A link to another part or app: "prefix:value" (tnv:code, doc:id).</summary>
        public static string FormLinkRef(string prefix, string value) => prefix + ":" + value;

        /// <summary>
        /// The value of a "prefix:value" link, unescaped, without the quotes that a page's
        /// img:"NAME" source keeps in it.
        /// </summary>
        public static string ExtractLinkFromRef(string link)
        {
            if (string.IsNullOrEmpty(link))
                return string.Empty;
            var colon = link.IndexOf(':');
            return Uri.UnescapeDataString(colon < 0 ? link : link.Substring(colon + 1).TrimStart('/')).Trim('"');
        }

        /// <summary>The download address of a file fragment "id/name?key" of the data server.</summary>
        public static string FormDnlFileName(string fragment) =>
            string.IsNullOrEmpty(fragment) ? null : CommonConstants.ServerUrl + fragment.TrimStart('/');

        /// <summary>The local name of a downloaded file: the last part of its path, without the key.</summary>
        public static string GetDnlFileName(string link)
        {
            if (string.IsNullOrEmpty(link))
                return null;
            var path = link.Split('?')[0];
            var name = path.Substring(path.LastIndexOf('/') + 1);
            return string.IsNullOrEmpty(name) ? null : name;
        }

        public static string CleanDnlFileName(string link) => GetDnlFileName(link) ?? link;

        #endregion

        #region Files

        public static bool CreateDirectory(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>Deletes what the folder holds, and the folder itself when asked to.</summary>
        public static void ClearDirectory(string path, bool deleteFolder)
        {
            if (!Directory.Exists(path))
                return;
            if (deleteFolder)
            {
                Directory.Delete(path, true);
                return;
            }
            foreach (var file in Directory.GetFiles(path))
                File.Delete(file);
            foreach (var folder in Directory.GetDirectories(path))
                Directory.Delete(folder, true);
        }

        public static void CopyFile(string source, string destination, int bufferSize)
        {
            using (var input = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read, bufferSize))
            using (var output = new FileStream(destination, FileMode.Create, FileAccess.Write, FileShare.None, bufferSize))
                input.CopyTo(output, bufferSize);
        }

        /// <summary>The CRC-32 of a file, read in blocks of the given size.</summary>
        public static Task<uint> GetFileCrcAsync(string fileName, int blockSize) =>
            Task.Run(() => new Crc32().GetFileCrc(fileName, blockSize));

        #endregion
    }
}
