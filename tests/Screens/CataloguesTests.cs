using System;
using System.IO;
using ru.meldenix.customs.handbook.Common;
using Xunit;

namespace CustomsHandbook.Tests.Screens
{
    /// <summary>The reference catalogues of the drawer's "Классификаторы" section and their record card, on the device.</summary>
    [Collection("Device")]
    public class CataloguesTests
    {
        /// <summary>From the main screen through the drawer to the catalogue of the row given, once it shows the text.</summary>
        static string OpenCatalogue(AppOnDevice app, int row, string text)
        {
            // Row 2 of the drawer opens the section whose menuList rows are the catalogues: 0
            // banks, 1 customs, 2 countries, 3 measure units, 5 decisions, 6 intellectual
            // property, 7 average prices, 9 OKPD2 and 10 OKP, as the tests below use them.
            app.Do("drawer");
            app.Do("row left_drawer 2");
            app.Do("row menuList " + row);
            // WaitFor returns the last screen even when the text never shows within 10 seconds, so
            // a missing catalogue fails at the test's next assertion rather than here.
            return app.WaitFor(text, 10);
        }

        /// <summary>Runs the full search for the text and returns the found list.</summary>
        static string Find(AppOnDevice app, string menuItem, string text)
        {
            // menuItem is a whole command. Tests that are already on the search screen pass
            // "screen", which only prints it again.
            app.Do(menuItem);
            app.Do("type searchText " + text);
            app.Do("tap searchGo");
            // The count line appears once the background search has finished, so the returned
            // screen holds the whole found list.
            return app.WaitFor("#foundCount", 10);
        }

        [Fact]
        public void BanksShowTheListOfADateFindAnOkpoCodeFilterCountCopyAndOpenABanksCard()
        {
            // Deployed gives a fresh copy of the once-deployed data and resets every view date to
            // today, so a date set by one test does not reach the next.
            using var app = AppOnDevice.Deployed();
            app.Start();
            // The menu line shows the list's current row, 1-based, over its row count: today there
            // are 4 banks and the list is on the first.
            var banks = OpenCatalogue(app, 0, "ПАО Сбербанк");
            Assert.Contains("menu:   1/  4 | Поиск | Дата | Найти | Копировать\n", banks);
            // Today's list lacks this bank, while the list for 2024-06-01 below has it as row 4,
            // so the rows depend on the view date.
            Assert.DoesNotContain("Открытие", banks);

            app.Do("menu Дата");
            // "date" answers the picker that "menu Дата" opened, and the date it picks becomes
            // Options.BanksViewDate.
            banks = app.Do("date 2024-06-01");
            Assert.Contains("4: #treeViewItemCode 11588716 #treeViewItemName ПАО Банк «ФК Открытие»", banks);
            Assert.Equal(new DateTime(2024, 6, 1), Options.BanksViewDate);

            app.Do("menu Найти");
            // An empty search text only raises a toast and starts no search.
            Assert.Contains("[toast] Введите текст для поиска", app.Do("tap searchGo"));
            Assert.Contains("#foundCount Найдено: 1", Find(app, "screen", "11588716"));
            // Tapping a found row goes back to the list on that bank, row 5 of 5 on the 2024-06-01
            // list.
            Assert.Contains("menu:   5/  5 |", app.Do("row foundList 0"));

            app.Do("menu menu_search");
            // Digits typed with a space are a code, looked for with and without the space.
            var filtered = app.Do("type menu_search 0003 2520");
            // The filter leaves one row, so the menu shows 1/1.
            Assert.Contains("menu:   1/  1 |", filtered);
            Assert.Contains("#listView list:\n  0: #treeViewItemCode 00032520 #treeViewItemName Банк ВТБ (ПАО)", filtered);
            // A long tap opens the row's context menu, and menu_code puts the bank's code on the
            // clipboard, which the screen prints as "[copied]".
            app.Do("longrow listView 0");
            Assert.Contains("[copied] Code: 00032520", app.Do("menu menu_code"));
            app.Do("back");

            // Back cleared the filter, so row 4 is again the bank found above, and a tap opens its
            // card.
            var card = app.Do("row listView 4");
            Assert.StartsWith("== Аккредитованные банки ==\nКод ОКПО\n11588716\n", card);
            Assert.Contains("Размер уставного капитала (тыс. руб.)\n  95 000\n", card);
            // A "[ ]" line is an unchecked flag of the card and "[x]" a checked one.
            Assert.Contains("[ ] Неторговые операции", card);
            Assert.Contains("Дата окончания действия лицензии/реквизитов банка\n31.12.2024", card);
            // Leaving the list remembers the bank on top, the one the cleared filter left there.
            Assert.Equal(2, Options.BanksLastId);
        }

