/*
 * Lists search history strings in search_history_item rows. Item ids are the row positions, and
 * the icon is shown only on the first row. Views are recycled through a ViewHolder kept in the
 * Tag.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace ru.meldenix.customs.handbook.Adapters;

public class SearchHistoryAdapter : BaseAdapter
{
    private readonly LayoutInflater _inflater;
    private readonly List<string> _subItems;

    public SearchHistoryAdapter(Context context, List<string> subItems)
    {
        _inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
        _subItems = subItems;
    }

    public override int Count
    {
        get { return _subItems.Count; }
    }

    public override Object GetItem(int position)
    {
        return _subItems[position];
    }

    public override long GetItemId(int position)
    {
        return position;
    }

    public override View GetView(int position, View convertView, ViewGroup parent)
    {
        ViewHolder tag;
        // Check if an existing view is being reused, otherwise inflate the view
        if (convertView == null)
        {
            // This a new view we inflate the new layout
            convertView = _inflater.Inflate(Resource.Layout.search_history_item, parent, false);
            tag = new ViewHolder();
            tag.Icon = convertView.FindViewById<View>(Resource.Id.history_icon);
            tag.Text = convertView.FindViewById<TextView>(Resource.Id.history_text);
            // ViewHolder derives from Java.Lang.Object, so it can be placed in the Tag directly
            // and cast back with a plain C# cast.
            convertView.Tag = tag;
        }
        else
        {
            tag = (ViewHolder) convertView.Tag;
        }

        var val = _subItems[position];

        // Invisible rather than Gone keeps the icon's space, so the text lines up across all rows.
        tag.Icon.Visibility = position == 0 ? ViewStates.Visible : ViewStates.Invisible;
        tag.Text.Text = val;

        return convertView;
    }

    private class ViewHolder : Object
    {
        public View Icon;
        public TextView Text;
    }
}
