// Stand-in of the app's web server: the currency rates it publishes. A rate is computed, not
// canned: the base rate of data/baserates.sql times a factor of the date.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SQLite;

namespace CustomsServer
{
    /// <summary>
    /// One currency's official rate on a date: Rate roubles for Units units.
    /// </summary>
    public sealed class CurrencyRate
    {
        public string Code { get; init; }

        public string AlphaCode { get; init; }

        public int Units { get; init; }

        public string Name { get; init; }

        public decimal Rate { get; init; }

        public DateTime Date { get; init; }

        /// <summary>
        /// The rate as the letter and the page print it: four decimals with a comma, e.g. "78,1234".
        /// </summary>
        public string RateText => Rate.ToString("0.0000", CultureInfo.InvariantCulture).Replace('.', ',');
    }

    public sealed class RateTable
    {
        private sealed class BaseRateRow
        {
            public string Code { get; set; }

            public string AlphaCode { get; set; }

            public int Units { get; set; }

            public string Name { get; set; }

            public string Rate { get; set; }
        }

        private readonly List<BaseRateRow> _baseRates;

        private RateTable(List<BaseRateRow> baseRates)
        {
            _baseRates = baseRates;
        }

        /// <summary>
        /// Reads the base rates from data/baserates.sql through an in-memory database.
        /// </summary>
        public static RateTable Load()
        {
            using var connection = new SQLiteConnection(":memory:");
            DataScripts.Execute(connection, DataScripts.BaseRates);
            return new RateTable(connection.Query<BaseRateRow>("select code, alphacode, units, name, rate from BaseRates order by _id"));
        }

        /// <summary>
        /// The factor of a date: 1 + 0.001 * (day of year mod 7), so rates move a little from day
        /// to day and repeat weekly.
        /// </summary>
        public static decimal Factor(DateTime date) => 1m + 0.001m * (date.DayOfYear % 7);

        /// <summary>
        /// Every currency's rate on the date, in the order of data/baserates.sql.
        /// </summary>
        public IReadOnlyList<CurrencyRate> RatesOn(DateTime date)
        {
            decimal factor = Factor(date);
            return _baseRates.Select(row => new CurrencyRate
            {
                Code = row.Code,
                AlphaCode = row.AlphaCode,
                Units = row.Units,
                Name = row.Name,
                Rate = Math.Round(decimal.Parse(row.Rate, CultureInfo.InvariantCulture) * factor, 4, MidpointRounding.AwayFromZero),
                Date = date.Date
            }).ToList();
        }

        public CurrencyRate RateOn(string alphaCode, DateTime date) =>
            RatesOn(date).FirstOrDefault(rate => string.Equals(rate.AlphaCode, alphaCode, StringComparison.OrdinalIgnoreCase));
    }
}
