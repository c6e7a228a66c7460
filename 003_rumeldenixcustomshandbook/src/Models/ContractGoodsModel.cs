/*
 * Holds one goods line of a contract, mapped to the ContractGoods table, together with its payment
 * calculations in ContractPayCalcs. ClonePayments turns a CustomsGood's payments into calculation
 * rows. It picks temporary-import or development-preference modes from the owner's rules and
 * contract date, and it replaces only the nonzero-InternalCode rows, and only when they differ.
 * Assign, ApplyChanges and DeepClone copy data between instances, and ExchangeCustomsDues moves
 * zero-code rows from another goods line into this one. The calculation list's Parent, which
 * SetOwner assigns, must be set before rows are replaced, and LinkKeys needs this goods' _id to be
 * final.
 */
using System;
using System.Collections.Generic;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.SQLite;
using SQLite;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Models
{
	[Table("ContractGoods")]
	public class ContractGoodsModel : BaseOwnedContractModel
	{
		#region Private fields
		private int _orderNumber;
		private string _goodsCode;
		private string _addGoodsCode;
		private int _checkGoodsCodeType;
		private string _goodsDescription;
		private string _preferences;
		private string _originCountryAlpha;
		private bool _originCertPresence;
		private double _grossWeight;
		private double _netWeight;
		private bool _weightRateSign;
		private double _additionalUnitAmount;
		private string _additionalUnitCode;
		private bool _additionalUnitRateSign;
		private double _differentUnitAmount1;
		private string _differentUnitCode1;
		private double _differentUnitAmount2;
		private string _differentUnitCode2;
		private double _customsCost;
		private double _otherExpenses;
		private string _otherExpensesCurrencyAlpha;
		private DateTime _otherExpensesCurrencyDate;
		private double _otherExpensesCurrencyRate;
		private int _otherExpensesCurrencyRateFactor;
		private double _RUROtherExpenses;
		private bool _exciseMarksSign;
		private bool _exportDutySign;
		private string _dutyPaymentCode;
		private string _excisePaymentCode;
		private double _customsPaymentsAmount;
		private int _personalUsePricesID;
		private DateTime _personalUseCarDate;
		#endregion

		#region Properties
		/// <summary>
		/// Reports a change when either this row or its calculation list is modified. The setter
		/// writes only the base flag, so setting it false still leaves the getter true while
		/// ContractPayCalcs.Modified holds.
		/// </summary>
		[Ignore]
		public override bool Modified
		{
			get => base.Modified || ContractPayCalcs.Modified;
			set => base.Modified = value;
		}
		/// <summary>
		/// Marked Ignore, so it is a runtime flag and not a column of the table.
		/// </summary>
		[Ignore]
		public bool ShouldReCalc { get; set; }
		#endregion

		#region Public methods
		/// <summary>
		/// Only order number, goods code and customs cost decide emptiness. A row with OrderNumber
		/// 0, no code and an empty cost counts as empty even if its description or weights are
		/// filled.
		/// </summary>
		public override bool IsEmpty() => ((_orderNumber == 0 && string.IsNullOrEmpty(_goodsCode)) && _customsCost.Empty());

		/// <summary>
		/// Keeps CalcIds in step with ContractPayCalcs. The id recorded is the one the calc has at
		/// this moment, so a later id change made by LinkKeys is not reflected here.
		/// </summary>
		public void AssignPayCalc(ContractPayCalcModel payCalc)
		{
			ContractPayCalcs.Add(payCalc);
			CalcIds.Add(payCalc._id);
		}
		#endregion
		#region Protected methods
		/// <summary>
		/// Passes the owner down to the calculation list and makes this goods its Parent. New
		/// stamps that Parent on each new calc, and AddPayments and AddCustomsDues mark it
		/// modified.
		/// </summary>
		protected override void SetOwner(ContractModel owner)
		{
			base.SetOwner(owner);
			ContractPayCalcs.Owner = owner;
			ContractPayCalcs.Parent = this;
		}
		#endregion

		/// <summary>
		/// Foreign key to the contract head, a plain property set directly rather than through
		/// SetProperty.
		/// </summary>
		public int fk_ContractHead { get; set; }
		public int OrderNumber { get => _orderNumber; set => SetProperty(ref _orderNumber, value); }
		public string GoodsCode { get => _goodsCode; set => SetProperty(ref _goodsCode, value); }
		public string AddGoodsCode { get => _addGoodsCode; set => SetProperty(ref _addGoodsCode, value); }
		public int CheckGoodsCodeType { get => _checkGoodsCodeType; set => SetProperty(ref _checkGoodsCodeType, value); }
		public string GoodsDescription { get => _goodsDescription; set => SetProperty(ref _goodsDescription, value); }
		public string Preferences { get => _preferences; set => SetProperty(ref _preferences, value); }
		public string OriginCountryAlpha { get => _originCountryAlpha; set => SetProperty(ref _originCountryAlpha, value); }
		public bool OriginCertPresence { get => _originCertPresence; set => SetProperty(ref _originCertPresence, value); }
		public double GrossWeight { get => _grossWeight; set => SetProperty(ref _grossWeight, value); }
		public double NetWeight { get => _netWeight; set => SetProperty(ref _netWeight, value); }
		public bool WeightRateSign { get => _weightRateSign; set => SetProperty(ref _weightRateSign, value); }
		public double AdditionalUnitAmount { get => _additionalUnitAmount; set => SetProperty(ref _additionalUnitAmount, value); }
		public string AdditionalUnitCode { get => _additionalUnitCode; set => SetProperty(ref _additionalUnitCode, value); }
		public bool AdditionalUnitRateSign { get => _additionalUnitRateSign; set => SetProperty(ref _additionalUnitRateSign, value); }
		public double DifferentUnitAmount1 { get => _differentUnitAmount1; set => SetProperty(ref _differentUnitAmount1, value); }
		public string DifferentUnitCode1 { get => _differentUnitCode1; set => SetProperty(ref _differentUnitCode1, value); }
		public double DifferentUnitAmount2 { get => _differentUnitAmount2; set => SetProperty(ref _differentUnitAmount2, value); }
		public string DifferentUnitCode2 { get => _differentUnitCode2; set => SetProperty(ref _differentUnitCode2, value); }
		public double CustomsCost { get => _customsCost; set => SetProperty(ref _customsCost, value); }
		public double OtherExpenses { get => _otherExpenses; set => SetProperty(ref _otherExpenses, value); }
		public string OtherExpensesCurrencyAlpha { get => _otherExpensesCurrencyAlpha; set => SetProperty(ref _otherExpensesCurrencyAlpha, value); }
		public DateTime OtherExpensesCurrencyDate { get => _otherExpensesCurrencyDate; set => SetProperty(ref _otherExpensesCurrencyDate, value); }
		public double OtherExpensesCurrencyRate { get => _otherExpensesCurrencyRate; set => SetProperty(ref _otherExpensesCurrencyRate, value); }
		public int OtherExpensesCurrencyRateFactor { get => _otherExpensesCurrencyRateFactor; set => SetProperty(ref _otherExpensesCurrencyRateFactor, value); }
		public double RUROtherExpenses { get => _RUROtherExpenses; set => SetProperty(ref _RUROtherExpenses, value); }
		public bool ExciseMarksSign { get => _exciseMarksSign; set => SetProperty(ref _exciseMarksSign, value); }
		public bool ExportDutySign { get => _exportDutySign; set => SetProperty(ref _exportDutySign, value); }
		public string DutyPaymentCode { get => _dutyPaymentCode; set => SetProperty(ref _dutyPaymentCode, value); }
		public string ExcisePaymentCode { get => _excisePaymentCode; set => SetProperty(ref _excisePaymentCode, value); }
		public double CustomsPaymentsAmount { get => _customsPaymentsAmount; set => SetProperty(ref _customsPaymentsAmount, value); }
		public int PersonalUsePricesID { get => _personalUsePricesID; set => SetProperty(ref _personalUsePricesID, value); }
		public DateTime PersonalUseCarDate { get => _personalUseCarDate; set => SetProperty(ref _personalUseCarDate, value); }
		/// <summary>
		/// Both collections are marked Ignore, so they are not columns of this table. They are
		/// get-only, so callers change their contents but never replace them.
		/// </summary>
		[Ignore]
		public ContractPayCalcList ContractPayCalcs { get; } = new ContractPayCalcList();
		[Ignore]
		public List<int> CalcIds { get; } = new List<int>();

		/// <summary>
		/// Brings an edited copy back into this instance. Modified is set after Assign, so the
		/// result follows the source's ItselfModified flag whatever Assign's setters did.
		/// Calculations are rebuilt only when the two lists differ in order or content, and through
		/// New, so the copies belong to this list.
		/// </summary>
		public void ApplyChanges(ContractGoodsModel source)
		{
			Assign(source);
			Modified = source.ItselfModified;
			// Requires _owner and refreshes the contract's goods count; for example, 3 entries in
			// ContractGoods set AmountGoods to 3.
			_owner.AmountGoods = _owner.ContractGoods.Count;
			if (!ContractPayCalcs.Equals(source.ContractPayCalcs))
			{
				ContractPayCalcs.Clear();
				foreach (ContractPayCalcModel calc in source.ContractPayCalcs)
					ContractPayCalcs.New().Assign(calc);
			}
		}

		/// <summary>
		/// Copies every persisted scalar declared here, including fk_ContractHead.
		/// ContractPayCalcs, CalcIds, ShouldReCalc and base members are left as they are.
		/// </summary>
		public void Assign(ContractGoodsModel source)
		{
			fk_ContractHead = source.fk_ContractHead;
			OrderNumber = source.OrderNumber;
			GoodsCode = source.GoodsCode;
			AddGoodsCode = source.AddGoodsCode;
			CheckGoodsCodeType = source.CheckGoodsCodeType;
			GoodsDescription = source.GoodsDescription;
			Preferences = source.Preferences;
			OriginCountryAlpha = source.OriginCountryAlpha;
			OriginCertPresence = source.OriginCertPresence;
			GrossWeight = source.GrossWeight;
			NetWeight = source.NetWeight;
			WeightRateSign = source.WeightRateSign;
			AdditionalUnitAmount = source.AdditionalUnitAmount;
			AdditionalUnitCode = source.AdditionalUnitCode;
			AdditionalUnitRateSign = source.AdditionalUnitRateSign;
			DifferentUnitAmount1 = source.DifferentUnitAmount1;
			DifferentUnitCode1 = source.DifferentUnitCode1;
			DifferentUnitAmount2 = source.DifferentUnitAmount2;
			DifferentUnitCode2 = source.DifferentUnitCode2;
			CustomsCost = source.CustomsCost;
			OtherExpenses = source.OtherExpenses;
			OtherExpensesCurrencyAlpha = source.OtherExpensesCurrencyAlpha;
			OtherExpensesCurrencyDate = source.OtherExpensesCurrencyDate;
			OtherExpensesCurrencyRate = source.OtherExpensesCurrencyRate;
			OtherExpensesCurrencyRateFactor = source.OtherExpensesCurrencyRateFactor;
			RUROtherExpenses = source.RUROtherExpenses;
			ExciseMarksSign = source.ExciseMarksSign;
			ExportDutySign = source.ExportDutySign;
			DutyPaymentCode = source.DutyPaymentCode;
			ExcisePaymentCode = source.ExcisePaymentCode;
			CustomsPaymentsAmount = source.CustomsPaymentsAmount;
			PersonalUsePricesID = source.PersonalUsePricesID;
			PersonalUseCarDate = source.PersonalUseCarDate;
		}

		/// <summary>
		/// Builds a separate copy: scalars by Assign, the same Owner, and calculations cloned item
		/// by item. CalcIds stays empty in the clone.
		/// </summary>
		public ContractGoodsModel DeepClone()
		{
			var result = new ContractGoodsModel();
			result.Assign(this);
			result.Owner = Owner;
			result.ContractPayCalcs.AddRange(ContractPayCalcs.DeepClone());

			return result;
		}

		/// <summary>
		/// Rebuilds the tax rows from a CustomsGood. Rows are first gathered in a scratch list with
		/// the same Owner and with this goods as Parent, so nothing changes if the result matches
		/// the existing rows. Zero-code rows are never touched here.
		/// </summary>
		public void ClonePayments(CustomsGood goods)
		{
			DutyPaymentCode = goods.DutyPaymentCode;
			ExcisePaymentCode = goods.ExcisePaymentCode;
			ExportDutySign = goods.ExportDutySign;

			var payCalcs = new ContractPayCalcList
			{
				Owner = Owner,
				Parent = this
			};
			// Temporary-import mode applies to every payment when three conditions hold: the rules
			// for the contract date are CM, the owner's customs mode is found as an ordinal
			// substring of the temporary-import mode list, and the import period is positive.
			SavePaymentsMode savePaymentsMode = SavePaymentsMode.smNone;

			if (CustomsRuleLibrary.GetModeRules(_owner.ContractDate) == ModeRulesType.CM
					&& CustomsRuleLibrary.TempImpModes(_owner.ContractDate).IndexOf(_owner.CustomsMode, StringComparison.Ordinal) >= 0
					&& _owner.TempImportPeriod > default(int))
			{
				savePaymentsMode = SavePaymentsMode.smTempImp;
			}
			foreach (CustomsPayment payment in goods.Payments)
			{
				// A payment is skipped only when its rate is empty and ValidRate is 0 or less.
				if (!payment.RateIsEmpty || payment.ValidRate > default(int))
				{
					// Development preference is decided per payment. It applies only to duties
					// outside temporary import under CM rules, when the goods carry DevelPref, the
					// payment is not an imputation, and the valid rate names no ApplyCountries.
					SavePaymentsMode mode = savePaymentsMode;
					if (!mode.HasFlag(SavePaymentsMode.smTempImp)
							&& CustomsRuleLibrary.GetModeRules(_owner.ContractDate) == ModeRulesType.CM
							&& payment.InternalType == PaymentType.ptDuty
							&& goods.DevelPref && !payment.Imputation
							&& string.IsNullOrEmpty(payment.Rates[payment.ValidRate].ApplyCountries))
					{
						mode |= SavePaymentsMode.smDevelPref;
					}
					ClonePayment(payCalcs, payment, mode);
					// An additional rate yields a second set of rows. For example, a duty with a
					// non-treaty rate and a nonempty AddRate gives rows with mode and rows with
					// mode plus smAddRate, and ClonePayment may double each set.
					if (payment.Rates[payment.ValidRate].SuitableRate != SuitableRate.Treaty
							&& !payment.Rates[payment.ValidRate].AddRate.RateValue.Empty())
					{
						ClonePayment(payCalcs, payment, mode | SavePaymentsMode.smAddRate);
					}
				}
			}
			// Replacement and the recalculated amount happen only when the existing nonzero-code
			// rows differ from the scratch list.
			if (!ContractPayCalcs.EqualsTaxes(payCalcs))
			{
				ContractPayCalcs.AddPayments(payCalcs);
				CustomsPaymentsAmount = ContractPayCalcs.PaymentAmount;
			}
		}

		/// <summary>
		/// Adds one row with the given mode. For temporary import or development preference it adds
		/// a second row whose flag is swapped for its 2 variant, and temporary import wins if both
		/// were set. For example, smTempImp | smAddRate gives a row with that mode and a row with
		/// smTempImp2 | smAddRate. mode is a local copy, so the caller's value is unchanged.
		/// </summary>
		private void ClonePayment(ContractPayCalcList payCalcs, CustomsPayment payment, SavePaymentsMode mode)
		{
			payCalcs.New().ClonePayment(payment, mode);
			if ((mode & (SavePaymentsMode.smTempImp | SavePaymentsMode.smDevelPref)) != 0)
			{
				if (mode.HasFlag(SavePaymentsMode.smTempImp))
				{
					mode |= SavePaymentsMode.smTempImp2;
				}
				else if (mode.HasFlag(SavePaymentsMode.smDevelPref))
				{
					mode |= SavePaymentsMode.smDevelPref2;
				}
				mode &= ~(SavePaymentsMode.smTempImp | SavePaymentsMode.smDevelPref);

				payCalcs.New().ClonePayment(payment, mode);
			}
		}

		/// <summary>
		/// Moves the source's zero-code rows to the front of this list, then refreshes both goods'
		/// totals because both lists changed.
		/// </summary>
		public void ExchangeCustomsDues(ContractGoodsModel source)
		{
			ContractPayCalcs.ExchangeCustomsDues(source.ContractPayCalcs);
			CustomsPaymentsAmount = ContractPayCalcs.PaymentAmount;
			source.CustomsPaymentsAmount = source.ContractPayCalcs.PaymentAmount;
		}

		/// <summary>
		/// Gives new calcs ids from the generator for the pay-calc table and points every calc at
		/// this goods through fk_ContractGoods, so this goods' _id must already be final.
		/// </summary>
		public void LinkKeys(ContractModel.GenIds genIds)
		{
			ContractPayCalcs.ForEach(
					x =>
					{
						if (x.IsNew)
							x._id = genIds.NextId(ContractsTableTypes.ttContractPayCalc);
						x.fk_ContractGoods = _id;
					});
		}
	}
}
