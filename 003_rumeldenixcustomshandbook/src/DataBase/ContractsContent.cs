/*
 * Reads and writes customs-payment calculations kept in four SQLite tables: a contract header, its
 * goods lines, paid payments and per-goods calculated payments. Journal loaders and searches run
 * on background tasks and return an empty list on any failure. A search pulls every joined row of
 * all four tables, renders each row as readable text, matches the query words against it, then
 * reloads the matching headers through the journal query. GetContract assembles one contract table
 * by table. SaveContract writes back the modified parts and deletes child rows whose ids the model
 * no longer holds. Contracts and personal-use calculations share these tables and are told apart
 * by the PersonalUseSign column.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Threading;

using Android.OS;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;

using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Utils;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.CustomsTools;
using SQLiteCommand = ru.meldenix.customs.handbook.SQLite.SQLiteCommand;

namespace ru.meldenix.customs.handbook.DataBase
{
    public class ContractsContent : NsiContentCommon
    {

        /// <summary>
        /// Indexed by (int) of ContractsTableTypes here, in contractSQLs and in pri_keys, so the
        /// order of the names must match the enum order.
        /// </summary>
        private static readonly String[] _contractTables = { "ContractHead", "ContractGoods", "ContractPayPaid", "ContractPayCalc" };

        /// <summary>
        /// Gives one row per non-personal header, with the codes of all its goods lines joined by
        /// commas; a null additional code counts as empty. The {0} slot extends the where clause:
        /// it is empty for the whole journal, or " and h._id in (...)" for search results.
        /// </summary>
        private static readonly String ContractsJournalSQL = $"select h._id,h.ContractName as Name,h.ContractDate,h.OrderNumber,h.Direction,h.CountryAlpha,h.AmountGoods,h.CustomsPaymentsAmount,group_concat(g.GoodsCode||coalesce(g.AddGoodsCode,''),',') as GoodsCodes " +
                                                    $"from {_contractTables[0]} h left outer join {_contractTables[1]} g " +
                                                    $"on g.fk_ContractHead = h._id where h.PersonalUseSign = 0{{0}} group by h._id order by h.OrderNumber";

        /// <summary>
        /// Gives one row per combination of goods line, paid payment and calculated payment, so 2
        /// goods lines without calcs and 3 paid payments give 6 rows for one contract. The {0} slot
        /// receives the PersonalUseSign value.
        /// </summary>
        private static readonly String ContractsFindSQL = $"select h.*,g.*,p.*,c.* " +
                                                  $"from {_contractTables[0]} h left outer join {_contractTables[1]} g " +
                                                  $"on g.fk_ContractHead = h._id left outer join {_contractTables[2]} p " +
                                                  $"on p.fk_ContractHead = h._id left outer join {_contractTables[3]} c " +
                                                  $"on c.fk_ContractGoods = g._id where h.PersonalUseSign = {{0}} order by h.OrderNumber";

        /// <summary>
        /// Per-table loaders in ContractsTableTypes order, each with the contract id in {0}.
        /// Calculated payments reference goods lines, not the header, so the last query reaches
        /// them through the contract's goods.
        /// </summary>
        private static readonly String[] contractSQLs = {
			$"select * from {_contractTables[0]} where _id = {{0}}",
			$"select * from {_contractTables[1]} where fk_contracthead = {{0}} order by ordernumber",
			$"select * from {_contractTables[2]} where fk_contracthead = {{0}} order by internalcode",
			$"select p.* from {_contractTables[1]} g, {_contractTables[3]} p " +
			$"where g.fk_contracthead = {{0}} and g._id = p.fk_ContractGoods order by internalcode, ordernumber"
		};

        /// <summary>
        /// There is no grouping here, so a personal calculation appears once per goods line, or
        /// once with null goods columns if it has no goods.
        /// </summary>
        private static readonly String PersonalJournalSQL = $"select h._id,h.ContractName as Name,h.ContractDate,h.OrderNumber,h.CustomsPaymentsAmount,g.GoodsDescription,g.GoodsCode " +
                                                     $"from {_contractTables[0]} h left outer join {_contractTables[1]} g " +
                                                     $"on g.fk_contracthead = h._id where h.PersonalUseSign = 1{{0}} order by h.OrderNumber";

        /// <summary>
        /// The token only stops a task that has not started yet. A query error yields an empty
        /// list, just like an empty journal.
        /// </summary>
        public static Task<List<ContractsCalcJournalModel>> GetContractsJournalAsync(CancellationToken token) {
            return Task<List<ContractsCalcJournalModel>>.Factory.StartNew(() => {
                try {
                    return Globals.UserData.Query<ContractsCalcJournalModel>(string.Format(ContractsJournalSQL, string.Empty));
                }
                catch {
                    return new List<ContractsCalcJournalModel>();
                }
            }, token);
        }

		/// <summary>
		/// Maps a null header cell to an empty string so that column names can be compared with
		/// Equals without null checks.
		/// </summary>
		private static string ConvertObjectToString(object obj) {
			return obj?.ToString() ?? string.Empty;
		}

        /// <summary>
        /// In all-words mode the first missing word returns false; in any-word mode the first found
        /// word returns true. Example: for words "steel","pipe" and text containing only "steel",
        /// all-words gives false and any-word gives true. With no words, the result equals
        /// searchAll.
        /// </summary>
        private static Boolean ValidConditional(String[] words, String searchStr, Boolean searchAll) {
			foreach (String word in words) {
				var item = CommonUtil.PreparingDirtyFind(word);
				var found = searchStr.IndexOf(item, StringComparison.InvariantCulture) >= 0;
				if (!found && searchAll)
					return false;
				if (found && !searchAll)
					return true;
			}
			return searchAll;
		}

        /// <summary>
        /// Returns the header ids from a joined query whose display text satisfies the search
        /// words, without duplicates. Any exception, cancellation included, is caught below and
        /// yields an empty list.
        /// </summary>
        private static List<int> FindCalculation(String SQL, QualifierSearchContent searchContent, CancellationToken token) {
		    try {

                var searchValue = CommonUtil.PreparingDirtyFind(searchContent.SearchValue);
                if (!searchContent.CaseSensitive) searchValue = searchValue.ToLower();

                // The first row holds the column names and the data rows follow it. Column lookups
                // by name rely on this, and an empty result makes the indexing throw.
                var fullsearchs = Globals.UserData.QueryUntyped(SQL);
		        token.ThrowIfCancellationRequested();
                var properties = Array.ConvertAll(fullsearchs[0], ConvertObjectToString);
                fullsearchs.Remove(fullsearchs[0]);
		        var lenprops = properties.Length;

		        var calculations = new List<int>();

		        var searchArray = CommonUtil.CharOne(' ', searchValue).Split(' ');

                foreach (var fullsearch in fullsearchs) {
                    // Joined rows repeat each contract. Once an id is collected, its later rows
                    // are skipped. Until then, each row is tested on its own, so a contract
                    // matches if any single row does, and in all-words mode every word must appear
                    // within that one row.
                    if (calculations.IndexOf((int)fullsearch[0]) >= 0) continue; // проверяем на дубликаты

                    var searchContains = String.Empty;
                    // ContractDate is the reference date for country, currency and unit names. If
                    // that column is absent, FindIndex returns -1 and the indexing throws.
                    var str = (String)fullsearch[Array.FindIndex(properties, 0, lenprops, x => x.Equals("ContractDate", StringComparison.OrdinalIgnoreCase))];
				    DateTime chdate;
				    // Accepts a timestamp with milliseconds or a bare date. Anything else,
				    // including null, falls back to today.
				    if (DateTime.TryParseExact(str, "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff", CultureInfo.InvariantCulture, DateTimeStyles.None, out chdate)) chdate = chdate.Date;
					else if (DateTime.TryParseExact(str, "yyyy'-'MM'-'dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out chdate)) chdate = chdate.Date;
					else chdate = DateTime.Today;

					// Each column is turned into the text the user sees, so words match displayed
					// values. Null cells and _id are skipped.
					for (int col = 0; col < lenprops; col++) {
                        if (fullsearch[col] != null && !properties[col].Equals("_id", StringComparison.OrdinalIgnoreCase)) {
							if (properties[col].Equals("Direction", StringComparison.OrdinalIgnoreCase)) {
								// The "ЭК" code becomes export text; any other value becomes
								// import text, with the code shown in brackets.
								if (((String)fullsearch[col]).Equals("ЭК", StringComparison.OrdinalIgnoreCase))
									fullsearch[col] = $"Вывоз [ЭК]";
								else
									fullsearch[col] = $"Ввоз [ИМ]";
							}
							else if ("ContractDate|OtherExpensesCurrencyDate".Split('|').Any(x => x.ToLower() == properties[col].ToLower())) {
								// An empty string stays empty. A timestamp gets DateTimeFormat and
								// a bare date gets DateFormat; any other text becomes empty.
								str = (String)fullsearch[col];
								if (str != string.Empty) {
									if (DateTime.TryParseExact(str, "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime fmtdt))
										fullsearch[col] = fmtdt.ToString(CommonConstants.DateTimeFormat);
									else if (DateTime.TryParseExact(str, "yyyy'-'MM'-'dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out fmtdt))
										fullsearch[col] = fmtdt.ToString(CommonConstants.DateFormat);
									else
										fullsearch[col] = string.Empty;
								}
							}
							else if ("TradingCountryAlpha|CountryAlpha|OriginCountryAlpha".Split('|').Any(x => x.ToLower() == properties[col].ToLower())) {
                                // Shows the country name valid on the contract date followed by
                                // the code in brackets, so both the name and the code can be
                                // matched.
                                fullsearch[col] = $"{NsiContent.WorldCountryName((String)fullsearch[col], chdate)} [{(String)fullsearch[col]}]";
							}
							else if ("CurrencyAlpha|OtherExpensesCurrencyAlpha|CurrencyCode".Split('|').Any(x => x.ToLower() == properties[col].ToLower())) {
                                fullsearch[col] = $"{NsiContent.CurrencyName((String)fullsearch[col], chdate, true)} [{(String)fullsearch[col]}]";
							}
							else if ("AdditionalUnitCode|DifferentUnitCode1|DifferentUnitCode2".Split('|').Any(x => x.ToLower() == properties[col].ToLower())) {
                                fullsearch[col] = $"{CustomsRuleLibrary.CodeUnitToShortString((String)fullsearch[col], false, chdate) ?? string.Empty} [{(String)fullsearch[col]}]";
							}
							else if ("CustomsPaymentsAmount|AmountGoods".Split('|').Any(x => x.ToLower() == properties[col].ToLower())) {
								if (properties[col].Equals("CustomsPaymentsAmount", StringComparison.OrdinalIgnoreCase))
									fullsearch[col] = CustomsRuleLibrary.GetTableCostVisual((Double)fullsearch[col]);
							}
							else if (fullsearch[col] is Double || fullsearch[col] is Int32 || fullsearch[col] is Boolean) {
							    // Numeric and boolean columns not handled above never take part in
							    // the match.
							    continue;
							}

                            searchContains +=
                                (searchContent.CaseSensitive ? fullsearch[col].ToString() : fullsearch[col].ToString().ToLower()) + "\u0001";
						}
					}

                    if (ValidConditional(searchArray, searchContains, searchContent.SearchMode == QualifierSearchMode.AllWords))
                        calculations.Add((int)fullsearch[0]);
                }

                return calculations;
		    }
		    catch {
		        return new List<int>();
		    }
		}

        private static List<ContractsCalcJournalModel> ContractsFind(QualifierSearchContent searchContent, CancellationToken token) {
            try {

                // The pmContracts value fills the PersonalUseSign slot, so only contract rows are
                // searched.
                var calculations = FindCalculation(string.Format(ContractsFindSQL, (int)PersonalUseArg.pmContracts), searchContent, token);

                if (calculations.Count > 0) {
                    try {
                        // Ids 3 and 7 become "3,7", giving " and h._id in (3,7)". Aggregate
                        // without a seed throws on an empty sequence, hence the Count check above.
                        var property = calculations.Select(x => x.ToString()).Aggregate((prev, cur) => $"{prev},{cur}");
                        return Globals.UserData.Query<ContractsCalcJournalModel>(string.Format(ContractsJournalSQL, $" and h._id in ({property})"));
                    }
                    catch {
                        return new List<ContractsCalcJournalModel>();
                    }
                }

                return new List<ContractsCalcJournalModel>();

            }
            catch {
                return new List<ContractsCalcJournalModel>();
            }
        }
		
        public static Task<List<ContractsCalcJournalModel>> FindContractsValueAsync(QualifierSearchContent searchContent, CancellationTokenSource tokenSource) {
            // The same token gates the task start and is checked inside the search, where a
            // cancellation ends as an empty list.
            return Task<List<ContractsCalcJournalModel>>.Factory.StartNew(() => ContractsFind(searchContent, tokenSource.Token), tokenSource.Token);
        }

		public static ContractModel GetContract(Int32 id) {

            ContractModel item = null;
            // Enum values run in declaration order. The header case must come first because the
            // other cases use item. Any enum value without a case does nothing.
            foreach (ContractsTableTypes tt in Enum.GetValues(typeof(ContractsTableTypes))) {
                try {
                    switch (tt) {
                        case ContractsTableTypes.ttContractHead:
							var headersel = Globals.UserData.Query<ContractModel>(String.Format(contractSQLs[(int)tt], id));
                            // A missing header throws here and is rethrown below as
                            // DbQueryException naming ContractHead. Failures in the other tables
                            // are wrapped the same way.
                            if (headersel.Any())
                                item = headersel[0];
							else
								throw new Exception($"Не найден уникальный номер записи (_id)# {id}");
                            break;
                        case ContractsTableTypes.ttContractGoods:
                            item.AssignGoods(Globals.UserData.Query<ContractGoodsModel>(String.Format(contractSQLs[(int)tt], id)));
                            break;
						case ContractsTableTypes.ttContractPayPaid:
							item.AssignPayPaids(Globals.UserData.Query<ContractPayPaidModel>(String.Format(contractSQLs[(int)tt], id)));
							break;
						case ContractsTableTypes.ttContractPayCalc:
							item.AllocatePayCalcs(Globals.UserData.Query<ContractPayCalcModel>(String.Format(contractSQLs[(int)tt], id)));
							break;
                    }
                }
				catch (Exception e) {
					throw new DbQueryException(_contractTables[(int)tt], e.Message);
				}
            }

			// Guarantees that the returned contract has at least one goods line and one
			// paid-payment line, each owned by the contract.
			if (item.ContractGoods.Count == 0) {
				item.ContractGoods.Add(new ContractGoodsModel() { Owner = item });
			}

			if (item.ContractPayPaids.Count == 0) {
				item.ContractPayPaids.Add(new ContractPayPaidModel() { Owner = item });
			}

			return item;
		}

        /// <summary>
        /// Writes the modified header, goods, calculated and paid rows. It then deletes the ids
        /// left in GoodsIds, PaidIds and CalcIds after every entry still in the model has been
        /// removed from those lists.
        /// </summary>
        public static void SaveContract(ContractModel contract) {

            // sqlite_sequence keeps the last AUTOINCREMENT value of each table. Rows are matched
            // via strindex against the lowercase, comma-joined list of the four table names.
            var list = Globals.UserData.QueryUntyped("select seq,name from sqlite_sequence where strindex(?, lower(name)) > 0", _contractTables.Aggregate((prev, cur) => $"{prev},{cur}").ToLower());

            var pri_keys = new int[4];
            foreach (ContractsTableTypes tt in Enum.GetValues(typeof(ContractsTableTypes))) {
                if (tt != ContractsTableTypes.ttCount) {
                    var x = list.FirstOrDefault(p => p[1].ToString().Equals(_contractTables[(int)tt], StringComparison.OrdinalIgnoreCase));
                    // The next id is seq + 1, or 1 when the table has no sequence row yet.
                    // Example: seq 41 gives 42.
                    pri_keys[(int)tt] = (int?)x?[0] + 1 ?? 1;
                }
            }
            contract.SaveIds = pri_keys;

			// system key
			list = Globals.UserData.QueryUntyped($"select max(ordernumber) as maxnum from " + _contractTables[(int)ContractsTableTypes.ttContractHead]);

			// exclusion cases
			if (list.Count != 2) {
				// QueryUntyped returns a header row plus the single aggregate row, so any other
				// count means the maximum could not be read.
				throw new DbFaultException("Ошибка получения значений ключей для расчета!");
			}
			// The next order number is the maximum + 1. An empty table gives a null maximum and
			// therefore 1; a maximum of 15 gives 16.
			contract.LinkKeys((int?)list[1][0] + 1 ?? 1);

			// The header is written before its children.
			if (contract.ItselfModified) {
				if (contract.IsNew)
					Globals.UserData.Insert(contract);
				else
					Globals.UserData.Update(contract);
			}

			foreach (var g in contract.ContractGoods) {
				// Modified reaches a goods line whose own fields are unchanged but whose calcs
				// changed, so those calcs are still saved. For an unmodified line, CalcIds is
				// cleared, so none of its calcs are deleted.
				if (g.Modified) {
					if (g.ItselfModified) {
					    if (g.IsNew)
					        Globals.UserData.Insert(g);
					    else
					        Globals.UserData.Update(g);
                    }
					foreach (var i in g.ContractPayCalcs) {
						if (i.ItselfModified) {
							if (i.IsNew)
								Globals.UserData.Insert(i);
							else
								Globals.UserData.Update(i);
						}
                        // Removing the id of each calc present in the model leaves only ids that
                        // have no model entry, and those are deleted after the loop.
                        var calcPosition = g.CalcIds.IndexOf(i._id);
                        if (calcPosition >= 0)
                            g.CalcIds.RemoveAt(calcPosition);
                    }
                }
                else
                    g.CalcIds.Clear();
				// This is the same bookkeeping for goods lines: whatever remains in GoodsIds is
				// deleted below.
				var position = contract.GoodsIds.IndexOf(g._id);
				if (position >= 0)
					contract.GoodsIds.RemoveAt(position);
			}

			foreach (var p in contract.ContractPayPaids) {
				if (p.ItselfModified) {
					if (p.IsNew)
						Globals.UserData.Insert(p);
					else
						Globals.UserData.Update(p);
				}
				var position = contract.PaidIds.IndexOf(p._id);
				if (position >= 0)
					contract.PaidIds.RemoveAt(position);
			}

			// Deletes the goods and paid rows whose ids still remain, then the leftover calc ids
			// gathered from the goods lines still in the model.
			if (contract.GoodsIds.Count > 0) {
				Globals.UserData.Execute($"delete from {_contractTables[(int)ContractsTableTypes.ttContractGoods]} where _id in ({contract.GoodsIds.Select(x => x.ToString()).Aggregate((prev, cur) => $"{prev},{cur}")})");
            }
			if (contract.PaidIds.Count > 0) {
				Globals.UserData.Execute($"delete from {_contractTables[(int)ContractsTableTypes.ttContractPayPaid]} where _id in ({contract.PaidIds.Select(x => x.ToString()).Aggregate((prev, cur) => $"{prev},{cur}")})");
            }
			var calcs = new List<int>();
			contract.ContractGoods.ForEach(x => calcs.AddRange(x.CalcIds));
			if (calcs.Count > 0) {
				Globals.UserData.Execute($"delete from {_contractTables[(int)ContractsTableTypes.ttContractPayCalc]} where _id in ({calcs.Select(x => x.ToString()).Aggregate((prev, cur) => $"{prev},{cur}")})");
            }
        }

        /// <summary>
        /// Loads personal-use rows, one per goods line. The token only stops an unstarted task, and
        /// errors yield an empty list.
        /// </summary>
        public static Task<List<PersonalCalcJournalModel>> GetPersonalJournalAsync(CancellationToken token) {
            return Task<List<PersonalCalcJournalModel>>.Factory.StartNew(() => {
                try {
                    return Globals.UserData.Query<PersonalCalcJournalModel>(string.Format(PersonalJournalSQL, string.Empty));
                }
                catch {
                    return new List<PersonalCalcJournalModel>();
                }
            }, token);
        }

        private static List<PersonalCalcJournalModel> PersonalFind(QualifierSearchContent searchContent, CancellationToken token) {
            try {

                // The pmPersonalUse value fills the PersonalUseSign slot, so only personal-use
                // rows are searched. Matching headers are reloaded through PersonalJournalSQL.
                var calculations = FindCalculation(string.Format(ContractsFindSQL, (int)PersonalUseArg.pmPersonalUse), searchContent, token);

                if (calculations.Count > 0) {
                    try {
                        var property = calculations.Select(x => x.ToString()).Aggregate((prev, cur) => $"{prev},{cur}");
                        return Globals.UserData.Query<PersonalCalcJournalModel>(string.Format(PersonalJournalSQL, $" and h._id in ({property})"));
                    }
                    catch {
                        return new List<PersonalCalcJournalModel>();
                    }
                }

                return new List<PersonalCalcJournalModel>();

            }
            catch {
                return new List<PersonalCalcJournalModel>();
            }
        }

		public static Task<List<PersonalCalcJournalModel>> FindPersonalValueAsync(QualifierSearchContent searchContent, CancellationTokenSource tokenSource) {
		    // Cancelling the source skips an unstarted search, or makes a running one return an
		    // empty list.
		    return Task<List<PersonalCalcJournalModel>>.Factory.StartNew(() => PersonalFind(searchContent, tokenSource.Token), tokenSource.Token);
		}
    }
}
