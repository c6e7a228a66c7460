/*
 * Runs a background update of currency rates and, when needed, of the reference database. Sync
 * makes sure it is off the main thread, waits briefly for the database, checks the network and
 * free space, and picks an update folder. It then calls UpdateRates and UpdateCbrRate, and calls
 * UpdateDataBase unless a database update is already pending. The base class calls back into the
 * overrides here to read the last rate date, build the two nested rate writers, choose the
 * download folder, recheck connectivity and validate version codes. The fields _doUpdate,
 * _updateFolderName and _fileList are shared with the base class. The pending task in Options
 * carries the folder from one run to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.SQLite;
using ru.meldenix.customs.handbook.Utils;
using Application = Android.App.Application;
using Random = Java.Util.Random;
using Uri = Android.Net.Uri;

namespace ru.meldenix.customs.handbook.Update
{
    /// <summary>
    /// Движок обновления курсов валют
    /// </summary>
    class UpdateEngine : UpdateEngineCore
    {
        /// <summary>
        /// Shortcut to the application-wide globals that hold the open databases, the version code
        /// and the count of live activities.
        /// </summary>
        private static GlobalObjs Globals
        {
            get { return ApplicationCommon.Globals; }
        }

        /// <summary>
        /// Context used to build each Connectivity check; it is held for the lifetime of the
        /// engine.
        /// </summary>
        private Context _context;
        /// <summary>
        /// Whether the engine runs on a schedule; Sync folds it into its return value, so a
        /// periodic run can report true where a one-off run reports false.
        /// </summary>
        private bool _isPeriodic;

        public UpdateEngine(Context context, bool isPeriodic)
        {
            _context = context;
            _isPeriodic = isPeriodic;
        }

        /// <summary>
        /// Free space needed, in megabytes, to place the update folder when only rates are fetched;
        /// the database download in CreateDataBaseUpdateFolder asks for 80 instead.
        /// </summary>
        private const int RatesMinFreeSpaceMb = 1;
        private const int DownloadDBMinFreeSpaceMb = 80;

        /// <summary>
        /// Returns false when no folder can be found. Otherwise it returns the network check result
        /// combined with _isPeriodic or an open activity. For example, a one-off run with no open
        /// activity returns false even after a good update.
        /// </summary>
        public bool Sync()
        {
            // Network calls below are forbidden on the UI thread, so calling Sync from it fails at
            // once rather than deep inside a request.
            if (Looper.MyLooper() == Looper.MainLooper)
                throw new NetworkOnMainThreadException();

            if (!Globals.DataBaseIsOpen)
            {
                // База данных еще не доступна
                try
                {
                    // There is only one pause; if the database is still closed afterwards, the run
                    // gives up and returns _isPeriodic.
                    Thread.Sleep(5000); // Дать подняться базе данных (но не более 5 секунд)
                }
                catch
                {
                    // ignored
                }
                // повторить через 60 секунд
                if (!Globals.DataBaseIsOpen)
                    return _isPeriodic;
            }

            // Обновление выключено по ошибке
            if (Options.UpdateFailureMessage == "***")
            {
                // ValidVersionCode stores this marker when the data needs a newer app version, so
                // later runs skip updating entirely and report success.
                return true;
            }

            using (Connectivity connect = new Connectivity(_context))
            {
                // Needs an allowed connection and at least one of the two test hosts reachable.
                // The result goes into the base field _doUpdate, which CreateDataBaseUpdateFolder
                // can later clear.
                _doUpdate = ValidConnection(connect) && (Connectivity.IsHostReachable(CommonConstants.TestDrbHost) || Connectivity.IsHostReachable(TestCbrHost));
            }

            if (_doUpdate)
            {
                // Попытка определить наиболее оптимальный путь для обновления базы данных
                if (!Options.DataBaseUpdateTask.IsEmpty)
                {
                    // Продолжить загрузку прерванную предыдущей попыткой от ...
                    _updateFolderName = Options.DataBaseUpdateTask.FolderName;
                }
                else
                {
                    // Проверка доступного пространства на внешней SD-карте...
                    TryDeployOutput tryDeploy = DataBaseCommon.TryUpdateSDCardDirectory(RatesMinFreeSpaceMb);
                    // The SD-card result is used only when it is exactly tdOk.
                    if (tryDeploy == TryDeployOutput.tdOk)
                    {
                        // Достаточно памяти для обновления базы данных
                        _updateFolderName = DataBaseCommon.SDCardUpdateFolderName;
                    }
                    else
                    {
                        // Переполнена внешняя память SD-карты -> Проверка доступного пространства во внутренней памяти...
                        tryDeploy |= DataBaseCommon.TryUpdateInternalDirectory(RatesMinFreeSpaceMb);
                        // The flags of both attempts are combined with OR, and the internal folder
                        // is taken whenever the combined value carries every tdOk bit.
                        if ((tryDeploy & TryDeployOutput.tdOk) == TryDeployOutput.tdOk)
                        {
                            // Достаточно памяти для обновления базы данных
                            _updateFolderName = DataBaseCommon.InternalUpdateFolderName;
                        }
                        else
                        {
                            // Переполнена память устройства -> нет возможности обновить
                            if (Options.DataBaseUpdateTask.IsEmpty)
                                Options.UpdateFailureMessage = "Память устройства переполнена, обновление курсов валют невозможно";
                            // Without a folder, neither rates nor the database are updated in this
                            // run.
                            return false;
                        }
                    }
                }

                // Rates are refreshed on every run that passes the checks, before any database
                // work.
                UpdateRates();
                UpdateCbrRate();

                // A database update already waiting to be applied is not fetched again, so the run
                // ends here.
                if (!Options.DataBaseUpdateTask.IsEmpty)
                    return _isPeriodic || Globals.ActivityCount > 0;

                UpdateDataBase();
            }
            else
                Options.UpdateFailureMessage = "!!!";

            // When the network check failed this is false, whatever the schedule.
            return _doUpdate && (_isPeriodic || Globals.ActivityCount > 0);
        }

        protected override DateTime CurrencyRateLastDate()
        {
            return NsiContent.CurrencyRateLastDate();
        }

        protected override bool CurrencyMissingIntervalExists(DateTime lastDate, out DateTime fromDate,
            out DateTime toDate)
        {
            return NsiContent.CurrencyMissingIntervalExists(lastDate, out fromDate, out toDate);
        }

        /// <summary>
        /// These factory hooks let the base class drive parsing, while the nested types below write
        /// the rows into the user database.
        /// </summary>
        protected override CurrencyRatesUpdateCore CreateCurrencyRatesUpdater(List<string> letter)
        {
            return new CurrencyRatesUpdate(letter);
        }

        protected override CbrCurrencyRatesUpdateCore CreateCbrCurrencyRatesUpdater(string cbrRates, DateTime date)
        {
            return new CbrCurrencyRatesUpdate(cbrRates, date);
        }

        #region Обновление курсов валют
        /// <summary>
        /// Движок обновления курсов валют
        /// </summary>
        class CurrencyRatesUpdate : CurrencyRatesUpdateCore
        {
            /// <summary>
            /// Set at the start of Update from Globals.UserData, so UpdateRate can only work once
            /// Update has begun.
            /// </summary>
            private SQLiteConnection _userData;

            static CurrencyRatesUpdate()
            {
                // Loads the rate update rules once, when the type is first used; every later
                // instance reuses the same list in _finder.
                _finder = Globals.NsiData.Query<RateUpdateRulesModel>("select * from RateUpdateRules");
            }

            public CurrencyRatesUpdate(List<string> letter)
                : base(letter)
            {

            }

            /// <summary>
            /// Upserts one rate keyed by alpha code and rate date: a row id found by the lookup is
            /// updated in place, and otherwise a new row is inserted.
            /// </summary>
            protected override void UpdateRate(string code, string alphaCode, double rate, double factor)
            {
                var id = 0;
                // Dates are stored as SQLite text, so the equality lookup matches rows written
                // earlier with the same conversion.
                var txtDate = CommonUtil.SQLiteDate(_rateDate);
                var ud = _userData.QueryUntyped(
                    "select _id from currencyrates where alphacode = ? and begindate = ?",
                    alphaCode, txtDate);
                if (ud.Count > 1)
                {
                    id = (int)ud[1][0];   
                }

                if (id > 0)
                {
                    _userData.Execute(
                        "update currencyrates set rate=?,  amount=?, begindate=? where _id=?",
                        rate, factor, txtDate, id);
                }
                else
                {
                    _userData.Execute(
                        "insert into currencyrates (code,alphacode,rate,amount,begindate) values (?,?,?,?,?)",
                         code, alphaCode, rate, factor, txtDate);
                }
            }

            protected override void Update()
            {
                _userData = Globals.UserData;

                // The rate date is read from the page fragment that matches this pattern; without
                // that fragment nothing is written.
                var page = FindInList("банком россии с(.+)курсах", true);
                if (String.IsNullOrEmpty(page))
                    return;

                _rateDate = ExtractRateDate(page);

                // Коэффициент доверия... больше 5 лет курсы валют не используем
                if (_rateDate < DateTime.Today.AddYears(-5) || _rateDate > DateTime.Today.AddDays(11))
                    //! Официальные курсы валют обычно публикуются за пару дней до наступления дня действия курса
                    return;

                try
                {
                    // Ожидание окончания транзакции, если она активна
                    while (_userData.IsInTransaction)
                        Thread.Sleep(100);

                    // Начало транзакции
                    _userData.BeginTransaction();

                    // Код валюты   Буквенный код валюты   Единица    Название      Курс
                    foreach (RateUpdateRulesModel currency in _finder)
                    {
                        // Each rule describes one currency to find on the page, and the whole
                        // batch is written inside one transaction.
                        AppendCurrencyRate(currency);
                    }
                }
                catch
                {
                    _userData.Rollback();
                }
                finally
                {
                    // Конец транзакции
                    _userData.Commit();
                }
            }
        }
        #endregion

        #region Обновление курсов валют ЦБ
        /// <summary>
        /// Движок обновления курсов валют ЦБ
        /// </summary>
        class CbrCurrencyRatesUpdate : CbrCurrencyRatesUpdateCore
        {
            private SQLiteConnection _userData;

            public CbrCurrencyRatesUpdate(string cbrRates, DateTime date)
                : base(cbrRates, date)
            {

            }

            protected override void UpdateRate(string code, string alphaCode, double rate, double factor)
            {
                var id = 0;
                var txtDate = CommonUtil.SQLiteDate(_rateDate);
                var ud = _userData.QueryUntyped(
                    "select _id from currencyrates where alphacode = ? and begindate = ?",
                    alphaCode, txtDate);
                if (ud.Count > 1)
                {
                    id = (int)ud[1][0];   
                }

                if (id > 0)
                {
                    _userData.Execute(
                        "update currencyrates set rate=?,  amount=?, begindate=? where _id=?",
                        rate, factor, txtDate, id);
                }
                else
                {
                    _userData.Execute(
                        "insert into currencyrates (code,alphacode,rate,amount,begindate) values (?,?,?,?,?)",
                         code, alphaCode, rate, factor, txtDate);
                }
            }

            protected override void Update()
            {
                // The rates table is fetched before touching the database, so an empty result
                // leaves the connection alone.
                var table = GetCbrTable();
                if (String.IsNullOrEmpty(table))
                    return;

                _userData = Globals.UserData;

                try
                {
                    // Ожидание окончания транзакции, если она активна
                    while (_userData.IsInTransaction)
                        Thread.Sleep(100);

                    // Начало транзакции
                    _userData.BeginTransaction();
                    // GetTableRow takes rows out of table through ref, so the loop ends when no
                    // rows remain.
                    var row = GetTableRow(ref table);
                    while (!String.IsNullOrEmpty(row))
                    {
                        // Example: "<td>840</td><td>USD</td>" becomes "<td>840<td>USD</td>", then
                        // "<td>840<td>USD<td>", which splits into "840" and "USD".
                        row = Regex.Replace(row, @"</td>(.*?)<td>", "<td>");
                        var cols = row.Replace("</td>", "<td>").Split(new[] { "<td>" }, StringSplitOptions.RemoveEmptyEntries);
                        AppendCurrencyRate(cols);
                        row = GetTableRow(ref table);
                    }
                }
                catch
                {
                    _userData.Rollback();
                }
                finally
                {
                    // Конец транзакции
                    _userData.Commit();
                }
            }
        }
        #endregion

        protected override string DatabaseVersion
        {
            get { return NsiContent.DatabaseVersion; }
        }

        protected override void BeforeDataBaseUpdate()
        {
            base.BeforeDataBaseUpdate();
            // Clears any earlier failure message before a database download starts.
            Options.UpdateFailureMessage = null;
        }

        protected override void AfterDataBaseUpdate()
        {
            // Held while the folder and file list change, so the pending task is never seen half
            // written.
            lock (Options.DataBaseUpdateTask.Lock)
            {
                Options.DataBaseUpdateTask.FolderName = _updateFolderName;
                // File names are cleaned before they are stored, and the options are saved so the
                // next run resumes into the same folder.
                Options.DataBaseUpdateTask.AddFiles(_fileList.Select(x => CommonUtil.CleanDnlFileName(x.FileName)).ToList());
                Options.WriteUpdateOptions();

                // The restart wording names the app on Android 8.0 and later, and the tool tag on
                // older systems.
                Tools.ShowNotify(362, "Обновление базы данных", string.Format(CommonConstants.NeedUpdateRestart, Build.VERSION.SdkInt >= BuildVersionCodes.O ? "приложение" : Tools.Tag));
            }
        }

        /// <summary>
        /// Makes the same SD-card then internal-memory choice as Sync, but with the 80 MB download
        /// threshold.
        /// </summary>
        protected override bool CreateDataBaseUpdateFolder()
        {
            // Есть уведомление о наличии новой базы данных -> скачиваем её
            // Проверка доступного пространства на внешней SD-карте...
            TryDeployOutput tryDeploy = DataBaseCommon.TryUpdateSDCardDirectory(DownloadDBMinFreeSpaceMb);
            if (tryDeploy == TryDeployOutput.tdOk)
            {
                // Достаточно свободного пространства для закачки новой БД
                _updateFolderName = DataBaseCommon.SDCardUpdateFolderName;
            }
            else
            {
                // Переполнена память SD-карты -> Проверка доступного пространства во внутренней памяти...
                tryDeploy |= DataBaseCommon.TryUpdateInternalDirectory(DownloadDBMinFreeSpaceMb);
                if ((tryDeploy & TryDeployOutput.tdOk) == TryDeployOutput.tdOk)
                {
                    // Достаточно свободного пространства для закачки новой БД
                    _updateFolderName = DataBaseCommon.InternalUpdateFolderName;
                }
                else
                {
                    Options.UpdateFailureMessage = DataBaseCommon.CheckTryDownloadError(tryDeploy, DownloadDBMinFreeSpaceMb);
                    // Недостаточно памяти для закачки новой БД. Проверять необходимо реже...
                    _doUpdate = false;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Rechecks the connection and one given host, building a fresh Connectivity object so the
        /// network state is current.
        /// </summary>
        protected override bool TryReconnect(string host)
        {
            using (Connectivity connect = new Connectivity(_context))
            {
                return ValidConnection(connect) && Connectivity.IsHostReachable(host);
            }
        }

        /// <summary>
        /// When the data needs a newer app than the installed version code, the marker stored here
        /// makes later Sync calls return at once.
        /// </summary>
        protected override bool ValidVersionCode(int vercode)
        {
            if (Globals.VersionCode < vercode)
            {
                Options.UpdateFailureMessage = "***";
                return false;
            }
            return true;
        }

        private bool ValidConnection(Connectivity conn)
        {
            // Wi-Fi-only mode rejects any connection that is not Wi-Fi; other modes accept any
            // live connection.
            return conn.IsConnected && (conn.IsConnectedWifi || !(Options.DataBaseUpdateMode == DataBaseUpdateFlags.ufWiFi));
        }
    }
}
