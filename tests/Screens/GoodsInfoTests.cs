/*
 * Walks the app on the device from the commodity tree to the goods information page of a leaf and
 * checks what that page shows and links to. OpenLeaf taps the tree rows given and waits for the
 * page's code line, SetOptions reapplies the page's options and waits for the page again, and
 * BackTo presses back until a marker appears. Options set on one page carry over to later ones, so
 * the steps within a test depend on their order. The tests read the page text, the values stored
 * in Options and, for sharing, the intents the device recorded.
 */
using System.Linq;
using Android.Content;
using ru.meldenix.customs.handbook.Common;
using Xunit;

namespace CustomsHandbook.Tests.Screens
{
    /// <summary>The customs information of a commodity code (duties, taxes, measures) and its sharing, on the device.</summary>
    [Collection("Device")]
    public class GoodsInfoTests
    {
        /// <summary>
        /// The tap that opens the country list, shared by SetOptions and the direct entry test.
        /// </summary>
        const string Country = "tap countryText";

        /// <summary>From the main screen through the tree to the goods information of a leaf.</summary>
        static string OpenLeaf(AppOnDevice app, params int[] rows)
        {
            // Each row number taps one level deeper in the tree; the last one is the leaf, and the
            // page is read through WaitFor on its code line.
            app.Do("row tnvedselect_listview 0");
            foreach (var row in rows)
                app.Do("row treeView " + row);
            return app.WaitFor("Код ТНВЭД:", 10);
        }

        /// <summary>Presses back until the screen shows the text, at most eight times.</summary>
        static void BackTo(AppOnDevice app, string text)
        {
            // Stops on the first screen that contains the text or after eight presses, whichever
            // comes first; it does not fail when the text never appears.
            for (int level = 0; level < 8 && !app.Do("back").Contains(text); level++)
            {
            }
        }

        /// <summary>The options popup: the country of the row given in the country list, export if asked, then apply.</summary>
        static string SetOptions(AppOnDevice app, int countryRow, bool export = false)
        {
            app.Do("menu Параметры");
            // The export box is tapped only when asked, so a call without export leaves it
            // untouched.
            if (export)
                app.Do("tap exportCheck");
            app.Do(Country);
            app.Do("row CountryListView " + countryRow);
            app.Do("tap okButton");
            return app.WaitFor("Код ТНВЭД:", 10);
        }

        [Fact]
        public void ALeafOpensItsGoodsInfoWhichItsOptionsFormAgainForACountryAndForExport()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();

            // Rows 2, 0, 0, 0, 0 lead to the wine leaf 2204 21 060 0, at 0.3 euro per litre with
            // no country chosen.
            var page = OpenLeaf(app, 2, 0, 0, 0, 0);
            Assert.StartsWith("== Информация о товаре ==", page);
            Assert.Contains("Код ТНВЭД: 2204 21 060 0", page);
            Assert.Contains("Ввозная таможенная пошлина\nНа указанную дату - 0.3 евро/л", page);

            // Row 8 is China, whose developing-country status gives three quarters of the duty,
            // 0.225; row 7 is Kazakhstan, which as an EAEU member pays none.
            page = SetOptions(app, 8);
            Assert.Contains("Страна происхождения: КИТАЙ Развивающаяся", page);
            Assert.Contains("На указанную дату - 0.225 евро/л", page);
            page = SetOptions(app, 7);
            Assert.Contains("Страна происхождения: КАЗАХСТАН Член ЕАЭС", page);
            Assert.Contains("Ввозная таможенная пошлина\nНа указанную дату - не облагается", page);
            // Row 2 with export ticked turns the page to the export duty, and the direction is
            // stored in Options.
            page = SetOptions(app, 2, true);
            Assert.Contains("Направление перемещения: Экспорт", page);
            Assert.Contains("Вывозная таможенная пошлина", page);
            Assert.False(Options.CustomsInfoIsImport);

            app.Do("back");
            app.Do("longrow treeView 1");
            // A long press on tree row 1 and its tnv_common_rule_item menu open the page of the
            // neighbouring leaf 2204 21 980 0.
            Assert.Contains("Код ТНВЭД: 2204 21 980 0", app.Do("menu tnv_common_rule_item"));

