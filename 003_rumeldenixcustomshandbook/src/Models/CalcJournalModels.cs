/*
 * Journal rows for saved calculations that share an order number, contract date and payment total,
 * and render themselves as one space-separated line through ToString.
 */
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Models
{
    public class BaseCalcJournalModel : BaseQualifierModel
    {
        public int OrderNumber { get; set; }
        public System.DateTime ContractDate { get; set; }
        public double CustomsPaymentsAmount { get; set; }
    }

    public class ContractsCalcJournalModel : BaseCalcJournalModel
    {
        public string Direction { get; set; }
        public string CountryAlpha { get; set; }
        public int AmountGoods { get; set; }
        public string GoodsCodes { get; set; }

        public override string ToString()
        {
            // The amount goes through GetTableCostVisual, and the country is shown as its name on
            // the contract date followed by the code in brackets; a Direction of "ЭК" in any
            // letter case appends "Вывоз", any other value "Ввоз".
            return $"{Name} {ContractDate.ToString("dd.MM.yyyy")} {AmountGoods} {ru.meldenix.customs.handbook.CustomsTools.CustomsRuleLibrary.GetTableCostVisual(CustomsPaymentsAmount)} {NsiContent.WorldCountryName(CountryAlpha, ContractDate) + "[" + CountryAlpha + "]"} {GoodsCodes}" + (Direction.Equals("ЭК", System.StringComparison.OrdinalIgnoreCase) ? "Вывоз" : "Ввоз");
        }
    }

    public class PersonalCalcJournalModel : BaseCalcJournalModel
    {
        public string GoodsDescription { get; set; }
        public string GoodsCode { get; set; }

        public override string ToString()
        {
            // Same layout as the contract row, but with the goods description and code in place of
            // count, country and direction.
            return $"{Name} {ContractDate.ToString("dd.MM.yyyy")} {ru.meldenix.customs.handbook.CustomsTools.CustomsRuleLibrary.GetTableCostVisual(CustomsPaymentsAmount)} {GoodsDescription} {GoodsCode}";
        }
    }
}
