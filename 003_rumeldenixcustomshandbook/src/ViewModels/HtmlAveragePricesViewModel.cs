/*
 * Builds an HTML page of average contract prices for a goods code, filtered by import/export
 * direction and optionally by country, and stores it in HtmlString. Select queries the price rows
 * from the NSI database and passes them to CreateHtml, then signals FormInfoCallBack once the page
 * text is ready. CreateHtml writes a header with code, direction, country and measure unit, then a
 * price table whose column headers repeat every few rows, then totals. The nested TotalPrices
 * helper groups the rows by measure unit and counts countries and supplies for the summary.
 */
using Android.App;
using Android.Webkit;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using static ru.meldenix.customs.handbook.Common.HtmlInfoModelCommon;

namespace ru.meldenix.customs.handbook.ViewModels
{
    /// <summary>
    /// View model for the average-prices page; its output is the HtmlString text inherited from
    /// HtmlInfoModelCommon.
    /// </summary>
    public class HtmlAveragePricesViewModel : HtmlInfoModelCommon
    {
        /// <summary>
        /// Starts each instance with an empty history list.
        /// </summary>
        public override void CreateHistory()
        {
            _history = new List<HistoryItemCommon>();
        }

        /// <summary>
        /// Select takes no notice of key; its filters come entirely from Options.
        /// </summary>
        public override void Select(String key = null)
        {
            List<AveragePriceModel> averagePrices = new List<AveragePriceModel>();
            // Rows are only queried for codes of at least 4 digits; otherwise the list stays empty
            // and CreateHtml shows why. The code is matched as a prefix via LIKE, and pricesign is
            // 1 for import and 2 for export. The country filter is dropped when the country is
            // empty or the unknown-country code.
            if (!string.IsNullOrEmpty(Options.AveragePricesTnvedCode) && Options.AveragePricesTnvedCode.Length >= 4)
                if (String.IsNullOrEmpty(Options.AveragePricesCountryCode) || Options.AveragePricesCountryCode == CustomsRuleTypes.UnknowCountryCode)
                    averagePrices = Globals.NsiData.Query<AveragePriceModel>($"select * from averageprices where code like ? and pricesign = ? order by applycountry",
                        Options.AveragePricesTnvedCode + "%", Options.AveragePricesIsImport ? 1 : 2);
                else
                    averagePrices = Globals.NsiData.Query<AveragePriceModel>($"select * from averageprices where code like ? and pricesign = ? and applycountry = ? order by applycountry",
                        Options.AveragePricesTnvedCode + "%", Options.AveragePricesIsImport ? 1 : 2, Options.AveragePricesCountryCode);
            // HtmlString must be fully built before OnFormed runs, since the callback is what
            // tells the caller the page is ready.
            CreateHtml(averagePrices);
            FormInfoCallBack.OnFormed();
        }

