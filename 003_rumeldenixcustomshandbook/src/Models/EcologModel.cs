/*
 * Ecology-rate row over a goods-code range: a section, a rate with its sign and measure unit, a
 * note, document fields, and its own BeginDate and EndDate, because the base range model has no
 * dates.
 */
using ru.meldenix.customs.handbook.Utils;
using SQLite;
using System;

namespace ru.meldenix.customs.handbook.Models
{
  public class EcologModel : GoodsCodeRangeModel
  {
    public string Section { get; set; }

    public double Rate { get; set; }

    public string RateSign { get; set; }

    public string MeasureUnitCode { get; set; }

    public string Note { get; set; }

    public string DName { get; set; }

    public string DComment { get; set; }

    public int DocID { get; set; }

    public DateTime BeginDate { get; set; }

    public DateTime EndDate { get; set; }
  }
}
