/*
 * Exercises the commodity code tree and the features reached from it on the simulated device,
 * starting from an already deployed database through AppOnDevice.Deployed and Start. OpenPhones
 * and OpenLevel walk the tree by tapping one row index per level and return the last screen text,
 * which the tests assert on. Besides screen text, the tests check the state the app leaves behind:
 * Options values such as TnvedViewDate and TnvedSearchHist, the bookmarks table in the user
 * database, intents recorded in Device.Phone.OutsideIntents and the selected tree row. The last
 * test calls NsiContent.SelectPraxisCode directly.
 */
using System;
using System.Linq;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using Xunit;

namespace CustomsHandbook.Tests.Screens
{
    /// <summary>The commodity code tree (TN VED) and what its menus open, on the device.</summary>
    [Collection("Device")]
    public class TnvedTests
    {
        /// <summary>
        /// Smartphones is listed under heading 8517 on today's date but not on 2021-06-01; Phones
        /// is the other way round, as the first test asserts.
        /// </summary>
        const string Smartphones = "8517 13 000 0";
        const string Phones = "8517 12 000 0";

        /// <summary>From the main screen down to the codes of 8517 (phones).</summary>
        static string OpenPhones(AppOnDevice app)
        {
            app.Do("row tnvedselect_listview 0");
            // Row 0 of the main list opens the sections; rows 3, 0, 0, 0 then lead level by level
            // to the codes of heading 8517, so these indices depend on the tree's order.
            return OpenLevel(app, 3, 0, 0, 0);
        }

        /// <summary>Taps the rows given, one a level, from the level shown.</summary>
        static string OpenLevel(AppOnDevice app, params int[] rows)
        {
            // Starting empty means a call with no rows returns an empty string, not the screen
            // currently shown.
            var screen = string.Empty;
            foreach (var row in rows)
                screen = app.Do("row treeView " + row);
            return screen;
        }

        [Fact]
        public void TheTreeGoesDownToACodeAndUpAgainShowsTheCodesOfAPickedDateWarnsOfOddDatesAndCopies()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();

            var codes = OpenPhones(app);
            Assert.Contains(Smartphones, codes);
            Assert.DoesNotContain(Phones, codes);

            // The picker opens on today's date; the "date" command answers it and the tree reloads
            // its codes for the chosen date.
            Assert.Contains("[picker] date " + DateTime.Today.ToString("yyyy-MM-dd"), app.Do("tap act_set_date_fab"));
            codes = app.Do("date 2021-06-01");
            Assert.Contains(Phones, codes);
            Assert.DoesNotContain(Smartphones, codes);

            app.Do("tap act_set_date_fab");
            // A future date only warns; Cancel keeps the previously chosen 2021-06-01, as the next
            // assertion checks.
            Assert.Contains("Введенная дата превышает дату, установленную в системе", app.Do("date 2030-01-01"));
            app.Do("tap Отмена");
            Assert.Equal(new DateTime(2021, 6, 1), Options.TnvedViewDate);
            app.Do("tap act_set_date_fab");
            // A date before 2010 also warns, but OK applies it: the view date becomes 2009-12-31
            // and Phones disappears from the list.
            Assert.Contains("Программой осуществляется поддержка ТН ВЭД начиная с 01.01.2010", app.Do("date 2009-12-31"));
            Assert.DoesNotContain(Phones, app.Do("tap ОК"));
            Assert.Equal(new DateTime(2009, 12, 31), Options.TnvedViewDate);

            // A new long press comes before each copy; the menu item is picked by its title here
            // and by its resource id below.
            app.Do("longrow treeView 0");
            Assert.Contains("[copied] Code: 8517110000", app.Do("menu Копировать код"));
            app.Do("longrow treeView 0");
            Assert.Contains("[copied] Name: Аппараты телефонные для проводной связи с беспроводной трубкой", app.Do("menu tnv_tv_context_copy_name_a"));

            // The first back climbs from the codes to heading 8517 and the second to group 85,
            // where row 0 must be selected again.
            Assert.Contains("#treeViewExCaptionText 8517  Аппараты телефонные", app.Do("back"));
            Assert.Contains("#treeViewExCaptionText ГРУППА 85", app.Do("back"));
            Assert.Equal(0, AppOnDevice.SelectedRow("treeView"));
        }