        void CreateHtml(List<AveragePriceModel> averagePrices)
        {
            // tnved is null both for an empty or too-short code and for a code the classifier does
            // not return for today.
            TnvedTreeViewQualifierModel tnved = String.IsNullOrEmpty(Options.AveragePricesTnvedCode) || Options.AveragePricesTnvedCode.Length < 4 ? null :
                TnvedContent.GetTnvedQualifierCodeSimple(Options.AveragePricesTnvedCode, DateTime.Today);
            if (tnved == null)
            {
                // Picks the message in order of checks: for example "12" gives the short-length
                // message, while a 10-digit code missing from the classifier gives the not-found
                // message.
                string errMsg = String.IsNullOrEmpty(Options.AveragePricesTnvedCode) ? "Для получения среднеконтрактных цен необходимо ввести код товара" :
                    Options.AveragePricesTnvedCode.Length < 4 ? "Длина кода товара менее 4 цифр" :
                    $"Код товара {Options.AveragePricesTnvedCode} не найден в классификаторе ТН ВЭД";
                HtmlString = HtmlHead +
                    $"<body><font size=\"+1\" color=gray>{errMsg}!</font></body></html>";
                return;
            }
            // Header table: logo in the first cell, the bulleted facts in the second, the
            // classifier description in the third.
            HtmlString = HtmlHead +
                @"<body><table style=""height:90px; align:left; background-color:white"" cellspacing=""3"">"
                + @"<tr><td style=""align:left; vertical-align: top; width:8%; text-align:left""><img src=""file:///android_asset/images/logo.png"" width=""43"" height=""42""></td>"
                + @"<td align=""left"" style=""align:left; vertical-align: top; width:50%; text-align:left"">";
            // Shows the entered code, which may be a prefix, not any single row's code.
            HtmlString += $"<li> Код ТНВЭД: <b>{CustomsRuleLibrary.GoodsCodeTypographicView(Options.AveragePricesTnvedCode, false)}</b><br>";
            HtmlString += $"<li> Направление перемещения: <b>{(Options.AveragePricesIsImport ? "Импорт" : "Экспорт")}</b><br>";
            // Both branches look up the same country and differ only in the label, departure for
            // import and destination for export.
            if (Options.AveragePricesIsImport)
            {
                string countryName;
                if (!string.IsNullOrEmpty(Options.AveragePricesCountryCode))
                    countryName = NsiContent.WorldCountryName(Options.AveragePricesCountryCode, DateTime.Today);
                else
                    countryName = CommonConstants.CountryUnselected;
                HtmlString += $"<li> Страна отправления: <b>{countryName}</b><br>";
            }
            else
            {
                string countryName;
                if (!string.IsNullOrEmpty(Options.AveragePricesCountryCode))
                    countryName = NsiContent.WorldCountryName(Options.AveragePricesCountryCode, DateTime.Today);
                else
                    countryName = CommonConstants.CountryUnselected;
                HtmlString += $"<li> Страна назначения: <b>{countryName}</b><br>";
            }
            // Only a measure unit valid today counts: its BeginDate is on or before today and its
            // EndDate is empty or after today. A missing unit shows as " - ".
            string MeasureUnitName = string.IsNullOrEmpty(tnved.MeasureUnitCode) ? null :
                Globals.MeasureUnitsQualifier.Where(x => x.Code == tnved.MeasureUnitCode && x.BeginDate <= DateTime.Today && (CommonUtil.Empty(x.EndDate) || x.EndDate > DateTime.Today))
                .Select(x => x.Name.ToLower()).FirstOrDefault();
            HtmlString += $"<li> Доп. единица измерения: <b>{(MeasureUnitName ?? " - ")}</b><br>";
            HtmlString += $"</td>"
                + $"<td style=\"align:left; vertical-align: top; text-align:left\">{(tnved.LongName ?? tnved.Name)}</td>"
                + $"</tr></table><hr color=\"blue\" width=\"%85\"><br>";
            // With no rows the page ends here; the hint to remove the country is only added when a
            // real country filter was applied.
            if (!averagePrices.Any())
            {
                string txt = !string.IsNullOrEmpty(Options.AveragePricesCountryCode) && Options.AveragePricesCountryCode != CustomsRuleTypes.UnknowCountryCode ?
                    ". Попробуйте убрать страну" : string.Empty;
                HtmlString += $"<font size=\"+1\" color=gray>Не найдено цен, удовлетворяющих выбранному условию{txt}!</font></body></html>";
                return;
            }
            string tableHtml = @"<table border bordercolorlight=""silver"" cellpadding=""4px"">"
                + $@"<caption align=top>{string.Format(CommonConstants.AddGoodsInfoTitleStyle, "Среднеконтракнтые цены")}<br></caption>";
            // Определение количества строк для вывода в зависимости от минимального значения ширины или высоты экрана
            // Эмпирическая формула подсчета
            var metrics = Application.Context.Resources.DisplayMetrics;
            // Rows per header block from the smaller screen side in density-independent units
            // divided by 70; for example 1080 px at density 3 gives 360 / 70 = 5, so headers
            // repeat every 5 rows.
            int linesCount = (int)(Math.Min(metrics.HeightPixels, metrics.WidthPixels) / metrics.Density / 70);
            string UnitName = !string.IsNullOrEmpty(tnved.MeasureUnitCode) ? CustomsRuleLibrary.CodeUnitToShortString(tnved.MeasureUnitCode, false, DateTime.Today) : null;
            // The unit short name is placed in the "За ..." column headers, with the substring
            // replacement applied; with no unit the headers fall back to "доп.ед.".
            UnitName = !string.IsNullOrEmpty(UnitName) ? UnitName.Replace("пар", "пару") : "доп.ед.";
            foreach (var item in averagePrices)
            {
                // A new two-row header is emitted before the first row and then every linesCount
                // rows, so long tables stay readable while scrolling.
                if (averagePrices.IndexOf(item) % linesCount == 0)
                {
                    tableHtml += @"<tr valign=""middle"">";
                    // A code shorter than 10 digits can match several full codes, so each row then
                    // shows its own code; non-breaking spaces keep it on one line.
                    if (Options.AveragePricesTnvedCode.Length < 10)
                        tableHtml += @"<th rowspan=""2"">Код по ТНВЭД</th>";
                    // The country column appears only when rows were not filtered to one country,
                    // matching the query choice in Select.
                    if (String.IsNullOrEmpty(Options.AveragePricesCountryCode) || Options.AveragePricesCountryCode == CustomsRuleTypes.UnknowCountryCode)
                        tableHtml += @"<th rowspan=""2"">Страна</th>";
                    tableHtml += @"<th colspan=""2"">Среднеконтрактная цена (дол.США)</th><th colspan=""2"">Среднестатистическое отклонение (дол.США)</th>"
                        + @"<th rowspan=""2"">Учтено поставок</th><th rowspan=""2"">Примечание</th></tr>"
                        + $@"<tr align=""center"" valign=""middle""><th width=""17%"">За кг</th><th width=""17%"">За {UnitName}</th>"
                        + $@"<th width=""17%"">За кг</th><th width=""17%"">За {UnitName}</th></tr>";
                }
                tableHtml += @"<tr align=""center"" valign=""middle"">";
                if (Options.AveragePricesTnvedCode.Length < 10)
                    tableHtml += $"<td align=\"left\">{CustomsRuleLibrary.GoodsCodeTypographicView(item.Code, false).Replace(" ", "&nbsp;")}</td>";
                if (String.IsNullOrEmpty(Options.AveragePricesCountryCode) || Options.AveragePricesCountryCode == CustomsRuleTypes.UnknowCountryCode)
                {
                    string countryName = NsiContent.WorldCountryName(item.ApplyCountry, DateTime.Today);
                    tableHtml += $"<td align=\"left\">{(string.IsNullOrEmpty(countryName) ? "Неизвестна" : countryName)}</td>";
                }
                tableHtml += $"<td>{CustomsRuleLibrary.GetPriceVisual(item.AveragePrice)}</td>";
                // Per-additional-unit price and deflection are only meaningful when the row has
                // its own measure unit; otherwise "-" is shown.
                tableHtml += $"<td>{(!string.IsNullOrEmpty(item.MeasureUnitCode) ? CustomsRuleLibrary.GetPriceVisual(item.AveragePriceAdd) : "-")}</td>";
                tableHtml += $"<td>{CustomsRuleLibrary.GetDeflection(item.AverageDeflection)}</td>";
                tableHtml += $"<td>{(!string.IsNullOrEmpty(item.MeasureUnitCode) ? CustomsRuleLibrary.GetDeflection(item.AverageDeflectionAdd) : "-")}</td>";
                tableHtml += $"<td>{item.AccountedGoods.ToString()}</td>";
                // An empty BeginDate marks pre-2005 data; otherwise the note is the quarter of
                // BeginDate.
                tableHtml += $"<td>{(CommonUtil.Empty(item.BeginDate) ? "Данные до 2005 г." : CommonUtil.GetQuarter(item.BeginDate))}</td>";
                tableHtml += @"</tr>";
            }
            tableHtml += @"</table>";

            HtmlString += tableHtml + $@"<br>";
            // Summary totals are computed over the same rows shown in the table.
            var totalPrices = TotalPrices.CreateList(averagePrices);
            HtmlString += $"<li><font color=gray>Всего выбрано:</font>";
            HtmlString += $"<p>   стран: <b>{totalPrices.TotalCountries}</b>" +
                $"   поставок: <b>{totalPrices.TotalSupplies}</b>";
            HtmlString += $"<li><font color=gray>Средняя цена товара в поставке:</font>";
            // Each group's average is its summed price divided by its row count, for example 30 +
            // 50 over 2 rows gives 40, with the unit's short name when one is set.
            foreach (var price in totalPrices)
                HtmlString += $"<p>   <b>{CustomsRuleLibrary.GetPriceVisual(price.Price / price.Count)}$</b>" +
                    (!string.IsNullOrEmpty(price.MUnit) ?
                        $" за {Globals.MeasureUnitsQualifier.Where(x => x.Code == price.MUnit && x.BeginDate <= DateTime.Today && (CommonUtil.Empty(x.EndDate) || x.EndDate > DateTime.Today)).Select(x => x.ShortName.ToLower()).FirstOrDefault()}" : string.Empty);

            HtmlString += $@"</body></html>";
        }

