/*
 * Country record with an alpha code, a sign and an economic area; _CodeView shows "[alpha] code",
 * and _Note turns the country's mode flags at BeginDate into status text.
 */
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Models;

public class WorldCountriesSimplifiedModel: CommonQualifierDatedModel
{
  public string AlphaCode { get; set; }

  public int CountrySign { get; set; }

  public bool DutySign { get; set; }

  public string EconomicArea { get; set; }


  /// <summary>
  /// A country counts as empty only when the base fields and AlphaCode are all empty.
  /// </summary>
  public override bool IsEmpty() => base.IsEmpty() && string.IsNullOrEmpty(AlphaCode);

  /// <summary>
  /// Типографский код страны
  /// </summary>
  public override string? _CodeView
  {
    get
    {
      if (string.IsNullOrEmpty(AlphaCode))
        return string.Empty;
      
      return $"[{AlphaCode}] {Code}";
    }
  }

  public string _Note
  {
    get
    {
      string note;
      // Flags are fetched from NsiContent.WorldCountryModes on every read, keyed by AlphaCode and
      // BeginDate.
      CountryModes CountryModes = NsiContent.WorldCountryModes(AlphaCode, BeginDate);
      // The > 0 test is met when either flag is set.
      if ((CountryModes & (CountryModes.cmCstSng | CountryModes.cmUnionRussia)) > 0)
      {
        note = "СНГ";

        if ((CountryModes & (CountryModes.cmUnionRussia | CountryModes.cmCstEurasia)) > 0)
          note += $", член {((BeginDate.Year >= 2015) ? "ЕАЭС" : "соглашения о Таможенном союзе")}";

        if ((CountryModes & CountryModes.cmNoFreeTrade) == CountryModes.cmNoFreeTrade)
          note += ", не действует режим свободной торговли";
      }
      else
      {
        // Least-developed is tested first, so a country flagged as both least-developed and
        // developing is reported only as least developed.
        if ((CountryModes & CountryModes.cmLeastDeveloped) == CountryModes.cmLeastDeveloped)
          note = "Наименее развитая страна";
        else if ((CountryModes & CountryModes.cmDeveloping) == CountryModes.cmDeveloping)
          note = "Развивающаяся страна";
        else
          note = string.Empty;
        // The EU mark is appended in parentheses after a development status, or stands alone when
        // there is none.
        if ((CountryModes & CountryModes.cmUnionEurope) == CountryModes.cmUnionEurope)
          if (note != string.Empty)
            note += " (член ЕС)";
          else
            note = "Член ЕС";
      }

      // An empty note displays as " -".
      return note == string.Empty ? " -" : note;
    }
  }

  public override string ToString() => $"{ShortName} {AlphaCode} {Code} {_Note}";

  public string ToShortString() => $"{ShortName} {AlphaCode} {Code}";
}
