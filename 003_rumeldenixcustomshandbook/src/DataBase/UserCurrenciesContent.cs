/*
 * Reads and writes the user's currency list and its rates, combining the user database
 * (Globals.UserData) with the reference database (Globals.NsiData).
 * GetUserCurrencyQualifierListAsync loads the ordered list and fills each entry with a stored rate
 * and with the code and short name valid on a date. AddUserCurrency appends one currency and
 * returns it filled the same way. UpdateCurrencyRate stores one rate per currency and date, and
 * GetDiagramRateRange returns a year of stored rates. Both write methods open their own
 * transaction, or only a savepoint when a transaction is already running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.DataBase
{
    /// <summary>
    /// Таблицы с валютами сделанные на основе NSI Content:
    /// </summary>
    public class UserCurrenciesContent : NsiContentCommon
    {
        #region Constants

        public const string UserCurrencyTableName = "UserCurrency";
        const string RatesTableName = "CurrencyRates";
        const string CurrencyTableName = "Currency";

        /// <summary>
        /// Sorting by ordernumber keeps the order given by the increasing numbers that
        /// AddUserCurrency assigns.
        /// </summary>
        const string UserCurrencySelectSQL = "select * from UserCurrency order by ordernumber";
        /// <summary>
        /// The first parameter is a comma-joined list of alpha codes, and a row is kept when
        /// strindex returns a positive value for that list and the row's alphacode. Only rates
        /// beginning on or before the second parameter are considered.
        /// </summary>
        const string RatesSelectSQL = "select * from CurrencyRates where strindex(?, alphacode) > 0 and begindate <= ? group by code order by begindate desc";
        /// <summary>
        /// This takes the same code list as the rate query, and the date is passed twice, once for
        /// each bound, where a null bound counts as open. Callers read the columns by position, so
        /// alphacode, code and shortname must stay in this order.
        /// </summary>
        const string CurrencySelectSQL = "select alphacode,code,shortname from Currency where strindex(?, alphacode) > 0 and (begindate is null or begindate <= ?) and (enddate is null or enddate >= ?)";
        const string DiagramRateRangeSelectSQL = "select rate,amount,begindate from CurrencyRates where alphacode = ? and begindate >= ? and begindate <= ? order by begindate";

        #endregion Constants
        #region Async read

        /// <summary>
        /// Список валют пользователя с курсом на указанную дату
        /// </summary>
        public static Task<List<UserCurrencyQualifierModel>> GetUserCurrencyQualifierListAsync(DateTime date, CancellationToken token)
        {
            // The token is handed to StartNew, so if it is already cancelled before the task
            // starts, the body never runs.
            return Task.Factory.StartNew<List<UserCurrencyQualifierModel>>(() =>
            {
                // Every exception is caught and turned into an empty list, including the
                // OperationCanceledException thrown by the checks below, so a cancellation during
                // the work still completes the task normally.
                try
                {
                    List<UserCurrencyQualifierModel> userCurrency = Globals.UserData.Query<UserCurrencyQualifierModel>(UserCurrencySelectSQL);
                    token.ThrowIfCancellationRequested();

                    // With no user currencies, both follow-up queries are skipped and the empty
                    // list is returned.
                    if (userCurrency.Count > 0)
                    {
                        //Формируем строку alphacode для запроса
                        string alphaCodeRow = userCurrency.Aggregate(new StringBuilder(), (StringBuilder bld, UserCurrencyQualifierModel item) =>
                        {
                            // A comma goes only between items, so the codes USD and EUR produce
                            // "USD,EUR".
                            if (bld.Length > 0)
                                bld.Append(',');
                            bld.Append(item.AlphaCode);
                            return bld;
                        }).ToString();

                        string dateRow = CommonUtil.SQLiteDate(date);

                        List<UserCurrencyQualifierModel> rates = Globals.UserData.Query<UserCurrencyQualifierModel>(RatesSelectSQL, alphaCodeRow, dateRow);
                        token.ThrowIfCancellationRequested();

                        userCurrency.ForEach((UserCurrencyQualifierModel x) =>
                        {
                            // The first rate row with the same alpha code is used.
                            UserCurrencyQualifierModel rxc = rates.FirstOrDefault((y) => y.AlphaCode == x.AlphaCode);
                            if (rxc != null)
                            {
                                x.Rate = rxc.Rate;
                                x.Amount = rxc.Amount;
                                x.BeginDate = rxc.BeginDate;
                            }
                            else if (CustomsRuleLibrary.RusCurrency(x.AlphaCode))
                            {
                                // When no rate row was found and RusCurrency accepts the code, the
                                // entry gets rate 1 per 1 unit, dated on the requested date. Any
                                // other currency without a rate keeps the values it was loaded
                                // with.
                                x.Rate = 1;
                                x.Amount = 1;
                                x.BeginDate = date;
                            }
                        });

                        // Names come from the reference database, and the values are read by
                        // position 0, 1 and 2 to match the select list.
                        List<object[]> currency = Globals.NsiData.QueryUntyped(CurrencySelectSQL, alphaCodeRow, dateRow, dateRow);
                        token.ThrowIfCancellationRequested();

                        userCurrency.ForEach((UserCurrencyQualifierModel x) =>
                        {
                            // A currency with no reference row valid on the date keeps its loaded
                            // Code and ShortName.
                            object[] vl = currency.FirstOrDefault((y) => y[0].ToString() == x.AlphaCode);
                            if (vl != null)
                            {
                                x.Code = vl[1].ToString();
                                x.ShortName = vl[2].ToString();
                            }
                        });
                    }

                    return userCurrency;
                }
                catch
                {
                    return new List<UserCurrencyQualifierModel>();
                }
            }, token);
        }

        /// <summary>
        /// Добавление валюте в список моих валют
        /// </summary>
        public static UserCurrencyQualifierModel AddUserCurrency(string alphaCode, DateTime date)
        {
            // The new order number is one past the current maximum, so a maximum of 4 gives the
            // new currency 5.
            List<object[]> maxOrderNumberList = Globals.UserData.QueryUntyped("select max(ordernumber) as maxnum from UserCurrency");
            // The value is read from row 1, so exactly two rows are required, and any other count
            // throws DbFaultException before anything is written.
            if (maxOrderNumberList.Count != 2)
            {
                throw new DbFaultException("Ошибка при добавлении новой валюты!");
            }
            // On an empty table max() yields null, which becomes 0, so the first currency gets
            // order number 1.
            int maxOrderNumber = (int?)maxOrderNumberList[1][0] ?? 0;
            maxOrderNumber++;

            #region INSERT INTO

            string savePointName = null;
            try
            {
                // Without an open transaction this method begins and owns one. Inside a caller's
                // transaction it only sets a savepoint, so a failure undoes just this insert.
                if (!Globals.UserData.IsInTransaction)
                {
                    Globals.UserData.BeginTransaction();
                }
                else
                {
                    savePointName = Globals.UserData.SaveTransactionPoint();
                }

                Globals.UserData.Execute("insert into UserCurrency (alphacode,ordernumber) values (?,?)", alphaCode, maxOrderNumber);
            }
            catch
            {
                // An empty savePointName means the transaction was begun here, so the whole
                // transaction is rolled back; otherwise only the work done since the savepoint is
                // undone. The exception is then rethrown.
                if (string.IsNullOrEmpty(savePointName))
                {
                    Globals.UserData.Rollback();
                }
                else
                {
                    Globals.UserData.RollbackTo(savePointName);
                }

                throw;
            }
            finally
            {
                // On success, a transaction begun here is committed, while a savepoint is only
                // released and the outer transaction's owner commits.
                if (string.IsNullOrEmpty(savePointName))
                {
                    Globals.UserData.Commit();
                }
                else
                {
                    Globals.UserDataReleaseSavePoint(savePointName);
                }
            }

            #endregion INSERT INTO

            List<object[]> userCurrencyQuanlifierModelList = Globals.UserData.QueryUntyped("select _id from UserCurrency where alphacode=?", alphaCode);
            // If the alpha code occurs in more than one row, the count is not two and
            // DbFaultException is thrown.
            if (userCurrencyQuanlifierModelList.Count != 2)
            {
                throw new DbFaultException("Ошибка при добавлении новой валюты!");
            }
            int id = (int)userCurrencyQuanlifierModelList[1][0];

            CurrencyRate currencyRate;

            //Если код "RUB" то запись в CurrencyRate с курсом 1 не получится, 
            //поэтому проверяем код и создаем CurrencyRate не из БД а тут
            if (!CustomsRuleLibrary.RusCurrency(alphaCode))
            {
                currencyRate = NsiContent.CurrencyRate(alphaCode, date);
            }
            else
            {
                currencyRate = new CurrencyRate()
                {
                    Rate = 1,
                    Factor = 1,
                    Date = date
                };
            }

            string dateRow = CommonUtil.SQLiteDate(date);
            // The single alpha code takes the place of the code list, and when the result has no
            // row at index 1, Code and ShortName stay null.
            List<object[]> currencyTable = Globals.NsiData.QueryUntyped(CurrencySelectSQL, alphaCode, dateRow, dateRow);

            // The rate's Factor becomes Amount, and the order number is the one just inserted.
            var userCurrency = new UserCurrencyQualifierModel
            {
                _id = id,
                OrderNumber = maxOrderNumber,
                AlphaCode = alphaCode,
                Code = currencyTable.Count > 1 ? currencyTable[1][1].ToString() : null,
                ShortName = currencyTable.Count > 1 ? currencyTable[1][2].ToString() : null,
                Rate = currencyRate.Rate,
                Amount = currencyRate.Factor,
                BeginDate = currencyRate.Date,
            };

            return userCurrency;
        }

        /// <summary>
        /// Обновление таблиц с курсами валют пользователя
        /// </summary>
        public static void UpdateCurrencyRate(UserCurrencyQualifierModel currency)
        {
            string dateRow = CommonUtil.SQLiteDate(currency.BeginDate);
            // A stored rate is matched by alpha code and by the begin date formatted the same way
            // as on insert. This lookup runs before the transaction or savepoint is opened.
            List<object[]> rateTable = Globals.UserData.QueryUntyped("select _id from CurrencyRates where alphacode=? and begindate=?", currency.AlphaCode, dateRow);

            #region INSERT INTO / UPDATE
            string savePointName = null;
            try
            {
                if (!Globals.UserData.IsInTransaction)
                {
                    Globals.UserData.BeginTransaction();
                }
                else
                {
                    savePointName = Globals.UserData.SaveTransactionPoint();
                }

                // Row 1 holds the first match, and only its rate and amount change, so its code
                // and begin date are kept.
                if (rateTable.Count >= 2)
                {
                    //Если уже есть на эту дату, то обновляем
                    Globals.UserData.Execute("update CurrencyRates set rate=?,amount=? where _id=?", currency.Rate, currency.Amount, (int)rateTable[1][0]);
                }
                else
                {
                    //Если нет то добавляем
                    Globals.UserData.Execute("insert into CurrencyRates (code,alphacode,rate,amount,begindate) values (?,?,?,?,?)",
                        currency.Code, currency.AlphaCode, currency.Rate, currency.Amount, dateRow);
                }

            }
            catch
            {
                // As in AddUserCurrency, the whole transaction is rolled back only when it was
                // begun here.
                if (string.IsNullOrEmpty(savePointName))
                {
                    Globals.UserData.Rollback();
                }
                else
                {
                    Globals.UserData.RollbackTo(savePointName);
                }

                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(savePointName))
                {
                    Globals.UserData.Commit();
                }
                else
                {
                    Globals.UserDataReleaseSavePoint(savePointName);
                }
            }
            #endregion
        }
        /// <summary>
        /// Получить данные для диаграммы
        /// </summary>
        public static List<UserCurrencyQualifierModel> GetDiagramRateRange(string alphaCode, DateTime date)
        {
            // The window runs from the same day one year earlier through date, with both ends
            // inclusive. Only rate, amount and begindate are selected, in ascending date order.
            // Unlike the list method, this runs on the caller's thread and does not catch errors.
            string beginDate = CommonUtil.SQLiteDate(date.AddYears(-1));
            string endDate = CommonUtil.SQLiteDate(date);
            return Globals.UserData.Query<UserCurrencyQualifierModel>(DiagramRateRangeSelectSQL, alphaCode, beginDate, endDate);
        }

        #endregion Async read
    }
}
