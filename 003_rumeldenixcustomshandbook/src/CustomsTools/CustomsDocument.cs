using System;
using System.Linq;

namespace ru.meldenix.customs.handbook.CustomsTools
{
    /// <summary>
    /// A currency rate on a date: Rate roubles for Factor units of the currency.
    /// </summary>
    public class CurrencyRate
    {
        public CurrencyRate()
        {
        }

        public CurrencyRate(string code, string name, double rate, int digitalCode, int factor, DateTime date)
        {
            Code = code;
            Name = name;
            Rate = rate;
            DigitalCode = digitalCode;
            Factor = factor;
            Date = date;
        }

        public string Code { get; set; }
        public string Name { get; set; }
        public int DigitalCode { get; set; }
        public double Rate { get; set; }
        public int Factor { get; set; }
        public DateTime Date { get; set; }
        /// <summary>The change from the previous rate.</summary>
        public double RateOffset { get; set; }

        /// <summary>Roubles for one unit of the currency; 0 when the rate is unknown.</summary>
        internal double UnitRate => Rate / (Factor == 0 ? 1 : Factor);
    }

    /// <summary>
    /// A customs document: date, direction (ИМ/ЭК), customs mode, countries, costs in roubles and
    /// its goods. CalculatePayments turns the rates the engine found for a good into amounts.
    /// The app supplies the currency rates and its imputation option.
    /// </summary>
    public abstract class GenericCustomsDocumentCore
    {
        protected GenericCustomsDocumentCore()
        {
            Goods = new CustomsGoods(this);
        }

        public CustomsGoods Goods { get; private set; }
        public DateTime Date { get; set; }
        public string Direction { get; set; }
        public string CustomsMode { get; set; }
        public string CountryCode { get; set; }
        public string TradingCountryCode { get; set; }
        public string RegCustomsCode { get; set; }
        public double CustomsCost { get; set; }
        public double EurRate { get; set; }
        /// <summary>The document is being shown rather than calculated.</summary>
        public bool ViewMode { get; set; }

        /// <summary>Whether conditionally accrued payments get amounts.</summary>
        public abstract bool ExpertCalculateImputation { get; }

        public abstract CurrencyRate NsiCurrencyRate(string code, DateTime date);

        public void CalculatePayments()
        {
            for (int i = 0; i < Goods.Count; i++)
                CalculatePayments(i);
        }

        /// <summary>
        /// Fills Base and Sum of every rate of the good and picks the suitable part of each rate.
        /// An ad valorem rate is taken from the customs cost, for excise with the duties added and
        /// for VAT with the duties and the excise added (payments that are not paid are left out
        /// of these bases); a specific rate is the quantity in its unit times the rate converted
        /// at the currency rate of the document date. Each amount is rounded to kopecks. Releases
        /// chosen in the good's preferences make their payments conditional.
        /// </summary>
        public void CalculatePayments(int goodsIndex)
        {
            CustomsGood good = Goods[goodsIndex];
            var preferences = GoodsPreferences.Read(good.Preferences, Date);
            foreach (var payment in good.Payments)
            {
                payment.Imputation = payment.EngineImputation ||
                    payment.InternalType == PaymentType.ptDuty && preferences.DutyExempt ||
                    payment.InternalType == PaymentType.ptExcise && preferences.ExciseExempt ||
                    payment.InternalType == PaymentType.ptVAT && preferences.VatExempt;
            }

            double duties = 0;
            foreach (var payment in good.Payments.Where(x => IsDuty(x.InternalType)))
                duties += CalculatePayment(good, payment, good.CustomsCost);
            double excise = CalculatePayment(good, good.Payments[PaymentType.ptExcise], good.CustomsCost + duties);
            CalculatePayment(good, good.Payments[PaymentType.ptVAT], good.CustomsCost + duties + excise);
            foreach (var payment in good.Payments.Where(x => !IsDuty(x.InternalType) && x.InternalType != PaymentType.ptExcise && x.InternalType != PaymentType.ptVAT))
                CalculatePayment(good, payment, good.CustomsCost);
        }

        private static bool IsDuty(PaymentType type) =>
            type == PaymentType.ptDuty || type == PaymentType.ptSpecialDuty || type == PaymentType.ptWarrantyDuty || type == PaymentType.pkImportDuty;

        /// <summary>
        /// Returns the amount of the chosen rate when the payment is paid, 0 otherwise.
        /// </summary>
        private double CalculatePayment(CustomsGood good, CustomsPayment payment, double costBase)
        {
            bool calculate = !payment.Imputation || ExpertCalculateImputation;
            foreach (var rate in payment.Rates)
            {
                foreach (var part in new[] { rate.Rate, rate.AltRate, rate.AddRate, rate.MaxRate })
                    CalculateRate(good, part, costBase, calculate);
                if (rate.SuitableRate == SuitableRate.Treaty)
                {
                    rate.Rate.Sum = Math.Round(TreatyAmount(rate), 2, MidpointRounding.AwayFromZero);
                    continue;
                }
                rate.SuitableRate = SuitableRate.Main;
                if (!rate.AltRate.IsEmpty && rate.AltRate.Sum > rate.Rate.Sum)
                    rate.SuitableRate = SuitableRate.Alt;
                if (!rate.MaxRate.IsEmpty && (rate.SuitableRate == SuitableRate.Alt ? rate.AltRate : rate.Rate).Sum > rate.MaxRate.Sum)
                    rate.SuitableRate = SuitableRate.Max;
            }
            var valid = payment.ValidItem;
            return valid == null || payment.Imputation ? 0 : valid.Amount;
        }

        private static double TreatyAmount(CustomsRate rate)
        {
            double amount = Math.Max(rate.Rate.Sum, rate.AltRate.Sum);
            if (!rate.MaxRate.IsEmpty)
                amount = Math.Min(amount, rate.MaxRate.Sum);
            return amount + rate.AddRate.Sum;
        }

        private void CalculateRate(CustomsGood good, Rate rate, double costBase, bool calculate)
        {
            rate.Base = 0;
            rate.Sum = 0;
            if (rate.IsEmpty || !calculate)
                return;
            double factor = Math.Abs(rate.Factor) < 1e-7 ? 1 : rate.Factor;
            if (rate.IsAdValorem)
            {
                rate.Base = rate.UnitCode == CustomsRuleTypes.AccountingCostCode ? good.Quantity(rate.UnitCode) : costBase;
                rate.Sum = Math.Round(rate.Base * rate.RateValue / 100.0 * factor, 2, MidpointRounding.AwayFromZero);
            }
            else
            {
                rate.Base = good.Quantity(rate.UnitCode);
                rate.Sum = Math.Round(rate.Base * rate.RateValue * CurrencyUnitRate(rate.RateSign) * factor, 2, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Roubles for one unit of the currency of a specific rate on the document date; 1 for
        /// roubles and for a rate with no currency.
        /// </summary>
        private double CurrencyUnitRate(string currency)
        {
            if (string.IsNullOrEmpty(currency) || CustomsRuleLibrary.RusCurrency(currency))
                return 1;
            return NsiCurrencyRate(currency, Date)?.UnitRate ?? 0;
        }

        /// <summary>
        /// A copy of the same kind with copies of the goods and their payments.
        /// </summary>
        public GenericCustomsDocumentCore DeepClone()
        {
            var result = (GenericCustomsDocumentCore)MemberwiseClone();
            result.Goods = new CustomsGoods(result);
            result.Goods.AddRange(Goods.Select(x => x.DeepClone(result)));
            return result;
        }
    }
}
