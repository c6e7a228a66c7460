/*
 * Drives the app on a simulated device from a cold first start. Each test builds an AppOnDevice,
 * launches it, answers the permission request and waits for the main list. It then sends text
 * commands and asserts on the screen text each one returns. The tests share the "Device"
 * collection, so xUnit runs them one after another against the shared Device.Phone and Options
 * state. FirstStart bundles the launch, grant and wait steps. Tests that check the output of those
 * steps, or that change the server or phone first, write them out.
 */
using System.IO;
using System.Linq;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using Xunit;

namespace CustomsHandbook.Tests.Screens
{
    /// <summary>The app as a user starts it on the device: the splash, then the handbook's screens.</summary>
    [Collection("Device")]
    public class StartTests
    {
        /// <summary>
        /// Prefix of the screen text when the main screen is on top; a back that returns here
        /// starts with it.
        /// </summary>
        const string MainScreen = "== Справочник ВЭД";
        const string MainList = "#tnvedselect_listview";

        /// <summary>
        /// Grant answers the permission request raised by Launch, so it must come second; finding
        /// the drawer in the waited-for screen confirms the main screen finished loading.
        /// </summary>
        static void FirstStart(AppOnDevice app)
        {
            app.Launch();
            app.Do("grant");
            Assert.Contains("#left_drawer", app.WaitFor(MainList, 60));
        }

        [Fact]
        public void FirstStartDeploysTheDatabaseThenTheTariffTreeOpensAndItsDatePickerAndBackClose()
        {
            using var app = new AppOnDevice();

            // Launch's own output already reports the requested permissions, before any grant is
            // given.
            Assert.Contains("[permission] allow: android.permission.POST_NOTIFICATIONS, android.permission.ACCESS_FINE_LOCATION", app.Launch());
            app.Do("grant");
            var main = app.WaitFor(MainList, 60);
            Assert.Contains("0: #title Классификатор ТН ВЭД", main);
            // Carriage returns are stripped so the newline-joined expected drawer list matches
            // whatever line endings the dump uses.
            Assert.Contains("#left_drawer list:\n  0: #itemIcon * #title ТН ВЭД\n  1: #itemIcon * #title Платежи\n  2: #itemIcon * #title Классификаторы\n  3: #itemIcon * #title Настройки\n  4: #itemIcon * #title Поддержка", main.Replace("\r", ""));

            app.Do("row tnvedselect_listview 0");
            var tree = app.WaitFor("РАЗДЕЛ I ");
            Assert.Contains("ЖИВЫЕ ЖИВОТНЫЕ", tree);

            Assert.Contains("[picker] date", app.Do("tap act_set_date_fab"));
            // The first back closes only the date picker and leaves the tree; the second back
            // leaves the tree for the main screen.
            Assert.DoesNotContain("[picker]", app.Do("back"));
            Assert.StartsWith(MainScreen, app.Do("back"));
        }

        [Fact]
        public void EachDrawerSectionShowsItsRowsAndARowStartsItsActivity()
        {
            using var app = new AppOnDevice();
            FirstStart(app);

            // Drawer rows follow the list asserted in the first test: 1 payments, 2 classifiers, 3
            // settings, 4 support; rows 1 and 2 show an inner list whose row opens a screen.
            Assert.Contains("#title Валюты пользователя", app.Do("row left_drawer 1"));
            var currencies = app.Do("row pmMenu 4");
            Assert.StartsWith("== Валюты пользователя", currencies);
            Assert.Contains("[USD] 840 #innerText Доллар США", currencies);
            app.Do("back");
            Assert.Contains("#title Страны мира", app.Do("row left_drawer 2"));
            Assert.StartsWith("== Страны мира", app.Do("row menuList 2"));
            app.Do("back");
            Assert.Contains("#tvExpertMode Выкл.", app.Do("row left_drawer 3"));
            Assert.Contains("#video1 Видеоурок 1", app.Do("row left_drawer 4"));
            Assert.Contains("#databaseVersion 1.215", app.Do("tap О приложении"));
        }

