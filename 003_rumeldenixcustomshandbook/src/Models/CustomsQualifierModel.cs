/*
 * Dated customs-office record holding registration identifiers, location, contact details and
 * capability flags; the computed _GoodsSign and _GoodsSignNote appear as display fields in the
 * customs edit-view definition.
 */
using ru.meldenix.customs.handbook.Utils;
using SQLite;

namespace ru.meldenix.customs.handbook.Models;

/// <summary>
/// Customs office record; GoodsSign is the stored int, and _GoodsSign tells whether it is nonzero.
/// </summary>
public class CustomsQualifierModel: CommonQualifierDatedModel
{
  public string OKPO { get; set; }

  public string OGRNID { get; set; }

  public string INNID { get; set; }

  public string KPPCode { get; set; }

  public string PostalIndex { get; set; }

  public string OKATO { get; set; }

  public string City { get; set; }

  public string Address { get; set; }

  public bool CustRegSign { get; set; }

  public bool ATASign { get; set; }

  public bool AdvRegSign { get; set; }

  public int GoodsSign { get; set; }

  public bool _GoodsSign => GoodsSign != 0;

  public string Phone { get; set; }

  public string Fax { get; set; }

  public string EMail { get; set; }

  public string _GoodsSignNote
  {
    get {
      // Only a GoodsSign of 2 yields the exception note; any other value, including 1, which still
      // makes _GoodsSign true, gives an empty string.
      if (GoodsSign != 2)        
        return string.Empty;
      return "Имеются исключения из обычных правил фактического вывоза (ввоза)товаров";
    }
  }
}
