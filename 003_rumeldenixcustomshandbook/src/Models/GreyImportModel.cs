/*
 * Dated grey-import record with position and subposition numbers and a document reference.
 */
namespace ru.meldenix.customs.handbook.Models;

public class GreyImportModel : CommonQualifierDatedModel
{
  public int Position { get; set; }

  public int SubPosition { get; set; }

  public string DName { get; set; }

  public string DComment { get; set; }

  public int DocID { get; set; }
}
