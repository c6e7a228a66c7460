/*
 * Lists subcategory titles, treating an entry equal to "-" as a separator row. Title rows and
 * separator rows use different layouts, and a recycled view is reused only when it is of the same
 * kind as the entry. Separator rows share one static separator drawable and have their click
 * handling cleared.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Java.Lang;
using ru.meldenix.customs.handbook.Common;
using Object = Java.Lang.Object;

namespace ru.meldenix.customs.handbook.Adapters;

internal class SubcategoryAdapter : BaseAdapter
{
    /// <summary>
    /// The drawable is loaded once from the application context and shared by every separator row.
    /// </summary>
    private static readonly Drawable _separatorBackground;
    private readonly LayoutInflater _inflater;
    private readonly List<string> _subcategories;

    static SubcategoryAdapter()
    {
        _separatorBackground = ContextCompat.GetDrawable(Application.Context, Resource.Drawable.separator);
    }

    public SubcategoryAdapter(Context context, List<string> _subcategories)
    {
        _inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
        this._subcategories = _subcategories;
    }

    public override int Count
    {
        get { return _subcategories.Count; }
    }

    public override Object GetItem(int position)
    {
        return _subcategories[position];
    }

    public override long GetItemId(int position)
    {
        return position;
    }

    public override View GetView(int position, View convertView, ViewGroup parent)
    {
        // With no convertView the holder is null, which forces inflation below.
        var holder = convertView?.Tag.Cast<ViewHolder>();
        var newHolderIsBig = !_subcategories[position].Equals("-");

        // A holder with a null Title belongs to a separator. A view of the wrong kind is replaced:
        // for example, a "-" entry given a title row's view has newHolderIsBig false and a
        // non-null Title, so false == false and a new separator view is inflated.
        if (holder == null || (newHolderIsBig == (holder.Title == null)))
        {
            if (newHolderIsBig)
            {
                convertView = _inflater.Inflate(
                    Resource.Layout.taxonomic_supra_item, parent, false);
                holder = new ViewHolder
                {
                    Title = convertView.FindViewById<TextView>(Resource.Id.title)
                };
            }
            else
            {
                convertView = _inflater.Inflate(
                    Resource.Layout.taxonomic_supra_separator_item, parent, false);
                // Above API level 15 the Background property is used, and older levels call
                // SetBackgroundDrawable.
                if ((int)Build.VERSION.SdkInt > 15)
                    convertView.Background = _separatorBackground;
                else
                    convertView.SetBackgroundDrawable(_separatorBackground);
                holder = new ViewHolder();
            }

            convertView.Tag = holder.Cast<Java.Lang.Object>();
        }


        if (newHolderIsBig)
        {
            holder.Title.Text = _subcategories[position];
        }
        else
        {
            // Clearing the listeners and long-click stops a separator row from reacting to
            // presses.
            convertView.SetOnClickListener(null);
            convertView.SetOnLongClickListener(null);
            convertView.LongClickable = false;
        }

        return convertView;
    }

    private class ViewHolder
    {
        public TextView Title = null;
    }
}
