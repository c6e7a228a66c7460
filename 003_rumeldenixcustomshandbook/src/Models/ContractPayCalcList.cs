/*
 * Lists the payment calculations of one goods line. Rows with InternalCode zero and rows with any
 * other code are compared, replaced or moved as separate groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Utils;
using CustomsRuleTypes = ru.meldenix.customs.handbook.CustomsTools.CustomsRuleTypes;

namespace ru.meldenix.customs.handbook.Models
{
	public class ContractPayCalcList : BaseContractList<ContractPayCalcModel>
	{
		#region Properties
		public ContractGoodsModel Parent { get; set; }
		#endregion

		#region Public methods
		public ContractPayCalcList DeepClone()
		{
			var result = new ContractPayCalcList
			{
				Owner = Owner,
				Parent = Parent
			};
			result.AddRange(this.Select(x => x.DeepClone()).ToList());

			return result;
		}

		/// <summary>
		/// Each new row gets the list's Parent and the current Count as its OrderNumber.
		/// </summary>
		public override ContractPayCalcModel New()
		{
			var result = base.New();
			result.Parent = Parent;
			result.OrderNumber = Count;

			return result;
		}

		public bool Equals(ContractPayCalcList payCalcs)
		{
			// Compares element by element in order, using the items' own equality.
			return this.SequenceEqual(payCalcs);
		}

		public bool EqualsCustomsDues(ContractPayCalcList payCalcs)
		{
			var dues = new ContractPayCalcList
			{
				Owner = Owner,
				Parent = Parent
			};
			ForEach(x =>
			{
				if (x.InternalCode == default(int))
					dues.Add(x);
			});

			return dues.SequenceEqual(payCalcs);
		}

		public bool EqualsTaxes(ContractPayCalcList payCalcs)
		{
			var taxes = new ContractPayCalcList
			{
				Owner = Owner,
				Parent = Parent
			};
			ForEach(x =>
			{
				if (x.InternalCode != default(int))
					taxes.Add(x);
			});

			return taxes.SequenceEqual(payCalcs);
		}

		public void AddCustomsDues(ContractPayCalcList payCalcs)
		{
			// Drops all zero-code rows and puts the given items themselves at the front, not
			// copies of them.
			RemoveAll(x => x.InternalCode == default(int));
			InsertRange(0, payCalcs);

			Parent.Modified = true;
		}

		public void AddPayments(ContractPayCalcList payCalcs)
		{
			// Drops all nonzero-code rows and appends copies made through New and Assign.
			RemoveAll(x => x.InternalCode != default(int));
			foreach (ContractPayCalcModel item in payCalcs)
				New().Assign(item);

			Parent.Modified = true;
		}

		public void ExchangeCustomsDues(ContractPayCalcList payCalcs)
		{
			// dues is a deferred query, so InsertRange must enumerate it before RemoveAll empties
			// its source.
			var dues = payCalcs.Where(x => x.InternalCode == default(int));
			InsertRange(0, dues);
			payCalcs.RemoveAll(x => x.InternalCode == default(int));
		}

		public void CalculatePayPaids(BaseContractList<ContractPayPaidModel> paids)
		{
			foreach (ContractPayCalcModel calc in this)
			{
				// Pipes around PaymentWay make the match exact, so a way listed in the string is
				// skipped but a partial value such as one letter cannot match inside an entry.
				if (!calc.PaymentSum.Empty() && "|УН|УР|".IndexOf("|" + calc.PaymentWay + "|", StringComparison.Ordinal) < 0)
				{
					ContractPayPaidModel paid = paids.FirstOrDefault(x => x.PaymentCode == calc.PaymentCode);
					if (paid == null)
					{
						paid = paids.New();
						paid.InternalCode = calc.InternalCode;
						paid.PaymentCode = calc.PaymentCode;
						paid.CurrencyCode = CustomsRuleTypes.RusCurrencyOld_D;
					}
					// Sums accumulate by PaymentCode onto any existing entry; two calcs with one
					// code and sums 100 and 50 add 150.
					paid.PaymentSum += calc.PaymentSum;
				}
			}
		}
		#endregion
		#region Indexers
		/// <summary>
		/// Uses the same exclusion of listed payment ways, and an empty list sums to 0.
		/// </summary>
		public double PaymentAmount => this.Where(x => "|УН|УР|".IndexOf("|" + x.PaymentWay + "|", StringComparison.Ordinal) < 0).Sum(x => x.PaymentSum);

		public ContractPayCalcModel this[PaymentType index]
		{
			get => this.Where(item => item.InternalCode == (int)index).FirstOrDefault();
		}
		#endregion
	}
}
