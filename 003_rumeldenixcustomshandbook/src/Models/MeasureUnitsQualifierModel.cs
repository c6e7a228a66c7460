/*
 * Dated measure-unit record with only the inherited code, name and dates.
 */
using ru.meldenix.customs.handbook.CustomsTools;

namespace ru.meldenix.customs.handbook.Models
{
  public class MeasureUnitsQualifierModel : CommonQualifierDatedModel
  {
  }
}
