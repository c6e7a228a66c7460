using Xunit;

namespace CustomsHandbook.Tests.Screens
{
    /// <summary>The app as a user starts it on the device: the splash, then the handbook's screens.</summary>
    [Collection("Device")]
    public class StartTests
    {
        [Fact]
        public void FirstStartDeploysTheDatabaseThenTheTariffTreeOpensAndItsDatePickerAndBackClose()
        {
            using var app = new AppOnDevice();

            Assert.Contains("[permission]", app.Launch());
            app.Do("grant");
            Assert.Contains("Классификатор ТН ВЭД", app.WaitFor("== MainActivity", 60));

            app.Do("row tnvedselect_listview 0");
            var tree = app.WaitFor("РАЗДЕЛ I ");
            Assert.Contains("ЖИВЫЕ ЖИВОТНЫЕ", tree);

            Assert.Contains("[picker] date", app.Do("tap act_set_date_fab"));
            Assert.DoesNotContain("[picker]", app.Do("back"));
            Assert.StartsWith("== MainActivity", app.Do("back"));
        }

        [Fact]
        public void AnArchiveWhoseChecksumDiffersIsRefusedWithTheCodesMessage()
        {
            using var app = new AppOnDevice(new CustomsServer.ServerOptions { WrongCrc = true });

            app.Launch();
            app.Do("grant");

            Assert.Contains("Не совпадает контрольная сумма архива базы данных.", app.WaitFor("[dialog]", 60));
            Assert.False(System.IO.File.Exists(ru.meldenix.customs.handbook.DataBase.DataBaseCommon.ReferenceDbFileName));
        }
    }
}
