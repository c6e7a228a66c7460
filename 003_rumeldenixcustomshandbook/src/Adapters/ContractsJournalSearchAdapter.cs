/*
 * Extends the contract journal row binding to highlight search matches. ShowData formats every
 * field as the base adapter does. It then splits the search value into space-separated terms and,
 * for each term, marks occurrences in each field with ViewUtils.SearchedDecorate spans. A field
 * that received at least one span is shown as formatted text; any other field falls back to plain
 * text. Goods codes are searched in the raw comma-separated model string, and match positions are
 * mapped into the spaced display string before spanning.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ru.meldenix.customs.handbook.Adapters
{
    public class ContractsJournalSearchAdapter : ContractsJournalAdapter
    {
        /// <summary>
        /// Supplies the raw SearchValue and the CaseSensitive switch used for the text fields.
        /// </summary>
        private readonly QualifierSearchContent _searchContent;

        public ContractsJournalSearchAdapter(Context context, List<BaseCalcJournalModel> qualifierDataList, bool nextAll, QualifierSearchContent searchContent) : base(context, qualifierDataList, nextAll)
        {
            _searchContent = searchContent;
        }

        protected override void ShowData(AdapterCalcJournalCommon.ViewHolder tag, BaseCalcJournalModel model)
        {
            // Each flag records whether any term matched its field, which decides the final
            // formatted-versus-plain choice.
            bool visualName = false,
                visualDirection = false,
                visualDate = false,
                visualCountry = false,
                visualPayments = false,
                visualGoods = false,
                visualCodes = false;

            ContractsJournalAdapter.ViewHolder t = (ContractsJournalAdapter.ViewHolder)tag;
            ContractsCalcJournalModel cModel = (ContractsCalcJournalModel)model;

            var name = cModel.Name ?? string.Empty;
            var txDirection = CustomsRuleLibrary.DirectionName(cModel.Direction);
            var _date = cModel.ContractDate.ToString(CommonConstants.DateFormat);
            var _country = NsiContent.WorldCountryName(cModel.CountryAlpha, cModel.ContractDate);
            var _payments = CustomsRuleLibrary.GetTableCostVisual(cModel.CustomsPaymentsAmount);
            var _goods = cModel.AmountGoods;
            // Unlike the base adapter, null or empty codes become an empty string, and the
            // formatter is called with true.
            var _codes = string.IsNullOrEmpty(cModel.GoodsCodes) ? string.Empty : cModel.GoodsCodes.Split(',').Select(x => CustomsRuleLibrary.GoodsCodeTypographicView(x, true)).Aggregate((prev, cur) => prev + ", " + cur);

            // Spans from every term accumulate on these objects, so matches from several terms all
            // stay highlighted.
            SpannableString txName = new SpannableString(name),
                txDirect = new SpannableString(txDirection),
                txDate = new SpannableString(_date),
                txCountry = new SpannableString(string.IsNullOrEmpty(_country) ? "-" : _country),
                txPayment = new SpannableString(_payments),
                txGoods = new SpannableString(_goods.ToString()),
                txCodes = new SpannableString(_codes);

            // Starts as "no codes to search"; inside the loop it is reused to stop repeated code
            // searches.
            bool emptyCodes = string.IsNullOrEmpty(_codes);


            t.DirectionTitle.Text = _screenSize == ScreenSize.ssSmall ? string.Empty : _screenSize == ScreenSize.ssMiddle ? DirectionText : DirectionFullText;
            t.CountryTitle.Text = CustomsRuleLibrary.CountryDirectionTitle(cModel.Direction);

            var searchValues = CommonUtil.CharOne(' ', _searchContent.SearchValue).Split(' ');

            foreach (var _s in searchValues)
            {
                // len is the prepared term's length and sets each span's end. Ordinal
                // case-insensitive matches have the same length, so the end stays aligned.
                var s = CommonUtil.PreparingDirtyFind(_s);
                int len = s.Length;

                // Every occurrence in the name is highlighted, continuing the search just past
                // each match.
                var pos = name.IndexOf(s, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                if (pos >= 0)
                {
                    visualName = true;
                    do
                    {
                        txName.SetSpan(ViewUtils.SearchedDecorate, pos, pos + len, SpanTypes.ExclusiveExclusive);
                        pos = name.IndexOf(s, pos + len, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                    } while (pos >= 0);
                }

                // Direction, date, country, payments and goods count each highlight only the first
                // occurrence of a term.
                pos = txDirection.IndexOf(s, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                if (pos >= 0)
                {
                    visualDirection = true;
                    txDirect.SetSpan(ViewUtils.SearchedDecorate, pos, pos + len, SpanTypes.ExclusiveExclusive);
                }

                // Date, payments and goods text are always compared ordinally, ignoring
                // CaseSensitive.
                pos = _date.IndexOf(s, StringComparison.Ordinal);
                if (pos >= 0)
                {
                    visualDate = true;
                    txDate.SetSpan(ViewUtils.SearchedDecorate, pos, pos + len, SpanTypes.ExclusiveExclusive);
                }

                // Substituting "-" lets a "-" term match the placeholder. It also makes the
                // plain-text fallback show "-".
                if (string.IsNullOrEmpty(_country))
                    _country = "-";
                pos = _country.IndexOf(s, _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                if (pos >= 0)
                {
                    visualCountry = true;
                    txCountry.SetSpan(ViewUtils.SearchedDecorate, pos, pos + len, SpanTypes.ExclusiveExclusive);
                }
                
                pos = _payments.IndexOf(s, StringComparison.Ordinal);
                if (pos >= 0)
                {
                    visualPayments = true;
                    txPayment.SetSpan(ViewUtils.SearchedDecorate, pos, pos + len, SpanTypes.ExclusiveExclusive);
                }

                pos = _goods.ToString().IndexOf(s, StringComparison.Ordinal);
                if (pos >= 0)
                {
                    visualGoods = true;
                    txGoods.SetSpan(ViewUtils.SearchedDecorate, pos, pos + len, SpanTypes.ExclusiveExclusive);
                }

                // When the whole search value, with spaces removed, passes CommonUtil.IsNumber,
                // that joined value is searched once and emptyCodes becomes true, so later terms
                // skip this block. Otherwise emptyCodes becomes false and each term is searched on
                // its own. For example, "8471 30" is searched as "847130".
                if (!emptyCodes)
                {
                    var f = _searchContent.SearchValue;
                    emptyCodes = CommonUtil.IsNumber(f.Replace(" ", string.Empty));
                    if (emptyCodes)
                        f = f.Replace(" ", string.Empty);
                    else
                        f = s;
                    // Positions here refer to the raw model string, which has commas and no
                    // spaces. The loops below convert them to indexes in _codes.
                    pos = cModel.GoodsCodes.IndexOf(f, StringComparison.InvariantCulture);
                    if (pos >= 0)
                    {
                        visualCodes = true;
                        // skipSpaces is the display index where space counting resumes; skipLength
                        // is the total number of display spaces found so far.
                        int skipSpaces = 0;
                        int skipLength = 0;
                        do
                        {
                            // Each space met before the target pushes the display start one
                            // further, and the loop bound grows with it. For a raw "1234,5678"
                            // displayed as "1234, 5678", a match at 5 meets the space at 5 and
                            // starts at 6.
                            int spaceCount = pos + skipLength;
                            len = f.Length;
                            for (int i = skipSpaces; i <= spaceCount; i++)
                            {
                                if (_codes[i] == ' ')
                                {
                                    spaceCount++;
                                    skipLength++;
                                }
                            }
                            // Spaces inside the matched run extend len, so the highlight covers
                            // the whole spaced code. In the example above, the span is 6 to 10.
                            for (int i = spaceCount; i < spaceCount + len; i++)
                            {
                                if (_codes[i] == ' ')
                                {
                                    len++;
                                    skipLength++;
                                }
                            }
                            txCodes.SetSpan(ViewUtils.SearchedDecorate, spaceCount, spaceCount + len, SpanTypes.ExclusiveExclusive);

                            // The next space scan resumes after this match in display coordinates,
                            // while the raw search continues after it in raw coordinates.
                            skipSpaces = pos + f.Length + skipLength;
                            pos = cModel.GoodsCodes.IndexOf(f, pos + f.Length, StringComparison.InvariantCulture);
                        } while (pos >= 0);
                    }
                }
            }

            // Each field falls back to plain text when no term matched it; an empty name is shown
            // as " -".
            if (visualName)
                t.Name.TextFormatted = txName;
            else
                t.Name.Text = string.IsNullOrEmpty(cModel.Name) ? " -" :  cModel.Name;

            if (visualDirection)
                t.Direction.TextFormatted = txDirect;
            else
                t.Direction.Text = txDirection;

            if (visualDate)
                t.ContractDate.TextFormatted = txDate;
            else
                t.ContractDate.Text = _date;

            if (visualCountry)
                t.Country.TextFormatted = txCountry;
            else
                t.Country.Text = _country;

            if (visualPayments)
                t.PaymentsAmount.TextFormatted = txPayment;
            else
                t.PaymentsAmount.Text = _payments;

            if (visualGoods)
                t.AmountGoods.TextFormatted = txGoods;
            else
                t.AmountGoods.Text = _goods.ToString();

            // With no codes, the plain fallback shows an empty string, not the "-" the base
            // adapter uses.
            if (visualCodes)
                t.GoodsCodes.TextFormatted = txCodes;
            else
                t.GoodsCodes.Text = _codes;
        }
    }
}
