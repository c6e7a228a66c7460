/*
 * List adapter for currency entries with at most one preselected row. GetView reuses recycled
 * views through a holder stored in the Tag and lets the virtual ShowText fill the text; the search
 * subclass overrides ShowText. It then manages the row background: the selected position gets a
 * selected drawable, and a recycled view that last showed the selected row gets the default
 * drawable back. The holder's Selected flag records which recycled views carry the selected
 * background.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;
using System.Collections.Generic;

namespace ru.meldenix.customs.handbook.Adapters
{
    public class CurrenciesSimplifiedAdapter : BaseAdapter
    {   
        /// <summary>
        /// The backgrounds are loaded once from the application context, and each row gets its
        /// own copy of them.
        /// </summary>
        private static readonly Android.Graphics.Drawables.Drawable _defaultBackground; 
        private static readonly Android.Graphics.Drawables.Drawable _selectedBackground;

        /// <summary>
        /// Runs once for the type, using the application context, so every adapter instance shares
        /// these templates whatever context it was given.
        /// </summary>
        static CurrenciesSimplifiedAdapter()
        {
            _defaultBackground = AndroidX.Core.Content.ContextCompat.GetDrawable(global::Android.App.Application.Context, Resource.Drawable.list_background_state);
            _selectedBackground = AndroidX.Core.Content.ContextCompat.GetDrawable(global::Android.App.Application.Context, Resource.Drawable.list_background_state_selected);
        }

        protected class ViewHolder
        {
            public TextView Icon;
            public TextView Name;
            public TextView Code;
            /// <summary>
            /// True while this recycled view shows the selected background.
            /// </summary>
            public bool Selected;
        }

        private readonly List<CurrencySimplifiedModel> _currencyModelList;
        private readonly LayoutInflater _inflater;
        /// <summary>
        /// Fixed at construction; a value that matches no position highlights nothing.
        /// </summary>
        private readonly int _selectedPosition;

        public CurrenciesSimplifiedAdapter(Context context, List<CurrencySimplifiedModel> currencyModelList, int selectedPosition)
        {
            _inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            _currencyModelList = currencyModelList;
            _selectedPosition = selectedPosition;
        }

        public override int Count
        {
            get
            {
                return _currencyModelList.Count;
            }
        }

        public override Object GetItem(int position)
        {
            return _currencyModelList[position];
        }

        public override long GetItemId(int position)
        {
            return _currencyModelList[position]._id;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder tag;
            if (convertView == null)
            {
                convertView = _inflater.Inflate(Resource.Layout.frg_currency_item, parent, false);

                tag = new ViewHolder
                {
                    Icon = (TextView)convertView.FindViewById(Resource.Id.icIndicate),
                    Name = (TextView)convertView.FindViewById(Resource.Id.name),
                    Code = (TextView)convertView.FindViewById(Resource.Id.code)
                };

                convertView.Tag = tag.Cast<Object>();
            }
            else
            {
                tag = convertView.Tag.Cast<ViewHolder>();
            }

            CurrencySimplifiedModel model = _currencyModelList[position];

            ShowText(tag, model);

            // Each assignment creates a new drawable from the template's constant state.
            if (position == _selectedPosition)
            {
                // API level 15 is the boundary: above it the Background property is set, otherwise
                // SetBackgroundDrawable is used.
                if ((int)Android.OS.Build.VERSION.SdkInt > 15)
                    convertView.Background = _selectedBackground.GetConstantState().NewDrawable();
                else
                    convertView.SetBackgroundDrawable(_selectedBackground.GetConstantState().NewDrawable());
                tag.Selected = true;
            }
            else
            {
                // The default drawable is restored only on views that previously showed the
                // selection. Views that were never selected keep the background their layout gave
                // them.
                if (tag.Selected)
                {
                    if ((int)Android.OS.Build.VERSION.SdkInt > 15)
                        convertView.Background = _defaultBackground.GetConstantState().NewDrawable();
                    else
                        convertView.SetBackgroundDrawable(_defaultBackground.GetConstantState().NewDrawable());
                    tag.Selected = false;
                }
            }

            return convertView;
        }

        public override bool HasStableIds => true;

        /// <summary>
        /// Fills only the name and code; the indicator icon is left as the layout defines it.
        /// </summary>
        protected virtual void ShowText(ViewHolder tag, CurrencySimplifiedModel model)
        {
            tag.Name.Text = model.ShortName;
            tag.Code.Text = model._CodeView;
        }
    }
}
