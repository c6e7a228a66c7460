/*
 * Payment-rate row over a goods-code range: three rate groups (main, additional and alternative),
 * each with a value, a sign and a measure-unit code, plus application limits, a payment code, a
 * preference, a note, and the document's name, comment and dates.
 */
using Java.Lang;
using System;
using System.Collections.Generic;

namespace ru.meldenix.customs.handbook.Models;

public class PaymentsModel : GoodsCodeRangeModel, IPaymentsModel
{
  //PaymentsData
  public double Rate { get; set; }

  public string RateSign { get; set; }

  public string MeasureUnitCode { get; set; }

  public double AddRate { get; set; }

  public string AddRateSign { get; set; }
  public string AddMeasureUnitCode { get; set; }

  public double AltRate { get; set; }

  public string AltRateSign { get; set; }

  public string AltMeasureUnitCode { get; set; }

  public string ApplyCountries { get; set; }

  public double ApplyMinValue { get; set; }

  public double ApplyMaxValue { get; set; }

  public int ApplyMinSign { get; set; }

  public string PaymentCode { get; set; }

  public string Preference { get; set; }

  public string Note { get; set; }

  //NSICustomsPayments
  public int DocID { get; set; }

  public string Name { get; set; }

  public string Comment { get; set; }

  public DateTime BeginDate { get; set; }

  public DateTime EndDate { get; set; }

  /// <summary>
  /// Exposes the three rate values and ApplyCountries under lowercase keys, boxed as objects;
  /// signs, units and the min/max limits are left out of the conditions.
  /// </summary>
  public override Dictionary<string, object> ToConditional() => new()
  {
    { "rate", Rate },
    { "altrate", AltRate },
    { "addrate", AddRate },
    { "applycountries", ApplyCountries}
  };
}
