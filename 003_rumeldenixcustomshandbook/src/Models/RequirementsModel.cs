/*
 * Requirement row over a goods-code range. It combines requirement data (kind, countries, RCD,
 * note) with document details: a name, a comment, integer flags, customs mode codes, factors, a
 * test amount, contents, integer fk_ fields and dates.
 */
using Android.Util;
using Java.Lang;
using SQLite;
using System;
using System.Collections.Generic;

namespace ru.meldenix.customs.handbook.Models
{
  public class RequirementsModel : GoodsCodeRangeModel, IRequirementsModel
  {
    public int Requirement { get; set; }

    public string ApplyCountries { get; set; }
    
    public string RCD { get; set; }

    public string Note { get; set; }

    //NSICustomsPayments

    public int DocID { get; set; }

    public string Name { get; set; }

    public string Comment { get; set; }

    public int DoublePurposeSign { get; set; }

    public string CustomsModeCodes { get; set; }

    public string Factors { get; set; }

    public string TestAmount { get; set; }

    public string Contents { get; set; }

    public int AddSheetSign { get; set; }

    public int fk_TaxBaseExplan { get; set; }

    public int fk_AgreeingDepartments { get; set; }

    public int fk_GivingDepartments { get; set; }

    public int fk_PresentedDocumentTypes { get; set; }

    public DateTime BeginDate { get; set; }

    public DateTime EndDate { get; set; }

    /// <summary>
    /// Conditions carry requirement, countries, RCD and note under lowercase keys; unlike
    /// LicensingModel, RCD and note are included, and null strings are stored as null values.
    /// </summary>
    public override Dictionary<string, object> ToConditional() => new()
    {
      { "requirement", Requirement },
      { "applycountries", ApplyCountries },
      { "rcd", RCD },
      { "note", Note }
    };


  }
}
