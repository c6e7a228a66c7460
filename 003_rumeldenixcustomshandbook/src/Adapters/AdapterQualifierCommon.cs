/*
 * Supplies the rows of a reference list. A subclass names the row layout and builds the holder.
 * GetView inflates a view only when the offered one carries no holder, and refills the view in
 * either case. ShowData writes the code and text, after which GetView sets the next icon and the
 * selected background. ShowSearched is a helper for search subclasses: it marks every occurrence
 * of each search word in one text view.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using Application = Android.App.Application;

namespace ru.meldenix.customs.handbook.Adapters
{
    /// <summary>
    /// The rows of a reference list: each row is the layout QualifierItemID with the entry's code
    /// and text. Made with nextAll, every row shows its next icon (a found list, whose rows lead
    /// on); made with a position, that row is drawn as the selected one.
    /// </summary>
    public abstract class AdapterQualifierCommon : BaseAdapter
    {
        #region Nested types

        public class ViewHolder : Java.Lang.Object
        {
            public TextView Code;
            public TextView Text;
            public TextView NextIcon;
            public bool Selected;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Loaded once for all adapters of this type; each row gets its own drawable made from
        /// these.
        /// </summary>
        private static readonly Drawable _defaultBackground;
        private static readonly Drawable _selectedBackground;

        protected readonly List<CommonQualifierModel> _qualifierDataList;
        private readonly LayoutInflater _inflater;
        private readonly bool _nextAll;
        /// <summary>
        /// -1 matches no row, so an adapter made with nextAll draws no row as selected.
        /// </summary>
        private readonly int _selectedPosition = -1;

        #endregion

        #region Constructors

        static AdapterQualifierCommon()
        {
            _defaultBackground = ContextCompat.GetDrawable(Application.Context, Resource.Drawable.list_background_state);
            _selectedBackground = ContextCompat.GetDrawable(Application.Context, Resource.Drawable.list_background_state_selected);
        }

        protected AdapterQualifierCommon(Context context, List<CommonQualifierModel> qualifierDataList, bool nextAll)
        {
            _inflater = LayoutInflater.From(context);
            _qualifierDataList = qualifierDataList;
            _nextAll = nextAll;
        }

        protected AdapterQualifierCommon(Context context, List<CommonQualifierModel> qualifierDataList, int selPosition)
            : this(context, qualifierDataList, false)
        {
            _selectedPosition = selPosition;
        }

        #endregion

        #region Abstract members

        protected abstract int QualifierItemID { get; }

        protected abstract ViewHolder CreateNewViewHolder(View convertView);

        #endregion

        #region Adapter

        public override int Count => _qualifierDataList.Count;

        public override bool HasStableIds => true;

        public override Java.Lang.Object GetItem(int position) => _qualifierDataList[position];

        /// <summary>
        /// Ids come from the models rather than from positions.
        /// </summary>
        public override long GetItemId(int position) => _qualifierDataList[position]._id;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A reused view already carries its holder; any other view is replaced by a newly
            // inflated one.
            if (!(convertView?.Tag is ViewHolder tag))
            {
                convertView = _inflater.Inflate(QualifierItemID, parent, false);
                tag = CreateNewViewHolder(convertView);
                convertView.Tag = tag;
            }

            ShowData(tag, _qualifierDataList[position]);

            // A row layout may have no next icon, in which case the holder's field is null and the
            // icon is not touched.
            if (tag.NextIcon != null)
                tag.NextIcon.Visibility = _nextAll ? ViewStates.Visible : ViewStates.Gone;
            // A reused view keeps its last background, so it is reset only if it was drawn
            // selected. For example, with _selectedPosition 2, a view moved from row 2 to row 9
            // has Selected true and gets the default background back.
            if (position == _selectedPosition)
                convertView.Background = _selectedBackground.GetConstantState().NewDrawable();
            else if (tag.Selected)
                convertView.Background = _defaultBackground.GetConstantState().NewDrawable();
            tag.Selected = position == _selectedPosition;

            return convertView;
        }

        #endregion

        #region Methods

        /// <summary>
        /// An entry without a code shows " -" in its place, so that the column is not blank.
        /// </summary>
        protected virtual void ShowData(ViewHolder tag, CommonQualifierModel model)
        {
            tag.Code.Text = string.IsNullOrEmpty(model._CodeView) ? " -" : model._CodeView;
            tag.Text.Text = model._Text;
        }

        /// <summary>
        /// Shows the text with every word of the search marked wherever it occurs; a text that
        /// holds none of them is shown plain.
        /// </summary>
        protected static void ShowSearched(TextView view, string text, Options.QualifierSearchContent searchContent)
        {
            text ??= string.Empty;
            // CaseSensitive selects exact ordinal matching; otherwise case is ignored, so "abc"
            // matches "ABC".
            var comparison = searchContent.CaseSensitive ? System.StringComparison.Ordinal : System.StringComparison.OrdinalIgnoreCase;
            var span = new SpannableString(text);
            var found = false;
            // The search value goes through CommonUtil.CharOne and is then split on single spaces;
            // each word is then prepared by PreparingDirtyFind.
            foreach (var word in CommonUtil.CharOne(' ', searchContent.SearchValue).Split(' '))
            {
                var find = CommonUtil.PreparingDirtyFind(word);
                // An empty word is skipped, because IndexOf of an empty string returns the start
                // index and the loop below would then never end.
                if (find.Length == 0)
                    continue;
                // Each search starts after the end of the previous hit, so hits do not overlap:
                // "aa" in "aaaa" is marked at 0 and at 2.
                for (var index = text.IndexOf(find, comparison); index >= 0; index = text.IndexOf(find, index + find.Length, comparison))
                {
                    span.SetSpan(ViewUtils.SearchedDecorate, index, index + find.Length, SpanTypes.ExclusiveExclusive);
                    found = true;
                }
            }
            // With no hit the text is set plain, which also replaces marks that an earlier row
            // left in a reused view.
            if (found)
                view.TextFormatted = span;
            else
                view.Text = text;
        }

        #endregion
    }
}
