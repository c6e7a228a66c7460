/*
 * Drives the app's payment screens through AppOnDevice. Each Do call performs one action named by
 * a view id, a row or a menu title, and returns the screen that follows as text, which the tests
 * search for titles, values and journal rows. Each test starts from a deployed app, opens a
 * journal through the drawer with OpenJournal, and builds calculations with helpers that walk a
 * wizard page by page. AddWine and SaveWineContract build contracts; AddPersonalGoods,
 * SavePersonal, AddPersonalCar and AggregateToTotal build personal calculations. The tests cover
 * warnings, payment amounts, recalculation, saving, and the journals' copy, reorder, delete,
 * search and selection.
 */
using System;
using System.IO;
using System.Linq;
using ru.meldenix.customs.handbook.Common;
using Xunit;

namespace CustomsHandbook.Tests.Screens
{
    /// <summary>The customs payments calculators for contracts and for personal goods, and their journals, on the device.</summary>
    [Collection("Device")]
    public class CalculatorTests
    {
        /// <summary>
        /// The wine and car codes as the screens print them, grouped with spaces; the typed form
        /// has none.
        /// </summary>
        const string Wine = "2204 21 060 0";
        const string Car = "8703 23 198 1";

        /// <summary>
        /// The user database under the device's sdcard folder in the app's data folder, opened
        /// directly to change data before the app starts.
        /// </summary>
        static string UserDb(AppOnDevice app) => Path.Combine(app.DataFolder, "sdcard", "files", "database", "UserData.DB");

        /// <summary>Платежи, then a journal: 0 the contracts', 7 the personal one.</summary>
        static string OpenJournal(AppOnDevice app, int row = 0)
        {
            // Drawer row 1 opens the payments menu, whose row picks the journal.
            app.Do("row left_drawer 1");
            return app.Do("row pmMenu " + row);
        }

        /// <summary>1000 l of wine for 100 000 rub through the goods wizard, up to its payments.</summary>
        static string AddWine(AppOnDevice app)
        {
            // Code, cost, goods row and 1000 in the units field; the last two taps pass the units
            // page and return the payments page.
            app.Do("menu Добавить товар");
            app.Do("type contract_standard_tnvedTnvedCode 2204210600");
            app.Do("tap next_button");
            app.Do("type contract_goods_cost_value 100000");
            app.Do("tap next_button");
            app.Do("row goodsListView 0");
            app.Do("tap next_button");
            app.Do("type contract_goods_common_units_editor_unit_code11 1000");
            app.Do("tap next_button");
            return app.Do("tap next_button");
        }

        /// <summary>A contract of one wine row, recalculated and saved: the journal after it.</summary>
        static string SaveWineContract(AppOnDevice app)
        {
            // Ready adds the goods to the contract, and the recalculation comes before back leaves
            // for the journal, which is returned.
            OpenJournal(app);
            app.Do("menu Новый расчет");
            AddWine(app);
            app.Do("tap Готово");
            app.Do("menu Пересчитать");
            return app.Do("back");
        }

