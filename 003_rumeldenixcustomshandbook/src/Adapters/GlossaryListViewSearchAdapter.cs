/*
 * Glossary list adapter for search results that replaces ShowText to highlight query terms in a
 * row's code title and text line. Title matches are found in the raw Title but drawn on its
 * typographic form, which may contain spaces the raw title lacks, so each match is shifted and
 * widened past those spaces. A query that is numeric once spaces are removed is searched without
 * spaces, so a code typed with spaces still matches.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Text;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.GlossaryCommon;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Utils;
using Application = Android.App.Application;

namespace ru.meldenix.customs.handbook.Adapters
{
    public class GlossaryListViewSearchAdapter : GlossaryListViewAdapter
    {
        private readonly Options.QualifierSearchContent _searchContent;

        public GlossaryListViewSearchAdapter(Context context, List<ApuGroupItem> glossaryList, bool nextAll, Options.QualifierSearchContent searchContent) : base(context, glossaryList, nextAll)
        {
            _searchContent = searchContent;
        }

        protected override void ShowText(ViewHolder tag, ApuChildItem model)
        {
            bool findTitle = false;
            bool findDetail = false;
            string title = model.Title != null ? CustomsRuleLibrary.GoodsCodeTypographicView(model.Title, false) : string.Empty;
            // Built the same way as the base ShowText output, so the highlight indices line up
            // with the text that is shown.
            string detail = (model is ApuGroupItem ? (model.Name ?? string.Empty) + (model.Detail != null ? " " + model.Detail : string.Empty) : "- " + (!string.IsNullOrEmpty(model.Detail) ? model.Detail : model.Name));
            string backupSearch;
            if (CommonUtil.IsNumber(_searchContent.SearchValue.Replace(" ", string.Empty)))
            {
                backupSearch = _searchContent.SearchValue.Replace(" ", string.Empty);
            }
            else
            {
                backupSearch = _searchContent.SearchValue;
            }
            SpannableString titleSpan = new SpannableString(title);
            SpannableString detailSpan = new SpannableString(detail);
            // The bold name span is kept from the base display on API levels above 15. findDetail
            // is set so the span text is used even when no term matches.
            if (model is ApuGroupItem && !string.IsNullOrEmpty(model.Name) && !string.IsNullOrEmpty(model.Detail) && (int) Android.OS.Build.VERSION.SdkInt > 15)
            {
                detailSpan.SetSpan(new Android.Text.Style.StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, model.Name.Length, SpanTypes.ExclusiveExclusive);
                findDetail = true;
            }

            foreach (string search in CommonUtil.CharOne(' ', backupSearch).Split(' '))
            {
                string find = CommonUtil.PreparingDirtyFind(search);
                int findLength = find.Length;
                if (!string.IsNullOrEmpty(model.Title))
                {
                    int lastIndex = model.Title.IndexOf(find, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                    if (lastIndex >= 0)
                    {
                        findTitle = true;
                        do
                        {
                            int firstIndex = lastIndex;
                            // Maps the raw index onto the display title: each space up to the
                            // current position pushes the start right. If the display were "0101
                            // 21", a raw match at 4 meets the space at index 4 and starts at 5.
                            for (int i = 0; i <= lastIndex; i++)
                            {
                                if (title[i] == ' ')
                                {
                                    ++lastIndex;
                                }
                            }
                            // Widens the span by the spaces inside the match, so a raw "0121"
                            // shown as "01 21" gets length 5 rather than 4.
                            for (int i = lastIndex; i < lastIndex + findLength; i++)
                            {
                                if (title[i] == ' ')
                                {
                                    ++findLength;
                                }
                            }
                            titleSpan.SetSpan(ViewUtils.SearchedDecorate, lastIndex, lastIndex + findLength, SpanTypes.ExclusiveExclusive);
                            // findLength is reset for the next match, and the raw search continues
                            // from the raw start plus the term length.
                            findLength = find.Length;
                            lastIndex = model.Title.IndexOf(find, firstIndex + findLength, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                        } while (lastIndex >= 0);
                    }
                }
                // Detail text is shown exactly as built, so its matches need no index shifting;
                // every non-overlapping occurrence is marked.
                if (!string.IsNullOrEmpty(detail))
                {
                    findLength = find.Length;

                    int lastIndex = detail.IndexOf(find, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                    if (lastIndex >= 0)
                    {
                        findDetail = true;
                        do
                        {
                            detailSpan.SetSpan(ViewUtils.SearchedDecorate, lastIndex, lastIndex + findLength, SpanTypes.ExclusiveExclusive);
                            lastIndex = detail.IndexOf(find, lastIndex + findLength, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                        } while (lastIndex >= 0);
                    }
                }
            }

            if (findTitle)
            {
                tag.Title.TextFormatted = titleSpan;
            }
            else if (!string.IsNullOrEmpty(model.Title))
            {
                tag.Title.Text = title;
            }

            if (findDetail)
            {
                tag.Text.TextFormatted = detailSpan;
                return;
            }

            tag.Text.Text = detail;
        }
    }
}
