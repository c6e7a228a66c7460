/*
 * Checks the glossary on the device: the first test waits until every glossary page has been read
 * in the background, then walks from the letter tabs through an expanded term and a search filter
 * into the commodity tree. The second test searches by word and lands on the chosen entry's
 * glossary page. Both drive the app through AppOnDevice command strings and match the screen text
 * returned.
 */
using System;
using System.Linq;
using ru.meldenix.customs.handbook.Common;
using Xunit;

namespace CustomsHandbook.Tests.Screens
{
    /// <summary>The glossary (alphabetical index of goods) and its search, on the device.</summary>
    [Collection("Device")]
    public class GlossaryTests
    {
        [Fact]
        public void TheGlossaryShowsItsPagesReadInTheBackgroundExpandsATermFiltersAndLeadsToTheTree()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            // Runs the device looper half a second at a time until every page has a DataSet or ten
            // seconds pass; the assertion below then fails if any page is still unread.
            var end = DateTime.UtcNow.AddSeconds(10);
            while (GlossaryCommon.GlossaryPages.Any(p => p.DataSet == null) && DateTime.UtcNow < end)
                Device.Phone.RunLooper(0.5);
            Assert.All(GlossaryCommon.GlossaryPages, p => Assert.NotNull(p.DataSet));

            var glossary = app.Do("row tnvedselect_listview 2");
            // The four letter-range tabs come first, then the terms of the first page.
            Assert.Contains("А–В\nГ–К\nЛ–П\nР–Я\n#lstGlossary list:\n  0: #text Автомобили #icon *\n  1: #text Вино #icon *", glossary);
            Assert.Contains("2: #title 8703 23 198 1 #text - с рабочим объемом цилиндров двигателя более 1800 см3", app.Do("row lstGlossary 0"));
            app.Do("menu Поиск");
            // Typing in the search field filters the list to matching terms; back restores the
            // full list, with Вино at row 1 again.
            var filtered = app.Do("type action_search вино");
            Assert.Contains("#lstGlossary list:\n  0: #text Вино #icon *\n", filtered);
            Assert.DoesNotContain("Автомобили", filtered);
            Assert.Contains("1: #text Вино", app.Do("back"));

            app.Do("row lstGlossary 0");
            // Row 2 of the expanded term asks whether to go to its code, and Выбрать opens the
            // tree at that code.
            Assert.Contains("[dialog] Перейти к коду ТН ВЭД?", app.Do("row lstGlossary 2"));
            var tree = app.Do("tap Выбрать");
            Assert.StartsWith("== ТН ВЭД ==", tree);
            Assert.Contains("#treeViewExCaptionText 8703 23 1  --- новые:", tree);

            app.Do("menu Глоссарий");
            // The Г–К tab switches the page before its first term is expanded.
            app.Do("tap Г–К");
            app.Do("row lstGlossary 0");
            app.Do("row lstGlossary 1");
            tree = app.Do("tap Выбрать");
            Assert.Contains("#treeViewExCaptionText   - кофе нежареный:", tree);
            Assert.Contains("0: #treeViewItemCode 0901 11 000 0", tree);
        }

        [Fact]
        public void GlossarySearchFindsEntriesByWordAndShowsTheChosenOneOnItsPage()
        {
            using var app = AppOnDevice.Deployed();
            app.Start();
            app.Do("row tnvedselect_listview 2");

            app.Do("menu Найти");
            app.Do("type searchText кофеином");
            app.Do("tap searchGo");
            // The result is read through WaitFor on the count marker instead of from the tap on
            // searchGo.
            var found = app.WaitFor("#foundCount", 10);
            Assert.Contains("#foundCount Найдено: 2", found);
            Assert.Contains("1: #treeViewItemCode 0901 21 000 0 #treeViewItemName Кофе жареный с кофеином, в зернах или молотый", found);

            // Choosing a found entry opens its glossary page, with the term expanded down to the
            // chosen code.
            var page = app.Do("row foundList 1");
            Assert.StartsWith("== Глоссарий ==", page);
            Assert.Contains("#lstGlossary list:\n  0: #text Кофе #icon *", page);
            Assert.Contains("#title 0901 21 000 0 #text - с кофеином, в зернах или молотый", page);
        }
    }
}