        [Fact]
        public void SearchFindsCodesByDigitsAndByAllOrAnyWordsKeepsTheTextAndOpensTheTreeAtAHit()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            app.Do("row tnvedselect_listview 0");

            app.Do("menu Найти");
            // An empty search text gives a toast instead of results.
            Assert.Contains("[toast] Введите текст для поиска", app.Do("tap searchGo"));
            // Digits match codes: "85171" gives three hits.
            app.Do("type searchText 85171");
            app.Do("tap searchGo");
            var found = app.WaitFor("#foundCount", 10);
            Assert.Contains("#foundCount Найдено: 3", found);

            app.Do("back");
            // In the default mode every word must occur, so 0901 12 000 0 is found and 0901 22 000
            // 0 is not.
            app.Do("type searchText КОФЕ нежареный");
            app.Do("tap searchGo");
            found = app.WaitFor("#foundCount", 10);
            Assert.Contains("0901 12 000 0", found);
            Assert.DoesNotContain("0901 22 000 0", found);

            // Going back returns to the form, whose history lists the latest search first.
            var form = app.Do("back");
            Assert.Contains("0: #history_icon #history_text КОФЕ нежареный", form);
            Assert.Contains("1: #history_text 85171", form);
            // Search mode row 1 accepts any of the words, so a code for horses and Smartphones
            // both appear.
            app.Do("row searchMode 1");
            app.Do("type searchText смартфоны лошади");
            app.Do("tap searchGo");
            found = app.WaitFor("#foundCount", 10);
            Assert.Contains("0101 21 000 0", found);
            Assert.Contains(Smartphones, found);

