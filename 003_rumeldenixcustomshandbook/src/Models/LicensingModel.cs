/*
 * Goods-code range rows: GoodsCodeRangeModel holds an _id with begin and end codes, and
 * LicensingModel adds requirement data.
 */
using Java.Lang;
using SQLite;
using System.Collections.Generic;

namespace ru.meldenix.customs.handbook.Models;

public class GoodsCodeRangeModel : Object, IGoodsCodeRangeModel
{
  public int _id { get; set; }

  public string BeginCode { get; set; }

  public string EndCode { get; set; }

  /// <summary>
  /// The base range has no conditions and returns null; subclasses return dictionaries with
  /// lowercase keys.
  /// </summary>
  public virtual Dictionary<string, object> ToConditional() => null;
}

public class LicensingModel : GoodsCodeRangeModel, ILicensingModel
{
  public int Requirement { get; set; }

  public string ApplyCountries { get; set; }

  public string Note { get; set; }

  public override Dictionary<string, object> ToConditional() => new()
  {
    { "requirement", Requirement },
    { "applycountries", ApplyCountries}
  };
}
