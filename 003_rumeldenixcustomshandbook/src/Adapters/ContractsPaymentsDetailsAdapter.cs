/*
 * List adapter that shows one contract's payments, one row each with code, name and sum. GetView
 * inflates the row layout only when no recycled view is supplied and caches its text views in a
 * ViewHolder kept in the view's Tag. It then fills them for the requested position. The payment
 * name is resolved from NsiContent using the code and the owning contract's date.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.Adapters
{
    public class ContractsPaymentsDetailsAdapter : BaseAdapter
    {
        private readonly LayoutInflater _inflater;
        /// <summary>
        /// Besides the items, the list exposes Owner, whose ContractDate dates the name lookups.
        /// </summary>
        private readonly BaseContractList<ContractPayPaidModel> _contractPayPaids;

        public ContractsPaymentsDetailsAdapter(Context context, BaseContractList<ContractPayPaidModel> contractPayPaids)
        {
            _inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            _contractPayPaids = contractPayPaids;
        }

        public override int Count => _contractPayPaids.Count;

        public override Object GetItem(int position) => _contractPayPaids[position];

        /// <summary>
        /// Row ids are the models' _id values, which HasStableIds declares stable for each item.
        /// </summary>
        public override long GetItemId(int position) => _contractPayPaids[position]._id;

        public override bool HasStableIds => true;
        
        public override View GetView (int position, View convertView, ViewGroup parent)
        {
            ViewHolder tag;
            if (convertView == null)
            {
                convertView = _inflater.Inflate(Resource.Layout.frg_information_payment_details_item, parent, false);

                tag = new ViewHolder();

                tag.PayCode = convertView.FindViewById<TextView>(Resource.Id.paymentCode);
                tag.PayName = convertView.FindViewById<TextView>(Resource.Id.paymentName);
                tag.PaySum = convertView.FindViewById<TextView>(Resource.Id.paymentSum);

                // Tag accepts only Java objects, so the holder is wrapped here and unwrapped with
                // Cast<ViewHolder> on reuse.
                convertView.Tag = tag.Cast<Object>();
            }
            else
            {
                tag = convertView.Tag.Cast<ViewHolder>();
            }

            ContractPayPaidModel model = _contractPayPaids[position];

            tag.PayCode.Text = model.PaymentCode;
            // The same code can resolve to different names depending on the contract date.
            tag.PayName.Text = NsiContent.PaymentName(model.PaymentCode, _contractPayPaids.Owner.ContractDate);
            tag.PaySum.Text = CustomsRuleLibrary.GetTableCostVisual(model.PaymentSum);

            return convertView;
        }

        private class ViewHolder
        {
            public TextView PayCode;
            public TextView PayName;
            public TextView PaySum;
        }
    }
}
