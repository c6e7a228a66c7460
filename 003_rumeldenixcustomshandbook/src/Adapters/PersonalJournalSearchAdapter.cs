/*
 * Extends the personal journal rows by marking search hits, with ViewUtils.SearchedDecorate spans,
 * in a row's name, contract date, payment sum, goods description and goods code. Each word of the
 * search value is matched in turn, and a flag records which fields got a span. At the end each
 * field receives either its spanned text or the same plain text and " -" fallbacks that the base
 * adapter uses. Goods codes are searched in their raw digits, and the hits are mapped onto the
 * spaced typographic form that is shown.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Java.Lang;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using Object = Java.Lang.Object;
using String = Java.Lang.String;

namespace ru.meldenix.customs.handbook.Adapters;

public class PersonalJournalSearchAdapter : PersonalJournalAdapter
{
    private readonly QualifierSearchContent _searchContent;

    public PersonalJournalSearchAdapter(Context context, List<BaseCalcJournalModel> qualifierDataList, bool nextAll,
        QualifierSearchContent searchContent) : base(context, qualifierDataList, nextAll)
    {
        _searchContent = searchContent;
    }

    protected override void ShowData(AdapterCalcJournalCommon.ViewHolder tag, BaseCalcJournalModel model)
    {
        var nameSearchDecorate = false;
        var dateSearchDecorate = false;
        var paymentsSearchDecorate = false;

        var descriptionSearchDecorate = false;
        var codeSearchDecorate = false;

        var viewHolder = (ViewHolder) tag;
        var iCalcJournal = (PersonalCalcJournalModel)model;
        // These strings mirror what the row displays, so span offsets line up with the visible
        // text. A code is formatted only when it has 10 characters.
        var cInNameStr = model.Name ?? string.Empty;
        var cInDateStr = model.ContractDate.ToString(CommonConstants.DateFormat);
        var summaryStr = CustomsRuleLibrary.GetTableCostVisual(model.CustomsPaymentsAmount);
        var descriptionStr = iCalcJournal.GoodsDescription ?? string.Empty;
        var codeStr = !string.IsNullOrEmpty(iCalcJournal.GoodsCode) && iCalcJournal.GoodsCode.Length == 10
            ? CustomsRuleLibrary.GoodsCodeTypographicView(iCalcJournal.GoodsCode, false)
            : string.Empty;

        var nameSpan = new SpannableString(cInNameStr);
        var dateSpan = new SpannableString(cInDateStr);
        var summarySpan = new SpannableString(summaryStr);

        var descriptionSpan = new SpannableString(descriptionStr);
        var codeSpan = new SpannableString(codeStr);

        // With no displayable code, newOne starts true and every word skips code matching.
        var newOne = string.IsNullOrEmpty(codeStr);

        // The search value passes through CommonUtil.CharOne with a space before it is split, and
        // each word is then prepared by PreparingDirtyFind.
        foreach (var word in CommonUtil.CharOne(' ', _searchContent.SearchValue).Split(' '))
        {
            var searchValue = CommonUtil.PreparingDirtyFind(word);
            var word_l = searchValue.Length;

            // Every occurrence in the name is marked, searching again from the end of the last
            // hit. Case sensitivity follows the search settings.
            var position = cInNameStr.IndexOf(searchValue, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            if (position >= 0)
            {
                do
                {
                    nameSpan.SetSpan(ViewUtils.SearchedDecorate, position, position + word_l, SpanTypes.ExclusiveExclusive);
                    position = cInNameStr.IndexOf(searchValue, position + word_l, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                } while (position >= 0);
                nameSearchDecorate = true;
            }

            // The date and the sum are matched ordinally, and only their first occurrence is
            // marked.
            position = cInDateStr.IndexOf(searchValue, StringComparison.Ordinal);
            if (position >= 0)
            {
                dateSearchDecorate = true;
                dateSpan.SetSpan(ViewUtils.SearchedDecorate, position, position + word_l, SpanTypes.ExclusiveExclusive);
            }

            position = summaryStr.IndexOf(searchValue, StringComparison.Ordinal);
            if (position >= 0)
            {
                paymentsSearchDecorate = true;
                summarySpan.SetSpan(ViewUtils.SearchedDecorate, position, position + word_l, SpanTypes.ExclusiveExclusive);
            }

            position = descriptionStr.IndexOf(searchValue, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            if (position >= 0)
            {
                descriptionSearchDecorate = true;
                do
                {
                    descriptionSpan.SetSpan(ViewUtils.SearchedDecorate, position, position + word_l, SpanTypes.ExclusiveExclusive);
                    position = descriptionStr.IndexOf(searchValue, position + word_l, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                } while (position >= 0);
            }

            // This skips code matching when there is no code, or when an earlier word already
            // matched the whole numeric value.
            if (newOne)
                continue;

            // If the search value is all digits once spaces are removed, the whole value is
            // matched against the code as one string. That sets newOne, so later words skip the
            // code. Otherwise each word is matched on its own.
            newOne = CommonUtil.IsNumber(_searchContent.SearchValue.Replace(" ", string.Empty));

            var match = newOne ? _searchContent.SearchValue.Replace(" ", string.Empty) : searchValue;
            if (newOne)
                word_l = match.Length;

            position = iCalcJournal.GoodsCode.IndexOf(match, StringComparison.InvariantCulture);
            if (position >= 0)
            {
                codeSearchDecorate = true;
                do
                {
                    var positionprev = position;
                    // Spaces in codeStr before the hit shift the raw index to the displayed one,
                    // and the loop bound grows with it. If codeStr had a single space at index 4,
                    // a raw hit at 4 would move to 5. A raw hit at 2 of length 4 would keep start
                    // 2, while the second loop would widen the length to 5 to cover the space.
                    for (var j = 0; j <= position; j++)
                    {
                        if (codeStr[j] == ' ')
                        {
                            position++;
                        }
                    }

                    for (var j = position; j < position + word_l; j++)
                    {
                        if (codeStr[j] == ' ')
                        {
                            word_l++;
                        }
                    }

                    codeSpan.SetSpan(ViewUtils.SearchedDecorate, position, position + word_l, SpanTypes.ExclusiveExclusive);
                    // The length is reset for the next hit. The next raw search restarts after the
                    // previous raw start and uses the word, not the whole numeric value.
                    word_l = searchValue.Length;
                    position = iCalcJournal.GoodsCode.IndexOf(searchValue, positionprev + word_l, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                } while (position >= 0);
            }
        }

        // Plain fallbacks match the base adapter: an empty name or description shows " -".
        if (nameSearchDecorate)
            tag.Name.TextFormatted = nameSpan;
        else
        {
            tag.Name.Text = string.IsNullOrEmpty(model.Name) ? " -" : model.Name;
        }

        if (dateSearchDecorate)
            tag.ContractDate.TextFormatted = dateSpan;
        else
        {
            tag.ContractDate.Text = cInDateStr;
        }

        if (paymentsSearchDecorate)
            tag.PaymentsAmount.TextFormatted = summarySpan;
        else
        {
            tag.PaymentsAmount.Text = summaryStr;
        }

        if (descriptionSearchDecorate)
            viewHolder.GoodsDescription.TextFormatted = descriptionSpan;
        else
        {
            viewHolder.GoodsDescription.Text = string.IsNullOrEmpty(iCalcJournal.GoodsDescription)
                ? " -"
                : iCalcJournal.GoodsDescription;
        }

        // The code panel is shown only when a 10-character code produced text.
        if (!string.IsNullOrEmpty(codeStr))
        {
            if (codeSearchDecorate)
                viewHolder.GoodsCode.TextFormatted = codeSpan;
            else
                viewHolder.GoodsCode.Text = codeStr;
            viewHolder.CodePanel.Visibility = ViewStates.Visible;
        }
        else
        {
            viewHolder.CodePanel.Visibility = ViewStates.Gone;
        }
    }
}
