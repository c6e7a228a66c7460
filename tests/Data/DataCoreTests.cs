/*
 * Runs the app's data layer on the device model. The device starts the Application, and StartApp
 * attaches a DeployListener and releases the splash lock so the database deploy can run to its
 * end. The tests check the first download and unpack of the databases, a qualifier search, and the
 * update job that stores currency rates and leaves the database update to the next start. They
 * also check payment recalculation, traced to the rouble. Recalculate hands a contract to the view
 * model under a plain synchronization context and waits for RecalcCallBack before it reads the
 * payment rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.ViewModels;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Update;
using ru.meldenix.customs.handbook.Utils;
using Xunit;

namespace CustomsHandbook.Tests.Data
{
    /// <summary>
    /// The data core as the app's start joins it: the device creates the Application, and the test
    /// plays the splash screen's part (it listens to the deploy and releases the splash lock).
    /// </summary>
    [Collection("Device")]
    public class DataCoreTests
    {
        sealed class DeployListener : IDbDeployListener
        {
            /// <summary>
            /// Set by either end of the deploy, so a wait on it returns whether the deploy finished
            /// or was cancelled; the two flags tell which.
            /// </summary>
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
            public readonly List<string> Messages = new List<string>();
            public bool Finished, Cancelled;

            public void OnStartProgress(bool showPercentage) { }
            public void OnShowProgress(int percentage) { }
            public void OnShowMessage(string message) => Messages.Add(message);
            public void OnShowAndGo() { }
            public void OnTaskFinished() { Finished = true; Done.Set(); }
            public void OnSetForceKill(bool value) { }
            public void OnTaskCanceled() { Cancelled = true; Done.Set(); }
        }

        static DeployListener StartApp(AppOnDevice app)
        {
            var application = (ApplicationCommon)Device.Phone.StartApplication(AppOnDevice.App, app.DataFolder);
            var listener = new DeployListener();
            // Attached before the lock is released, so the deploy's callbacks already reach this
            // listener.
            application.DbInitializer.DbDeployListener = listener;
            ApplicationCommon.Globals.SplashLock.Set();
            // A deploy that neither finishes nor cancels within 60 seconds fails the test instead
            // of hanging it.
            Assert.True(listener.Done.Wait(TimeSpan.FromSeconds(60)), "the deploy did not end");
            return listener;
        }

        [Fact]
        public void FirstStartDownloadsChecksUnpacksAndOpensTheDatabases()
        {
            using var app = new AppOnDevice();

            var listener = StartApp(app);

            Assert.True(listener.Finished);
            Assert.True(ApplicationCommon.Globals.DataBaseIsOpen);
            Assert.NotEmpty(ApplicationCommon.Globals.WorldCountriesQualifier);
            Assert.NotEmpty(ApplicationCommon.Globals.MeasureUnitsQualifier);
            Assert.NotEmpty(ApplicationCommon.Globals.CustomsModesQualifier);
            Assert.True(File.Exists(DataBaseCommon.ReferenceDbFileName));
            // The server's request log shows that the reference archive was fetched from it.
            Assert.Contains(app.Server.Requests, r => r.Contains("/CustomsReference.zip?"));
            Assert.Equal(DbDeployPlace.dpExtStorage, Options.DbPlace);
            // The deployed database is version 1.215; the update test starts from this and later
            // applies 1.216.
            Assert.StartsWith("1.215|", NsiContent.DatabaseVersion);
        }

        [Fact]
        public void QualifierSearchFindsRowsInAnyCase()
        {
            using var app = new AppOnDevice();
            StartApp(app);

            // The query is upper-case while the stored short name is mixed case, so a match shows
            // that the search ignores case. Result blocks until the task ends.
            var found = AccreditedBanksContent.FindAccreditedBanksQualifierValueAsync(
                new Options.QualifierSearchContent("СБЕРБАНК", 0, false), DateTime.Today, new CancellationTokenSource()).Result;

            Assert.Equal(new[] { "ПАО Сбербанк" }, found.Select(b => b.ShortName));
        }
    
        [Fact]
        public void UpdateJobStoresTheRatesAndTheNextStartAppliesTheDatabaseUpdate()
        {
            using var app = new AppOnDevice();
            StartApp(app);
            // Rates are looked up under tomorrow's date, in the SQLite date form the user database
            // uses.
            var letterDate = CommonUtil.SQLiteDate(DateTime.Today.AddDays(1));
            // Granted so the update job can post its notification, which is checked later by its
            // id.
            AndroidX.Core.Content.ContextCompat.SetPermissionGranted(Android.Manifest.Permission.PostNotifications, true);

            UpdateCommon.RunUpdateJob(false);
            // More than a second passes before Device.Phone.Jobs() runs the jobs that are due.
            Thread.Sleep(1100);
            Device.Phone.Jobs();

            var rates = ApplicationCommon.Globals.UserData.QueryUntyped("select rate from currencyrates where alphacode = ? and begindate = ?", "USD", letterDate);
            Assert.Equal(2, rates.Count);
            Assert.Contains(app.Server.Requests, r => r.StartsWith("/cbr/daily?date_req="));
            Assert.Equal(new[] { "Update.zip" }, Options.DataBaseUpdateTask.FileList);
            Assert.True(File.Exists(Path.Combine(Options.DataBaseUpdateTask.FolderName, "Update.zip")));
            Assert.True(Device.Phone.Notifications.Shown.ContainsKey(362));
            // The update archive is only stored at this point; the database version is still the
            // deployed one.
            Assert.StartsWith("1.215|", NsiContent.DatabaseVersion);

            // The second start applies the stored update and shows its message. After it the
            // reference database has 6 rows in customsdues and the update folder is removed.
            Assert.Contains("Обновление базы данных 1.216", app.Restart("wait 8"));
            using var reference = new SQLite.SQLiteConnection(DataBaseCommon.ReferenceDbFileName);
            Assert.Equal(6, reference.ExecuteScalar<int>("select count(*) from customsdues"));
            Assert.False(Directory.Exists(Options.DataBaseUpdateTask.FolderName));
            // A third start opens the goods code screen without the update message, so the stored
            // update is not applied twice.
            var thirdStart = app.Restart("wait 5");
            Assert.Contains("#tnvedselect_listview", thirdStart);
            Assert.DoesNotContain("Обновление базы данных 1.216", thirdStart);
        }

        sealed class RecalcCallBack : RecalcContractFragment.IOnRecalcCallBack
        {
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
            public void OnRecalcReady() { }
            /// <summary>
            /// Only the end of a recalculation releases the wait; readiness is ignored.
            /// </summary>
            public void OnRecalculated() => Done.Set();
        }

        /// <summary>A contract of one row for goods bought in euros on 2026-12-05 (EUR 91.7264) in Germany.</summary>
        static ContractGoodsModel ContractRow(string goodsCode, double cost)
        {
            var contract = new ContractModel();
            // The test relies on the defaults giving the contract a goods row at index 0.
            contract.CreateDefault(false);
            contract.ContractDate = new DateTime(2026, 12, 5);
            contract.TradingCountryAlpha = contract.CountryAlpha = "DE";
            contract.CurrencyAlpha = "EUR";
            // The rate and its factor come from the deployed data for the contract date, and the
            // rouble amounts asserted below follow from that rate.
            var rate = NsiContent.CurrencyRate("EUR", contract.ContractDate);
            contract.CurrencyRate = rate.Rate;
            contract.CurrencyRateFactor = rate.Factor;
            var goods = contract.ContractGoods[0];
            goods.OrderNumber = 1;
            goods.GoodsCode = goodsCode;
            goods.OriginCountryAlpha = "DE";
            goods.CustomsCost = cost;
            return goods;
        }

        /// <summary>Recalculates the row's contract as the contract screen does, and returns the amount of each payment code.</summary>
        static Func<string, double> Recalculate(ContractGoodsModel goods)
        {
            // The view model reads the contract from ContractBundle, not from an argument.
            ContractBundle.Contract = goods.Owner;
            var callBack = new RecalcCallBack();
            var context = SynchronizationContext.Current;
            // A plain SynchronizationContext posts continuations to the thread pool, so the
            // recalculation can complete while this thread blocks in the wait. The finally block
            // puts the previous context back even if the wait fails.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            try
            {
                new RecalcContractViewModel { RecalcCallBack = callBack }.Recalculate();
                Assert.True(callBack.Done.Wait(TimeSpan.FromSeconds(30)), "the recalculation did not end");
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
            // Sums every payment row with the given code, and a code with no rows gives 0. The
            // rows are read each time the returned function is called.
            return code => goods.ContractPayCalcs.Where(x => x.PaymentCode == code).Sum(x => x.PaymentSum);
        }

        /// <summary>
        /// 1000 l of wine for 1000 EUR: duty 12.5 % but not less than 0.3 EUR per litre, where the
        /// minimum wins; excise 36 RUB per litre; VAT 20 % of all. 1000 t of wheat exported for
        /// 100 000 EUR, the tonnes given in the additional unit: 10 % but not less than 15 EUR per
        /// tonne, where the minimum wins.
        /// </summary>
        [Fact]
        public void RecalculationGivesDutyExciseAndVatOfAForeignCurrencyContract()
        {
            using var app = new AppOnDevice();
            StartApp(app);
            var goods = ContractRow("2204219800", 1000);
            goods.AdditionalUnitCode = "112";
            goods.AdditionalUnitAmount = 1000;

            var sum = Recalculate(goods);

            // 1000 EUR at 91.7264 is 91 726.40 rub. 12.5 % would be 125 EUR, but the minimum is
            // 0.3 × 1000 = 300 EUR, so the 2010 sum is 300 × 91.7264 = 27 517.92.
            Assert.Equal(27517.92, sum("2010"), 2);
            // 36 rub × 1000 l = 36 000.
            Assert.Equal(36000.00, sum("5150"), 2);
            // 20 % of 91 726.40 + 27 517.92 + 36 000 = 155 244.32 is 31 048.86.
            Assert.Equal(31048.86, sum("5010"), 2);

            goods = ContractRow("1001990000", 100000);
            goods.Owner.Direction = CustomsRuleTypes.ExportDirection;
            goods.Owner.CustomsMode = CustomsRuleTypes.ExportMode;
            goods.Owner.CountryAlpha = "CN";
            goods.AdditionalUnitCode = CustomsRuleTypes.TNUnitCode;
            goods.AdditionalUnitAmount = 1000;
            // 10 % of 100 000 EUR is 10 000 EUR, below 15 × 1000 t = 15 000 EUR, so the 2020 sum
            // is 15 000 × 91.7264 = 1 375 896.
            Assert.Equal(1375896.00, Recalculate(goods)("2020"), 2);
        }

        /// <summary>
        /// A car of 1998 cm3 and 150 hp for 20000 EUR: duty 15 % (more than 0.25 EUR per cm3);
        /// excise from the band over 90 and up to 150 hp, 61 RUB per hp.
        /// </summary>
        [Fact]
        public void TheCarExciseIsTakenFromTheBandOfTheEnginePower()
        {
            using var app = new AppOnDevice();
            StartApp(app);
            var goods = ContractRow("8703231981", 20000);
            // The first different unit carries the 1998 cm3 and the second the 150 hp named in the
            // summary.
            goods.DifferentUnitCode1 = "111";
            goods.DifferentUnitAmount1 = 1998;
            goods.DifferentUnitCode2 = "251";
            goods.DifferentUnitAmount2 = 150;

            var sum = Recalculate(goods);

            // 15 % of 20 000 EUR is 3000 EUR, above 0.25 × 1998 = 499.50 EUR, so the 2010 sum is
            // 3000 × 91.7264 = 275 179.20.
            Assert.Equal(275179.20, sum("2010"), 2);
            // 61 rub × 150 hp = 9150.
            Assert.Equal(9150.00, sum("5060"), 2);
            // 20 % of 1 834 528 + 275 179.20 + 9150 = 2 118 857.20 is 423 771.44.
            Assert.Equal(423771.44, sum("5010"), 2);
        }
    }
}
