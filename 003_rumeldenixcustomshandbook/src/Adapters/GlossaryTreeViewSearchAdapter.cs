/*
 * Glossary tree-view adapter for search results that overrides ShowData to draw a row's code title
 * and name line with query terms highlighted. Like the list search adapter, it searches the raw
 * Title and shifts the indices onto the typographic title, and it drops spaces from a query that
 * is numeric without them. Unlike it, a numeric query typed with spaces is matched against the
 * name line as the whole original query, and the name is bolded only for items whose trimmed Index
 * is five characters long.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Text;
using Android.Views;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Adapters
{
    public class GlossaryTreeViewSearchAdapter : AdapterTreeViewCommon
    {
        private readonly Options.QualifierSearchContent _searchContent;

        public GlossaryTreeViewSearchAdapter(Context context, List<CommonTreeViewQualifierModel> treeDataList, Options.QualifierSearchContent searchContent) : base(context, treeDataList, true)
        {
            _searchContent = searchContent;
        }

        protected override void ShowData(ViewHolder tag, CommonTreeViewQualifierModel model)
        {
            // The logo icon is hidden for every row this adapter shows.
            tag.LogoIcon.Visibility = ViewStates.Gone;
            bool findTitle = false;
            bool findDetail = false;
            bool findDetailDiscription = false;
            // The rest of the method reads apuModel, so each model passed in must be an
            // ApuTreeViewQualifierModel.
            ApuTreeViewQualifierModel apuModel = model as ApuTreeViewQualifierModel;
            string title = apuModel.Title != null ? CustomsRuleLibrary.GoodsCodeTypographicView(apuModel.Title, false) : string.Empty;
            string backupDetail = (apuModel.Name ?? string.Empty) + (apuModel.DetailName != null ? " " + apuModel.DetailName : string.Empty);
            string backupSearch = _searchContent.SearchValue;
            if (CommonUtil.IsNumber(backupSearch.Replace(" ", string.Empty)))
            {
                // Recorded before the spaces are removed: true only for a numeric query that
                // contained a space.
                findDetailDiscription = backupSearch.IndexOf(' ') >= 0;
                backupSearch = backupSearch.Replace(" ", string.Empty);
            }
            SpannableString titleSpan = new SpannableString(title);
            SpannableString detailSpan = new SpannableString(backupDetail);
            // The bold name is kept on API levels above 15 for five-character indexes that have
            // both a name and a detail; findDetail makes the span text show even without a match.
            if (apuModel.Index.TrimStart().Length == 5 && !string.IsNullOrEmpty(apuModel.Name) && !string.IsNullOrEmpty(apuModel.DetailName) && (int) Android.OS.Build.VERSION.SdkInt > 15)
            {
                detailSpan.SetSpan(new Android.Text.Style.StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, model.Name.Length, SpanTypes.ExclusiveExclusive);
                findDetail = true;
            }

            foreach (string search in CommonUtil.CharOne(' ', backupSearch).Split(' '))
            {
                string find = CommonUtil.PreparingDirtyFind(search);
                int findLength = find.Length;
                if (!string.IsNullOrEmpty(apuModel.Title))
                {
                    int lastIndex = apuModel.Title.IndexOf(find, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                    if (lastIndex >= 0)
                    {
                        findTitle = true;
                        do
                        {
                            int firstIndex = lastIndex;
                            // Shifts the raw index past spaces in the typographic title; a raw
                            // match at 4 in a display "0101 21" starts at 5.
                            for (int i = 0; i <= lastIndex; i++)
                            {
                                if (title[i] == ' ')
                                {
                                    ++lastIndex;
                                }
                            }
                            // Extends the highlight length by each space that falls inside the
                            // shifted match.
                            for (int i = lastIndex; i < lastIndex + findLength; i++)
                            {
                                if (title[i] == ' ')
                                {
                                    ++findLength;
                                }
                            }
                            titleSpan.SetSpan(ViewUtils.SearchedDecorate, lastIndex, lastIndex + findLength, SpanTypes.ExclusiveExclusive);
                            findLength = find.Length;
                            lastIndex = apuModel.Title.IndexOf(find, firstIndex + findLength, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                        } while (lastIndex >= 0);
                    }
                }
                if (!string.IsNullOrEmpty(backupDetail))
                {
                    // For a spaced numeric query, the name line is searched for the original text
                    // with its spaces, while the title uses the space-free form; for "01 02", the
                    // name search looks for "01 02".
                    string really = (findDetailDiscription
                        ? _searchContent.SearchValue
                        : find);
                    findLength = really.Length;

                    int lastIndex = backupDetail.IndexOf(really, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                    if (lastIndex >= 0)
                    {
                        findDetail = true;
                        do
                        {
                            detailSpan.SetSpan(ViewUtils.SearchedDecorate, lastIndex, lastIndex + findLength, SpanTypes.ExclusiveExclusive);
                            lastIndex = backupDetail.IndexOf(really, lastIndex + findLength, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                        } while (lastIndex >= 0);
                    }
                }
            }

            if (findTitle)
            {
                tag.Title.TextFormatted = titleSpan;
            }
            else
            {
                tag.Title.Text = title;
            }

            // A highlighted or bold name line uses the span; otherwise plain text is set.
            if (findDetail)
            {
                tag.Text.TextFormatted = detailSpan;
                return;
            }
            tag.Text.Text = backupDetail;
        }
    }
}
