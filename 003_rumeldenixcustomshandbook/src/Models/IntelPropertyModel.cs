/*
 * Intellectual-property register record that replaces the display hooks: _Title is RegNumber,
 * _Text is the unescaped short name, and _CodeView combines Mktu with Code.
 */
using ru.meldenix.customs.handbook.Common;
using SQLite;
using System;

namespace ru.meldenix.customs.handbook.Models;

public class IntelPropertyModel : CommonQualifierModel
{
    public string RegNumber { get; set; }

    public string Commentary { get; set; }

    public string OwnerName { get; set; }

    public string UnEscapeOwnerName => UnEscape(OwnerName);

    public string UnEscapeShortName => UnEscape(ShortName);

    public string IntelRightNumber { get; set; }

    public DateTime IntelRightDate { get; set; }

    public string Agents { get; set; }

    public string Letters { get; set; }

    public byte[] Image { get; set; }

    public string Note { get; set; }

    public string UnEscapeNote => UnEscape(Note);

    public string Mktu { get; set; }

    /// <summary>
    /// EndDate is declared here because the base is the undated CommonQualifierModel.
    /// </summary>
    public DateTime EndDate { get; set; }

    public override string _CodeView
    {
      get
      {
        // Example: Mktu "9" and Code "A1" give "9/A1"; with Mktu empty the result is Code, with
        // Code empty it is Mktu, and with both empty it is Code.
        if (string.IsNullOrEmpty(Mktu) || string.IsNullOrEmpty(Code))
          return string.IsNullOrEmpty(Mktu) ? Code : Mktu;
        return $"{Mktu}/{Code}";
      }
    }

    public override string _Text => UnEscapeShortName;

    public override string _Title => RegNumber;

    public override string ToString() => $"{RegNumber} {Name} {UnEscapeOwnerName} {UnEscapeShortName} {_CodeView} {UnEscapeNote} {EndDate.ToString(CommonConstants.DateFormat)}";

    /// <summary>
    /// Only &amp;lt; and &amp;gt; are decoded; other entities stay as text, and null input returns
    /// null.
    /// </summary>
    private string? UnEscape(string? str) => str?.Replace("&lt;", "<").Replace("&gt;", ">");
}
