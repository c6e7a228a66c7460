/*
 * Supplies one placeholder row, inflated from ContractEmptyPaymentsItem, for a list with no
 * payments to show; it has no data, so the item is null and the id is zero.
 */
using Android.Content;
using Android.Views;
using Android.Widget;

namespace ru.meldenix.customs.handbook.Adapters
{
    public class ContractEmptyPaymentsAdapter : BaseAdapter
    {
        private readonly LayoutInflater _inflater;

        public ContractEmptyPaymentsAdapter(Context context) 
        {
            _inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
        }

        /// <summary>
        /// Exactly one row, the placeholder, regardless of any data.
        /// </summary>
        public override int Count => 1;

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return 0;
        }

        public override View GetView(int position, View convertView, ViewGroup viewGroup)
        {
            // A recycled view is returned as is, since the only row is the same placeholder.
            if (convertView == null)
            {
                convertView = _inflater.Inflate(Resource.Layout.ContractEmptyPaymentsItem, viewGroup, false);
            }

            return convertView;
        }

        public override bool HasStableIds => true;
    }
}
