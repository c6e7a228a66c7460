/*
 * Currency record adding an alphabetic code; _CodeView shows "[alpha] code", or is empty when
 * AlphaCode is missing, so _Title falls back to ShortName.
 */
namespace ru.meldenix.customs.handbook.Models;

public class CurrencySimplifiedModel: CommonQualifierModel
{
  public string AlphaCode { get; set; }

  /// <summary>
  /// Типографский код валюты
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

  public override string ToString() => $"{ShortName} {AlphaCode} {Code}";
}
