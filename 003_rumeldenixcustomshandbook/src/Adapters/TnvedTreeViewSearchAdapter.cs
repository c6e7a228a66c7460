/*
 * Marks each space-separated search word in a tree row's code and in its name. A word is looked
 * for in the raw code with its spaces removed, and only the first match is marked. ShownPosition
 * maps that match onto the spaced code shown in the title. In the name, every non-overlapping
 * match is marked. A cell gets formatted text only when something in it matched, and plain text
 * otherwise.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Text;
using Android.Views;
using AndroidX.Core.Content;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using Application = Android.App.Application;
using Color = Android.Graphics.Color;

namespace ru.meldenix.customs.handbook.Adapters
{
    /// <summary>
    /// Search variant of the commodity code tree adapter: highlights every space-separated search
    /// word in the code and in the name.
    /// </summary>
    public class TnvedTreeViewSearchAdapter : TnvedTreeViewAdapter
    {
        private readonly Context _context;
        private readonly Options.QualifierSearchContent _searchContent;

        public TnvedTreeViewSearchAdapter(Context context, List<CommonTreeViewQualifierModel> treeDataList, bool nextAll, Options.QualifierSearchContent searchContent) : base(context, treeDataList, nextAll)
        {
            _context = context;
            _searchContent = searchContent;
        }

        /// <summary>
        /// Empty models render a fixed "not found" row and skip highlighting entirely. A code is
        /// matched without the spaces it is shown with, and the mark covers the digits matched
        /// and the spaces between them.
        /// </summary>
        protected override void ShowText(AdapterTreeViewCommon.ViewHolder tag, CommonTreeViewQualifierModel model)
        {
            if (model.IsEmpty())
            {
                tag.NextIcon.Visibility = ViewStates.Gone;
                tag.Title.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.colorDarkOrange)));
                tag.Title.SetTextSize(Android.Util.ComplexUnitType.Px, Application.Context.Resources.GetDimension(Resource.Dimension.text_14sp));
                tag.Title.Text = "[не найдено]";
                tag.Text.Text = string.Empty;
                return;
            }
            // The search content decides whether case counts; both the code and the name searches
            // use it.
            var comparison = _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            // Null code, title or name becomes empty, so IndexOf and SpannableString get no null.
            var code = model.Title ?? string.Empty;
            var title = TitleView(model) ?? string.Empty;
            var name = model.Name ?? string.Empty;
            var titleSpan = new SpannableString(title);
            var nameSpan = new SpannableString(name);
            bool findTitle = false, findName = false;
            foreach (var search in CommonUtil.CharOne(' ', _searchContent.SearchValue).Split(' '))
            {
                var find = CommonUtil.PreparingDirtyFind(search);
                // Words that come back empty from preparation mark nothing.
                if (string.IsNullOrEmpty(find))
                    continue;
                var codeFind = find.Replace(" ", string.Empty);
                // IndexOf with an empty string returns 0, so without this check an all-space word
                // would mark the first digit.
                var index = codeFind.Length > 0 ? code.IndexOf(codeFind, comparison) : -1;
                if (index >= 0)
                {
                    findTitle = true;
                    var start = ShownPosition(title, index);
                    // With the code "010121" shown as "0101 21", a search for "121" is found at 3.
                    // Start maps to 3 and the last digit (5) maps to 6, so end is 7 and the mark
                    // "1 21" includes the space.
                    var end = ShownPosition(title, index + codeFind.Length - 1) + 1;
                    titleSpan.SetSpan(ViewUtils.SearchedDecorate, start, end, SpanTypes.ExclusiveExclusive);
                }
                index = name.IndexOf(find, comparison);
                // Each search resumes after the end of the previous match, so "аа" in "ааа" is
                // marked once.
                while (index >= 0)
                {
                    findName = true;
                    nameSpan.SetSpan(ViewUtils.SearchedDecorate, index, index + find.Length, SpanTypes.ExclusiveExclusive);
                    index = name.IndexOf(find, index + find.Length, comparison);
                }
            }
            if (findTitle)
                tag.Title.TextFormatted = titleSpan;
            else
                tag.Title.Text = title;
            if (findName)
                tag.Text.TextFormatted = nameSpan;
            else
                tag.Text.Text = name;
        }

        /// <summary>
        /// Where the code's digit at codeIndex is in the code as shown, with its spaces.
        /// </summary>
        private static int ShownPosition(string shown, int codeIndex)
        {
            for (var i = 0; i < shown.Length; i++)
            {
                if (shown[i] == ' ')
                    continue;
                // The test uses the value before the decrement, so the digit with code index 0 is
                // the first non-space character.
                if (codeIndex-- == 0)
                    return i;
            }
            // Reached when codeIndex is past the last digit, so the mark still ends at the last
            // character shown.
            return shown.Length - 1;
        }
    }
}