        [Fact]
        public void ANewContractAsksAboutAStaleEuroRateTakesTwoGoodsIsRecalculatedAndSaved()
        {
            using var app = AppOnDevice.Deployed();
            // Deleting the EUR rates from two days ago onwards before the app starts leaves the
            // stored euro rate stale, which the new calculation warns about.
            using (var user = new global::SQLite.SQLiteConnection(UserDb(app)))
                user.Execute("delete from CurrencyRates where alphacode = 'EUR' and begindate >= ?", DateTime.Today.AddDays(-2).ToString("yyyy-MM-dd"));
            app.Start();
            OpenJournal(app);

            Assert.Contains("Курсы валют не актуальны на текущую дату! Последнее обновление курса евро выполнялось", app.Do("menu Новый расчет"));
            Assert.StartsWith("== Расчет платежей ==", app.Do("tap ОК"));
            app.Do("tap Country");
            // Row 3 of the country list is ГЕРМАНИЯ, the country the journal shows later.
            Assert.Contains("#Country ГЕРМАНИЯ", app.Do("row CountryListView 3"));

            app.Do("menu Добавить товар");
            app.Do("type contract_standard_tnvedTnvedCode 1234567890");
            // A code not in the goods classifier stops the wizard with a message, and closing the
            // wizard then adds no goods row.
            Assert.Contains("Код товара не найден в классификаторе ТНВЭД!", app.Do("tap next_button"));
            app.Do("tap ОК");
            Assert.DoesNotContain("#ContractGoodsItemCodeView", app.Do("menu Закрыть"));

            var payments = AddWine(app);
            // The wine's excise here is 5 000.00; it reappears inside the total excise after the
            // recalculation.
            Assert.Contains("#title Акциз\n  #quantity 5 000.00", payments);
            Assert.Contains("#ContractGoodsItemCodeView " + Wine, app.Do("tap Готово"));

            app.Do("menu Добавить товар");
            app.Do("tap contract_standard_tnvedTnvedCodeSearchBtn");
            // Walks the code tree down row by row to the car's code instead of typing it.
            foreach (var row in new[] { 4, 0, 0, 0, 0, 0, 0 })
                app.Do("row treeView " + row);
            Assert.Contains("[8703 23 198 1 ]", app.Do("screen"));
            app.Do("tap next_button");
            app.Do("type contract_goods_cost_value 2000000");
            app.Do("tap next_button");
            app.Do("row goodsListView 2");
            app.Do("tap next_button");
            app.Do("row goodsListView 3");
            app.Do("tap next_button");
            // Three cars of 1998 cm3 and 160 hp, older than 3 years: a recalculation keeps the excise chosen for 160 hp, not the band of 480 hp in all.
            app.Do("type goods_cars_count 3");
            // The volume and power are the totals for the three cars: 3 × 1998 = 5994 and 3 × 160
            // = 480.
            app.Do("type goods_cars_volume 5994");
            app.Do("type goods_cars_power 480");
            app.Do("tap next_button");
            payments = app.Do("tap next_button");
            // Duty 300 000 is 15 % of 2 000 000, and excise 279 840 is 480 × 583. VAT is 20 % of 2
            // 000 000 + 300 000 + 279 840 = 2 579 840, that is 515 968. The recycling fee is 3 × 1
            // 174 000.
            Assert.Contains("#title Таможенная пошлина\n  #quantity 300 000.00\n  #title Акциз\n  #quantity 279 840.00\n  #title НДС\n  #quantity 515 968.00\n  #title Утилизационный сбор\n  #quantity 3 522 000.00", payments);
            Assert.Contains("1: #ContractGoodsItemIcon * #ContractGoodsItemOrderNumber 2 #ContractGoodsItemCodeView " + Car, app.Do("tap Готово"));

            app.Do("menu Пересчитать");
            var recalculated = app.Do("tap Платежи");
            // The contract's total excise is the wine's 5 000 plus the cars' 279 840 = 284 840.
            Assert.Contains("#PrefixTitle Акциз\n#PrefixCode 284 840.00", recalculated);
            Assert.Contains("#PrefixTitle Утилизационный сбор\n#PrefixCode 3 522 000.00", recalculated);
            var details = app.Do("tap BtnDetails");
            Assert.Contains("#paymentCode 5060 #paymentName Акциз на автомобили легковые и мотоциклы #paymentSum 279 840.00", details);
            Assert.Contains("#paymentCode 1090 #paymentName Утилизационный сбор #paymentSum 3 522 000.00", details);
            app.Do("back");
            app.Do("tap Контракт");
            app.Do("tap Date");
            // Changing the contract date after the recalculation means the contract must be
            // recalculated again before its changes can be saved.
            app.Do("date " + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
            Assert.Contains("Для сохранения изменений необходимо пересчитать таможенные платежи!", app.Do("back"));
            var journal = app.Do("tap ОК");
            Assert.StartsWith("== Журнал контрактов ==", journal);
            Assert.Contains("#country ГЕРМАНИЯ", journal);
            Assert.Contains("#amountGoods 2 #goodsCodes " + Wine + ", " + Car, journal);
            // The journal and the user database hold a single non-personal contract, listing both
            // goods.
            Assert.Equal(1, ApplicationCommon.Globals.UserData.ExecuteScalar<int>("select count(*) from ContractHead where PersonalUseSign = 0"));
        }

        [Fact]
        public void ExpertModeAddsTheProcedureItsTermTheTradingCountryAndAPreference()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            // Drawer row 3 holds the expert mode switch.
            app.Do("row left_drawer 3");
            Assert.Contains("#tvExpertMode Вкл.", app.Do("tap tvExpertMode"));
            app.Do("back");
            OpenJournal(app);
            var head = app.Do("menu Новый расчет");
            // With expert mode on, the head of a new calculation shows the customs procedure, here
            // 40.
            Assert.Contains("#tvCustomsMode 40", head);

            app.Do("tap tvCustomsMode");
            // Row 2 of the procedure list brings a term of 3, which the plus button raises to 4.
            Assert.Contains("#tvTempImp 3", app.Do("row listView 2"));
            Assert.Contains("#tvTempImp 4", app.Do("tap ibTempImpPlus"));
            app.Do("tap tvTradingCountry");
            Assert.Contains("#tvTradingCountry ГЕРМАНИЯ", app.Do("row CountryListView 3"));

            app.Do("menu Добавить товар");
            app.Do("type contract_standard_tnvedTnvedCode 2204210600");
            app.Do("tap next_button");
            app.Do("type contract_goods_cost_value 100000");
            app.Do("tap next_button");
            app.Do("row goodsListView 0");
            app.Do("tap next_button");
            // Expert mode adds a page with the duty preference switch; turning it on leaves the
            // payments with excise and no customs duty.
            app.Do("tap duty_pref_swith_button");
            app.Do("tap next_button");
            app.Do("type contract_goods_common_units_editor_unit_code11 1000");
            app.Do("tap next_button");
            var payments = app.Do("tap next_button");
            Assert.Contains("#title Акциз", payments);
            Assert.DoesNotContain("Таможенная пошлина", payments);
        }

