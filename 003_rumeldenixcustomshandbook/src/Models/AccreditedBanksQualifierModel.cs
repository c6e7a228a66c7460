/*
 * Bank record that extends the simplified bank model with registration codes, contact numbers,
 * licence dates and yes/no operation flags, all as plain settable properties with no logic of
 * their own.
 */
namespace ru.meldenix.customs.handbook.Models
{
    public class AccreditedBanksQualifierModel : AccreditedBanksSimplifiedModel
    {
        public string OKPO { get; set; }
        public string ParentOKPO { get; set; }
        public string OGRNID { get; set; }
        public string INNID { get; set; }
        public string KPPCode { get; set; }
        public string Status { get; set; }
        public double CapitalAmount { get; set; }
        public string PressCount { get; set; }
        public string PhoneNumber { get; set; }
        public string FaxNumber { get; set; }
        /// <summary>
        /// The three licence dates are non-nullable DateTime, so a date that was never set reads as
        /// DateTime.MinValue.
        /// </summary>
        public System.DateTime BankLicenseDate { get; set; }
        public System.DateTime CurrencyLicenseDate { get; set; }
        public System.DateTime PhysicalLicenseDate { get; set; }
        public bool ClientsCountSign { get; set; }
        public bool IntOperationsSign { get; set; }
        public bool ExchangeSign { get; set; }
        public bool CreditSign { get; set; }
        public bool NotTradeSign { get; set; }
    }

}
