/*
 * Renders accredited bank rows in search results. It highlights every match of each search word in
 * the bank's short name and address, and the first match in its code. It overrides only ShowData,
 * so inflating rows and building holders stay in AccreditedBanksAdapter. The search string and the
 * case flag come from the QualifierSearchContent passed at construction. A field with no match is
 * set as plain text instead of a spanned string.
 */
using Android.Content;
using Android.Text;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using System.Collections.Generic;

namespace ru.meldenix.customs.handbook.Adapters
{
    public class AccreditedBanksSearchAdapter : AccreditedBanksAdapter
    {
        /// <summary>
        /// Source of the search text and the case-sensitivity flag read on each bind.
        /// </summary>
        private readonly QualifierSearchContent _searchContent;

        public AccreditedBanksSearchAdapter(Context context, List<CommonQualifierModel> qualifierDataList, bool nextAll,
            QualifierSearchContent searchContent) : base(context, qualifierDataList, nextAll)
        {
            _searchContent = searchContent;
        }

        protected override void ShowData(AdapterQualifierCommon.ViewHolder tag, CommonQualifierModel model)
        {
            // Each flag records whether at least one search word matched that field, and decides
            // below between the spanned text and the plain string.
            bool useCode = false, useText = false, useAddress = false;

            var codeString = model.Code ?? string.Empty;
            var nameString = model.ShortName ?? string.Empty;
            // The cast requires every model in this adapter's list to be an
            // AccreditedBanksSimplifiedModel; any other model type throws InvalidCastException
            // here.
            var addressString = ((AccreditedBanksSimplifiedModel)model).Address ?? string.Empty;

            SpannableString codeSpan = new SpannableString(codeString);
            SpannableString nameSpan = new SpannableString(nameString);
            SpannableString addressSpan = new SpannableString(addressString);

            // The search value goes through CommonUtil.CharOne with a space and is then split on
            // spaces, and each word is searched for on its own, so a two-word query can highlight
            // both words in the same row.
            foreach (string find in CommonUtil.CharOne(' ', _searchContent.SearchValue).Split(' '))
            {
                // Поиск в коде
                var dirtyFind = CommonUtil.PreparingDirtyFind(find);
                // The span length comes from the prepared word, not the raw one, so the highlight
                // covers exactly the text IndexOf matched.
                var findLength = dirtyFind.Length;

                // The code is always matched ordinally and case-sensitively, whatever the case
                // flag says, and only its first match is highlighted.
                var res = codeString.IndexOf(dirtyFind, System.StringComparison.Ordinal);

                if (res >= 0)
                {
                    useCode = true;
                    // ExclusiveExclusive spans cover [res, res + findLength); e.g. the word "12"
                    // in the code "0412" gives res 2 and a span over 2..4.
                    codeSpan.SetSpan(ViewUtils.SearchedDecorate, res, res + findLength, SpanTypes.ExclusiveExclusive);
                }

                // Поиск в имени
                res = nameString.IndexOf(dirtyFind, _searchContent.CaseSensitive 
                    ? System.StringComparison.Ordinal : System.StringComparison.OrdinalIgnoreCase);

                if (res >= 0)
                {
                    useText = true;

                    // Each search resumes at the end of the previous match, so overlapping matches
                    // are not marked twice; e.g. "aa" in "aaaa" marks 0..2 and then 2..4.
                    while (res >= 0)
                    {
                        nameSpan.SetSpan(ViewUtils.SearchedDecorate, res, res + findLength, SpanTypes.ExclusiveExclusive);
                        res = nameString.IndexOf(dirtyFind, res + findLength, _searchContent.CaseSensitive 
                            ? System.StringComparison.Ordinal : System.StringComparison.OrdinalIgnoreCase);
                    }
                }

                // Поиск в адресе
                res = addressString.IndexOf(dirtyFind, _searchContent.CaseSensitive 
                    ? System.StringComparison.Ordinal : System.StringComparison.OrdinalIgnoreCase);

                if (res >= 0)
                {
                    useAddress = true;

                    while (res >= 0)
                    {
                        addressSpan.SetSpan(ViewUtils.SearchedDecorate, res, res + findLength, SpanTypes.ExclusiveExclusive);
                        res = addressString.IndexOf(dirtyFind, res + findLength, _searchContent.CaseSensitive 
                            ? System.StringComparison.Ordinal : System.StringComparison.OrdinalIgnoreCase);
                    }
                }
            }

            if (useCode)
            {
                tag.Code.TextFormatted = codeSpan;
            }
            else
            {
                // An empty or null code shows as " -" so the code column is not blank. The name
                // and address fall back to their plain strings, which may be empty.
                tag.Code.Text = string.IsNullOrEmpty(codeString) ? " -" : codeString;
            }

            if (useText)
            {
                tag.Text.TextFormatted = nameSpan;
            }
            else
            {
                tag.Text.Text = nameString;
            }

            // Address exists only on AccreditedBanksAdapter.ViewHolder, so the base holder is
            // cast; the cast fails unless the base adapter created that holder type.
            if (useAddress)
            {
                ((AccreditedBanksAdapter.ViewHolder)tag).Address.TextFormatted = addressSpan;
            }
            else
            {
                ((AccreditedBanksAdapter.ViewHolder)tag).Address.Text = addressString;
            }
        }
    }
}
