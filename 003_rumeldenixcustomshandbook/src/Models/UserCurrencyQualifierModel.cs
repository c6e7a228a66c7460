/*
 * Currency rate entered by the user, shown as its alpha code in brackets before the code and
 * printed with its rate to four decimals.
 */
using System;

namespace ru.meldenix.customs.handbook.Models
{
    public class UserCurrencyQualifierModel : CommonQualifierModel
    {
        public int OrderNumber { get; set; }
        public string AlphaCode { get; set; }
        public double Rate { get; set; }
        public int Amount { get; set; }
        public System.DateTime BeginDate { get; set; }

        public override string _CodeView
        {
            get
            {
                // Without an alpha code the view is empty even when Code is set; for example,
                // "EUR" and "978" give "[EUR] 978".
                if (string.IsNullOrEmpty(AlphaCode))
                    return string.Empty;

                return "[" + AlphaCode + "] " + Code;
            }
        }

        public override string ToString()
        {
            return $"{ShortName} {AlphaCode} {Code} {BeginDate.ToString("dd.MM.yyyy")} {Rate.ToString("#0.0000", System.Globalization.CultureInfo.InvariantCulture)} {Amount}";
        }

    }
}