        [Fact]
        public void TheJournalCountsFiltersClonesReordersDeletesAndOpensItsContracts()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            SaveWineContract(app);

            // A long press opens the action menu for the row, where Копировать makes a copy with a
            // prefilled name.
            app.Do("longrow dynamic_list_view 0");
            Assert.Contains("#Name [Повторный расчет от", app.Do("menu Копировать"));
            app.Do("type Name Повторный расчет-2");
            Assert.Contains("#ContractGoodsItemCodeView " + Wine, app.Do("tap Товары"));
            var journal = app.Do("back");
            // The copy is the journal's second row until it is dragged up.
            Assert.Contains("menu: Всего:  2 |", journal);
            Assert.Contains("1: #name Повторный расчет", journal);

            app.Do("longrow dynamic_list_view 1");
            app.Do("longrow dynamic_list_view 1");
            // Two long presses on the copy's row, then a drag of it to position 0.
            app.Do("drag dynamic_list_view 0");
            // A filter that hides a moved row, and a contract with no country, still show and save
            // the new order.
            app.Do("menu Поиск");
            // Filtering by the hyphen in the copy's name shows it at row 0, so the drag moved it
            // to the top.
            Assert.Contains("0: #name Повторный расчет-2", app.Do("type action_search -"));
            Assert.DoesNotContain("Ошибка при сохранении изменений", app.Do("row dynamic_list_view 0"));
            app.Do("back");
            app.Do("back");
            app.Do("back");
            // Reopening the journal still shows the copy first, so the new order was stored.
            Assert.Contains("0: #name Повторный расчет", OpenJournal(app));

            app.Do("menu Поиск");
            // The lower-case filter still matches the copy's name and counts one row.
            var filtered = app.Do("type action_search повторный");
            Assert.Contains("menu: Всего:  1 |", filtered);
            app.Do("back");

