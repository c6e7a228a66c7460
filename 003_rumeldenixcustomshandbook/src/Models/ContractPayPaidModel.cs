/*
 * Stores one paid-payment record in the ContractPayPaid table and gives it value equality over its
 * five data fields.
 */
using System;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.SQLite;
using SQLite;

namespace ru.meldenix.customs.handbook.Models
{
	[Table("ContractPayPaid")]
	public class ContractPayPaidModel : BaseOwnedContractModel, System.IEquatable<ContractPayPaidModel>
	{
		#region Private fields
		private int _internalCode;
		private string _paymentCode;
		private double _paymentSum;
		private string _currencyCode;
		private double _RURSum;
		#endregion
		#region Public methods
		/// <summary>
		/// fk_ContractHead and base members take no part. Sums are compared with double.Equals,
		/// which treats two NaN values as equal.
		/// </summary>
		public bool Equals(ContractPayPaidModel other)
		{
			if (other is null)
				return false;
			if (ReferenceEquals(this, other))
				return true;

			return _internalCode == other._internalCode
				&& string.Equals(_paymentCode, other._paymentCode)
				&& _paymentSum.Equals(other._paymentSum)
				&& string.Equals(_currencyCode, other._currencyCode)
				&& _RURSum.Equals(other._RURSum);
		}

		public override bool Equals(object obj)
		{
			if (obj is null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			// Requires the exact runtime type, so an instance of a derived type never equals one
			// of this type.
			if (obj.GetType() != GetType())
				return false;
			return Equals((ContractPayPaidModel)obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion

		/// <summary>
		/// A record with no payment code and an empty sum counts as empty regardless of currency or
		/// RURSum.
		/// </summary>
		public override bool IsEmpty() => string.IsNullOrEmpty(PaymentCode) && PaymentSum.Empty();
		public int fk_ContractHead { get; set; }
		public int InternalCode { get => _internalCode; set => SetProperty(ref _internalCode, value); }
		public string PaymentCode { get => _paymentCode; set => SetProperty(ref _paymentCode, value); }
		public double PaymentSum { get => _paymentSum; set => SetProperty(ref _paymentSum, value); }
		public string CurrencyCode { get => _currencyCode; set => SetProperty(ref _currencyCode, value); }
		public double RURSum { get => _RURSum; set => SetProperty(ref _RURSum, value); }
	}
}
