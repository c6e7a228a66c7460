/*
 * Lists PersonalUseQualifierModel entries as single-line rows that show each entry's Name in the
 * personal_select_item layout. Items are the models themselves, and ids come from each model's
 * _id. Rows are recycled through a ViewHolder kept in the Tag.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;
using Object = Java.Lang.Object;

namespace ru.meldenix.customs.handbook.Adapters;

public class PersonalGoodsSelectAdapter : AdapterCommon
{
    private readonly LayoutInflater _inflater;
    private readonly List<PersonalUseQualifierModel> _personalUse;

    public PersonalGoodsSelectAdapter(Context context, List<PersonalUseQualifierModel> personalUse)
    {
        _inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
        _personalUse = personalUse;
    }

    public override Object GetItem(int position)
    {
        return _personalUse[position];
    }

    public override long GetItemId(int position)
    {
        // A position past the end falls back to the first entry's id, so the list must hold at
        // least one entry when this runs.
        if (position >= _personalUse.Count)
        {
            position = 0;
        }

        return _personalUse[position]._id;
    }

    public override View GetView(int position, View convertView, ViewGroup parent)
    {
        ViewHolder tag;
        if (convertView == null)
        {
            // This a new view we inflate the new layout
             convertView = _inflater.Inflate(Resource.Layout.personal_select_item, parent, false);
            tag = new ViewHolder();
            tag.Name = convertView.FindViewById<TextView>(Resource.Id.name);
            // The holder is stored as a Java object so that recycled views can cast the Tag back
            // without looking up the TextView again.
            convertView.Tag = tag.Cast<Java.Lang.Object>();
        }
        else
        {
            tag = convertView.Tag.Cast<ViewHolder>();
        }

        tag.Name.Text = _personalUse[position].Name;
        return convertView;
    }

    public override int Count
    {
        get { return _personalUse.Count; }
    }

    private class ViewHolder
    {
        public TextView Name;
    }
}
