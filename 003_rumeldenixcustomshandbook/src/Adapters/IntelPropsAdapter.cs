/*
 * List adapter for intellectual property register entries built on AdapterQualifierCommon. It
 * names its row layout, builds an extended ViewHolder holding the extra views, and in ShowData
 * lets the base fill the common fields before setting the registration number, owner, end date,
 * trademark label and image, and note. The downcasts in ShowData rely on the holder having come
 * from CreateNewViewHolder and on every model being an IntelPropertyModel.
 */
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fonts;
using ru.meldenix.customs.handbook.Models;
using Application = Android.App.Application;

namespace ru.meldenix.customs.handbook.Adapters
{
    public class IntelPropsAdapter : AdapterQualifierCommon
    {
        protected override int QualifierItemID
        {
            // The layout resource that QualifierItemID reports for each row.
            get { return Resource.Layout.LayoutIntelPropsItem; }
        }

        /// <summary>
        /// Also fills the base holder's NextIcon, Text and Code fields, so the base ShowData can
        /// write to them.
        /// </summary>
        protected override AdapterQualifierCommon.ViewHolder CreateNewViewHolder(View convertView)
        {
            return new ViewHolder
            {
                NextIcon = convertView.FindViewById<TextView>(Resource.Id.icon),
                Number = convertView.FindViewById<TextView>(Resource.Id.regNumber),
                TmImage = convertView.FindViewById<ImageView>(Resource.Id.tmImage),
                TmText = convertView.FindViewById<RobotoTextView>(Resource.Id.tmTitle),
                TmNote = convertView.FindViewById<TextView>(Resource.Id.tmNote),
                Owner = convertView.FindViewById<TextView>(Resource.Id.owner),
                Text = convertView.FindViewById<TextView>(Resource.Id.text),
                Code = convertView.FindViewById<TextView>(Resource.Id.code),
                EndDate = convertView.FindViewById<TextView>(Resource.Id.endDate)
            };
        }

        public IntelPropsAdapter(Context context, List<CommonQualifierModel> qualifierDataList, bool nextAll) : base(context, qualifierDataList, nextAll)
        {
        }
        public IntelPropsAdapter(Context context, List<CommonQualifierModel> qualifierDataList, int selPosition) : base(context, qualifierDataList, selPosition)
        {
        }

        protected override void ShowData(AdapterQualifierCommon.ViewHolder tag, CommonQualifierModel model)
        {
            base.ShowData(tag, model);
            IntelPropsAdapter.ViewHolder viewHolder = (IntelPropsAdapter.ViewHolder) tag;
            var value = (IntelPropertyModel) model;
            viewHolder.Number.Text = value.RegNumber;
            viewHolder.Owner.Text = value.UnEscapeOwnerName;
            // Formatted with the app-wide CommonConstants.DateFormat pattern.
            viewHolder.EndDate.Text = value.EndDate.ToString(CommonConstants.DateFormat);
            // With a name, the name is shown in Roboto variant 2 at 12sp; without one, variant 13
            // at 14sp with the fixed "Trademark" label.
            if (!string.IsNullOrEmpty(value.Name))
            {
                viewHolder.TmText.Typeface = viewHolder.TmText.GetRoboto(2);
                viewHolder.TmText.SetTextSize(Android.Util.ComplexUnitType.Px, Application.Context.Resources.GetDimension(Resource.Dimension.text_12sp));
                viewHolder.TmText.Text = value.Name;
            }
            else
            {
                viewHolder.TmText.Typeface = viewHolder.TmText.GetRoboto(13);
                viewHolder.TmText.SetTextSize(Android.Util.ComplexUnitType.Px, Application.Context.Resources.GetDimension(Resource.Dimension.text_14sp));
                viewHolder.TmText.Text = "Товарный знак";
            }
            if (value.Image != null)
            {
                // The image bytes are decoded again on every bind, since no bitmap is cached here.
                Bitmap image = BitmapFactory.DecodeStream(new MemoryStream(value.Image));
                viewHolder.TmImage.SetImageBitmap(image);
            }
            else
            {
                // Entries without an image get the default trademark drawable, so a recycled row
                // never keeps an earlier entry's image.
                viewHolder.TmImage.SetImageResource(Resource.Drawable.ic_default_tm);
            }
            viewHolder.TmNote.Text = value.UnEscapeNote;
        }

        /// <summary>
        /// Hides the base holder type with new and adds the register-specific views.
        /// </summary>
        protected new class ViewHolder : AdapterQualifierCommon.ViewHolder
        {
            public TextView Number;
            public ImageView TmImage;
            public RobotoTextView TmText;
            public TextView TmNote;
            public TextView Owner;
            public TextView EndDate;
        }
    }
}