            // Opening a hit shows the tree at the hit's parent with the hit's row, 1, selected.
            var tree = app.Do("row foundList 6");
            Assert.Contains("#treeViewExCaptionText   - аппараты телефонные", tree);
            Assert.Equal(1, AppOnDevice.SelectedRow("treeView"));
            // The latest search text is stored at index 0 of the saved history.
            Assert.Equal("смартфоны лошади", Options.TnvedSearchHist[0].SearchValue);
        }

        [Fact]
        public void BookmarksAreAddedListedAndOpenTheTreeAtTheirCode()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            OpenPhones(app);

            // Row 1 at the codes level is Smartphones; after two backs, row 0 at the group level
            // is heading 8517.
            app.Do("longrow treeView 1");
            Assert.Contains("[toast] Закладка добавлена", app.Do("menu В закладки"));
            app.Do("back");
            app.Do("back");
            app.Do("longrow treeView 0");
            Assert.Contains("[toast] Закладка добавлена", app.Do("menu tnv_bookmark_item"));
            // Rows come back ordered by ordernumber; the heading is expected at index 1 and the
            // code at index 2 although the code was bookmarked first, and index 0 is not checked.
            var bookmarks = ApplicationCommon.Globals.UserData.QueryUntyped("select title, name from bookmarks where tablename='TnvedHead' order by ordernumber");
            Assert.Equal(new object[] { "8517", "Аппараты телефонные, включая смартфоны" }, bookmarks[1]);
            Assert.Equal(new object[] { "8517130000", "Смартфоны" }, bookmarks[2]);

            var list = app.Do("menu Закладки");
            Assert.Contains("0: #innerCode 8517 #innerText Аппараты телефонные, включая смартфоны", list);
            Assert.Contains("1: #innerCode " + Smartphones + " #innerText Смартфоны", list);
            // Bookmark row 1 opens the tree at Smartphones with no dialog and its row selected.
            var tree = app.Do("row bookmarksList 1");
            Assert.DoesNotContain("[dialog]", tree);
            Assert.Contains("#treeViewExCaptionText   - аппараты телефонные", tree);
            Assert.Equal(1, AppOnDevice.SelectedRow("treeView"));
        }

        [Fact]
        public void ACodesHistoryShowsItsPeriodsAndThoseOfTheSiblingItFollows()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            app.Do("row tnvedselect_listview 0");
            app.Do("tap act_set_date_fab");
            // On 2018-01-01 Phones is still listed; asking for history on a section row only gives
            // a toast.
            app.Do("date 2018-01-01");
            app.Do("longrow treeView 3");
            Assert.Contains("[toast] [уточните код товара...]", app.Do("menu История кода"));

            OpenLevel(app, 3, 0, 0, 0);
            app.Do("longrow treeView 1");
            // Blank lines and non-breaking spaces are normalised so the multi-line expected
            // periods match.
            var history = app.Do("menu История кода").Replace("\n\n", "\n").Replace('\u00A0', ' ');
            Assert.Contains("Код ТНВЭД:" + Phones, history);
            Assert.Contains("Начало:01.01.2012\nОкончание:31.12.2021", history);
            Assert.Contains("c 01.01.2012 по 31.12.2016\n" + Phones, history);
            Assert.Contains("c 01.01.2017 по 31.12.2021\n" + Phones, history);

            // One back closes the history dialog and four more climb back to the sections; path 4,
            // 0, 0, 0, 0, 0 then reaches a code of heading 8703.
            app.Do("back");
            for (int level = 0; level < 4; level++)
                app.Do("back");
            OpenLevel(app, 4, 0, 0, 0, 0, 0);
            app.Do("longrow treeView 0");
            history = app.Do("menu История кода").Replace("\n\n", "\n").Replace('\u00A0', ' ');
            // The code is still in force, so its end reads "действующий" and its last period runs
            // to the present.
            Assert.Contains("Начало:01.01.2017\nОкончание:действующий", history);
            Assert.Contains("c 01.01.2010 по 31.12.2016\n8703 23 198 9", history);
            Assert.Contains("c 01.01.2017 по настоящее время\n8703 23 198 1", history);
            // Only the text from "[dialog]" on is searched, so tree rows shown before the dialog
            // do not count.
            Assert.DoesNotContain("8703 23 198 2", history.Substring(history.IndexOf("[dialog]")));
        }

        [Fact]
        public void NotesOpenFromTheDrawerFollowTheirLinksWithPicturesGoBackAndFindAWord()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();

            // Row 1 of the main list opens the interpretation rules page; "link" follows a link by
            // its text.
            Assert.Contains("web: Основные правила интерпретации ТН ВЭД", app.Do("row tnvedselect_listview 1"));
            Assert.Contains("web: Раздел XVII. Примечания", app.Do("link раздел XVII"));
            var group = app.Do("link примечания к группе 87");
            Assert.Contains("web: Группа 87. Примечания", group);
            // The group page's picture must come from the app's own resources with some byte
            // count.
            Assert.Matches(@"\{img:%22IMG_GROUP_87%22: \d+ bytes from the app\}", group);
            Assert.Contains("web: Раздел XVII. Примечания", app.Do("back"));

            app.Do("menu Поиск");
            // In-page search for "групп" finds exactly one match.
            Assert.Contains("(found \"групп\": 1 of 1)", app.Do("type action_search групп"));
        }

        [Fact]
        public void TheTreesContextMenuOpensTheNotesOfASectionAGroupAndAHeading()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            app.Do("row tnvedselect_listview 0");

            // At the sections level, row 1 is section II and row 4 section XVII; tapping row 4 and
            // then row 0 twice leads to group 87 and heading 8703.
            app.Do("longrow treeView 1");
            var section = app.Do("menu Пояснения");
            Assert.Contains("web: Раздел II. Примечания", section);
            Assert.Contains("термин «гранулы»", section);
            app.Do("back");
            app.Do("longrow treeView 4");
            Assert.Contains("web: Раздел XVII. Примечания", app.Do("menu Пояснения"));
            app.Do("back");
            app.Do("row treeView 4");
            app.Do("longrow treeView 0");
            Assert.Contains("web: Группа 87. Примечания", app.Do("menu tnv_note_item"));
            app.Do("back");
            app.Do("row treeView 0");
            app.Do("longrow treeView 0");
            var heading = app.Do("menu Пояснения");
            Assert.Contains("web: Товарная позиция 8703", heading);
            Assert.Contains("IMG_POS_8703%22: ", heading);
        }

        [Fact]
        public void CourtPracticeOpensAnExactCodeAsksBeforeTheNearestAndSaysWhenThereIsNone()
        {
            using var app = AppOnDevice.Deployed();
            // Registering the outside activity before Start gives the practice command a target,
            // and each launch is recorded in OutsideIntents.
            Device.Phone.OutsideActivities.Add(CommonConstants.PraxisAppId + "/praxis.MainActivity");
            app.Start();
            OpenPhones(app);

            app.Do("longrow treeView 1");
            app.Do("menu Практика");
            // A code with examples is sent as "tnv:" followed by the ten-digit code.
            Assert.Equal("tnv:8517130000", Device.Phone.OutsideIntents.Last().GetStringExtra(Android.Content.Intent.ExtraText));

            app.Do("longrow treeView 2");
            // Row 2 has no examples; after "Да" exactly one more intent is sent, carrying the
            // nearest code, which here is Smartphones again.
            Assert.Contains("Для кода не найдены примеры декларирования, показать ближайший код?", app.Do("menu tnv_praxis_code_item"));
            var opened = Device.Phone.OutsideIntents.Count;
            app.Do("tap Да");
            Assert.Equal(opened + 1, Device.Phone.OutsideIntents.Count);
            Assert.Equal("tnv:8517130000", Device.Phone.OutsideIntents.Last().GetStringExtra(Android.Content.Intent.ExtraText));

            // Deleting every practice code from the reference database leaves no nearest code
            // either, so only the toast remains; the using block closes the connection before the
            // app reads the file again.
            using (var reference = new global::SQLite.SQLiteConnection(DataBaseCommon.ReferenceDbFileName))
                reference.Execute("delete from PraxisGoodsCodes");
            app.Do("longrow treeView 2");
            Assert.Contains("[toast] Для кода не найдены примеры декларирования!", app.Do("menu Практика"));
        }

        [Fact]
        public void ASharedLinkOpensTheTreeAtItsCodeOnItsDateAndAnUnreadableDateIsToday()
        {
            using var app = AppOnDevice.Deployed();

            // The link gives the code and a yyyyMMdd date; Start waits for the tree, which opens
            // at the code's parent with the code selected.
            var tree = app.Start("tnv:8517120000_20200615", "#treeView");
            Assert.Contains("#treeViewExCaptionText   - аппараты телефонные", tree);
            Assert.Contains(Phones, tree);
            Assert.Equal(1, AppOnDevice.SelectedRow("treeView"));
            Assert.Equal(new DateTime(2020, 6, 15), Options.TnvedViewDate);

            // Month 13, day 99 cannot be read, so the view date falls back to today.
            tree = app.Start("tnv:8517130000_20261399", "#treeView");
            Assert.Contains(Smartphones, tree);
            Assert.Equal(1, AppOnDevice.SelectedRow("treeView"));
            Assert.Equal(DateTime.Today, Options.TnvedViewDate);
        }

        [Fact]
        public void ThePracticeCodeOfACodeIsItsOwnItsDescendantsOrTheNearestNeighbour()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();

            // Worked cases: a code with examples returns itself and an empty second item; heading
            // 8517 returns itself and 2204; 8517140000 returns Smartphones and 8703231981;
            // 0500000000 returns 0101210000 and 0901210000; 9999999999 returns 8703231981 and an
            // empty second item.
            Assert.Equal(Tuple.Create("8517130000", ""), NsiContent.SelectPraxisCode("8517130000"));
            Assert.Equal(Tuple.Create("8517", "2204"), NsiContent.SelectPraxisCode("8517"));
            Assert.Equal(Tuple.Create("8517130000", "8703231981"), NsiContent.SelectPraxisCode("8517140000"));
            Assert.Equal(Tuple.Create("0101210000", "0901210000"), NsiContent.SelectPraxisCode("0500000000"));
            Assert.Equal(Tuple.Create("8703231981", ""), NsiContent.SelectPraxisCode("9999999999"));
        }
    }
}
