// Stand-in of the app's web server: the two rate documents it serves, the "letter" (a text of
// CRLF lines announcing tomorrow's official rates) and the daily rate page in the layout of the
// Bank of Russia's page (an HTML table of class "data").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;

namespace CustomsServer
{
    public static class RatePages
    {
        public const string DateFormat = "dd.MM.yyyy";

        /// <summary>
        /// The letter for the server's date: a heading, the message line with the date the rates
        /// take effect (today + 1), a header line, then one TAB-separated line per currency:
        /// numeric code, alpha code, units, name, rate with a comma decimal.
        /// </summary>
        public static string Letter(RateTable rates, DateTime today)
        {
            DateTime rateDate = today.Date.AddDays(1);
            var text = new StringBuilder();
            text.Append("Официальные курсы иностранных валют, устанавливаемые Банком России\r\n");
            text.Append($"Сообщение об установленных Банком России с {rateDate.ToString(DateFormat, CultureInfo.InvariantCulture)} официальных курсах иностранных валют по отношению к рублю\r\n");
            text.Append("Цифр. код\tБукв. код\tЕдиниц\tВалюта\tКурс\r\n");
            foreach (CurrencyRate rate in rates.RatesOn(rateDate))
            {
                text.Append($"{rate.Code}\t{rate.AlphaCode}\t{rate.Units}\t{rate.Name}\t{rate.RateText}\r\n");
            }
            return text.ToString();
        }

        /// <summary>
        /// The daily page for a date: a table with a header row of th cells and one row per
        /// currency. A date past today + 1 has no rates yet, so its table holds the header only.
        /// </summary>
        public static string DailyPage(RateTable rates, DateTime date, DateTime today)
        {
            string dateText = date.ToString(DateFormat, CultureInfo.InvariantCulture);
            IReadOnlyList<CurrencyRate> rows = date.Date > today.Date.AddDays(1) ? Array.Empty<CurrencyRate>() : rates.RatesOn(date);
            var html = new StringBuilder();
            html.Append("<!DOCTYPE html>\n");
            html.Append("<html lang=\"ru\">\n<head>\n<meta charset=\"utf-8\">\n");
            html.Append("<title>Официальные курсы валют на заданную дату, устанавливаемые ежедневно | Банк России</title>\n");
            html.Append("</head>\n<body>\n<div class=\"table-wrapper\">\n");
            html.Append($"<h2>Официальные курсы валют на {dateText}</h2>\n");
            html.Append("<div class=\"table\">\n<table class=\"data\">\n<tbody>\n");
            html.Append("<tr><th>Цифр. код</th><th>Букв. код</th><th>Единиц</th><th>Валюта</th><th>Курс</th></tr>\n");
            foreach (CurrencyRate rate in rows)
            {
                html.Append($"<tr><td>{rate.Code}</td><td>{rate.AlphaCode}</td><td>{rate.Units}</td><td>{WebUtility.HtmlEncode(rate.Name)}</td><td>{rate.RateText}</td></tr>\n");
            }
            html.Append("</tbody>\n</table>\n</div>\n</div>\n</body>\n</html>\n");
            return html.ToString();
        }

        public static bool TryParseDate(string text, out DateTime date) =>
            DateTime.TryParseExact(text, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
    }
}
