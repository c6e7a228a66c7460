/*
 * List adapter for customs mode entries with at most one preselected row. GetView reuses recycled
 * views through a holder kept in the Tag and calls the virtual ShowText for the name and code. It
 * then sets or restores the row background. The selected position gets a fresh selected drawable,
 * and a recycled view whose holder says it was selected gets a fresh default drawable. Other views
 * keep the background from their layout.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Object = Java.Lang.Object;

namespace ru.meldenix.customs.handbook.Adapters
{
    public class CustomsModesAdapter : BaseAdapter
    {
        /// <summary>
        /// Both drawables are static templates; each row gets its own copy from their constant state.
        /// </summary>
        private static readonly Drawable _defaultBackground;
        private static readonly Drawable _selectedBackground;

        /// <summary>
        /// Loaded once per type from the application context, so all instances share the same
        /// templates.
        /// </summary>
        static CustomsModesAdapter()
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
            /// Records whether this recycled view currently carries the selected background.
            /// </summary>
            public bool Selected;
        }

        private readonly LayoutInflater _inflater;
        private readonly List<CustomsModesQualifierModel> _modesModelList;
        /// <summary>
        /// Compared with each position on every bind; a value that matches no position leaves every
        /// row unhighlighted.
        /// </summary>
        private readonly int _selectedPosition;

        public CustomsModesAdapter(Context context, List<CustomsModesQualifierModel> modesModelList, int selectedPosition)
        {
            _inflater = (LayoutInflater) context.GetSystemService(Context.LayoutInflaterService);
            _modesModelList = modesModelList;
            _selectedPosition = selectedPosition;
        }

        public override int Count
        {
            get
            {
                return _modesModelList.Count;
            }
        }

        public override Object GetItem(int position)
        {
            return _modesModelList[position];
        }

        public override long GetItemId(int position)
        {
            return _modesModelList[position]._id;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder tag;
            if (convertView == null)
            {
                convertView = _inflater.Inflate(Resource.Layout.frg_customs_mode_item, parent, false);

                tag = new ViewHolder
                {
                    Icon = (TextView)convertView.FindViewById(Resource.Id.icIndicate),
                    Name = (TextView)convertView.FindViewById(Resource.Id.name),
                    Code = (TextView)convertView.FindViewById(Resource.Id.code)
                };

                // The holder is wrapped as a Java object for Tag and unwrapped with
                // Cast<ViewHolder> when the view is reused.
                convertView.Tag = tag.Cast<Object>();
            }
            else
            {
                tag = convertView.Tag.Cast<ViewHolder>();
            }

            var model = _modesModelList[position];

            ShowText(tag, model);

            if (position == _selectedPosition)
            {
                // IceCreamSandwichMr1 is API level 15. Above it the Background property is used,
                // otherwise SetBackgroundDrawable.
                if ((int)Build.VERSION.SdkInt > (int)BuildVersionCodes.IceCreamSandwichMr1)
                    convertView.Background = _selectedBackground.GetConstantState().NewDrawable();
                else
                    convertView.SetBackgroundDrawable(_selectedBackground.GetConstantState().NewDrawable());
                tag.Selected = true;
            }
            else
            {
                // Resetting only flagged views undoes a selection carried over by recycling
                // without touching rows that were never selected.
                if (tag.Selected)
                {
                    if ((int)Build.VERSION.SdkInt > (int)BuildVersionCodes.IceCreamSandwichMr1)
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
        /// Virtual so the search subclass can replace the plain text with highlighted spans.
        /// </summary>
        protected virtual void ShowText(ViewHolder tag, CustomsModesQualifierModel model)
        {
            tag.Name.Text = model.Name;
            tag.Code.Text = model._CodeView;
        }
    }
}
