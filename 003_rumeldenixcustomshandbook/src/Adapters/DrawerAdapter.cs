/*
 * Supplies navigation drawer rows from a list of DrawerItem in one of two layouts fixed at
 * construction. The _isFirstType flag picks the inflated layout and also decides whether the icon
 * text is written. Row views are recycled through a ViewHolder kept in the view's Tag.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;
using Object = Java.Lang.Object;

namespace ru.meldenix.customs.handbook.Adapters
{
    public class DrawerAdapter : BaseAdapter
    {
        private readonly List<DrawerItem> _drawerItems;
        private readonly LayoutInflater _inflater;
        private readonly bool _isFirstType;

        public DrawerAdapter(Context context, List<DrawerItem> drawerItems, bool isFirstType)
        {
            _inflater = (LayoutInflater) context.GetSystemService(Context.LayoutInflaterService);
            _drawerItems = drawerItems;
            _isFirstType = isFirstType;
        }

        public override int Count
        {
            get { return _drawerItems.Count; }
        }

        public override Object GetItem(int position)
        {
            return _drawerItems[position];
        }

        public override long GetItemId(int position)
        {
            // The row id is the item's Tag rather than its position, so click handlers receive
            // that tag as the id.
            return _drawerItems[position].Tag;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder viewHolder;
            // A new row view is inflated and its lookups cached. A recycled view reuses its cached
            // holder, which works because every row from one adapter uses the same layout.
            if (convertView == null)
            {
                if (_isFirstType)
                {
                    convertView = _inflater.Inflate(Resource.Layout.LayoutDrawerItemFirst, parent, false);
                }
                else
                {
                    convertView = _inflater.Inflate(Resource.Layout.LayoutDrawerItemOem, parent, false);
                }

                viewHolder = new ViewHolder
                {
                    Icon = (TextView) convertView.FindViewById(Resource.Id.itemIcon),
                    Title = (TextView) convertView.FindViewById(Resource.Id.title)
                };
                convertView.Tag = viewHolder.Cast<Object>();
            }
            else
            {
                viewHolder = convertView.Tag.Cast<ViewHolder>();
            }

            DrawerItem drawerItem = _drawerItems[position];
            // Only the first layout type gets its icon text set.
            if (_isFirstType)
            {
                viewHolder.Icon.SetText(drawerItem.Icon);
            }
            viewHolder.Title.SetText(drawerItem.Title);


            return convertView;
        }

        private class ViewHolder
        {
            public TextView Icon;
            public TextView Title;
        }
    }
}
