/*
 * Full world-country record adding English and trade names, a region number and ATA convention
 * flags, with computed _Region and _BeginDate used by the country detail view.
 */
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Utils;
using SQLite;
using System;

namespace ru.meldenix.customs.handbook.Models;

public class WorldCountriesQualifierModel : WorldCountriesSimplifiedModel
{
  public string EnglishName { get; set; }

  public int Region { get; set; }

  public string TradeName { get; set; }

  public bool KarnetATA { get; set; }

  public bool ATAB1 { get; set; }

  public bool ATAB2 { get; set; }

  public bool ATAB3 { get; set; }

  public bool ATAB5 { get; set; }

  public string _Region
  {
    get
    {
      
      var region = string.Empty;
      // Codes 1 to 4 and 6 map to continent names; 5, 0 and any other value give an empty string.
      switch (Region)
      {
        case 1:         // Страны Европы
          region = "Европа";
          break;
        case 2:         // Страны Азии
          region = "Азия";
          break;
        case 3:          // Страны Африки
          region = "Африка";
          break;
        case 4:          // Страны Америки
          region = "Америка";
          break;
        case 6:          // Страны Австралии и Океании
          region = "Австралия, Океания";
          break;
      }
      return region;
    }
  }

  /// <summary>
  /// Example: a BeginDate six years before today returns DateTime.MinValue, while one three years
  /// back is returned unchanged; a BeginDate that CommonUtil.Empty reports as empty is also
  /// returned as is.
  /// </summary>
  public DateTime _BeginDate
  {
    get {
      if (!CommonUtil.Empty(BeginDate))
        if (BeginDate < DateTime.Today.AddYears(-5))
          return DateTime.MinValue;
      return BeginDate;
    }
  }
}
