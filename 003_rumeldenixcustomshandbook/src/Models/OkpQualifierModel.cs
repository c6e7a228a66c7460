/*
 * OKP record with an integer check number; _CodeView formats Code through
 * CustomsRuleLibrary.OkpCodeTypographicView.
 */
using ru.meldenix.customs.handbook.CustomsTools;
using SQLite;

namespace ru.meldenix.customs.handbook.Models;

public class OkpQualifierModel: CommonQualifierModel
{
  public int CheckNumber { get; set; }

  public override string? _CodeView => CustomsRuleLibrary.OkpCodeTypographicView(Code);
}