        [Fact]
        public void CustomsTreeGoesDownToAPostWhoseTapOpensItsCardFindsAPostFiltersAndShowsAnOlderDate()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            OpenCatalogue(app, 1, "Федеральная таможенная служба");
            // Row 0 goes one level down the tree. The filter typed there hides the central
            // administration, and back closes the filter.
            app.Do("row treeView 0");
            app.Do("menu action_search");
            Assert.DoesNotContain("Центральное", app.Do("type action_search северо"));
            app.Do("back");
            app.Do("row treeView 0");
            // Two more rows down, the level of the Moscow customs lists its posts.
            var posts = app.Do("row treeView 0");
            Assert.Contains("#treeViewExCaptionText 10129000  Московская таможня", posts);
            Assert.Contains("1: #treeViewItemLogo * #treeViewItemCode 10129060 #treeViewItemName Таможенный пост Электронный", posts);

            // A post is a leaf, so tapping it opens its card instead of another level.
            var card = app.Do("row treeView 1");
            Assert.StartsWith("== Таможенные органы ==\nКод таможенного органа\n10129060\n", card);
            Assert.Contains("Сокращенное наименование\nТ/п Электронный\n", card);
            Assert.Contains("[x] Применяет электронную форму декларирования", card);
            Assert.Contains("[x] Подтверждение фактического вывоза (ввоза) товаров\nПримечание\nИмеются исключения", card);
            app.Do("back");
            // The card of a row can also come from its context menu: MenuViewForm on row 0 shows
            // post 10129010.
            app.Do("longrow treeView 0");
            Assert.Contains("Код таможенного органа\n10129010\n", app.Do("menu MenuViewForm"));
            app.Do("back");
            // Each back climbs one level, so the second back shows the central administration
            // again.
            Assert.Contains("#treeViewExCaptionText 10100000  Центральное таможенное управление", app.Do("back"));

            Assert.Contains("0: #treeViewItemLogo * #treeViewItemCode 10129060", Find(app, "menu MenuFind", "электронный"));
            Assert.Contains("#treeViewExCaptionText 10129000  Московская таможня", app.Do("row foundList 0"));

            // A date before 2010 brings up the warning, and "ОК" keeps the date anyway. The list
            // is then empty, with no rows between the list line and the button.
            app.Do("tap act_set_date_fab");
            Assert.Contains("поддержка классификаторов НСИ начиная с 01.01.2010", app.Do("date 2009-06-01"));
            app.Do("tap ОК");
            Assert.Equal(new DateTime(2009, 6, 1), Options.CustomsViewDate);
            Assert.Contains("#treeView list:\n#act_set_date_fab", app.Do("screen"));
        }

        [Fact]
        public void CountriesRefuseACancelledFutureDateShowAnOlderOneFindACodeCopyAndOpenACountrysCard()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            Assert.Contains("menu:   1/  8 | Поиск | Дата | Найти | Копировать\n", OpenCatalogue(app, 2, "РОССИЯ"));

