using System;
using System.Collections.Generic;
using System.Linq;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// The glossary's pages and their items, shared by the glossary screen and the background
    /// loader. A page holds the groups whose index (four spaces, a letter and four digits, like
    /// "    А0001") falls between its LowIndex and HighIndex; its DataSet is filled once and read
    /// under its LockAccess.
    /// </summary>
    public static class GlossaryCommon
    {
        #region Nested types

        /// <summary>
        /// A term of a group. It carries itself as its Instance, so that the list adapters can
        /// hand it out where a Java object is expected.
        /// </summary>
        public class ApuChildItem : Java.Lang.Object
        {
            public string Title { get; set; }
            public string Name { get; set; }
            public string Detail { get; set; }
            public string Index { get; set; }

            public ApuChildItem Instance => this;

            public override string ToString() => $"{Title} {Name} {Detail}";
        }

        /// <summary>
        /// A group of terms; its terms are read from the database when it is first opened.
        /// </summary>
        public class ApuGroupItem : ApuChildItem, ICloneable
        {
            public bool HasChilds { get; set; }
            public List<ApuChildItem> Items { get; private set; } = new List<ApuChildItem>();

            /// <summary>
            /// The copy has its own list of the same terms, so terms can be dropped from it
            /// without touching the group.
            /// </summary>
            public object Clone() => new ApuGroupItem
            {
                Title = Title,
                Name = Name,
                Detail = Detail,
                Index = Index,
                HasChilds = HasChilds,
                Items = Items.ToList()
            };
        }

        public class GlossaryPage
        {
            public GlossaryPage(string title, string lowIndex, string highIndex)
            {
                Title = title;
                LowIndex = lowIndex;
                HighIndex = highIndex;
            }

            public string Title { get; }
            public string LowIndex { get; }
            public string HighIndex { get; }
            public object LockAccess { get; } = new object();
            public List<ApuGroupItem> DataSet { get; set; }
        }

        #endregion

        public static readonly GlossaryPage[] GlossaryPages =
        {
            new GlossaryPage("А–В", "А0000", "В9999"),
            new GlossaryPage("Г–К", "Г0000", "К9999"),
            new GlossaryPage("Л–П", "Л0000", "П9999"),
            new GlossaryPage("Р–Я", "Р0000", "Я9999")
        };
    }
}
