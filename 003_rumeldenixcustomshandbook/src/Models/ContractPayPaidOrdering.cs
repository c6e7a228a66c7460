/*
 * Orders paid-payment records by InternalCode, then ordinally by PaymentCode, so records with the
 * same code sort together.
 */
using System;
using System.Collections.Generic;

namespace ru.meldenix.customs.handbook.Models
{
	public class ContractPayPaidOrdering : IComparer<ContractPayPaidModel>
	{
		public int Compare(ContractPayPaidModel x, ContractPayPaidModel y)
		{
			int result = x.InternalCode.CompareTo(y.InternalCode);
			if (result == 0)
				result = string.Compare(x.PaymentCode, y.PaymentCode, StringComparison.Ordinal);
			return result;
		}
	}
}
