using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AndroidX.Lifecycle;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// Forms the HTML page of an information screen and keeps the pages the user left by a link,
    /// so that back returns to them. Select forms the page for a key and tells FormInfoCallBack
    /// when it is ready.
    /// </summary>
    public abstract class HtmlInfoModelCommon : ViewModel
    {
        #region Nested types

        /// <summary>
        /// A page left by a link: its HTML and how far it was scrolled, as a part of its height.
        /// </summary>
        public class HistoryItemCommon
        {
            public string Content { get; set; }
            public double PercentScrollY { get; set; }

            public override string ToString() =>
                string.Format("{0}{2}{1}", Content, PercentScrollY.ToString(CultureInfo.InvariantCulture), '\u0002');
        }

        #endregion

        #region Fields

        protected List<HistoryItemCommon> _history;

        #endregion

        #region Properties

        protected static GlobalObjs Globals => ApplicationCommon.Globals;

        public HtmlInfoFragmentCommon Owner { get; set; }

        public HtmlInfoFragmentCommon.IOnFormInfoCallBack FormInfoCallBack { get; set; }

        public string HtmlString { get; set; }

        public List<HistoryItemCommon> History
        {
            get
            {
                if (_history == null)
                    CreateHistory();
                return _history;
            }
        }

        #endregion

        #region Methods

        public abstract void CreateHistory();

        public abstract void Select(string key = null);

        public virtual byte[] GetImage(string imageName) => null;

        /// <summary>
        /// Makes a history item back from the text its ToString wrote.
        /// </summary>
        protected virtual HistoryItemCommon CreateHistoryItem(string source)
        {
            var els = source.Split('\u0002');
            return new HistoryItemCommon
            {
                Content = els[0],
                PercentScrollY = double.Parse(els[1], CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// Fills an empty history from the texts the items' ToString wrote, for a model made anew
        /// after the app was restarted.
        /// </summary>
        public void RestoreHistory(IEnumerable<string> items)
        {
            if (History.Any())
                return;
            _history.AddRange(items.Select(CreateHistoryItem));
        }

        #endregion
    }
}
