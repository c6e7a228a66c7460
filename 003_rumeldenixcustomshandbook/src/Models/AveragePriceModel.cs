/*
 * Dated average-price record for a code: a price sign, a measure unit, an applying country, two
 * price and deflection pairs, and a count of accounted goods.
 */
namespace ru.meldenix.customs.handbook.Models;

public class AveragePriceModel : CommonQualifierDatedModel
{
    public int PriceSign { get; set; }

    public string MeasureUnitCode { get; set; }

    public string ApplyCountry { get; set; }

    public double AveragePrice { get; set; }

    public double AverageDeflection { get; set; }

    public double AveragePriceAdd { get; set; }

    public double AverageDeflectionAdd { get; set; }

    public int AccountedGoods { get; set; }
}
