/*
 * Two note tables keyed by _id, each with an HRefName: one holds Contents text, the other Image
 * bytes; both derive from Java.Lang.Object.
 */
using Java.Lang;
using SQLite;

namespace ru.meldenix.customs.handbook.Models
{
  public class TnvedNoteHeadModel : Object
  {
    [PrimaryKey]
    public int _id { get; set; }

    public string HRefName { get; set; }

    public string Contents { get; set; }
  }

  public class TnvedNoteImagesModel : Object
  {
    [PrimaryKey]
    public int _id { get; set; }

    public string HRefName { get; set; }

    public byte[] Image { get; set; }
  }
}