            app.Do("menu Дата");
            // A future date only warns, and "Отмена" leaves the view date at today.
            Assert.Contains("Отображение классификатора \"Страны мира\" может оказаться некорректным", app.Do("date 2030-05-01"));
            app.Do("tap Отмена");
            Assert.Equal(DateTime.Today, Options.CountriesViewDate);
            app.Do("menu Дата");
            // On 2012-01-01 the list has 5 countries, and РОССИЯ is not among them.
            var countries = app.Do("date 2012-01-01");
            Assert.Contains("menu:   1/  5 |", countries);
            Assert.DoesNotContain("РОССИЯ", countries);

            // Search also matches the numeric code, and the found row prints the alpha code in
            // brackets.
            Assert.Contains("0: #innerCode [CN] 156 #innerText КИТАЙ", Find(app, "menu Найти", "156"));
            Assert.Contains("menu:   4/  5 |", app.Do("row foundList 0"));
            app.Do("longrow listView 3");
            Assert.Contains("[copied] Name: КИТАЙ", app.Do("menu menu_short_name"));

            var card = app.Do("row listView 3");
            Assert.StartsWith("== Страны мира ==\nБуквенный код страны (территории)\nCN\nКод страны\n156\n", card);
            Assert.Contains("Географический ареал\nАзия\nПризнак страны\nРазвивающаяся страна\n", card);
            Assert.Contains("[x] Признак присоединения страны к конвенции Карнет-АТА", card);
        }

        [Fact]
        public void MeasureUnitsFindByAWordCopyOpenAUnitsCardAndAreNoneBeforeTheSupportedDate()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            Assert.Contains("menu:   1/ 10 | Поиск | Дата | Найти | Копировать\n", OpenCatalogue(app, 3, "Килограмм"));

            var found = Find(app, "menu Найти", "метр");
            // A word finds every unit whose name contains it, 4 here.
            Assert.Contains("#foundCount Найдено: 4", found);
            Assert.Contains("2: #innerCode 113 #innerText м3 #innerNote Кубический метр", found);
            Assert.Contains("menu:   4/ 10 |", app.Do("row foundList 2"));
            app.Do("longrow listView 5");
            Assert.Contains("[copied] Code: 166", app.Do("menu menu_code"));
            var card = app.Do("row listView 5");
            Assert.StartsWith("== Единицы измерения ==\nКод единицы измерения\n166\nСокращенное наименование\nкг\nНаименование единицы измерения\nКилограмм\n", card);
            app.Do("back");

            app.Do("menu Дата");
            Assert.Contains("поддержка классификаторов НСИ начиная с 01.01.2010", app.Do("date 2009-12-31"));
            // Before 2010 the list has no rows, so the background view follows the list line
            // directly.
            Assert.Contains("#listView list:\n#listViewBG", app.Do("tap ОК"));
        }

        [Fact]
        public void DecisionsFilterFindACodeCopyTheTextAndOpenADecisionsCard()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            // The menu of this catalogue has no "Копировать" item.
            Assert.Contains("menu:   1/  5 | Поиск | Дата | Найти\n", OpenCatalogue(app, 5, "Кофе натуральный"));
            app.Do("menu menu_search");
            var filtered = app.Do("type menu_search вино");
            Assert.Contains("menu:   1/  1 |", filtered);
            Assert.Contains("#listView list:\n  0: #code 2204\u00a021\u00a0060\u00a00 #text Вино столовое", filtered);
            app.Do("back");

            Assert.Contains("#foundCount Найдено: 2", Find(app, "menu Найти", "8703"));
            Assert.Contains("menu:   5/  5 |", app.Do("row foundList 1"));
            app.Do("longrow listView 4");
            Assert.Contains("[copied] Name: Легковой автомобиль с бензиновым двигателем рабочим объемом 1998 см3, новый, седан", app.Do("menu MenuCopyList"));

            var card = app.Do("row listView 4");
            Assert.StartsWith("== Классификационные решения ==\nКод ТНВЭД\n8703\u00a023\u00a0198\u00a01\n", card);
            Assert.Contains("Обоснование\nРешение Балтийской таможни от 21.06.2021 № РКТ-10216000-21/000310, ОПИ 1 и 6\n", card);
            Assert.Contains("Дата окончания действия решения\n31.12.2024", card);
        }

        [Fact]
        public void IntellectualPropertyShowsALaterDateFindsAMarkCopiesAndOpensAnEntrysPageWithItsPicture()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            // The list for today holds both marks. The 2027-01-01 list shows 4 entries without
            // АБРАУ-ДЮРСО.
            Assert.Contains("АБРАУ-ДЮРСО", OpenCatalogue(app, 6, "APPLE"));
            app.Do("menu Дата");
            app.Do("date 2027-01-01");
            var register = app.Do("tap ОК");
            Assert.Contains("menu:   1/  4 | Поиск | Дата | Найти | Копировать\n", register);
            Assert.DoesNotContain("АБРАУ-ДЮРСО", register);

            // "Найти" opens the search screen, and here its steps run one by one instead of
            // through Find.
            Assert.StartsWith("== Поиск ==", app.Do("menu Найти"));
            app.Do("type searchText apple");
            app.Do("tap searchGo");
            Assert.Contains("#foundCount Найдено: 1", app.WaitFor("#foundCount", 10));
            app.Do("row foundList 0");
            app.Do("longrow listView 1");
            Assert.Contains("[copied] Number: 04412/05-002/ТЗ-011114", app.Do("menu menu_cm_copyNumber"));

            // The entry's page is a web page loaded in the background, so the test waits for its
            // last field. The picture is served from the app itself.
            app.Do("row listView 0");
            var page = app.WaitFor("Срок регистрации", 10);
            Assert.StartsWith("== Объект интеллектуальной собственности ==", page);
            Assert.Contains("web: Рег.№ 05123/05-001/ТЗ-150615", page);
            Assert.Contains("Сведения о правообладателеЭппл Инк. <Apple Inc.>, США", page);
            Assert.Contains("Класс товаров по МКТУ / Код товаров по ТН ВЭД ЕАЭС09/8517Срок регистрации в ОИС30.06.2027", page);
            Assert.Contains("{img:image.gif: 70 bytes from the app}", page);
        }

        [Fact]
        public void AveragePricesTellOfAShortCodeShowTheCodesPricesPerCountryAndUnitAndKeepTheChoices()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            // Without a goods code the page only asks for one. A code shorter than 4 digits is
            // refused by the page's own message.
            Assert.Contains("необходимо ввести код товара!", OpenCatalogue(app, 7, "web:"));
            app.Do("menu Параметры");
            app.Do("type tnvedCode 090");
            Assert.Contains("web: Длина кода товара менее 4 цифр!", app.Do("tap okButton"));

            app.Do("menu Параметры");
            app.Do("type tnvedCode 0901210000");
            app.Do("tap okButton");
            var page = app.WaitFor("Всего выбрано", 10);
            Assert.Contains("Код ТНВЭД: 0901 21 000 0", page);
            // The page's table cells are printed without separators, so the country, price, spread
            // and delivery counts run together.
            Assert.Contains("ГЕРМАНИЯ11.85-±1.92-148", page);
            Assert.Contains("стран: 2 поставок: 245", page);
            Assert.Contains("12.63$ за кг", page);

            app.Do("menu Параметры");
            app.Do("type tnvedCode 8703231981");
            app.Do("tap countryText");
            // Row 5 of the country list is the country stored below as "DE".
            app.Do("row CountryListView 5");
            app.Do("tap okButton");
            page = app.WaitFor("Всего выбрано", 10);
            Assert.Contains("Страна отправления: ГЕРМАНИЯ", page);
            Assert.Contains("За кгЗа штЗа кгЗа шт21.7531 500.00±4.30±6 200.00564", page);
            Assert.Contains("31 500.00$ за шт", page);

            app.Do("menu Параметры");
            // exportCheck switches to export, for which no prices match the chosen country and
            // code.
            app.Do("tap exportCheck");
            Assert.Contains("Не найдено цен, удовлетворяющих выбранному условию. Попробуйте убрать страну!", app.Do("tap okButton"));
            // The choices outlast the refused search: the code, the country and the import flag
            // are written to shared_prefs/options.json.
            var preferences = File.ReadAllText(Path.Combine(app.DataFolder, "shared_prefs", "options.json"));
            Assert.Contains("\"averagePricesTnvedCode\":\"8703231981\"", preferences);
            Assert.Contains("\"averagePricesContryCode\":\"DE\"", preferences);
            Assert.Contains("\"averagePricesIsImport\":false", preferences);
        }

        [Fact]
        public void Okpd2TreeFindsAProductByTheFloatingButtonGoesDownToALeafAndShowsItsTnvedCodes()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            OpenCatalogue(app, 9, "РАЗДЕЛ C");
            app.Do("row treeView 1");
            app.Do("menu action_search");
            // The filter leaves one row in the level.
            var filtered = app.Do("type action_search напитки");
            Assert.Contains("#treeView list:\n  0: #treeViewItemCode 11 #treeViewItemName Напитки\n#", filtered);
            app.Do("back");

            // The floating button opens the search screen directly, so Find is then given "screen"
            // as its command.
            app.Do("tap FloatingActionFind");
            Assert.Contains("[toast] Введите текст для поиска", app.Do("tap searchGo"));
            Assert.Contains("#foundCount Найдено: 1", Find(app, "screen", "вина столовые"));
            // A found row opens the level that holds it, and tapping the leaf there shows its card
            // with its goods position.
            var level = app.Do("row foundList 0");
            Assert.Contains("#treeViewExCaptionText 11.02.12  Вина виноградные", level);
            var card = app.Do("row treeView 0");
            Assert.StartsWith("== ОКПД2 ==\nКод ОКПД-2\n11.02.12.110\nНаименование\nВина столовые\nПозиция ТНВЭД\n2204 21\n", card);
            app.Do("back");
            Assert.Contains("#treeViewExCaptionText 11.02.1  Вина из винограда", app.Do("back"));
            app.Do("longrow treeView 0");
            // The context menu item TreeViewContextRecord opens the card of the level's own row.
            Assert.Contains("Код ОКПД-2\n11.02.12\n", app.Do("menu TreeViewContextRecord"));
        }

        [Fact]
        public void OkpTreeGoesDownToALeafsCardAndBackAndFindsACodeInItsLevel()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            OpenCatalogue(app, 10, "Автомобили, прицепы");
            // Four taps of row 0 go down four levels. The fifth tap lands on a leaf and opens its
            // card.
            app.Do("row treeView 0");
            app.Do("row treeView 0");
            app.Do("row treeView 0");
            app.Do("row treeView 0");
            var card = app.Do("row treeView 0");
            Assert.StartsWith("== ОКП ==\nКод ОКП\n45 1411\nКонтрольное число\n6\nНаименование\nАвтомобили легковые", card);
            app.Do("back");
            Assert.Contains("#treeViewExCaptionText 451400  Автомобили легковые с рабочим", app.Do("back"));

            // The search finds 3 codes, and row 2 opens the level where the roasted coffee row
            // sits at the top.
            var found = Find(app, "menu TreeViewTitleFind", "9191");
            Assert.Contains("#foundCount Найдено: 3", found);
            var level = app.Do("row foundList 2");
            Assert.Contains("#treeViewExCaptionText 919110  Кофе натуральный жареный", level);
            Assert.Contains("0: #treeViewItemCode 919111 #treeViewItemName Кофе натуральный жареный в зернах", level);
        }
    }
}
