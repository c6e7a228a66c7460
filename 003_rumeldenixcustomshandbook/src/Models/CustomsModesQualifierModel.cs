/*
 * Dated customs-mode record; _CodeView wraps Code in square brackets, or returns empty when Code
 * is missing, and ToString prints Name, then Code.
 */
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Models;

public class CustomsModesQualifierModel : CommonQualifierDatedModel
{
  /// <summary>
  /// Типографский код режима
  /// </summary>
  public override string? _CodeView
  {
    get
    {
      if (string.IsNullOrEmpty(Code))
        return string.Empty;

      return $"[{Code}]";
    }
  }

  public override string ToString() => $"{Name} {Code}";
}
