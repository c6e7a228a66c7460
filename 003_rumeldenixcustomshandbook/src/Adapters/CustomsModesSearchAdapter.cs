/*
 * Search variant of the customs mode list. It highlights the search string in a mode's name and
 * code, and shows a "[не найдено]" placeholder with a search icon and normal label styling when
 * the model is empty.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Widget;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using System;
using System.Collections.Generic;

namespace ru.meldenix.customs.handbook.Adapters
{
    public class CustomsModesSearchAdapter : CustomsModesAdapter
    {
        private Context _context;
        private readonly string _searchString;

        public CustomsModesSearchAdapter(Context context, List<CustomsModesQualifierModel> modesModelList, int selectedPosition, string searchString)
            : base(context, modesModelList, selectedPosition)
        {
            _context = context;
            _searchString = searchString;
        }

        protected override void ShowText(ViewHolder tag, CustomsModesQualifierModel model)
        {
            if (model.IsEmpty())
            {
                tag.Icon.SetText(Resource.String.icSearch);
                tag.Name.SetTextColor(new Color(AndroidX.Core.Content.ContextCompat.GetColor(_context, Resource.Color.colorLabelNormal)));
                tag.Name.SetTextSize(ComplexUnitType.Px, global::Android.App.Application.Context.Resources.GetDimension(Resource.Dimension.text_size_normal));
                tag.Name.Text = "[не найдено]";
            }
            else
            {
                // Positions found in the lowercased name are applied to the original text.
                // Matching ignores case only if _searchString is lowercase, since it is not
                // lowercased here.
                var name = model.Name.ToLower();
                SpannableString spanString = new SpannableString(model.Name);
                int len = _searchString.Length;
                // Every occurrence in the name is highlighted, resuming the search just past each
                // match.
                int start = name.IndexOf(_searchString, StringComparison.Ordinal);
                if (start >= 0)
                {
                    do
                    {
                        spanString.SetSpan(ViewUtils.SearchedDecorate, start, start + len, SpanTypes.ExclusiveExclusive);
                        start = name.IndexOf(_searchString, start + len, StringComparison.Ordinal);
                    } while (start >= 0);

                    tag.Name.TextFormatted = spanString;
                }
                else
                    tag.Name.Text = model.Name;

                // A null code is treated as empty text, and only the first match in the code is
                // highlighted.
                string tx = model.Code ?? string.Empty;
                spanString = new SpannableString(tx);
                start = tx.ToLower().IndexOf(_searchString, StringComparison.Ordinal);
                if (start >= 0)
                {
                    spanString.SetSpan(ViewUtils.SearchedDecorate, start, start + len, SpanTypes.ExclusiveExclusive);

                    tag.Code.TextFormatted = spanString;
                }
                else
                    tag.Code.Text = tx;
            }
        }
    }
}
