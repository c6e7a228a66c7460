/*
 * Search variant of the currency list. It highlights the search string within a currency's short
 * name and within a line built from its alpha code and numeric code. An empty model turns the row
 * into a "[не найдено]" placeholder with a search icon and normal label styling.
 */
using Android.Content;
using Android.Graphics;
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
    public class CurrenciesSimplifiedSearchAdapter : CurrenciesSimplifiedAdapter
    {
        private Context _context;

        private readonly string _searchString;

        public CurrenciesSimplifiedSearchAdapter(Context context, List<CurrencySimplifiedModel> currencyModelList, int selectedPosition, string searchString) : base(context, currencyModelList, selectedPosition)
        {
            _context = context;
            _searchString = searchString;
        }

        /// <summary>
        /// For an empty model, the row shows the search icon, the normal label colour and size, and
        /// the not-found text.
        /// </summary>
        protected override void ShowText(ViewHolder tag, CurrencySimplifiedModel model)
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
                // The lowercased name is compared ordinally with a search string that is not
                // lowercased here. Matching ignores case only when _searchString is already
                // lowercase, and span positions assume lowercasing keeps the length.
                var name = model.ShortName.ToLower();
                SpannableString spanString = new SpannableString(model.ShortName);
                int len = _searchString.Length;
                // Every occurrence in the name is highlighted.
                int start = name.IndexOf(_searchString, StringComparison.Ordinal);
                if (start >= 0)
                {
                    do
                    {
                        spanString.SetSpan(ViewUtils.SearchedDecorate, start, start + len,
                            SpanTypes.ExclusiveExclusive);
                        start = name.IndexOf(_searchString, start + len, StringComparison.Ordinal);
                    } while (start >= 0);

                    tag.Name.TextFormatted = spanString;
                }
                else
                    tag.Name.Text = model.ShortName;

                // Builds "[alpha] code", for example "[ABC] 123"; with no alpha code the line is
                // empty. Only the first match in it is highlighted.
                name = !System.String.IsNullOrEmpty(model.AlphaCode) ? System.String.Format("[{0}] {1}", model.AlphaCode, model.Code) : string.Empty;
                spanString = new SpannableString(name);
                start = name.ToLower().IndexOf(_searchString, StringComparison.Ordinal);
                if (start >= 0)
                {
                    spanString.SetSpan(ViewUtils.SearchedDecorate, start, start + len, SpanTypes.ExclusiveExclusive);

                    tag.Code.TextFormatted = spanString;
                }
                else
                    tag.Code.Text = name;
            }
        }
    }
}
