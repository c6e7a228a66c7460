/*
 * Works out the customs clearance fee row for a contract and keeps the contract header's goods,
 * payments and generated keys together. A contract is loaded by attaching goods, paid-payment rows
 * and payment calculations by their keys, and LinkKeys later assigns new keys from the shared
 * GenIds counters before saving. CalculateCustomsDues builds a CustomsDues helper, which picks one
 * preferential rule from the contract date, direction, customs mode and goods, then computes fee
 * rows. It writes them onto the first goods item only when they differ from what is already
 * stored. CalculatePayPaids then rolls every goods item's calculations up into the contract's
 * paid-payment list and total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ru.meldenix.customs.handbook.SQLite;
using SQLite;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.CustomsTools;

namespace ru.meldenix.customs.handbook.Models
{
    /// <summary>
    /// Maps this model to the ContractHead table through the SQLite-net Table attribute; members
    /// marked Ignore are not mapped to columns.
    /// </summary>
    [Table("ContractHead")]
    public class ContractModel : BaseContractModel
    {
        #region GenIds

        /// <summary>
        /// Per-table key counters shared by the head, its goods and the goods' calculations while
        /// keys are linked.
        /// </summary>
        public class GenIds
        {
            /// <summary>
            /// Indexed by the integer value of ContractsTableTypes and holds the next free key for
            /// each table; it is set through SaveIds and must be assigned before NextId is called.
            /// </summary>
            public int[] Ids { get; set; }

            /// <summary>
            /// Returns the current counter and then increments it, so if Ids for ttContractGoods
            /// holds 5, the call returns 5 and leaves 6 for the next new row.
            /// </summary>
            public int NextId(ContractsTableTypes tt)
            {
                return Ids[(int)tt]++;
            }
        };

        private GenIds _genIds = new GenIds();

        #endregion

        #region CalcDues

        /// <summary>
        /// Single-use calculator: the constructor fixes the goods set, CalculateCustomsDues
        /// evaluates the rules once, and the fields below carry state from the rule checks into the
        /// fee computation.
        /// </summary>
        private class CustomsDues
        {
            #region Ruleks

            /// <summary>
            /// Identifies which preferential rule matched; drNormal means none did and the fee is
            /// taken from the whole cost, a count, or a flat amount.
            /// </summary>
            private enum DuesRule { dr342, dr289, dr347, dr724, dr1067, dr710, drNormal};

            /// <summary>
            /// One accumulated fee line: Rate is the fee amount, Base is the rouble cost of the
            /// goods it covers, and Group is a two-character goods-code prefix or empty for an
            /// ungrouped rate.
            /// </summary>
            private class DuesRate
            {
                public string Group { get; set; }
                public double Rate { get; set; }
                public double Base { get; set; }
            }

            private class DuesRates : List<DuesRate>
            {
                /// <summary>
                /// Total rouble cost already covered by preferential rates; it is subtracted from
                /// the contract cost when not every good fits the rule.
                /// </summary>
                public double BaseSum => this.Sum(x=>x.Base);

                /// <summary>
                /// Returns the first rate with exactly this group, or null when none exists.
                /// </summary>
                public DuesRate FindByGroup(string gr)
                {
                    return this.FirstOrDefault(x => x.Group == gr);
                }
            }

            #endregion

            /// <summary>
            /// Contract whose date, direction, mode, currency and flags drive every rule check.
            /// </summary>
            private ContractModel _owner;

            /// <summary>
            /// Goods considered by the calculation: the passed first item followed by the owner's
            /// goods with OrderNumber above 1.
            /// </summary>
            private ContractGoodsListModel _contractGoods = new ContractGoodsListModel();

            /// <summary>
            /// Preferential rates filled as a side effect of the RuleIs properties; it is recreated
            /// for each calculation before any rule is evaluated.
            /// </summary>
            private DuesRates rates;

            /// <summary>
            /// Reference rows loaded for the contract date and read by index: element 0 is the low
            /// goods code, 1 the high code, 2 the rate as double, and 3 an int selecting import
            /// (1), non-import (2) or both (3).
            /// </summary>
            List<object[]> _duesNsiRates;

            /// <summary>
            /// Rate taken from the reference row that matched in GoodsIs710; it is used only when
            /// dr710 is chosen.
            /// </summary>
            double rate710;

            /// <summary>
            /// The first item is passed in separately and placed at index 0 because fee rows are
            /// attached to it; items with OrderNumber 1 or less are not taken from the owner's
            /// list.
            /// </summary>
            public CustomsDues(ContractModel owner, ContractGoodsModel first)
            {
                _owner = owner;
                _contractGoods.Add(first);
                _contractGoods.AddRange(_owner.ContractGoods.Where(x=>x.OrderNumber>1));
            }

            /// <summary>
            /// Half-open range test on the date string: start inclusive, end exclusive, compared
            /// ordinally, so it depends on DtoS producing strings that sort in the same way as the
            /// cut-off strings passed in.
            /// </summary>
            private bool DateBetween(string fromSDate, string toSDate)
            {
                return string.Compare(_owner.ContractDate.DtoS(), fromSDate, StringComparison.Ordinal) >= 0 && string.Compare(_owner.ContractDate.DtoS(), toSDate, StringComparison.Ordinal) < 0;
            }

            /// <summary>
            /// Converts a cost in contract currency to roubles; a cost of 100 at rate 7550 with
            /// factor 100 gives 100 * 75.5 = 7550.00, rounded to two places with midpoints away
            /// from zero.
            /// </summary>
            private double RubCustomsCost(double cost)
            {
                if (_owner.CurrencyAlpha == CustomsRuleTypes.RusCurrencyCode_A)
                {
                    return cost;
                }

                return Math.Round(cost * (_owner.CurrencyRate / _owner.CurrencyRateFactor),2, MidpointRounding.AwayFromZero);
            }

            /// <summary>
            /// Finds the first reference row whose code range contains the goods code and whose
            /// direction flag is 3 or matches the contract direction, and stores that row's rate in
            /// rate710 as a side effect.
            /// </summary>
            private bool GoodsIs710(ContractGoodsModel good)
            {
                var index = _duesNsiRates.FindIndex(x =>  string.CompareOrdinal((string)x[0], good.GoodsCode) <= 0 &&
                                                        string.CompareOrdinal((string)x[1], good.GoodsCode) >= 0 &&
                                                        ((((int)x[3] == 3)) || (CustomsRuleLibrary.IsImport(_owner.Direction) ? ((int)x[3] == 1) : ((int)x[3] == 2))));
                if (index >= 0)
                {
                    rate710 = (double)_duesNsiRates[index][2];
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Loads the reference rows for the contract date and stops at the first good that
            /// matches, so rate710 comes from the earliest matching good in list order; it never
            /// touches rates or allInRule.
            /// </summary>
            private bool RuleIs710
            {
                get
                {
                    bool result = false;
                    _duesNsiRates = NsiContent.SelectCustomsDues(_owner.ContractDate);
                    if (_duesNsiRates.Count > 0)
                    {
                        foreach (var good in _contractGoods)
                        {
                            if (GoodsIs710(good))
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                    return result;
                }
            }

            /// <summary>
            /// A good is covered when it is not under the full rule (no export duty sign, or its
            /// duty row cites one of the duty-free document IDs), or when it is under the full rule
            /// but its duty row has no "%" in either rate sign. Covered goods add their rouble cost
            /// to one ungrouped rate of 1000. Partial matches also bump the caller's counter. A
            /// good with export duty, no exempting document and a percent-based duty returns false.
            /// </summary>
            private bool GoodsIs342(ContractGoodsModel good, ref int partiallyCount)
            {
                // The duty row is the calculation with InternalCode 1; a missing row counts as no
                // exempting document.
                var duty = good.ContractPayCalcs.FirstOrDefault(x => x.InternalCode == 1);
                var fullRule = good.ExportDutySign && (duty==null || CustomsRuleTypes.DutyFreeDocIDs.All(i => duty.OrderID != i));
                var partiallyRule = fullRule && duty!=null && duty.RateSign!="%" && duty.RejectRateSign!="%";
                if (!fullRule || partiallyRule)
                {
                    if (rates.Count == 0)
                    {
                        rates.Add(new DuesRate { Rate = 1000 });
                    }
                    rates[0].Base += RubCustomsCost(good.CustomsCost);
                    if (partiallyRule)
                    {
                        partiallyCount++;
                    }

                    return true;
                }
                return false;
            }

            /// <summary>
            /// Number of goods that matched only partially under dr342; when positive under the
            /// newer rules it produces an extra per-count fee row at the end.
            /// </summary>
            private int partialRuleCount;

            /// <summary>
            /// Applies only to non-import contracts in export mode that are not the single aircraft
            /// or ship case, so aviaShipSign must be computed before this property is read.
            /// allInRule ends true only if every good matched.
            /// </summary>
            private bool RuleIs342
            {
                get
                {
                    bool result = false;
                    partialRuleCount = 0;
                    if (!CustomsRuleLibrary.IsImport(_owner.Direction) && !aviaShipSign && _owner.CustomsMode == CustomsRuleTypes.ExportMode)
                    {
                        allInRule = true;
                        foreach (var good in _contractGoods)
                        {
                            if (GoodsIs342(good, ref partialRuleCount))
                            {
                                result = true;
                            }
                            else
                            {
                                allInRule = false;
                            }
                        }
                    }
                    return result;
                }
            }

            /// <summary>
            /// Covers a good only when it has no export duty sign, adding its rouble cost to a
            /// single ungrouped rate of 1000.
            /// </summary>
            private bool GoodsIs347_289(ContractGoodsModel good)
            {
                if (!good.ExportDutySign)
                {
                    if (rates.Count == 0)
                    {
                        rates.Add(new DuesRate { Rate = 1000 });
                    }
                    rates[0].Base += RubCustomsCost(good.CustomsCost);

                    return true;
                }
                return false;
            }

            /// <summary>
            /// Shared by dr289 and dr347; before the newer-rule date any mode qualifies, after it
            /// only export mode does. Resetting partialRuleCount keeps dr342 counts from leaking
            /// into this rule.
            /// </summary>
            private bool RuleIs347_289
            {
                get
                {
                    bool result = false;

                    if (!CustomsRuleLibrary.IsImport(_owner.Direction) && !aviaShipSign)
                    {
                        if (!newRuleSign || _owner.CustomsMode == CustomsRuleTypes.ExportMode)
                        {
                            partialRuleCount = 0;
                            allInRule = true;
                            foreach (var good in _contractGoods)
                            {
                                if (GoodsIs347_289(good))
                                {
                                    result = true;
                                }
                                else
                                {
                                    allInRule = false;
                                }
                            }
                        }
                    }
                    return result;
                }
            }

            /// <summary>
            /// True after a rule check only if every good matched; when false, goods outside the
            /// rule are charged on the remaining cost.
            /// </summary>
            private bool allInRule;

            /// <summary>
            /// Goods codes starting "84" to "90" collapse everything into one ungrouped rate of
            /// 5000. Other goods get a rate per two-character group from the reference rows with
            /// flag 2. Once the single ungrouped rate exists, grouped goods are no longer matched
            /// and return false.
            /// </summary>
            private bool GoodsIs724(ContractGoodsModel good)
            {
                var result = false;
                if (!good.ExportDutySign)
                {
                    string group = CommonUtil.Substring(good.GoodsCode, 0, 2);
                    if (string.Compare(group, "84", StringComparison.Ordinal) >= 0 && string.Compare(group, "90", StringComparison.Ordinal) <= 0)
                    {
                        // Switching to the single ungrouped rate discards any group rates built so
                        // far and marks the rule as not covering all goods; for example, a "0101"
                        // good seen before an "8471" good loses its group rate here.
                        if ((rates.Count>1) || (rates.Count == 1 && !string.IsNullOrEmpty(rates[0].Group)))
                        {
                            rates.Clear();
                            allInRule = false;
                        }

                        DuesRate rate;

                        if (rates.Count==0)
                        {
                            rate = new DuesRate { Rate = 5000 };
                            rates.Add(rate);
                        }
                        else
                        {
                            rate = rates[0];
                        }

                        rate.Base += RubCustomsCost(good.CustomsCost);

                        result = true;
                    }
                    else if(rates.Count!=1 || !string.IsNullOrEmpty(rates[0].Group))
                    {
                        // Starts at the first row whose low code begins with the group and walks
                        // only the contiguous run of rows sharing that prefix; the first row whose
                        // range holds the code and has flag 2 supplies the group's rate.
                        var index = _duesNsiRates.FindIndex(x => ((string)x[0]).StartsWith(group));
                        if (index >= 0)
                        {
                            do
                            {
                                if (string.CompareOrdinal((string)_duesNsiRates[index][0], good.GoodsCode) <= 0 &&
                                    string.CompareOrdinal((string) _duesNsiRates[index][1], good.GoodsCode) >= 0 &&
                                    (int) _duesNsiRates[index][3] == 2)
                                {
                                    var rate = rates.FindByGroup(group);
                                    if (rate == null)
                                    {
                                        rate = new DuesRate { Group = group, Rate = (double) _duesNsiRates[index][2] };
                                        rates.Add(rate);
                                    }

                                    rate.Base += RubCustomsCost(good.CustomsCost);

                                    result = true;

                                    break;
                                }

                                index++;

                            } while (index < _duesNsiRates.Count &&
                                     ((string)_duesNsiRates[index][0]).StartsWith(group));
                        }
                    }
                }
                return result;
            }

            /// <summary>
            /// Reloads the reference rows for the contract date because GoodsIs724 searches them,
            /// then checks every good on a non-import contract.
            /// </summary>
            private bool RuleIs724
            {
                get
                {
                    bool result = false;
                    if (!CustomsRuleLibrary.IsImport(_owner.Direction))
                    {
                        _duesNsiRates = NsiContent.SelectCustomsDues(_owner.ContractDate);
                        allInRule = true;
                        foreach (var good in _contractGoods)
                        {
                            if (GoodsIs724(good))
                            {
                                result = true;
                            }
                            else
                            {
                                allInRule = false;
                            }
                        }
                    }

                    return result;
                }
            }

            /// <summary>
            /// Covers only goods with codes starting "84" to "90" and no export duty sign, adding
            /// them to one ungrouped rate of 5000.
            /// </summary>
            private bool GoodsIs1067(ContractGoodsModel good)
            {
                var result = false;

                string group = CommonUtil.Substring(good.GoodsCode, 0, 2);
                if (string.Compare(group, "84", StringComparison.Ordinal) >= 0 && string.Compare(group, "90", StringComparison.Ordinal) <= 0)
                {
                    if (!good.ExportDutySign)
                    {
                        result = true;
                        if (rates.Count == 0)
                        {
                            rates.Add(new DuesRate { Rate = 5000 });
                        }
                        rates[0].Base += RubCustomsCost(good.CustomsCost);
                    }
                }
                return result;
            }

            private bool RuleIs1067
            {
                get
                {
                    bool result = false;
                    if (!CustomsRuleLibrary.IsImport(_owner.Direction))
                    {
                        // Wraps the allowed modes in "|" separators so that only an exact mode
                        // token matches, not a substring of a longer code.
                        if (($"|{CustomsRuleTypes.ExportMode}|{CustomsRuleLibrary.TempExpMode(_owner.ContractDate)}|").IndexOf($"|{_owner.CustomsMode}|", StringComparison.Ordinal) >= 0)
                        {
                            allInRule = true;
                            foreach (var good in _contractGoods)
                            {
                                if (GoodsIs1067(good))
                                {
                                    result = true;
                                }
                                else
                                {
                                    allInRule = false;
                                }
                            }
                        }
                    }
                    return result;
                }
            }

            /// <summary>
            /// Both are set in CalculateCustomsDues before any rule property runs; newRuleSign
            /// selects the newer fee tables and rules, and aviaShipSign marks the single aircraft
            /// or ship case.
            /// </summary>
            bool newRuleSign;
            bool aviaShipSign;

            /// <summary>
            /// Banded fee by rouble cost. The small epsilon makes a cost exactly on a bound fall
            /// into the lower band: with newRuleSign, 450000 gives 1550 and 450000.01 gives 3100.
            /// Under the older table, costs above 10,000,000 give 30000 when WTODate holds for the
            /// contract date, and otherwise 50000 up to 30,000,000 and 100000 beyond.
            /// </summary>
            private int FixedRateByCost(double cost)
            {
                if (newRuleSign)
                {
                    if (cost < 200000.0000001) return 775;
                    if (cost < 450000.0000001) return 1550;
                    if (cost < 1200000.0000001) return 3100;
                    if (cost < 2700000.0000001) return 8530;
                    if (cost < 4200000.0000001) return 12000;
                    if (cost < 5500000.0000001) return 15500;
                    if (cost < 7000000.0000001) return 20000;
                    if (cost < 8000000.0000001) return 23000;
                    if (cost < 9000000.0000001) return 25000;
                    if (cost < 10000000.0000001) return 27000;

                    return 30000;
                }
                if (cost < 200000.0000001) return 500;
                if (cost < 450000.0000001) return 1000;
                if (cost < 1200000.0000001) return 2000;
                if (cost < 2500000.0000001) return 5500;
                if (cost < 5000000.0000001) return 7500;
                if (cost < 10000000.0000001) return 20000;
                if (CustomsRuleLibrary.WTODate(_owner.ContractDate)) return 30000;
                if (cost < 30000000.0000001) return 50000;

                return 100000;
            }

            /// <summary>
            /// Banded fee by number of goods: 50 gives 6000, 51 gives 12000, and 101 gives 20000.
            /// </summary>
            private int FixedRateByCount(int count)
            {
                if (count <= 50) return 6000;
                if (count <= 100) return 12000;

                return 20000;
            }

            /// <summary>
            /// Builds a fresh list of fee rows for the first good and compares it with the stored
            /// rows. When any of the guards below fails, the list stays empty and still reaches
            /// that comparison.
            /// </summary>
            public void CalculateCustomsDues()
            {
                DuesRule rule;

                ContractPayCalcList payCalcs = new ContractPayCalcList {Owner=_owner, Parent = _contractGoods[0]};
                // Set only for non-import contracts where both the origin country and the trading
                // country, with blanks treated as the unknown code, are in
                // OldCustomsUnionCountries; it selects the payment way on every row created below.
                bool M = (!CustomsRuleLibrary.IsImport(_owner.Direction)) && (CustomsRuleTypes.OldCustomsUnionCountries.Contains(string.IsNullOrEmpty(_owner.CountryAlpha) ? CustomsRuleTypes.UnknowCountryCode : _owner.CountryAlpha)) &&
                         (CustomsRuleTypes.OldCustomsUnionCountries.Contains(string.IsNullOrEmpty(_owner.TradingCountryAlpha) ? CustomsRuleTypes.UnknowCountryCode : _owner.TradingCountryAlpha));
                // Fees are computed for any mode before the cut-off string, and after it for any
                // mode except transit and special.
                if (string.Compare(_owner.ContractDate.DtoS(), "20180904", StringComparison.Ordinal) < 0 ||
                    _owner.CustomsMode!=CustomsRuleTypes.TransitMode && _owner.CustomsMode!=CustomsRuleTypes.SpecialMode)
                {
                    // When M holds, fees are computed only if the expert imputation option is on.
                    if (!M || Common.Options.ExpertCalculateImputation)
                    {
                        // A personal-use contract is skipped unless its first good already has a
                        // calculation row with a non-zero InternalCode.
                        if (!_owner.PersonalUseSign || _contractGoods[0].ContractPayCalcs.Any(x=>x.InternalCode!=0))
                        {
                            rates = new DuesRates();
                            newRuleSign = (string.Compare(_owner.ContractDate.DtoS(), "20200801", StringComparison.Ordinal) >= 0);

                            // Holds only for a single good with an aircraft or ship code that is
                            // either for personal use or declared under one of the temporary or
                            // conversion modes valid at the contract date.
                            aviaShipSign = _contractGoods.Count == 1 &&
                                           CustomsRuleLibrary.IsAviaShipCode(_contractGoods[0].GoodsCode ?? string.Empty) &&
                                           (_owner.PersonalUseSign ||
                                            ($"|{CustomsRuleLibrary.TempImpMode(_owner.ContractDate)}|" +
                                             $"{CustomsRuleLibrary.TempExpMode(_owner.ContractDate)}|" +
                                             $"{CustomsRuleLibrary.ConvCustMode(_owner.ContractDate)}|" +
                                             $"{CustomsRuleLibrary.ConvIntMode(_owner.ContractDate)}|" +
                                             $"{CustomsRuleLibrary.ConvOutMode(_owner.ContractDate)}|").IndexOf(
                                                $"|{_owner.CustomsMode}|",
                                                StringComparison.Ordinal) >= 0);

                            var carSign = _contractGoods.Count == 1 &&
                                          CustomsRuleLibrary.IsCarCode(_contractGoods[0].GoodsCode ?? string.Empty, true);

                            // The chain is ordered and the first match wins. The rule properties
                            // fill rates, allInRule, partialRuleCount and rate710 as side effects,
                            // and the && short-circuit keeps each one from running unless its date
                            // test passes. Personal use skips every preferential rule.
                            if (_owner.PersonalUseSign)
                            {
                                rule = DuesRule.drNormal;
                            }
                            else if (newRuleSign && RuleIs710)
                            {
                                rule = DuesRule.dr710;
                            }
                            else if (newRuleSign && RuleIs342)
                            {
                                rule = DuesRule.dr342;
                            }
                            else if (DateBetween("20180904", "20200801") && RuleIs347_289)
                            {
                                rule = DuesRule.dr289;
                            }
                            else if (DateBetween("20120526", "20180904") && RuleIs347_289)
                            {
                                rule = DuesRule.dr347;
                            }
                            else if (DateBetween("20111001", "20120526") && RuleIs724)
                            {
                                rule = DuesRule.dr724;
                            }
                            else if (string.Compare(_owner.ContractDate.DtoS(), "20111001", StringComparison.Ordinal) < 0 && RuleIs1067)
                            {
                                rule = DuesRule.dr1067;
                            }
                            else
                            {
                                rule = DuesRule.drNormal;
                            }

                            // The aircraft or ship fee applies only when no preferential rule
                            // matched and the date is on or after the given cut-off string.
                            aviaShipSign = aviaShipSign && rule == DuesRule.drNormal &&
                                           string.Compare(_owner.ContractDate.DtoS(), "20120526", StringComparison.Ordinal) >= 0;

                            // Total rouble cost of all goods considered, including those a
                            // preferential rule covered.
                            var cost = _contractGoods.Sum(x => RubCustomsCost(x.CustomsCost));

                            int rate = 0;
                            bool fixedSign = false;

                            // Under a preferential rule the base fee is charged only on goods the
                            // rule did not cover. For example, a total of 500000 with 200000
                            // covered leaves 300000, which gives 1550 with newRuleSign; if every
                            // good is covered the rate stays 0 and no base row is made.
                            if (rule != DuesRule.drNormal && rule != DuesRule.dr710)
                            {
                                if (!allInRule)
                                {
                                    cost -= rates.BaseSum;

                                    if (!cost.Empty())
                                    {
                                        rate = FixedRateByCost(cost);
                                    }
                                }
                            }
                            else
                            {
                                // The aircraft or ship case: a flat rate for non-personal
                                // contracts, and cost bands for personal use under the newer rules
                                // (100000.01 or less gives 5000, up to 500000.01 gives 10000,
                                // above gives 20000).
                                if (aviaShipSign && (!_owner.PersonalUseSign || newRuleSign))
                                {
                                    if (!_owner.PersonalUseSign)
                                    {
                                        rate = newRuleSign ? 20500 : 10000;
                                    }
                                    else
                                    {
                                        rate = cost < 100000.0100001 ? 5000 : cost < 500000.0100001 ? 10000 : 20000;
                                    }
                                }
                                else
                                {
                                    // Under the newer rules, payment-free modes and zero-cost
                                    // non-personal contracts are charged by goods count, and
                                    // fixedSign records that the base is a count.
                                    if (newRuleSign && ((CustomsRuleLibrary.PaymentsFreeMode(_owner.CustomsMode, _owner.ContractDate) || cost.Empty() && !_owner.PersonalUseSign)))
                                    {
                                        rate = FixedRateByCount(_contractGoods.Count);
                                        fixedSign = true;
                                    }
                                    else
                                    {
                                        if (_owner.PersonalUseSign && !carSign && !aviaShipSign)
                                        {
                                            rate = newRuleSign ? 500 : 250;
                                        }
                                        else
                                        {
                                            // dr710 takes its fee straight from the reference
                                            // rate, truncated to an integer.
                                            if (rule == DuesRule.dr710)
                                            {
                                                rate = (int)rate710;
                                            }
                                            else
                                            {
                                                rate = FixedRateByCost(cost);
                                            }
                                        }
                                    }
                                }
                            }
                            // A zero rate produces no base fee row; InternalCode 0 marks the row
                            // that the personal-use guard above looks for.
                            if (rate > 0)
                            {
                                var payCalc = payCalcs.New();
                                payCalc.InternalCode = 0;
                                // The payment code depends on which of two cut-off strings the
                                // contract date falls before; the same choice is repeated for the
                                // per-rate rows below.
                                payCalc.PaymentCode = string.Compare(_owner.ContractDate.DtoS(), "20090101", StringComparison.Ordinal) < 0 ? "10" : (string.Compare(_owner.ContractDate.DtoS(), "20110101", StringComparison.Ordinal) < 0 ? "100" : "1010");
                                payCalc.Rate = rate;
                                payCalc.RateSign = CustomsRuleTypes.RusCurrencyOld_D;
                                // For aircraft or ships the fee is per unit: additional units, or
                                // 1 when that amount is empty, so rate 20500 with 2 units gives
                                // 41000.
                                if (aviaShipSign)
                                {
                                    payCalc.RateUnitCode = CustomsRuleTypes.PCUnitCode;
                                    payCalc.Base = _contractGoods[0].AdditionalUnitAmount;
                                    if (payCalc.Base.Empty())
                                    {
                                        payCalc.Base = 1;
                                    }

                                    payCalc.PaymentSum = Math.Round(payCalc.Rate * payCalc.Base, 2, MidpointRounding.AwayFromZero);
                                }
                                else
                                {
                                    // The base is the remaining cost for cost-banded fees (0 for
                                    // dr710); fixed-count and personal non-car fees use the goods
                                    // count with the count unit code instead.
                                    if (!fixedSign && (!_owner.PersonalUseSign || carSign))
                                    {
                                        if (rule != DuesRule.dr710)
                                        {
                                            payCalc.Base = cost;
                                        }
                                        else
                                        {
                                            payCalc.Base = 0;
                                        }
                                    }
                                    else
                                    {
                                        payCalc.Base = _contractGoods.Count;
                                        payCalc.RateUnitCode = CustomsRuleTypes.GoodsCountCode;
                                    }

                                    // Under the older rules, with XmlFormSign set and WTODate
                                    // true, the fee is scaled by 0.75, so 2000 becomes 1500.00;
                                    // otherwise the sum equals the rate regardless of the base.
                                    if (newRuleSign || !_owner.XmlFormSign || !CustomsRuleLibrary.WTODate(_owner.ContractDate))
                                    {
                                        payCalc.PaymentSum = payCalc.Rate;
                                    }
                                    else
                                    {
                                        payCalc.RateFactor = 0.75;
                                        payCalc.PaymentSum = Math.Round(payCalc.Rate * 0.75, 2, MidpointRounding.AwayFromZero);
                                    }
                                }
                                payCalc.PaymentWay = M ? "УН" : (CustomsRuleLibrary.GetModeRules(_owner.ContractDate) == ModeRulesType.mrTransit ? "ИУ" : "БН");
                            }

                            // Only these three rules get a separate row for each accumulated rate,
                            // with that rate's covered cost as the base; rates gathered under
                            // dr342 and dr289 produce no such rows.
                            if (rule == DuesRule.dr347 || rule == DuesRule.dr724 || rule==DuesRule.dr1067)
                            {
                                foreach (var ratex in rates)
                                {
                                    var payCalc = payCalcs.New();
                                    payCalc.PaymentCode = string.Compare(_owner.ContractDate.DtoS(), "20090101", StringComparison.Ordinal) < 0 ? "10" : (string.Compare(_owner.ContractDate.DtoS(), "20110101", StringComparison.Ordinal) < 0 ? "100" : "1010");
                                    payCalc.Rate = ratex.Rate;
                                    payCalc.RateSign = CustomsRuleTypes.RusCurrencyOld_D;
                                    payCalc.Base = ratex.Base;
                                    if (!_owner.XmlFormSign || !CustomsRuleLibrary.WTODate(_owner.ContractDate))
                                    {
                                        payCalc.PaymentSum = payCalc.Rate;
                                    }
                                    else
                                    {
                                        payCalc.RateFactor = 0.75;
                                        payCalc.PaymentSum = Math.Round(payCalc.Rate * 0.75, 2, MidpointRounding.AwayFromZero);
                                    }
                                       
                                    payCalc.PaymentWay = M ? "УН" : (CustomsRuleLibrary.GetModeRules(_owner.ContractDate) == ModeRulesType.mrTransit ? "ИУ" : "БН");
                                }
                            }

                            // Goods that matched dr342 only partially are charged per count on a
                            // separate row; for example, 3 such goods give 6000 with a base of 3.
                            if (newRuleSign && partialRuleCount > 0)
                            {
                                var prate = FixedRateByCount(partialRuleCount);
                                var payCalc = payCalcs.New();
                                payCalc.PaymentCode = "1010";
                                payCalc.Rate = prate;
                                payCalc.RateSign = CustomsRuleTypes.RusCurrencyOld_D;
                                payCalc.RateUnitCode = CustomsRuleTypes.GoodsCountCode;
                                payCalc.Base = partialRuleCount;
                                payCalc.PaymentSum = prate;
                                payCalc.PaymentWay = M ? "УН" : "ИУ";
                            }
                        }
                    }
                }

                // Rows are replaced only when they differ, and the first good's payment total is
                // then recomputed from its full calculation list.
                if (!_contractGoods[0].ContractPayCalcs.EqualsCustomsDues(payCalcs))
                {
                    _contractGoods[0].ContractPayCalcs.AddCustomsDues(payCalcs);
                    _contractGoods[0].CustomsPaymentsAmount = _contractGoods[0].ContractPayCalcs.PaymentAmount;
                }
            }
        }

        #endregion

        #region Propeties

        private int _orderNumber;

        private string _contractName;

        private DateTime _contractDate;

        private string _direction;
        
        private string _customsMode;

        private int _tempImportPeriod;

        private string _tradingCountryAlpha;

        private string _countryAlpha;

        private string _currencyAlpha;
        
        private double _currencyRate;

        private int _currencyRateFactor;

        private int _amountGoods;

        private double _customsPaymentsAmount;

        private bool _xmlFormSign;

        private bool _personalUseSign;

        /// <summary>
        /// The contract counts as modified when the header, any goods item or the paid-payment list
        /// reports a change; setting it affects the header flag only.
        /// </summary>
        [Ignore]
        public override bool Modified
        {
            get { return base.Modified || ContractGoods.Modified || ContractPayPaids.Modified; }
            set { base.Modified = value; }
        }

        [Ignore]
        public bool ShouldReCalc
        {
            get { return ContractGoods.Any(x=>x.ShouldReCalc);}
            set { ContractGoods.ForEach(x=>x.ShouldReCalc = value);}
        }
        
        /// <summary>
        /// Empty means never saved and with no goods content.
        /// </summary>
        public override bool IsEmpty()
        {
            return IsNew && ContractGoods.IsEmpty();
        }

        /// <summary>
        /// Starts a new contract dated today as an import with rouble currency and one blank goods
        /// item and paid-payment row. The backing fields are assigned directly rather than through
        /// the property setters.
        /// </summary>
        public void CreateDefault(bool isPersonal)
        {
            _contractName = (isPersonal ? "Расчет для физлица" : "Расчет") + " от " + DateTime.Now.ToString(CommonConstants.DateTimeFormat);
            _contractDate = DateTime.Today;
            _direction = CustomsRuleTypes.ImportDirection;
            _customsMode = CustomsRuleTypes.ImportMode;
            _tempImportPeriod = 3;
            _currencyAlpha = CustomsRuleTypes.RusCurrencyCode_A;
            _currencyRate = 0.0;
            _currencyRateFactor = 1;
            _xmlFormSign = true;
            _personalUseSign = isPersonal;
            ContractGoods.Add(new ContractGoodsModel {Owner = this});
            ContractPayPaids.Add(new ContractPayPaidModel {Owner = this});
        }

        /// <summary>
        /// Turns a loaded contract into a new unsaved copy: every row is marked new and modified,
        /// and the lists of loaded IDs are cleared. LinkKeys will then give all rows fresh keys.
        /// Recalculation is requested only when the date actually moves to today.
        /// </summary>
        public void CreateClone()
        {
            IsNew = true;
            _contractName = "Повторный расчет от " + DateTime.Now.ToString(CommonConstants.DateTimeFormat);
            if (_contractDate != DateTime.Today)
            {
                _contractDate = DateTime.Today;
                ShouldReCalc = true;
            }

            Modified = true;
            GoodsIds.Clear();
            ContractGoods.ForEach(g =>
            {
                g.IsNew = true;
                g.Modified = true;
                g.CalcIds.Clear();
                g.ContractPayCalcs.ForEach(c =>
                {
                    c.IsNew = true;
                    c.Modified = true;
                });
            });
            PaidIds.Clear();
            ContractPayPaids.ForEach(p =>
            {
                p.IsNew = true;
                p.Modified = true;
            });
        }

        public int OrderNumber
        {
            get { return _orderNumber; }
            set { SetProperty(ref _orderNumber, value); }
        }

        public string ContractName
        {
            get { return _contractName; }
            set { SetProperty(ref _contractName, value); }
        }

        /// <summary>
        /// The date drives the dues rules, so a change resets the goods' preferences before the new
        /// value is stored; Direction and CustomsMode below follow the same pattern.
        /// </summary>
        public DateTime ContractDate
        {
            get
            {
                return _contractDate;
            }
            set
            {
                if (_contractDate != value)
                {
                    ContractGoods.ResetPreferences();
                }

                SetProperty(ref _contractDate, value);
            }
        }

        public string Direction
        {
            get { return _direction; }
            set
            {
                if (_direction != value)
                {
                    ContractGoods.ResetPreferences();
                }

                SetProperty(ref _direction, value);
            }
        }

        public string CustomsMode
        {
            get { return _customsMode; }
            set
            {
                if (_customsMode != value)
                {
                    ContractGoods.ResetPreferences();
                }

                SetProperty(ref _customsMode, value);
            }
        }
       
        public int TempImportPeriod
        {
            get { return _tempImportPeriod; }
            set { SetProperty(ref _tempImportPeriod, value); }
        }

        public string TradingCountryAlpha
        {
            get { return _tradingCountryAlpha; }
            set { SetProperty(ref _tradingCountryAlpha, value); }
        }

        public string CountryAlpha
        {
            get { return _countryAlpha; }
            set { SetProperty(ref _countryAlpha, value); }
        }

        public string CurrencyAlpha
        {
            get { return _currencyAlpha; }
            set { SetProperty(ref _currencyAlpha, value); }
        }

        public double CurrencyRate
        {
            get { return _currencyRate; }
            set { SetProperty(ref _currencyRate, value); }
        }

        public int CurrencyRateFactor
        {
            get { return _currencyRateFactor; }
            set { SetProperty(ref _currencyRateFactor, value); }
        }

        public int AmountGoods
        {
            get { return _amountGoods; }
            set { SetProperty(ref _amountGoods, value); }
        }

        [Ignore]
        public DateTime CurrencyRateDate { get; set; }

        public double CustomsPaymentsAmount
        {
            get { return _customsPaymentsAmount; }
            set { SetProperty(ref _customsPaymentsAmount, value); }
        }

        public bool XmlFormSign
        {
            get { return _xmlFormSign; }
            set { SetProperty(ref _xmlFormSign, value); }
        }

        public bool PersonalUseSign
        {
            get { return _personalUseSign; }
            set { SetProperty(ref _personalUseSign, value); }
        }

        [Ignore]
        public List<int> GoodsIds { get; } = new List<int>();

        [Ignore]
        public List<int> PaidIds { get; } = new List<int>();

        /// <summary>
        /// Exposes the key counters so they can be loaded before LinkKeys and read back after it to
        /// keep the next free keys.
        /// </summary>
        [Ignore]
        public int[] SaveIds
        {
            get { return _genIds.Ids; }
            set { _genIds.Ids = value; }
        }

        [Ignore]
        public ContractGoodsListModel ContractGoods { get; } = new ContractGoodsListModel();

        [Ignore]
        public BaseContractList<ContractPayPaidModel> ContractPayPaids { get; } = new BaseContractList<ContractPayPaidModel>();

        #endregion

        /// <summary>
        /// Attaches goods loaded from storage and records their keys as the set that already
        /// exists.
        /// </summary>
        public void AssignGoods(List<ContractGoodsModel> goods)
        {
            ContractGoods.AddRange(goods);
            goods.ForEach(x => GoodsIds.Add(x._id));
        }

        public void AssignPayPaids(List<ContractPayPaidModel> payPaids)
        {
            ContractPayPaids.AddRange(payPaids);
            payPaids.ForEach(x => PaidIds.Add(x._id));
        }

        /// <summary>
        /// Puts each loaded calculation on the goods item whose key matches its foreign key; a
        /// calculation with no matching good is dropped.
        /// </summary>
        public void AllocatePayCalcs(List<ContractPayCalcModel> payCalcs)
        {
            foreach (var payCalc in payCalcs)
            {
                ContractGoods.FirstOrDefault(x => x._id == payCalc.fk_ContractGoods)?.AssignPayCalc(payCalc);
            }
        }

        /// <summary>
        /// Runs a one-time dues calculation with the given item treated as the first good and
        /// receiving the fee rows.
        /// </summary>
        public void CalculateCustomsDues(ContractGoodsModel first)
        {
            CustomsDues customsDues = new CustomsDues(this, first);
            customsDues.CalculateCustomsDues();
        }

        /// <summary>
        /// Gathers payments from every good's calculations into a fresh list. An empty result gets
        /// one blank row so the list is never empty, and otherwise the rows are sorted with
        /// ContractPayPaidOrdering. The stored list and the payment total change only when the new
        /// sequence differs.
        /// </summary>
        public void CalculatePayPaids()
        {
            BaseContractList<ContractPayPaidModel> payPaids = new BaseContractList<ContractPayPaidModel> { Owner = this };
            ContractGoods.ForEach(x=>x.ContractPayCalcs.CalculatePayPaids(payPaids));
            if (payPaids.Count == 0)
            {
                payPaids.Add(new ContractPayPaidModel {Owner = this});
            }
            else
            {
                ContractPayPaidOrdering paidOrdering = new ContractPayPaidOrdering();
                payPaids.Sort(paidOrdering);
            }

            if (!ContractPayPaids.SequenceEqual(payPaids))
            {
                ContractPayPaids.Clear();
                ContractPayPaids.AddRange(payPaids);
                CustomsPaymentsAmount = ContractPayPaids.Sum(x => x.PaymentSum);
            }
        }

        /// <summary>
        /// Only new rows draw keys from the shared counters, so saved rows keep theirs. Every goods
        /// item and paid row is pointed at the header key, and each good then links its own
        /// calculations using the same counters. OrderNumber is assigned only to a new header.
        /// </summary>
        public void LinkKeys(int nextOrder)
        {
            if (IsNew)
            {
                _id = _genIds.NextId(ContractsTableTypes.ttContractHead);
                OrderNumber = nextOrder;
            }

            ContractGoods.ForEach(x =>
            {
                if (x.IsNew)
                {
                    x._id = _genIds.NextId(ContractsTableTypes.ttContractGoods);
                }
                x.fk_ContractHead = _id;
                x.LinkKeys(_genIds);
            });

            ContractPayPaids.ForEach(x =>
            {
                if (x.IsNew)
                {
                    x._id = _genIds.NextId(ContractsTableTypes.ttContractPayPaid);
                }
                x.fk_ContractHead = _id;
            });
        }

        /// <summary>
        /// Points both child lists back at this contract, for example after it has been rebuilt or
        /// cloned.
        /// </summary>
        public void UpdateOwned()
        {
            ContractGoods.Owner = this;
            ContractPayPaids.Owner = this;
        }
    }
}
