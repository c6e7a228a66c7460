/*
 * Dated delivery-place record tying a code to a customs mode, a transport code, country alpha
 * codes, several notes, an order number and a document reference (DName, DComment, DocID).
 */
namespace ru.meldenix.customs.handbook.Models;

public class DeliveryPlacesModel : CommonQualifierDatedModel
{
  public string CustomsMode { get; set; }

  public string TransportCode { get; set; }

  public string CountryAlpha { get; set; }

  public string OriginCountryAlpha { get; set; }

  public string Note { get; set; }

  public string GNote { get; set; }

  public string CCode { get; set; }

  public string CExceptCode { get; set; }

  public string CNote { get; set; }

  public int OrderNumber { get; set; }

  public string FootNote { get; set; }

  public string DName { get; set; }

  public string DComment { get; set; }

  public int DocID { get; set; }
}