            // A measure that its row limits to import is not shown for export.
            BackTo(app, "#tnvedselect_listview");
            // The export direction set above still holds, so the coffee leaf opens as export and
            // drops the customs value measure.
            page = OpenLeaf(app, 1, 0, 0, 1, 0);
            Assert.Contains("Код ТНВЭД: 0901 21 000 0", page);
            Assert.Contains("Направление перемещения: Экспорт", page);
            Assert.DoesNotContain("Контроль таможенной стоимости", page);
            BackTo(app, "#tnvedselect_listview");
            // A leaf from another branch, still under export, lists the phytosanitary certificate
            // among its documents.
            Assert.Contains("Представление документов\nФитосанитарный сертификат - требуется", OpenLeaf(app, 1, 1, 0, 0, 0));
        }

        [Fact]
        public void ThePagesLinksOpenPaymentsRequirementsEachAdditionalPartAndTheOkpAndOkpd2Trees()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            // Rows 4, 0, 0, 0, 0, 0, 0 lead to the car leaf 8703 23 198 1, whose page carries
            // every link checked below.
            OpenLeaf(app, 4, 0, 0, 0, 0, 0, 0);

            // ptDuty opens the base-rate page, and from it dutydetails and hist:ptDuty each open
            // one more level; one back leaves each, and the last back returns to the goods page.
            Assert.Contains("web: Ввозная таможенная пошлина (базовая ставка)", app.Do("link link:ptDuty"));
            Assert.Contains("Для товаров из наименее развитых стран применяется нулевая ставка пошлины", app.Do("link link:dutydetails"));
            app.Do("back");
            Assert.Contains("web: Ввозная таможенная пошлина (история ставки)", app.Do("link hist:ptDuty"));
            app.Do("back");
            Assert.Contains("Код ТНВЭД: 8703 23 198 1", app.Do("back"));

            // Each pair is a link of an additional part and a text its target shows; one back
            // after each must return to the goods page.
            foreach (var (link, shows) in new[]
            {
                ("link:ptRecycling", "web: Утилизационный сбор"),
                ("link:giAveragePrices", "ГЕРМАНИЯИмпорт21.75"),
                ("link:giIntelPropertyCode", "Товарный знак «BMW»"),
                ("link:giTaxonomicDecisions", "Предварительные решения по классификации товара"),
                ("link:giDeliveryPlaces", "Места декларирования легковых автомобилей"),
                ("link:giGreyImport", "BMW, Mercedes-Benz, Volkswagen, Toyota"),
                ("link:giPraxisCode", "[Смотреть примеры -> tnv:8703231981]"),
            })
            {
                Assert.Contains(shows, app.Do("link " + link));
                Assert.Contains("Код ТНВЭД: 8703 23 198 1", app.Do("back"));
            }

