/*
 * Contract-row models with change tracking, a typed list that creates new rows, and the payment
 * row stored in the ContractPayCalc table. Setters go through SetProperty, which flags a row as
 * modified only while its owning contract is in edit mode; lists pass their owner on to rows and
 * give new rows negative ids. ClonePayment turns a computed CustomsPayment into a row, and Assign,
 * DeepClone and Equals copy and compare its persisted fields.
 */
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.SQLite;
using SQLite;
using ru.meldenix.customs.handbook.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ru.meldenix.customs.handbook.Models
{
    /// <summary>
    /// Base for rows that track their own edits; members marked [Ignore] are not mapped to columns
    /// by SQLite-net, while _id is the primary key.
    /// </summary>
    public abstract class BaseContractModel : Java.Lang.Object
    {
        private bool _modified = false;

        [PrimaryKey]
        public int _id { get; set; }

        [Ignore]
        public bool IsNew { get; set; }

        [Ignore]
        public virtual bool EditMode { get; set; }

        [Ignore]
        public virtual bool Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                _modified = value;
            }
        }

        /// <summary>
        /// Reads the backing field directly, so it reports this row's own flag even where a
        /// subclass overrides Modified.
        /// </summary>
        [Ignore]
        public bool ItselfModified
        {
            get
            {
                return _modified;
            }
        }

        /// <summary>
        /// Stores value only when it differs from the field under the default equality comparer;
        /// for strings, a change from null to the empty string is skipped and does not count as an
        /// edit.
        /// </summary>
        protected void SetProperty<T>(ref T field, T value)
        {
            if (!System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value))
            {
                // Only string fields can fail this test: a non-string T stops at the first clause,
                // and value cannot be null here because null equals null above.
                if (typeof(T) != typeof(string) || field != null || value.ToString() != string.Empty)
                {
                    field = value;
                    // Sets the flag to EditMode rather than true, so a change made outside edit
                    // mode leaves Modified false and also clears an earlier true.
                    Modified = EditMode;
                }
            }
        }

        public abstract bool IsEmpty();
    }

    /// <summary>
    /// Row that belongs to a contract; its edit mode is the owner's, so with no owner the setters
    /// leave Modified false.
    /// </summary>
    public abstract class BaseOwnedContractModel : BaseContractModel
    {
        protected ContractModel _owner;
        [Ignore]
        public ContractModel Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                SetOwner(value);
            }
        }
        [Ignore]
        public override bool EditMode
        {
            get
            {
                return _owner != null && _owner.EditMode;
            }
        }
        protected virtual void SetOwner(ContractModel owner)
        {
            _owner = owner;
        }
    }

    public class BaseContractList<T> : System.Collections.Generic.List<T>
        where T : BaseOwnedContractModel, new()
    {
        private ContractModel _owner;

        /// <summary>
        /// Counts down from -1, giving new rows the ids -1, -2, -3 and so on, distinct within this
        /// list.
        /// </summary>
        private int _nextId = -1;

        private int NextId()
        {
            return _nextId--;
        }

        public virtual bool Modified
        {
            get
            {
                return this.Any(x => x.Modified);
            }
        }

        public ContractModel Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                // Rewrites the owner on every row already in the list; rows later added through
                // Add rather than New do not pick it up.
                _owner = value;
                foreach (var item in this)
                {
                    item.Owner = value;
                }
            }
        }

        /// <summary>
        /// Empty when there are no rows or a single row that is itself empty; two empty rows count
        /// as not empty.
        /// </summary>
        public bool IsEmpty()
        {
            return Count == 0 ||
                (Count == 1 && this[0].IsEmpty());
        }

        /// <summary>
        /// Attaches the new row to the list's owner before anything else, then marks it new with
        /// the next negative id; Modified is assigned directly, not through SetProperty, so the row
        /// is flagged even outside edit mode.
        /// </summary>
        public virtual T New()
        {
            var result = new T();
            result.Owner = _owner;
            result.IsNew = true;
            result._id = NextId();
            result.Modified = true;
            this.Add(result);
            return result;
        }
    }

    #region Coдержимое отношения (БД)

    /// <summary>
    /// Payment line of a contract goods entry; Parent links to that entry and is not persisted,
    /// while fk_ContractGoods is a plain column that bypasses SetProperty.
    /// </summary>
    [Table("ContractPayCalc")]
    public class ContractPayCalcModel : BaseOwnedContractModel, IEquatable<ContractPayCalcModel>
    {
        [Ignore]
        public ContractGoodsModel Parent { get; set; }

        /// <summary>
        /// Base and the Reject fields are not checked; emptiness of numbers follows
        /// CommonUtil.Empty.
        /// </summary>
        public override bool IsEmpty()
        {
            return string.IsNullOrEmpty(_paymentCode) &&
                CommonUtil.Empty(_rate) &&
                CommonUtil.Empty(_paymentSum);
        }

        public bool IsOnlyPosition()
        {
            return _internalRatePos > 0 &&
                CommonUtil.Empty(_rate) &&
                CommonUtil.Empty(_base) &&
                CommonUtil.Empty(_paymentSum);
        }

        public int fk_ContractGoods { get; set; }

        private int _internalCode;
        public int InternalCode
        {
            get
            {
                return _internalCode;
            }
            set { SetProperty(ref _internalCode, value); }
        }

        private int _orderNumber;
        public int OrderNumber
        {
            get
            {
                return _orderNumber;
            }
            set { SetProperty(ref _orderNumber, value); }
        }

        private string _paymentCode;
        public string PaymentCode
        {
            get
            {
                return _paymentCode;
            }
            set { SetProperty(ref _paymentCode, value); }
        }

        private double _base;
        public double Base
        {
            get
            {
                return _base;
            }
            set { SetProperty(ref _base, value); }
        }

        private double _rate;
        public double Rate
        {
            get
            {
                return _rate;
            }
            set { SetProperty(ref _rate, value); }
        }

        private string _rateSign;
        public string RateSign
        {
            get
            {
                return _rateSign;
            }
            set { SetProperty(ref _rateSign, value); }
        }

        private string _rateUnitCode;
        public string RateUnitCode
        {
            get
            {
                return _rateUnitCode;
            }
            set { SetProperty(ref _rateUnitCode, value); }
        }

        private double _rateFactor;
        public double RateFactor
        {
            get
            {
                return _rateFactor;
            }
            set { SetProperty(ref _rateFactor, value); }
        }

        private double _paymentSum;
        public double PaymentSum
        {
            get
            {
                return _paymentSum;
            }
            set { SetProperty(ref _paymentSum, value); }
        }

        private string _paymentWay;
        public string PaymentWay
        {
            get
            {
                return _paymentWay;
            }
            set { SetProperty(ref _paymentWay, value); }
        }

        private string _paymentNote;
        public string PaymentNote
        {
            get
            {
                return _paymentNote;
            }
            set { SetProperty(ref _paymentNote, value); }
        }

        private int _internalRatePos;
        public int InternalRatePos
        {
            get
            {
                return _internalRatePos;
            }
            set { SetProperty(ref _internalRatePos, value); }
        }

        private string _orderName;
        public string OrderName
        {
            get
            {
                return _orderName;
            }
            set { SetProperty(ref _orderName, value); }
        }

        private int _orderID;
        public int OrderID
        {
            get
            {
                return _orderID;
            }
            set { SetProperty(ref _orderID, value); }
        }

        //Почти тоже самое, что в группе переменных выше, только для альтернативной ставки
        private double _rejectBase;
        public double RejectBase
        {
            get
            {
                return _rejectBase;
            }
            set { SetProperty(ref _rejectBase, value); }
        }

        private double _rejectRate;
        public double RejectRate
        {
            get
            {
                return _rejectRate;
            }
            set { SetProperty(ref _rejectRate, value); }
        }

        private string _rejectRateSign;
        public string RejectRateSign
        {
            get
            {
                return _rejectRateSign;
            }
            set { SetProperty(ref _rejectRateSign, value); }
        }

        private string _rejectRateUnitCode;
        public string RejectRateUnitCode
        {
            get
            {
                return _rejectRateUnitCode;
            }
            set { SetProperty(ref _rejectRateUnitCode, value); }
        }

        private double _rejectRateFactor;
        public double RejectRateFactor
        {
            get
            {
                return _rejectRateFactor;
            }
            set { SetProperty(ref _rejectRateFactor, value); }
        }

        private double _rejectPaymentSum;
        public double RejectPaymentSum
        {
            get
            {
                return _rejectPaymentSum;
            }
            set { SetProperty(ref _rejectPaymentSum, value); }
        }

        /// <summary>
        /// Parent and Owner must be set first: duty and excise payments read codes from Parent, and
        /// most branches read the contract through _owner. Fields are flagged modified only when
        /// the contract is in edit mode.
        /// </summary>
        public void ClonePayment(CustomsPayment payment, SavePaymentsMode mode) //Это необходимо, чтобы сразу выполнить все расчеты переменных из CustomsPayment
        {
            CustomsRate rate = payment.Rates[payment.ValidRate];
            Rate resultRate;
            this.InternalCode = (int)payment.InternalType;
            // The goods entry's code is used only when non-empty; otherwise, and for any other
            // payment type, rate.Code is taken.
            if (payment.InternalType == PaymentType.ptDuty && !string.IsNullOrEmpty(Parent.DutyPaymentCode)) //По пошлине получим код из реквизита Таможенный платеж этой же графы
            {
                this.PaymentCode = Parent.DutyPaymentCode;
            }
            else if (payment.InternalType == PaymentType.ptExcise && !string.IsNullOrEmpty(Parent.ExcisePaymentCode)) //По акцизу тоже
            {
                this.PaymentCode = Parent.ExcisePaymentCode;
            }
            else
                this.PaymentCode = rate.Code;

            // smAddRate is checked first, so it selects AddRate even when SuitableRate names Max
            // or Alt; with no flag and any other SuitableRate the base Rate is used.
            if (mode.HasFlag(SavePaymentsMode.smAddRate))
            {
                resultRate = rate.AddRate;
            }
            else if (rate.SuitableRate == SuitableRate.Max)
            {
                resultRate = rate.MaxRate;
            }
            else if (rate.SuitableRate == SuitableRate.Alt)
            {
                resultRate = rate.AltRate;
            }
            else
            {
                resultRate = rate.Rate;
            }

            // Under smTempImp2 the base is the chosen rate's sum to two places, with rate 3 and
            // sign "%"; unit code and factor below still come from the chosen rate.
            if (mode.HasFlag(SavePaymentsMode.smTempImp2))
            {
                Base = System.Math.Round(resultRate.Sum, 2, System.MidpointRounding.AwayFromZero);
                Rate = 3;
                RateSign = "%";
            }
            else
            {
                // Rounding is away from zero, so a rate value of 2.0625 becomes 2.063; under
                // smDevelPref a rate value of 10 becomes 10 × 1.333333 = 13.333.
                Base = System.Math.Round(resultRate.Base, 6, System.MidpointRounding.AwayFromZero);
                if (mode.HasFlag(SavePaymentsMode.smDevelPref))
                {
                    Rate = System.Math.Round(resultRate.RateValue * 1.333333, 3, System.MidpointRounding.AwayFromZero);
                }
                else
                {
                    Rate = System.Math.Round(resultRate.RateValue, 3, System.MidpointRounding.AwayFromZero);
                }
                RateSign = resultRate.RateSign;
            }
            RateUnitCode = resultRate.UnitCode;
            RateFactor = System.Math.Round(resultRate.Factor, 3, System.MidpointRounding.AwayFromZero);
            OrderID = rate.RegulatoryDoc.ID;
            // With smTempImp2 and a sum of 1000, a non-imputed payment over a TempImportPeriod of
            // 4 gives 1000 × 0.03 × 4 = 120, an imputed one 30; smDevelPref turns 1000 into
            // 1333.33.
            if (mode.HasFlag(SavePaymentsMode.smTempImp2))
            {
                if (!payment.Imputation)
                    PaymentSum = System.Math.Round(resultRate.Sum * 0.03 * _owner.TempImportPeriod, 2, System.MidpointRounding.AwayFromZero);
                else
                    PaymentSum = System.Math.Round(resultRate.Sum * 0.03, 2, System.MidpointRounding.AwayFromZero);
            }
            else if (mode.HasFlag(SavePaymentsMode.smDevelPref))
            {
                PaymentSum = System.Math.Round(resultRate.Sum * 1.333333, 2, System.MidpointRounding.AwayFromZero);
            }
            else
            {
                PaymentSum = System.Math.Round(resultRate.Sum, 2, System.MidpointRounding.AwayFromZero);
            }

            // Warranties, imputation, smTempImp or smDevelPref give "УР" when PaymentsFreeMode
            // allows it for the contract's mode and date, otherwise "УН", and warranties always
            // "УН". Next, smTempImp2 gives "ВВ", then transit mode rules for the contract date
            // give "ИУ", and anything else "БН"; a mode holding both smTempImp and smTempImp2
            // takes the first branch.
            if (payment.InternalType == PaymentType.ptWarranties ||
                payment.Imputation ||
                ((mode & (SavePaymentsMode.smTempImp | SavePaymentsMode.smDevelPref)) != 0))
            {
                if (payment.InternalType != PaymentType.ptWarranties &&
                    CustomsRuleLibrary.PaymentsFreeMode(_owner.CustomsMode, _owner.ContractDate))
                {
                    PaymentWay = "УР";
                }
                else
                {
                    PaymentWay = "УН";
                }
            }
            else if (mode.HasFlag(SavePaymentsMode.smTempImp2))
            {
                PaymentWay = "ВВ";
            }
            else if (CustomsRuleLibrary.GetModeRules(_owner.ContractDate) == ModeRulesType.mrTransit)
            {
                PaymentWay = "ИУ";
            }
            else
            {
                PaymentWay = "БН";
            }
            PaymentNote = rate.Note;
            InternalRatePos = payment.ValidRate;
            // The rate not chosen must have a non-empty value: AltRate when SuitableRate is not
            // Alt, Max included, or the base Rate when it is Alt. When neither this branch nor the
            // next applies, the Reject fields keep their previous values.
            if ((mode & (SavePaymentsMode.smAddRate | SavePaymentsMode.smTempImp2 | SavePaymentsMode.smDevelPref2)) == 0 &&
                    ((rate.SuitableRate != SuitableRate.Alt && !CommonUtil.Empty(rate.AltRate.RateValue)) ||
                    (rate.SuitableRate == SuitableRate.Alt && !CommonUtil.Empty(rate.Rate.RateValue))))
            { //Если это не режим "Добавочная ставка", "Производство", то пробуем получить альтернативную ставку для печати
                //Заполняются переменные, начинающиеся со слова Reject
                if (rate.SuitableRate != SuitableRate.Alt)
                {
                    resultRate = rate.AltRate;
                }
                else
                {
                    resultRate = rate.Rate;
                }
                RejectBase = System.Math.Round(resultRate.Base, 6, System.MidpointRounding.AwayFromZero);
                RejectRate = System.Math.Round(resultRate.RateValue, 3, System.MidpointRounding.AwayFromZero);
                RejectRateSign = resultRate.RateSign;
                RejectRateUnitCode = resultRate.UnitCode;
                RejectRateFactor = System.Math.Round(resultRate.Factor, 3, System.MidpointRounding.AwayFromZero);
                RejectPaymentSum = System.Math.Round(resultRate.Sum, 2, System.MidpointRounding.AwayFromZero);
            }
            else if (_owner.PersonalUseSign && payment.InternalType == PaymentType.pkRecyclingDeposit && payment.Rates.Count == 2)
            {  //8.xx производство
                if (payment.ValidRate == 0)
                {
                    rate = payment.Rates[1];
                }
                else
                {
                    rate = payment.Rates[0];
                }
                // Only a rate whose Note is "!" is used; RejectPaymentSum then takes the rounded
                // rate value rather than a sum, and RejectBase and RejectRateFactor are left as
                // they were.
                if (rate.Note == "!")
                {
                    resultRate = rate.Rate;
                    RejectRate = System.Math.Round(resultRate.RateValue, 3, System.MidpointRounding.AwayFromZero);
                    RejectRateSign = resultRate.RateSign;
                    RejectRateUnitCode = resultRate.UnitCode;
                    RejectPaymentSum = System.Math.Round(resultRate.RateValue, 2, System.MidpointRounding.AwayFromZero);
                }
            }
        }

        /// <summary>
        /// Copies every persisted value except _id through the setters, so SetProperty rules apply:
        /// a null field is not changed to an empty source string, and Modified follows this row's
        /// EditMode. Owner and Parent are not copied.
        /// </summary>
        public void Assign(ContractPayCalcModel source)
        {
            this.fk_ContractGoods = source.fk_ContractGoods;
            this.InternalCode = source.InternalCode;
            this.OrderNumber = source.OrderNumber;
            this.PaymentCode = source.PaymentCode;
            this.Base = source.Base;
            this.Rate = source.Rate;
            this.RateSign = source.RateSign;
            this.RateUnitCode = source.RateUnitCode;
            this.RateFactor = source.RateFactor;
            this.PaymentSum = source.PaymentSum;
            this.PaymentWay = source.PaymentWay;
            this.PaymentNote = source.PaymentNote;
            this.InternalRatePos = source.InternalRatePos;
            this.OrderName = source.OrderName;
            this.OrderID = source.OrderID;
            this.RejectBase = source.RejectBase;
            this.RejectRate = source.RejectRate;
            this.RejectRateSign = source.RejectRateSign;
            this.RejectRateUnitCode = source.RejectRateUnitCode;
            this.RejectRateFactor = source.RejectRateFactor;
            this.RejectPaymentSum = source.RejectPaymentSum;
        }

        /// <summary>
        /// Parent is shared, not cloned. Assign runs before Owner is set, so EditMode is false
        /// during the copy and the clone starts with Modified false, _id 0 and IsNew false.
        /// </summary>
        public ContractPayCalcModel DeepClone()
        {
            ContractPayCalcModel result = new ContractPayCalcModel { Parent = Parent };
            result.Assign(this);
            result.Owner = this.Owner;
            return result;
        }
        /// <summary>
        /// Compares the fields Assign copies except fk_ContractGoods, and ignores _id, Parent and
        /// Owner, so a clone equals its source; doubles use Equals, so two NaN values match.
        /// </summary>
        public bool Equals(ContractPayCalcModel other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return _internalCode == other._internalCode && _orderNumber == other._orderNumber && string.Equals(_paymentCode, other._paymentCode) && _base.Equals(other._base) && _rate.Equals(other._rate) && string.Equals(_rateSign, other._rateSign) && string.Equals(_rateUnitCode, other._rateUnitCode) && _rateFactor.Equals(other._rateFactor) && _paymentSum.Equals(other._paymentSum) && string.Equals(_paymentWay, other._paymentWay) && string.Equals(_paymentNote, other._paymentNote) && _internalRatePos == other._internalRatePos && string.Equals(_orderName, other._orderName) && _orderID == other._orderID && _rejectBase.Equals(other._rejectBase) && _rejectRate.Equals(other._rejectRate) && string.Equals(_rejectRateSign, other._rejectRateSign) && string.Equals(_rejectRateUnitCode, other._rejectRateUnitCode) && _rejectRateFactor.Equals(other._rejectRateFactor) && _rejectPaymentSum.Equals(other._rejectPaymentSum);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requires the exact same runtime type, so a subclass instance never equals a base
            // instance.
            if (obj.GetType() != this.GetType())
                return false;
            return Equals((ContractPayCalcModel)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    #endregion
}
