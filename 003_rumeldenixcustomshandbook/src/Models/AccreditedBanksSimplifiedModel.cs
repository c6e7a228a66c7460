/*
 * Dated accredited-bank record adding an Address; ToString prints code, short name and address.
 */
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Models;

public class AccreditedBanksSimplifiedModel: CommonQualifierDatedModel
{
    public string Address { get; set; }

    public override string ToString() => $"{Code} {ShortName} {Address}";
}