            // The okpd2 link lists its codes, and following 29.10.22 opens the ОКПД2 tree on it.
            Assert.Contains("29.10.22 - Средства транспортные", app.Do("link link:okpd2"));
            var okpd2 = app.Do("link 29.10.22");
            Assert.StartsWith("== ОКПД2 ==", okpd2);
            Assert.Contains("0: #treeViewItemCode 29.10.22", okpd2);
            // Back goes up the tree, level by level, and then leaves it.
            BackTo(app, "== Информация о товаре ==");
            // One more back after BackTo reaches the screen whose rtSafetyCertificate link lists
            // the ОКП code 45 1410.
            app.Do("back");
            Assert.Contains("[45 1410 -> okp:451410]", app.Do("link link:rtSafetyCertificate"));
            var okp = app.Do("link 45 1410");
            Assert.StartsWith("== ОКП ==", okp);
            Assert.Contains("0: #treeViewItemCode 451410", okp);
        }

        [Fact]
        public void AdditionalPartsShowAsTheOptionsEnableThem()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            // Grey import is switched off before the page opens, so its section is missing, while
            // average prices, still on, are shown.
            Options.GoodsInfoParts &= ~GoodsInfoPartFlags.giGreyImport;

            var page = OpenLeaf(app, 3, 0, 0, 0, 1);
            Assert.Contains("Среднеконтрактные цены в долларах США", page);
            Assert.DoesNotContain("Параллельный импорт", page);
            Assert.Contains("web: СТАВКИ СБОРА", app.Do("link link:giEcolog"));
        }

        [Fact]
        public void TheDirectEntryTakesATypedOrPickedCodeADateAndACountryAndKeepsThem()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            app.Do("row left_drawer 1");
            // The direct entry asks for a code first; OK with no code only gives a toast.
            Assert.Contains("Для получения справки о товаре необходимо ввести код товара!", app.Do("row pmMenu 2"));

            app.Do("menu Параметры");
            Assert.Contains("[toast] Не введен код товара", app.Do("tap okButton"));
            // The code can come from the tree picker, where rows 3, 0, 0, 0 and then 1 fill in
            // 8517130000, or from its bookmarks, which fill in 0901210000.
            app.Do("tap tnvedSelect");
            foreach (var row in new[] { 3, 0, 0, 0 })
                app.Do("row treeView " + row);
            Assert.Contains("#tnvedCode [8517130000]", app.Do("row treeView 1"));
            app.Do("tap tnvedSelect");
            app.Do("menu Закладки");
            Assert.Contains("0: #treeViewItemCode 0901 21 000 0", app.Do("row bookmarksList 0"));
            Assert.Contains("#tnvedCode [0901210000]", app.Do("row treeView 0"));
            app.Do("type tnvedCode 851");
            // A code shorter than four digits is refused; the full ten-digit code with a date and
            // country row 8 then opens the page.
            Assert.Contains("#toast_text Длина кода товара менее 4 цифр", app.Do("tap okButton"));
            app.Do("type tnvedCode 8517130000");
            app.Do("tap infoDate");
            app.Do("date 2023-03-01");
            app.Do(Country);
            app.Do("row CountryListView 8");
            app.Do("tap okButton");

            var page = app.WaitFor("Код ТНВЭД:", 10);
            Assert.Contains("Код ТНВЭД: 8517 13 000 0", page);
            Assert.Contains("Дата расчета: 01.03.2023", page);
            Assert.Contains("Страна происхождения: КИТАЙ", page);
            // The code and the country are stored in Options, so reopening through pmMenu row 2
            // opens the same code again without asking.
            Assert.Equal("8517130000", Options.CustomsInfoDirectTnvedCode);
            Assert.Equal("CN", Options.CustomsInfoDirectCountryCode);
            Assert.Contains("#countryText КИТАЙ [CN]", app.Do("menu Параметры"));
            app.Do("tap cancelButton");
            app.Do("back");
            app.Do("row pmMenu 2");
            Assert.Contains("Код ТНВЭД: 8517 13 000 0", app.WaitFor("Код ТНВЭД:", 10));
        }

        [Fact]
        public void SharingOffersTheMailIntentWithThePageAndThePlainTextOnes()
        {
            using var app = AppOnDevice.Deployed();
            // Three outside activities that answer ACTION_SEND are registered before the app
            // starts.
            Device.Phone.OutsideActivities.Add("com.android.email/com.android.email.activity.ComposeActivityEmail " + Intent.ActionSend);
            Device.Phone.OutsideActivities.Add("com.google.android.gm/com.google.android.gm.ComposeActivityGmail " + Intent.ActionSend);
            Device.Phone.OutsideActivities.Add("org.telegram.messenger/org.telegram.ui.LaunchActivity " + Intent.ActionSend);
            app.Start();
            OpenLeaf(app, 2, 0, 0, 0, 0);

            Assert.Contains("[opened] chooser", app.Do("menu Отправить"));
            var chooser = Device.Phone.OutsideIntents.Last();
            // The chooser's target is the mail intent, with the code in the subject and the page
            // text in EXTRA_TEXT.
            var mail = chooser.Target;
            Assert.Equal(Intent.ActionSend, mail.Action);
            Assert.Equal("message/rfc822", mail.Type);
            Assert.Equal("com.android.email", mail.Package);
            Assert.Equal("Справка о товаре 2204 21 060 0", mail.GetStringExtra(Intent.ExtraSubject));
            Assert.Contains("0.3 евро/л", mail.Extras.Get(Intent.ExtraText).ToString());
            // The other apps come as initial intents, each bound to its component: the first sends
            // plain text and the second sends mail.
            var others = ((Android.OS.IParcelable[])chooser.Extras.Get(Intent.ExtraInitialIntents)).Cast<Intent>().ToList();
            Assert.Equal(new[] { "org.telegram.messenger", "com.google.android.gm" }, others.Select(i => i.Component.PackageName));
            Assert.Equal(new[] { "text/plain", "message/rfc822" }, others.Select(i => i.Type));
            Assert.Contains("Код ТНВЭД: 2204 21 060 0", others[0].GetStringExtra(Intent.ExtraText));
        }
    }
}
