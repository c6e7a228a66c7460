using System;
using System.Collections.Generic;
using System.Linq;

namespace ru.meldenix.customs.handbook.CustomsTools
{
    /// <summary>
    /// One part of a tariff rate: its value, "%" or the currency of a specific rate with the unit
    /// it is charged per, and a coefficient (0 when none). Base and Sum are filled by
    /// GenericCustomsDocumentCore.CalculatePayments: the customs cost or the quantity in UnitCode,
    /// and the amount in roubles.
    /// </summary>
    public class Rate
    {
        public double RateValue { get; set; }
        public string RateSign { get; set; }
        public string UnitCode { get; set; }
        public double Factor { get; set; }
        public double Base { get; set; }
        public double Sum { get; set; }

        internal bool IsEmpty => Math.Abs(RateValue) < 1e-7;

        internal bool IsAdValorem => RateSign == "%";

        public Rate DeepClone() => (Rate)MemberwiseClone();
    }

    /// <summary>
    /// The legal act a rate or requirement rests on: its id in the legislation base and its
    /// number and name for the link text.
    /// </summary>
    public class RegulatoryDoc
    {
        public int ID { get; set; }
        public string Number { get; set; }

        /// <summary>
        /// The act releases the goods from the payment (a zero rate without a sign in the tables).
        /// </summary>
        public bool DutyFree { get; set; }

        public RegulatoryDoc DeepClone() => (RegulatoryDoc)MemberwiseClone();
    }

    /// <summary>
    /// A rate of a payment valid for the goods: the main rate, the "but not less than" rate
    /// (AltRate), the added part (AddRate) and the "but not more than" cap (MaxRate), under the
    /// condition in Note and for the countries in ApplyCountries. Code holds the payment code, or
    /// several codes separated by commas for the user to choose from.
    /// </summary>
    public class CustomsRate
    {
        public string Code { get; set; }
        public Rate Rate { get; private set; } = new Rate();
        public Rate AltRate { get; private set; } = new Rate();
        public Rate AddRate { get; private set; } = new Rate();
        public Rate MaxRate { get; private set; } = new Rate();
        public string Note { get; set; }
        public RegulatoryDoc RegulatoryDoc { get; set; } = new RegulatoryDoc();
        public SuitableRate SuitableRate { get; set; }
        public string ApplyCountries { get; set; } = string.Empty;
        public string ApplyCountriesNote { get; set; }
        public string Preference { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }

        /// <summary>The good's quantity lies in the bounds of the rate's row, which meets its condition.</summary>
        internal bool BoundsMet { get; set; }

        /// <summary>
        /// The "no rate" entry offered among conditional rates: no value and no condition.
        /// </summary>
        public bool Empty => IsZero && string.IsNullOrEmpty(Note);

        internal bool IsZero => Rate.IsEmpty && AltRate.IsEmpty && AddRate.IsEmpty && MaxRate.IsEmpty;

        /// <summary>
        /// The amount of the rate: the suitable part and the added part.
        /// </summary>
        internal double Amount
        {
            get
            {
                Rate chosen = SuitableRate == SuitableRate.Alt ? AltRate : SuitableRate == SuitableRate.Max ? MaxRate : Rate;
                return SuitableRate == SuitableRate.Treaty ? Rate.Sum : chosen.Sum + AddRate.Sum;
            }
        }

        public CustomsRate DeepClone()
        {
            var result = (CustomsRate)MemberwiseClone();
            result.Rate = Rate.DeepClone();
            result.AltRate = AltRate.DeepClone();
            result.AddRate = AddRate.DeepClone();
            result.MaxRate = MaxRate.DeepClone();
            result.RegulatoryDoc = RegulatoryDoc.DeepClone();
            return result;
        }
    }

    public class CustomsRates : List<CustomsRate>
    {
    }

    /// <summary>
    /// A payment of a good with its rates; ValidRate is the index of the rate chosen (-1 while
    /// the user has to choose). Imputation marks a payment that is calculated but not paid
    /// (conditional accrual), because of a preference or a payment-free customs mode.
    /// </summary>
    public class CustomsPayment
    {
        public PaymentType InternalType { get; set; }
        public CustomsRates Rates { get; private set; } = new CustomsRates();
        public int ValidRate { get; set; }
        public bool Imputation { get; set; }

        /// <summary>
        /// Imputation that the engine decided from the country or the customs mode, before the
        /// preferences chosen by the user are added.
        /// </summary>
        internal bool EngineImputation { get; set; }

        /// <summary>
        /// Not taxed: no rate at all, or only zero rates of acts that release from the payment.
        /// </summary>
        public bool DutyFree => Rates.Count == 0 || Rates.All(x => x.IsZero && x.RegulatoryDoc.DutyFree);

        /// <summary>
        /// The chosen rate is missing or has no value.
        /// </summary>
        public bool RateIsEmpty => ValidRate < 0 || ValidRate >= Rates.Count || Rates[ValidRate].IsZero;

        internal CustomsRate ValidItem => ValidRate >= 0 && ValidRate < Rates.Count ? Rates[ValidRate] : null;

        /// <summary>
        /// No rates; with checkValue, also when no rate has a value.
        /// </summary>
        public bool Empty(bool checkValue) => Rates.Count == 0 || checkValue && Rates.All(x => x.IsZero);

        public CustomsPayment DeepClone()
        {
            var result = (CustomsPayment)MemberwiseClone();
            result.Rates = new CustomsRates();
            result.Rates.AddRange(Rates.Select(x => x.DeepClone()));
            return result;
        }
    }

    /// <summary>
    /// The payments of a good in PaymentType order. Indexed by a type it gives the payment of that
    /// type, or a detached empty one when the good has none.
    /// </summary>
    public class CustomsPayments : List<CustomsPayment>
    {
        public CustomsPayment this[PaymentType index] =>
            this.FirstOrDefault(x => x.InternalType == index) ?? new CustomsPayment { InternalType = index };

        internal CustomsPayment GetOrAdd(PaymentType type)
        {
            var result = this.FirstOrDefault(x => x.InternalType == type);
            if (result == null)
            {
                result = new CustomsPayment { InternalType = type };
                Add(result);
            }
            return result;
        }
    }

    /// <summary>
    /// A preference (release from a payment) the user may switch for one payment type.
    /// </summary>
    public class Preference
    {
        public PaymentType PayType { get; set; }
        public bool IsPreference { get; set; }
    }

    /// <summary>
    /// Indexed by a payment type it gives that type's preference, or null.
    /// </summary>
    public class Preferences : List<Preference>
    {
        public Preference this[PaymentType index] => this.FirstOrDefault(x => x.PayType == index);
    }
}
