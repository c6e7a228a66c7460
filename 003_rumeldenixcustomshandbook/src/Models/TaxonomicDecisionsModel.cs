/*
 * Dated taxonomic-decision record shown by goods code, with Name as the text and the formatted
 * code as the title.
 */
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Utils;
using System;

namespace ru.meldenix.customs.handbook.Models;

public class TaxonomicDecisionsModel: CommonQualifierDatedModel
{

  public string? Note { get; set; }

  public override string? _CodeView
  {
    get
    {
      // An empty code shows as " -" instead of being passed to the formatter.
      if (string.IsNullOrEmpty(Code))
        return " -";
      return CustomsRuleLibrary.GoodsCodeTypographicView(Code);
    }
  }

  public override string? _Text => Name;

  public override string? _Title => _CodeView;

  /// <summary>
  /// When CommonUtil.Empty reports EndDate as empty, ToString reads "на" plus today's date;
  /// otherwise it reads "до" plus EndDate.
  /// </summary>
  public DateTime _State => CommonUtil.Empty(EndDate) ? DateTime.Today : EndDate;

  public override string ToString()
  {
    string prefix = CommonUtil.Empty(EndDate) ? "на" : "до";
    return $"{Name} {Code} {prefix} {_State.ToString(CommonConstants.DateFormat)}";
  }
}
