/*
 * Renders customs tree search results, highlighting each word of the query in a row's title and in
 * its name or name-plus-address line. ShowText replaces the base adapter's text display. An empty
 * model gets a placeholder row. Otherwise each space-separated term is located with ordinal
 * comparison that follows the case-sensitivity option, and every match is marked with the shared
 * ViewUtils.SearchedDecorate span. The second line then shows either the name alone or the name
 * with the address, depending on where the terms matched.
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
    public class CustomsTreeViewSearchAdapter : CustomsTreeViewAdapter
    {
        private readonly Context _context;
        /// <summary>
        /// Search options from the caller; SearchValue and CaseSensitive are read again on every
        /// bind, so all rows reflect the same query.
        /// </summary>
        private readonly Options.QualifierSearchContent _searchContent;

        public CustomsTreeViewSearchAdapter(Context context, List<CommonTreeViewQualifierModel> treeDataList, bool nextAll, Options.QualifierSearchContent searchContent) : base(context, treeDataList, nextAll)
        {
            _context = context;
            _searchContent = searchContent;
        }

        protected override void ShowText(AdapterTreeViewCommon.ViewHolder tag, CommonTreeViewQualifierModel model)
        {
            // Placeholder row: support icon, next arrow hidden, orange text at a fixed pixel size
            // and the "not found" text; it returns before any search work.
            if (model.IsEmpty())
            {
                tag.LogoIcon.SetText(Resource.String.font_awesome_support);
                tag.NextIcon.Visibility = ViewStates.Gone;
                tag.Title.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.colorDarkOrange)));
                tag.Title.SetTextSize(Android.Util.ComplexUnitType.Px, Application.Context.Resources.GetDimension(Resource.Dimension.text_14sp));
                tag.Title.Text = "[не найдено]";
                return;
            }
            bool findText = false;
            bool findDetail = false;
            // Set when some term matched the combined name-and-address text but matched neither
            // the title nor the name, so the address has to be shown for that match to be visible.
            bool findAllLine = false;

            string title = model.Title;
            string backupDetail = (model.Name ?? string.Empty);
            // The \x01 separator stops a term from matching across the name/address boundary
            // unless the term holds that character. It is swapped for one space on display, which
            // keeps the same length, so indices found in detail apply directly to allLineSpan.
            string detail = backupDetail + "\x01" + ((CustomTreeViewQualifierModel)model).Address;
            SpannableString textSpan = new SpannableString(title);
            SpannableString detailSpan = new SpannableString(backupDetail);
            SpannableString allLineSpan = new SpannableString(detail.Replace('\x01', ' '));
            // Terms are handled one at a time; highlights from all terms build up on the same
            // three spans, and the find flags are OR-ed across terms.
            foreach (string search in CommonUtil.CharOne(' ', _searchContent.SearchValue).Split(' '))
            {
                string find = CommonUtil.PreparingDirtyFind(search);
                int findLength = find.Length;
                bool curFindText = false;
                bool curFindDetail = false;

                // Only the first occurrence in the title is marked, while the name and combined
                // texts mark every occurrence.
                int lastIndex = title.IndexOf(find, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                if (lastIndex >= 0)
                {
                    curFindText = true;
                    textSpan.SetSpan(ViewUtils.SearchedDecorate, lastIndex, lastIndex + findLength, SpanTypes.ExclusiveExclusive);
                }
                findText |= curFindText;

                lastIndex = backupDetail.IndexOf(find, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                if (lastIndex >= 0)
                {
                    curFindDetail = true;
                    do
                    {
                        detailSpan.SetSpan(ViewUtils.SearchedDecorate, lastIndex, lastIndex + findLength, SpanTypes.ExclusiveExclusive);
                        // The next search starts after the end of the previous match, so
                        // overlapping matches are not marked: "aa" in "aaa" marks only 0..2.
                        lastIndex = backupDetail.IndexOf(find, lastIndex + findLength, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                    } while (lastIndex >= 0);
                }
                findDetail |= curFindDetail;

                lastIndex = detail.IndexOf(find, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                if (lastIndex >= 0)
                {
                    // Uses the per-term flags, so a term found in the title or the name never
                    // forces the address line, even if another term did.
                    if (!curFindText && !curFindDetail)
                    {
                        findAllLine = true;
                    }

                    do
                    {
                        allLineSpan.SetSpan(ViewUtils.SearchedDecorate, lastIndex, lastIndex + findLength, SpanTypes.ExclusiveExclusive);
                        lastIndex = detail.IndexOf(find, lastIndex + findLength, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                    } while (lastIndex >= 0);
                }
            }
            if (findText)
            {
                tag.Title.TextFormatted = textSpan;
            }
            else
            {
                tag.Title.Text = title;
            }
            // The combined line takes priority over the name-only line, so the address appears
            // only when a match would otherwise be hidden.
            if (findAllLine)
            {
                tag.Text.TextFormatted = allLineSpan;
                return;
            }
            if (findDetail)
            {
                tag.Text.TextFormatted = detailSpan;
                return;
            }
            tag.Text.Text = backupDetail;
        }
    }


}