        /// <summary>
        /// Shared page head used by both the error page and the normal page, loading a Roboto font
        /// from the app assets.
        /// </summary>
        const string HtmlHead = 
            @"<html><head><style type=""text/css"">
            @font-face {
                font-family: Roboto;
                src: url(""file:///android_asset/fonts/Roboto-Light.ttf"") format('truetype');
                font-weight: normal;
                font-style: normal;
            }
            body {
                font-family: Roboto;
                font-size: medium;
                text-align: justify;
            }
        </style></head>";

        /// <summary>
        /// One summary bucket: number of rows, summed price, and the measure unit code that keys
        /// it.
        /// </summary>
        class TotalPrice
        {
            public int Count { get; set; }
            public double Price { get; set; }
            public string MUnit { get; set; }
        }
        /// <summary>
        /// Summary list with one bucket per measure unit plus the country and supply totals.
        /// </summary>
        class TotalPrices : List<TotalPrice>
        {
            public int TotalCountries { get; set; }
            public int TotalSupplies { get; set; }

            public static TotalPrices CreateList(List<AveragePriceModel> averagePrices)
            {
                TotalPrices result = new TotalPrices();
                // Starts with a value unlike a normal country code so that the first row normally
                // counts as a new country.
                string country = "***";
                foreach (var averagePrice in averagePrices)
                {
                    string mUnit = averagePrice.MeasureUnitCode;
                    TotalPrice totalPrice;
                    // Rows with a measure unit add their additional-unit price to that unit's
                    // bucket; rows without one add the per-kg price to the kg bucket. A row whose
                    // unit equals the kg code therefore shares the kg bucket.
                    if (!string.IsNullOrEmpty(mUnit))
                    {
                        totalPrice = result.Where(x => x.MUnit == mUnit).FirstOrDefault();
                        if (totalPrice == null)
                        {
                            totalPrice = new TotalPrice { MUnit = mUnit };
                            result.Add(totalPrice);
                        }
                        totalPrice.Price += averagePrice.AveragePriceAdd;
                    }
                    else
                    {
                        totalPrice = result.Where(x => x.MUnit == CustomsRuleTypes.KGUnitCode).FirstOrDefault();
                        if (totalPrice == null)
                        {
                            totalPrice = new TotalPrice { MUnit = CustomsRuleTypes.KGUnitCode };
                            result.Add(totalPrice);
                        }
                        totalPrice.Price += averagePrice.AveragePrice;
                    }
                    totalPrice.Count += 1;
                    // Countries are counted as changes between consecutive rows, which only gives
                    // distinct countries because the query orders by applycountry; for example A,
                    // A, B counts 2.
                    if (country != averagePrice.ApplyCountry)
                    {
                        result.TotalCountries += 1;
                        country = averagePrice.ApplyCountry;
                    }
                    // Supplies sum AccountedGoods over all rows, regardless of unit or country.
                    result.TotalSupplies += averagePrice.AccountedGoods;
                }
                return result;
            }
        }
    }
}
