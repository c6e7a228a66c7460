/*
 * Drives the options and support screens of the app on the device and checks both what each screen
 * shows and what Options holds afterwards. Options pages are left through the drawer, which is
 * where a value is refused with a toast or stored. Other tests cover the update job through its id
 * in Options and the jobs command, outside activities for video and mail links, a restart in a new
 * process, and the usage report, counted among the requests the test server received.
 */
using System.Linq;
using ru.meldenix.customs.handbook;
using ru.meldenix.customs.handbook.Common;
using Xunit;

namespace CustomsHandbook.Tests.Screens
{
    /// <summary>The options pages, the support pages, the update job's notification and the usage report, on the device.</summary>
    [Collection("Device")]
    public class OptionsSupportTests
    {
        [Fact]
        public void TheCalculationPageSetsItsFlagsRefusesAShortCodeAndTakesAnOfficeFoundInThePicker()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            // Drawer row 3 opens the calculation options.
            app.Do("row left_drawer 3");
            // With expert mode off, imputation and warranties are disabled: they take no tap.
            app.Do("tap imputationSwitchLayout");
            // Both taps come before expert mode, so both switches still read Выкл.; after it,
            // imputation turns on.
            Assert.Contains("#tvImputation Выкл.\n#tvWarranties Выкл.", app.Do("tap warrantiesSwitchLayout"));
            app.Do("tap expertModeLayout");
            Assert.Contains("#tvImputation Вкл.", app.Do("tap imputationSwitchLayout"));
            app.Do("tap warrantiesSwitchLayout");
            // Four digits are refused with a toast when the page is left, and no office code is
            // stored, while the flags set before are kept.
            app.Do("type etCustomsCode 1021");
            Assert.Contains("[toast] Код таможенного органа должен содержать 8 цифр!", app.Do("drawer"));
            // The flags are expert mode and imputation only; warranties, though tapped, is not
            // among them, and the help text below says it is unavailable on this page.
            Assert.Equal(CalculatePaymentsFlags.pfExpertMode | CalculatePaymentsFlags.pfCalcImputation, Options.CalculatePayments);
            Assert.Equal(string.Empty, Options.RegCustomsCode);

            app.Do("row left_drawer 3");
            app.Do("tap btCustomsCodeHelp");
            // The help button opens the office picker; searching порт finds two offices, and the
            // second one's tree row 0 fills in 10702070 with its name.
            Assert.Contains("== Выбор таможенного органа ==", app.WaitFor("#treeViewItemCode 10000000", 5));
            app.Do("menu Найти");
            app.Do("type searchText порт");
            app.Do("tap searchGo");
            app.WaitFor("#foundCount Найдено: 2", 5);
            app.Do("row foundList 1");
            var picked = app.Do("row treeView 0");
            Assert.Contains("#etCustomsCode [10702070]", picked);
            Assert.Contains("#tvCustomsName Таможенный пост Морской порт Владивосток", picked);
            app.Do("drawer");
            Assert.Equal("10702070", Options.RegCustomsCode);

            app.Do("row left_drawer 3");
            app.Do("tap btCalculateOptionsHelp");
            var help = app.WaitFor("Справка ==", 5);
            Assert.Contains("#opHelpToolbar == Справка ==", help);
            Assert.Contains("Вменение (только в экспертном режиме)", help);
            Assert.Contains("Гарантии: на этой странице недоступны", help);
            // Closing the help brings up no dialog.
            Assert.DoesNotContain("[dialog]", app.Do("menu Закрыть"));
        }