            app.Do("longrow dynamic_list_view 0");
            // Starting from one selected row, the toggle first selects both rows and then clears
            // the selection.
            Assert.Contains("action mode: 2 | Удалить | Снять выбор", app.Do("menu action_select_toggle"));
            Assert.Contains("action mode: 0 | Удалить | Выбрать все", app.Do("menu action_select_toggle"));
            app.Do("back");
            app.Do("longrow dynamic_list_view 0");
            Assert.Contains("[dialog] Удалить выбранную запись?", app.Do("menu Удалить"));
            // Confirming removes the selected copy, leaving the first contract.
            journal = app.Do("tap Удалить");
            Assert.Contains("menu: Всего:  1 |", journal);
            Assert.DoesNotContain("Повторный расчет", journal);

            var contract = app.Do("row dynamic_list_view 0");
            Assert.StartsWith("== Расчет платежей ==", contract);
            // The remaining contract opens on its calculation, and its payments page shows a
            // total.
            Assert.Contains("#PrefixTitle Итого:", app.Do("tap Платежи"));
        }

        [Fact]
        public void ContractSearchFindsAContractByItsCodeAndSelectsItInTheJournal()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            SaveWineContract(app);

            app.Do("menu Найти");
            app.Do("type searchText 2204210600");
            app.Do("tap searchGo");
            // The result is waited for instead of read straight after the tap, within a limit of
            // 10.
            var found = app.WaitFor("#foundCount", 10);
            Assert.Contains("#foundCount Найдено: 1", found);
            Assert.StartsWith("== Журнал контрактов ==", app.Do("row foundList 0"));
            // Opening the found row selects that contract in the journal, where it is the only
            // row, at index 0.
            Assert.Equal(0, AppOnDevice.SelectedRow("dynamic_list_view"));
        }

        /// <summary>Personal goods other than alcohol, tobacco and vehicles for 1 500 000 rub and 60 kg, up to its total.</summary>
        static string AddPersonalGoods(AppOnDevice app)
        {
            app.Do("menu Добавить товар");
            // Rows 0, 1 and 0 of the successive goods lists, each followed by the next page.
            foreach (var row in new[] { 0, 1, 0 })
            {
                app.Do("row personalgoodslvid " + row);
                app.Do("tap nextView");
            }
            app.Do("type edCustomsCost 1500000");
            app.Do("type edOtherUnits 60");
            return app.Do("tap nextView");
        }

        /// <summary>A personal calculation of one goods row, recalculated and saved: the journal after it.</summary>
        static string SavePersonal(AppOnDevice app)
        {
            OpenJournal(app, 7);
            app.Do("menu Новый расчет");
            // The returned page shows the value-and-weight group the goods fall into, and the next
            // page shows the single rate as the payment type.
            Assert.Contains("#gd_valueid Стоимость не превышает сумму, эквивалентную 10 000 евро, и (или) вес не превышает 50 кг", AddPersonalGoods(app));
            Assert.Contains("#pgp_txtvtypeid Единая ставка", app.Do("tap nextView"));
            app.Do("tap Готово");
            app.Do("menu Пересчитать");
            return app.Do("back");
        }

        /// <summary>A car for personal use made on the date, with its cost in roubles and engine volume, up to the page after them.</summary>
        static string AddPersonalCar(AppOnDevice app, DateTime made, string cost, string volume)
        {
            app.Do("menu Добавить товар");
            // Row 1 and then row 0 pick the car. Its made date goes through the date picker before
            // cost and volume are typed.
            app.Do("row personalgoodslvid 1");
            app.Do("tap nextView");
            app.Do("row personalgoodslvid 0");
            app.Do("tap nextView");
            app.Do("tap pgCarsDate");
            app.Do("date " + made.ToString("yyyy-MM-dd"));
            app.Do("tap nextView");
            app.Do("type edCustomsCost " + cost);
            app.Do("type edOtherUnits " + volume);
            app.Do("tap nextView");
            // Two taps go from the units page to the payments page, which is returned.
            return app.Do("tap nextView");
        }

        [Fact]
        public void APersonalCalculationOfACarTakesItsAgeUnitsFlatRateAndRecyclingFeeAndIsSaved()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            OpenJournal(app, 7);
            Assert.Contains("#personal_header_name [Расчет для физлица от", app.Do("menu Новый расчет"));
            app.Do("tap personal_header_country");
            Assert.Contains("#personal_header_country ГЕРМАНИЯ", app.Do("row CountryListView 3"));

            var payments = AddPersonalCar(app, new DateTime(2024, 6, 1), "3000000", "1998");
            // The 3 000 000 rub car of 1998 cm3 pays a single rate of 1 440 000 and a recycling
            // fee of 3 400.
            Assert.Contains("#pgp_txtvtypeid Единая ставка\n  #pgp_txtvsumid 1 440 000.00\n  #pgp_txtvtypeid Утилизационный сбор\n  #pgp_txtvsumid 3 400.00", payments);
            Assert.Contains("#personalgoodshint1id Внимание! В случае перепродажи машины в течении 12 месяцев утилизационный сбор будет пересчитан по ставке", payments);
            app.Do("tap Готово");

            Assert.Contains("#personal_payment_table_Name Утилизационный сбор", app.Do("menu Пересчитать"));
            // The payment table row opens its details, where the single rate carries payment code
            // 5030.
            Assert.Contains("#paymentCode 5030 #paymentName Единая ставка таможенных пошлин, налогов", app.Do("tap personal_payment_table_100"));
            app.Do("back");
            Assert.Contains("#personal_header_goodsName Легковой автомобиль", app.Do("tap Расчет"));
            var journal = app.Do("back");
            Assert.StartsWith("== Журнал личных расчетов ==", journal);
            Assert.Contains("0: #name Расчет для физлица от", journal);
            Assert.Contains("#personal_goods_description Легковой автомобиль", journal);
            // One personal calculation is stored, told apart from contracts by PersonalUseSign.
            Assert.Equal(1, ApplicationCommon.Globals.UserData.ExecuteScalar<int>("select count(*) from ContractHead where PersonalUseSign = 1"));

            // A car of 3 to 5 years pays the aggregate payment of a used car's code, a second one
            // is a second goods, and their recycling fees have a row of their own; one outside
            // 1800-2300 cm3 pays the single rate of its band.
            app.Do("menu Новый расчет");
            // The four-year-old car is handed to the aggregate payment wizard with a used car's
            // code.
            Assert.Contains("#contract_standard_tnvedTnvedCode [8703 23 900 0 ]", AddPersonalCar(app, DateTime.Today.AddYears(-4), "2500000", "2000"));
            // The aggregate wizard's payments include VAT of 600 000.
            Assert.Contains("#title НДС\n  #quantity 600 000.00", AggregateToTotal(app));
            app.Do("tap next_button");
            AddPersonalCar(app, DateTime.Today.AddYears(-4), "2000000", "2000");
            AggregateToTotal(app);
            // The table has one aggregate row for the two cars, 1 980 500, and one recycling row,
            // 6 800 = 2 × 3 400.
            Assert.Contains("#personal_payment_table_Name Совокупный таможенный платеж\n#personal_payment_table_Value 1 980 500.00\n#personal_payment_table_Name Утилизационный сбор\n#personal_payment_table_Value 6 800.00", app.Do("tap next_button"));
            payments = AddPersonalCar(app, DateTime.Today.AddYears(-4), "1800000", "1600");
            Assert.Contains("#pgp_txtvtypeid Единая ставка", payments);
            // With 1600 cm3 the third car pays a single rate, and the resale hint names a
            // recycling fee rate of 1 174 000.
            Assert.Contains("утилизационный сбор будет пересчитан по ставке 1 174 000 руб.", payments);
            app.Do("tap Готово");
            Assert.Contains("menu: Всего:  4 |", app.Do("back"));

            // A car of a leap year's March is four years old on the next day three years later.
            app.Do("menu Новый расчет");
            app.Do("tap personal_header_date");
            app.Do("date 2023-03-11");
            // Made 2020-03-10 and calculated on 2023-03-11, the car pays a single rate of 365 808
            // and a recycling fee of 3 400.
            payments = AddPersonalCar(app, new DateTime(2020, 3, 10), "1500000", "1600");
            Assert.Contains("#pgp_txtvtypeid Единая ставка\n  #pgp_txtvsumid 365 808.00\n  #pgp_txtvtypeid Утилизационный сбор\n  #pgp_txtvsumid 3 400.00", payments);
        }

        /// <summary>The aggregate payment's goods wizard, through its pages to the payments.</summary>
        static string AggregateToTotal(AppOnDevice app)
        {
            // Starts empty, so the loop taps at least once. It stops at the first page showing a
            // total or after 8 taps, and returns the last page either way.
            var payments = string.Empty;
            for (int page = 0; page < 8 && !payments.Contains("#title Итого:"); page++)
                payments = app.Do("tap next_button");
            return payments;
        }

        [Fact]
        public void APersonalPriceWithAnAggregatePaymentIsWorkedOutInTheGoodsWizard()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            OpenJournal(app, 7);
            app.Do("menu Новый расчет");
            app.Do("menu Добавить товар");
            // Rows 0, 0 and 0 lead to goods that take an aggregate payment, so the next page is
            // the aggregate wizard with a wine code.
            foreach (var row in new[] { 0, 0, 0 })
            {
                app.Do("row personalgoodslvid " + row);
                app.Do("tap nextView");
            }

            var wizard = app.Do("tap nextView");
            Assert.Contains("#toolbar == Совокупный платеж ==", wizard);
            Assert.Contains("#contract_standard_tnvedTnvedCode [2204 21 980 0 ]", wizard);
            app.Do("tap next_button");
            app.Do("type contract_goods_cost_value 20000");
            app.Do("tap next_button");
            app.Do("type contract_goods_common_units_editor_unit_code11 5");
            app.Do("tap next_button");
            // 5 l at 36 rub per litre for this code, the excise rate the data test uses, gives 5 ×
            // 36 = 180.
            Assert.Contains("#title Акциз\n  #quantity 180.00", app.Do("tap next_button"));
            // Ready returns to the personal calculation, whose payment table shows a total.
            Assert.Contains("#personal_payment_table_Name Итого:", app.Do("tap Готово"));
        }

        [Fact]
        public void ThePersonalJournalListsClonesAndDeletesItsCalculations()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            Assert.Contains("0: #name Расчет для физлица от", SavePersonal(app));

            app.Do("longrow dynamic_list_view 0");
            app.Do("menu Копировать");
            var journal = app.Do("back");
            Assert.Contains("menu: Всего:  2 |", journal);
            // The copy is added as the second row under the prefilled repeat name.
            Assert.Contains("1: #name Повторный расчет от", journal);

            app.Do("longrow dynamic_list_view 1");
            app.Do("menu Удалить");
            // Deleting the copy leaves one calculation.
            Assert.Contains("menu: Всего:  1 |", app.Do("tap Удалить"));
        }

        [Fact]
        public void PersonalSearchFindsACalculationByItsGoodsAndSelectsItInTheJournal()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            SavePersonal(app);

            app.Do("menu Найти");
            // The lower-case goods word matches the goods that SavePersonal saved.
            app.Do("type searchText смартфоны");
            app.Do("tap searchGo");
            Assert.Contains("#foundCount Найдено: 1", app.WaitFor("#foundCount", 10));
            Assert.StartsWith("== Журнал личных расчетов ==", app.Do("row foundList 0"));
            // The found calculation is selected at row 0 of the personal journal.
            Assert.Equal(0, AppOnDevice.SelectedRow("dynamic_list_view"));
        }
    }
}
