using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.Adapters
{
    /// <summary>
    /// Adapter for measure unit rows; adds the unit's full name to the code and short name handled
    /// by AdapterQualifierCommon.
    /// </summary>
    public class MeasureUnitsAdapter : AdapterQualifierCommon
    {
        protected class ViewHolder : AdapterQualifierCommon.ViewHolder
        {
            public TextView Note;
        }

        protected override int QualifierItemID => Resource.Layout.QualifierItemWC;

        /// <summary>
        /// Builds the holder as the derived type, so ShowData can cast the tag to
        /// MeasureUnitsAdapter.ViewHolder.
        /// </summary>
        protected override AdapterQualifierCommon.ViewHolder CreateNewViewHolder(View convertView)
        {
            return new MeasureUnitsAdapter.ViewHolder
            {
                NextIcon = convertView.FindViewById<TextView>(Resource.Id.IconItemNext),
                Code = convertView.FindViewById<TextView>(Resource.Id.innerCode),
                Text = convertView.FindViewById<TextView>(Resource.Id.innerText),
                Note = convertView.FindViewById<TextView>(Resource.Id.innerNote)
            };
        }

        public MeasureUnitsAdapter(Context context, List<CommonQualifierModel> qualifierDataList, bool nextAll)
            : base(context, qualifierDataList, nextAll)
        {
        }

        public MeasureUnitsAdapter(Context context, List<CommonQualifierModel> qualifierDataList, int selPosition)
            : base(context, qualifierDataList, selPosition)
        {
        }

        protected override void ShowData(AdapterQualifierCommon.ViewHolder tag, CommonQualifierModel model)
        {
            base.ShowData(tag, model);
            ((MeasureUnitsAdapter.ViewHolder)tag).Note.Text = model.Name;
        }
    }
}
