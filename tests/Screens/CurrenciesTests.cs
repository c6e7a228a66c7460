/*
 * Drives the app on the device through the currency screens by sending text commands to
 * AppOnDevice.Do and matching the screen text each command returns, then checks the stored state
 * through Options and SQL on the user database. OpenCurrencies is the shared path from the main
 * screen to the currency list, Points counts the chart points in a screen dump, and UserData reads
 * one column back from the database. Each test starts its own app and disposes it at the end, and
 * the Device collection keeps these tests from running in parallel with each other.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using ru.meldenix.customs.handbook;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Utils;
using Xunit;

namespace CustomsHandbook.Tests.Screens
{
    /// <summary>The user's currencies, their rates and chart, and the currency calculator, on the device.</summary>
    [Collection("Device")]
    public class CurrenciesTests
    {
        /// <summary>From the main screen to the user's currencies, listed with their rates on the date given.</summary>
        static string OpenCurrencies(AppOnDevice app, string date)
        {
            // The drawer row and then menu row 4 reach the currency list; the date is set only
            // after the Дата menu item, and the screen text after the date command is what the
            // caller gets back.
            app.Do("row left_drawer 1");
            app.Do("row pmMenu 4");
            app.Do("menu Дата");
            return app.Do("date " + date);
        }

        /// <summary>
        /// Takes the text after the first #plcratediagram marker, up to the end of that line, and
        /// counts each "(digits; " point opener in it. For "#plcratediagram plot: Доллар США | (0;
        /// 78.2015)" the count is 1, and "(empty)" counts 0. A screen without the marker makes
        /// Split return one element, so [1] throws IndexOutOfRangeException.
        /// </summary>
        static int Points(string screen) => Regex.Matches(screen.Split("#plcratediagram")[1].Split('\n')[0], @"\(\d+; ").Count;

        /// <summary>
        /// Runs the query with its positional ? arguments, drops the first row returned and keeps
        /// the first column of each remaining row, so a one-column query yields its values in
        /// order.
        /// </summary>
        static object[] UserData(string sql, params object[] args) => ApplicationCommon.Globals.UserData.QueryUntyped(sql, args).Skip(1).Select(row => row[0]).ToArray();

        [Fact]
        public void TwoAddedCurrenciesListTheirRatesAtTheDateARateIsCorrectedARowDeletedAndADraggedOrderKept()
        {
            // The using declaration disposes the app when the test ends, also when an assertion
            // fails.
            using var app = AppOnDevice.Deployed();
            app.Start();
            OpenCurrencies(app, "2026-12-05");
            // The add dialog's row 4 is the franc, as the assertion checks before the tap; the
            // second add then picks the pound, which the list shows after the franc.
            Assert.Contains("4: #name Швейцарский франк #code [CHF] 756", app.Do("menu Добавить валюту"));
            app.Do("row listView 4");
            app.Do("menu Добавить валюту");
            var list = app.Do("row listView 3");
            // Each row carries the rate in force at 05.12.2026 to four decimals; the two added
            // currencies take rows 3 and 4, after the dollar at row 0.
            Assert.Contains("3: #innerCode [CHF] 756 #innerText Швейцарский франк #innerNote 1 = 97.6230 руб. с 05.12.2026", list);
            Assert.Contains("4: #innerCode [GBP] 826 #innerText Фунт стерлингов #innerNote 1 = 104.5407 руб. с 05.12.2026", list);
            Assert.Contains("0: #innerCode [USD] 840 #innerText Доллар США #innerNote 1 = 78.3578 руб. с 05.12.2026", list);

            // A long press on row 1, the euro, opens the context menu; the rate editor starts at
            // the list's date.
            app.Do("longrow listView 1");
            Assert.Contains("#crd_date 05.12.2026", app.Do("menu Изменить курс"));
            app.Do("type crd_rate_value 92.5");
            // Picking 10.01.2027 asks whether to insist on that date; Нет keeps 05.12.2026, so OK
            // stores 92.5 against the list's date, as the database check below shows.
            app.Do("tap crd_date_container");
            Assert.Contains("Вы настаиваете на установке даты 10.01.2027?", app.Do("date 2027-01-10"));
            Assert.Contains("#crd_date 05.12.2026", app.Do("tap Нет"));
            Assert.Contains("1: #innerCode [EUR] 978 #innerText Евро #innerNote 1 = 92.5000 руб. с 05.12.2026", app.Do("tap customs_buttonOk"));
            // The elements are compared as boxed objects, so the stored rate must come back as the
            // double 92.5.
            Assert.Equal(new object[] { 92.5 }, UserData("select rate from CurrencyRates where alphacode = ? and begindate = ?", "EUR", "2026-12-05"));

            // Deleting row 2, the yuan, needs the ДА confirmation; the list after it has no CNY
            // row.
            app.Do("longrow listView 2");
            app.Do("menu Удалить");
            Assert.DoesNotContain("[CNY]", app.Do("tap ДА"));
            // After the deletion the list is USD, EUR, CHF, GBP; dragging the dollar from row 0 to
            // row 2 gives EUR, CHF, USD, GBP. Going back and reopening through pmMenu row 4 shows
            // that order, and ordernumber holds it too.
            app.Do("longrow listView 0");
            app.Do("drag listView 2");
            app.Do("back");
            list = app.Do("row pmMenu 4");
            Assert.Contains("0: #innerCode [EUR]", list);
            Assert.Contains("2: #innerCode [USD]", list);
            Assert.Equal(new object[] { "EUR", "CHF", "USD", "GBP" }, UserData("select alphacode from UserCurrency order by ordernumber"));
        }

        [Fact]
        public void TheRateChartShowsTheRatesOfEachRangeUpToAYearAndNoneForASingleRate()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            OpenCurrencies(app, "2026-12-05");
            // Row 0 is the dollar; its chart opens on the month range with 23 points.
            app.Do("longrow listView 0");
            var chart = app.Do("menu Динамика курса");
            Assert.Contains("#spinRange месяц", chart);
            Assert.Contains("#plcratediagram plot: Доллар США | (0; 78.2015)", chart);
            Assert.Equal(23, Points(chart));
            // Each pair is a row of the range spinner and the number of points that range draws;
            // the spinner is tapped open before each choice, so the row command picks from its
            // open list.
            foreach (var (row, points) in new[] { (0, 6), (2, 66), (3, 132), (4, 262) })
            {
                app.Do("tap spinRange");
                Assert.Equal(points, Points(app.Do("row listView " + row)));
            }
            app.Do("menu Закрыть");
            // Row 3 of the add dialog adds the pound as list row 3, and its chart starts at
            // 104.3322.
            app.Do("menu Добавить валюту");
            app.Do("row listView 3");
            app.Do("longrow listView 3");
            Assert.Contains("#plcratediagram plot: Фунт стерлингов | (0; 104.3322)", app.Do("menu Динамика курса"));
            app.Do("menu Закрыть");
            // Moving the list date to 20.10.2026 changes the chart as well: the euro's chart now
            // begins at 92.0007.
            app.Do("menu Дата");
            app.Do("date 2026-10-20");
            app.Do("longrow listView 1");
            Assert.Contains("#plcratediagram plot: Евро | (0; 92.0007)", app.Do("menu Динамика курса"));
            app.Do("menu Закрыть");

            // The first day of the shipped rates has no rate before it.
            app.Do("menu Дата");
            app.Do("date 2009-01-01");
            app.Do("tap ОК");
            app.Do("longrow listView 1");
            var none = app.Do("menu Динамика курса");
            // With a single rate the chart is refused with a toast and the plot stays empty, which
            // Points would count as 0.
            Assert.Contains("[toast] Недостаточно данных для построения диаграммы", none);
            Assert.Contains("#plcratediagram plot: (empty)", none);
        }

        [Fact]
        public void TheCalculatorConvertsAtTheRatesOfADateCopiesTheResultAndOpensFromTheUserCurrenciesAtTheirDate()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            app.Do("row left_drawer 1");
            // Menu row 5 opens the calculator, which starts from the rouble.
            Assert.Contains("#cc_currency_from Российский рубль", app.Do("row pmMenu 5"));
            // The sum is typed first, the currencies come from rows 1 and 0 of their pickers, and
            // the date comes last, so its screen carries both rates and the result.
            app.Do("type cc_sum_from 250");
            app.Do("tap cc_currency_from_container");
            app.Do("row listView 1");
            app.Do("tap cc_currency_to_container");
            app.Do("row listView 0");
            app.Do("tap cc_date_container");
            var calc = app.Do("date 2026-12-05");
            Assert.Contains("#cc_rate_from 91.7264 руб за 1 на 05.12.2026", calc);
            Assert.Contains("#cc_rate_to 78.3578 руб за 1 на 05.12.2026", calc);
            // The sum goes through roubles: 250 × 91.7264 = 22931.6, divided by 78.3578 gives
            // 292.652…, shown as 292.65.
            Assert.Contains("#cc_result 292.65", calc);
            // The copied text is the result as shown on screen.
            Assert.Contains("[copied] Code: 292.65", app.Do("tap cc_copy"));

            app.Do("tap cc_date_container");
            // A date past the last rate update asks first; Нет keeps 05.12.2026 as the calculator
            // date.
            Assert.Contains("превышает дату последнего обновления курсов валют", app.Do("date 2026-12-31"));
            Assert.Contains("#cc_date 05.12.2026", app.Do("tap Нет"));
            app.Do("tap cc_date_container");
            calc = app.Do("date 2026-06-01");
            // A date without a rate of its own uses an earlier one: 01.06.2026 shows the rate
            // dated 30.05.2026.
            Assert.Contains("#cc_rate_from 91.7264 руб за 1 на 30.05.2026", calc);
            Assert.Contains("#cc_result 292.65", calc);
            app.Do("menu Закрыть");
            // Closing the calculator stores the from-currency, EUR, in Options.
            Assert.Equal("EUR", Options.CurrencyCalcFrom);

            OpenCurrencies(app, "2026-12-03");
            calc = app.Do("menu Калькулятор валют");
            // Opened from the currency list, the calculator takes the list's date 03.12.2026, so
            // the euro rate differs while the result still reads 292.65.
            Assert.Contains("#cc_rate_from 91.5435 руб за 1 на 03.12.2026", calc);
            Assert.Contains("#cc_result 292.65", calc);
        }

        [Fact]
        public void StaleRatesAskFirstThenTheCalculatorOpensOnlyIfTheUserGoesOnAndTheUpdateJobIsScheduled()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            // Deleting every rate dated after three days ago makes the newest rate three days old,
            // the date the question then names.
            ApplicationCommon.Globals.UserData.Execute("delete from CurrencyRates where begindate > ?", CommonUtil.SQLiteDate(DateTime.Today.AddDays(-3)));
            // The job id is read before the menu is used, so a changed id shows that asking about
            // stale rates scheduled the update job.
            var job = Options.UpdateJobLastId;

            app.Do("row left_drawer 1");
            var question = app.Do("row pmMenu 5");
            Assert.Contains("Курсы валют не актуальны на текущую дату! Последнее обновление курса выполнялось " + DateTime.Today.AddDays(-3).ToString("dd.MM.yyyy"), question);
            Assert.NotEqual(job, Options.UpdateJobLastId);
            // Отмена leaves the calculator closed; the second attempt asks again, and the
            // Калькулятор валют answer opens it.
            Assert.DoesNotContain("Калькулятор валют ==", app.Do("tap Отмена"));
            app.Do("row pmMenu 5");
            Assert.Contains("#cc_toolbar == Калькулятор валют ==", app.Do("tap Калькулятор валют"));
        }
    }
}
