/*
 * Supplies the row layout and view holder that the shared qualifier adapter asks for through its
 * overridden hooks, and adds a bank address to the fields the base already fills. Every model
 * shown is cast to the simplified bank model, so the list must hold only that type.
 */
using System.Collections.Generic;
using Android.Content;
using ru.meldenix.customs.handbook.Models;
using Android.Views;
using ru.meldenix.customs.handbook.Common;
using Android.Widget;

namespace ru.meldenix.customs.handbook.Adapters
{
    public class AccreditedBanksAdapter : AdapterQualifierCommon
    {
        protected override int QualifierItemID
        {
            get
            {
                return Resource.Layout.sbh_accreditedbanks_listview_item;
            }
        }

        /// <summary>
        /// Looks up the four row views once for an inflated row. ShowData casts its holder argument
        /// back to the nested ViewHolder, so holders must come from this factory.
        /// </summary>
        protected override AdapterQualifierCommon.ViewHolder CreateNewViewHolder(View convertView)
        {
            return new ViewHolder
            {
                NextIcon = convertView.FindViewById<TextView>(Resource.Id.treeViewItemIcon),
                Code = convertView.FindViewById<TextView>(Resource.Id.treeViewItemCode),
                Text = convertView.FindViewById<TextView>(Resource.Id.treeViewItemName),
                Address = convertView.FindViewById<TextView>(Resource.Id.accreditedBanksItemAddress)
            };
        }

        public AccreditedBanksAdapter(Context context, List<CommonQualifierModel> qualifierDataList, bool nextAll)
            : base(context, qualifierDataList, nextAll)
        { }
        public AccreditedBanksAdapter(Context context, List<CommonQualifierModel> qualifierDataList, int selPosition)
            : base(context, qualifierDataList, selPosition)
        { }
        /// <summary>
        /// The base fills the shared fields first, then the address is written. Either cast throws
        /// InvalidCastException for a holder or model of another type.
        /// </summary>
        protected override void ShowData(AdapterQualifierCommon.ViewHolder tag, CommonQualifierModel model)
        {
            base.ShowData(tag, model);
            ((ViewHolder)tag).Address.Text = ((AccreditedBanksSimplifiedModel)model).Address;
        }
        protected class ViewHolder : AdapterQualifierCommon.ViewHolder
        {
            public TextView Address;
        }
    }
}
