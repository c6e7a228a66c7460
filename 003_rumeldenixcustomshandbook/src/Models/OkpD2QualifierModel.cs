/*
 * OKPD2 record; TnvedCodes receives the comma-joined group_concat column from the view query.
 */
namespace ru.meldenix.customs.handbook.Models;

public class OkpD2QualifierModel: CommonQualifierModel
{
  public string TnvedCodes { get; set; }

  public string Note { get; set; }
}