        [Fact]
        public void AnUnknownOfficeCodeIsNamedSoAndNeverReplacesAValidOne()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            app.Do("row left_drawer 3");
            // A known code shows its name at once, and leaving stores 10129010; an unknown code
            // reads as not found, the exit gives a toast, and the stored code stays 10129010.
            Assert.Contains("#tvCustomsName Московский центральный таможенный пост", app.Do("type etCustomsCode 10129010"));
            app.Do("drawer");
            app.Do("row left_drawer 3");
            Assert.Contains("#tvCustomsName [не найден в классификаторе]", app.Do("type etCustomsCode 10129099"));
            Assert.Contains("[toast] Код таможенного органа не найден в классификаторе таможен!", app.Do("drawer"));
            Assert.Equal("10129010", Options.RegCustomsCode);
        }

        [Fact]
        public void APartSwitchedOffIsKeptAndLeavesTheGoodsInformation()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            app.Do("row left_drawer 3");
            app.Do("tap Сведения о товаре");
            // The average prices part is set to Не показывать and kept after leaving; the car
            // leaf's page then has the intellectual property link but not the average prices link.
            Assert.Contains("#optGoodAveragePrices Не показывать", app.Do("tap optGoodAveragePricesLayout"));
            app.Do("drawer");
            Assert.False(Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giAveragePrices));

            app.Do("row left_drawer 0");
            app.Do("row tnvedselect_listview 0");
            foreach (var row in new[] { 4, 0, 0, 0, 0, 0, 0 })
                app.Do("row treeView " + row);
            var page = app.WaitFor("Код ТНВЭД:", 10);
            Assert.Contains("link:giIntelPropertyCode", page);
            Assert.DoesNotContain("link:giAveragePrices", page);
        }

        [Fact]
        public void APickedThemeIsStoredAndTheActivityComesBackWithItOnTheSamePage()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            app.Do("row left_drawer 3");
            app.Do("tap Оформление");
            app.Do("tap odThemeBlue");
            app.Do("tap odThemeBorderDarkTheme");
            // The top activity is taken before leaving, so NotSame shows that a new activity took
            // its place with the blue style, still on the design page with no calculation field.
            var main = Device.Phone.TopActivity;

            var page = app.Do("drawer");
            Assert.Equal(UserThemeFlags.utBlue, Options.UserTheme);
            Assert.True(Options.SupportDarkTheme);
            Assert.NotSame(main, Device.Phone.TopActivity);
            Assert.Contains(Resource.Style.AppTheme_NoActionBar_BLUE, Device.Phone.TopActivity.Theme.Styles);
            Assert.StartsWith("== Справочник ВЭД ==", page);
            Assert.Contains("#odThemeBlue [x]", page);
            Assert.Contains("#odThemeDarkTheme Да", page);
            Assert.DoesNotContain("#etCustomsCode", page);
        }

        [Fact]
        public void LeavingNoUpdatesSchedulesTheUpdateJobAtOnce()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            app.Do("row left_drawer 3");
            app.Do("tap Обновление");
            app.Do("tap odUpdateMode");
            // Choosing row 0 warns by toast, and the drawer exit stores ufNone.
            Assert.Contains("#toast_text Не рекомендуется полностью отключать обновление!", app.Do("row listView 0"));
            app.Do("drawer");
            Assert.Equal(DataBaseUpdateFlags.ufNone, Options.DataBaseUpdateMode);

            app.Do("row left_drawer 3");
            app.Do("tap Обновление");
            app.Do("tap odUpdateMode");
            // The job id read before row 2 changes at once, so choosing Wi-Fi only schedules the
            // update job; after the wait, the jobs command runs it and the task lists Update.zip.
            var job = Options.UpdateJobLastId;
            Assert.Contains("#odUpdateMode Только через Wi-Fi", app.Do("row listView 2"));
            Assert.NotEqual(job, Options.UpdateJobLastId);
            app.Do("wait 1.5");
            app.Do("jobs");
            Assert.Equal(new[] { "Update.zip" }, Options.DataBaseUpdateTask.FileList);
            app.Do("drawer");
            Assert.Equal(DataBaseUpdateFlags.ufWiFi, Options.DataBaseUpdateMode);
        }

        [Fact]
        public void AVideoLinkOpensTheWebAddressWithoutAVideoAppAndTheVideoAppWithOne()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            app.Do("row left_drawer 4");
            // With no video app registered, the first link opens as a web address; once an app
            // answers VIEW, the second link opens in the app's own scheme.
            Assert.Contains("[opened] android.intent.action.VIEW http://www.youtube.com/watch?v=yMIhBzefDz0", app.Do("tap video1"));
            Device.Phone.OutsideActivities.Add("com.google.android.youtube/com.google.android.youtube.UrlActivity android.intent.action.VIEW");
            Assert.Contains("[opened] android.intent.action.VIEW vnd.youtube:XT5a9No1eyg", app.Do("tap video2"));
        }

        [Fact]
        public void AboutShowsTheVersionsOpensTheNewsAndMailsTheDeveloper()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            app.Do("row left_drawer 4");
            var about = app.Do("tap О приложении");
            // The about screen shows the app and database versions, and btn_version_info shows the
            // update for that database version.
            Assert.Contains("#versionName 1.0", about);
            Assert.Contains("#databaseVersion 1.215", about);
            Assert.Contains("#databaseDate 01.12.2026", about);
            Assert.Contains("Обновление базы данных 1.215 от 01.12.2026", app.Do("tap btn_version_info"));
            app.Do("menu Готово");
            // The mail link opens a chooser for a SEND intent that carries the address as
            // EXTRA_EMAIL.
            Assert.Contains("[opened] chooser \"Выберите почтовую программу\": android.intent.action.SEND android.intent.extra.EMAIL=support@example.org", app.Do("tap txbMail"));
        }

        [Fact]
        public void TheUpdateJobsNotificationShowsOnALaterStartInANewProcess()
        {
            using var app = AppOnDevice.Deployed();

            // Restart runs the given commands in a new process; notification 362 appears among the
            // screens, with no permission prompt.
            var screens = app.Restart("wait 3", "jobs", "wait 5");
            Assert.Contains("[notification 362] Обновление базы данных", screens);
            Assert.DoesNotContain("[permission]", screens);
        }

        [Fact]
        public void EveryFifthLaunchReportsTheUsageWhichTheServerAnswersAndWithoutAConnectionNothingIsSent()
        {
            using var app = AppOnDevice.Deployed();
            // Picks the usage reports, in order, from every request the test server received.
            string[] Reports() => app.Server.Requests.Where(r => r.StartsWith("/usage?")).ToArray();
            app.Start();
            app.Do("wait 1");
            app.Start();
            app.Start();
            // Three starts leave the count at 4, and the number of reports sent so far is the
            // baseline.
            Assert.Equal(4, Options.MaxInfoCount);
            var sent = Reports().Length;
            // The offline start sends nothing but sets MaxInfoForce.
            Device.Phone.NetworkConnected = false;
            app.Start();
            Assert.Equal(sent, Reports().Length);
            Assert.True(Options.MaxInfoForce);

            Device.Phone.NetworkConnected = true;
            // The next online start sends one report with count 6, today's date and force=1,
            // stores in MaxInfoCode the number of reports the server now has, and clears the force
            // flag.
            app.Start();
            app.Do("wait 2");
            Assert.Equal(sent + 1, Reports().Length);
            Assert.Equal("/usage?count=6&date=" + System.DateTime.Today.ToString("yyyyMMdd") + "&force=1", Reports().Last());
            Assert.Equal(sent + 1, Options.MaxInfoCode);
            Assert.Equal(6, Options.MaxInfoCount);
            Assert.False(Options.MaxInfoForce);
        }
    }
}
