/*
 * Shows a pick list of payment codes parsed from one comma-separated string, each with its name
 * looked up for the given date. GetItem returns null, so a choice is identified by its position,
 * which is also the row id.
 */
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using System;
using System.Collections.Generic;

namespace ru.meldenix.customs.handbook.Adapters
{
    public class ContractsGoodsSelectPayCodeAdapter : AdapterCommon
    {
        private readonly LayoutInflater _inflater;

        private readonly List<string> _codes;
        private readonly DateTime _date;

        public ContractsGoodsSelectPayCodeAdapter(Context context, string code, DateTime date)
        {
            _inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);

            // Split keeps empty entries and surrounding spaces; e.g. "1010,,2010" gives three
            // rows, the middle one empty. A null string throws here.
            _codes = code.Split(',').ToList();

            _date = date;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder viewHolder;

            if (convertView == null)
            {
                convertView = _inflater.Inflate(Resource.Layout.ContractGoodsSelectPayCodeItem, parent, false);

                viewHolder = new ViewHolder
                {
                    PayCode = convertView.FindViewById<TextView>(Resource.Id.ContractGoodsSelectPayCodeItemViewPayCodeView),
                    PayName = convertView.FindViewById<TextView>(Resource.Id.ContractGoodsSelectPayCodeItemViewPayNameView)
                };

                convertView.Tag = viewHolder.Cast<Java.Lang.Object>();
            }
            else
            {
                viewHolder = convertView.Tag.Cast<ViewHolder>();
            }

            viewHolder.PayCode.Text = _codes[position];
            // The name is looked up again on every bind, using the date given at construction.
            viewHolder.PayName.Text = NsiContent.PaymentName(_codes[position], _date);

            return convertView;
        }

        public override int Count => _codes.Count;

        private class ViewHolder
        {
            public TextView PayCode, PayName;
        }
    }
}