        [Fact]
        public void BackClosesTheDrawerThenHintsAndReopensItThenExits()
        {
            using var app = new AppOnDevice();
            FirstStart(app);

            // The drawer is open after the first start, so the first back only closes it, the
            // second shows the exit hint and reopens it, and the third leaves the app.
            Assert.DoesNotContain("#left_drawer", app.Do("back"));
            var hint = app.Do("back");
            Assert.Contains("[toast] Для выхода нажмите еще раз", hint);
            Assert.Contains("#left_drawer", hint);
            Assert.Contains("(no app on the screen)", app.Do("back"));
        }

        [Fact]
        public void ThePowerSaverPromptComesOnTheFirstRunOnlyAndLeadsToTheVendorsSettings()
        {
            using var app = new AppOnDevice();
            // The manufacturer and the outside battery activity are set before Launch, so the
            // first run offers the prompt and its Continue button has a target to start.
            Device.Phone.Manufacturer = "samsung";
            Device.Phone.OutsideActivities.Add("com.samsung.android.lool/com.samsung.android.sm.ui.battery.BatteryActivity");
            app.Launch();
            app.Do("grant");

            Assert.Contains("samsung часто блокирует фоновую работу", app.WaitFor("[dialog]", 60));
            Assert.Contains("Отмена ранее установленного разрешения", app.Do("tap Настройки"));
            app.Do("tap Продолжить");
            Assert.Contains(Device.Phone.OutsideIntents, i => i.Component?.ClassName == "com.samsung.android.sm.ui.battery.BatteryActivity");

            // Archive downloads are counted before the second launch; an equal count afterwards
            // shows the relaunch fetched no archive and showed no prompt.
            var downloads = app.Server.Requests.Count(r => r.Contains(".zip?"));
            app.Launch();
            Assert.DoesNotContain("[dialog]", app.WaitFor(MainList));
            Assert.Equal(downloads, app.Server.Requests.Count(r => r.Contains(".zip?")));
        }

        [Fact]
        public void TheRatingPromptComesOnTheSixthLaunchAndLaterPutsItOff()
        {
            using var app = new AppOnDevice();
            FirstStart(app);
            // Launches 2 to 5 show no dialog; the sixth, outside the loop, must show the rating
            // prompt.
            for (int launch = 2; launch <= 5; launch++)
            {
                app.Launch();
                Assert.DoesNotContain("[dialog]", app.WaitFor(MainList));
            }

            app.Launch();
            Assert.Contains("[dialog] Оцените приложение", app.WaitFor(MainList));
            app.Do("tap Позже");
            // InRange is inclusive, so "Later" must leave RateLaunchCount between 2 and 4.
            Assert.InRange(Options.RateLaunchCount, 2, 4);
        }

        [Fact]
        public void WithALocationTheNearestCustomsOfficeBecomesTheRegistrationOffice()
        {
            using var app = new AppOnDevice();
            // The location is set before FirstStart, so the first start already has it when
            // choosing the registration office.
            Device.Phone.Location = (59.8810, 30.2120, 0);
            FirstStart(app);

            Assert.Equal("10216170", Options.RegCustomsCode);
            Assert.Contains("#etCustomsCode [10216170]", app.Do("row left_drawer 3"));
        }

        [Fact]
        public void WithTheServerDownTheFirstStartSaysSoAndItsButtonClosesTheApp()
        {
            using var app = new AppOnDevice();
            // The server is disposed before Launch, so the archive download on the first start
            // cannot connect.
            app.Server.Dispose();
            app.Launch();
            app.Do("grant");

            var message = app.WaitFor("[dialog]", 60);
            Assert.Contains("#installText Загрузка архива", message);
            Assert.Contains("Не удалось установить соединение с сервером данных", message);
            Assert.Contains("(no app on the screen)", app.Do("tap ОК"));
            // A failed first start must leave no reference database file behind.
            Assert.False(File.Exists(DataBaseCommon.ReferenceDbFileName));
        }

        [Fact]
        public void AnArchiveWhoseChecksumDiffersIsRefusedWithTheCodesMessage()
        {
            // WrongCrc makes the server send an archive whose checksum does not match, so
            // deployment must stop before the database file is written.
            using var app = new AppOnDevice(new CustomsServer.ServerOptions { WrongCrc = true });

            app.Launch();
            app.Do("grant");

            Assert.Contains("Не совпадает контрольная сумма архива базы данных.", app.WaitFor("[dialog]", 60));
            Assert.False(File.Exists(DataBaseCommon.ReferenceDbFileName));
        }
    }
}
