/*
 * Lists the calculated payments of a contract's goods, one row per payment with code, name, base,
 * unit, rate, sum and payment way. The constructor fills its own list with DeepClone results of
 * the source payments and copies the source Owner. Payments for which IsOnlyPosition returns true
 * are always left out. Unless expert imputation is on, payments with way УН or УР are left out
 * too. Payment names, units and rates are resolved against the owner's contract date.
 */
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.DataBase;
using System;
using System.Globalization;

namespace ru.meldenix.customs.handbook.Adapters
{
    public class ContractsGoodsPaymentsDetailsAdapter : BaseAdapter
    {
        private readonly LayoutInflater _inflater;
        private readonly ContractPayCalcList _payments = new ContractPayCalcList();

        public ContractsGoodsPaymentsDetailsAdapter(Context context, ContractPayCalcList payments)
        {
            _inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);

            _payments.Owner = payments.Owner;

            // The way is wrapped in bars and looked up in "|УН|УР|", so only whole codes match;
            // e.g. "УН" becomes "|УН|", is found and is excluded, while "У" becomes "|У|", is not
            // found and stays.
            _payments.AddRange(Common.Options.ExpertCalculateImputation ? payments.Where(x => !x.IsOnlyPosition()).Select(x => x.DeepClone()).ToList() :
                payments.Where(x => !x.IsOnlyPosition() && 
                "|УН|УР|".IndexOf($"|{x.PaymentWay}|", StringComparison.Ordinal) < 0).Select(x => x.DeepClone()).ToList());
        }

        public override int Count => _payments.Count;

        public override Java.Lang.Object GetItem(int position)
        {
            return _payments[position];
        }

        public override long GetItemId(int position)
        {
            // HasStableIds relies on each payment's _id being unique within this list.
            return _payments[position]._id;
        }

        public override bool HasStableIds => true;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder viewHolder;

            if (convertView == null)
            {
                convertView = _inflater.Inflate(Resource.Layout.ContractGoodsPaymentsDetailsItem, 
                    parent, false);

                viewHolder = new ViewHolder
                {
                    PayCode = convertView.FindViewById<TextView>(Resource.Id.ContractGoodsSelectPayCodeItemViewPayCodeView),
                    PayName = convertView.FindViewById<TextView>(Resource.Id.ContractGoodsSelectPayCodeItemViewPayNameView),
                    PayBase = convertView.FindViewById<TextView>(Resource.Id.ContractGoodsPaymentsDetailsItemViewBase),
                    BaseUnitName = convertView.FindViewById<TextView>(Resource.Id.ContractGoodsPaymentsDetailsItemViewBaseUnitView),
                    PayRate = convertView.FindViewById<TextView>(Resource.Id.ContractGoodsPaymentsDetailsItemViewRate),
                    PaySum = convertView.FindViewById<TextView>(Resource.Id.ContractGoodsPaymentsDetailsItemViewSum),
                    PayWay = convertView.FindViewById<TextView>(Resource.Id.ContractGoodsPaymentsDetailsWayView)
                };

                // The sum title is hidden only when the row is inflated, so a recycled row keeps
                // the visibility chosen when it was created.
                if (Common.Options.CalculatePayments.HasFlag(CalculatePaymentsFlags.pfExpertMode) == false)
                {
                    convertView.FindViewById(Resource.Id.ContractGoodsPaymentsDetailsItemViewSumTitle).Visibility =
                        ViewStates.Gone;
                }

                convertView.Tag = viewHolder.Cast<Java.Lang.Object>();
            }
            else
            {
                viewHolder = convertView.Tag.Cast<ViewHolder>();
            }

            var payment = _payments[position];

            viewHolder.PayCode.Text = payment.PaymentCode;
            viewHolder.PayName.Text = NsiContent.PaymentName(payment.PaymentCode, _payments.Owner.ContractDate);
            // Formats the base with six decimals in invariant culture, with spaces from the
            // pattern grouping the digits. TrimStart drops the spaces left of the number, then
            // trailing zeros and a bare dot are trimmed; e.g. 12 gives "12.000000", then "12.",
            // then "12".
            viewHolder.PayBase.Text = payment.Base.ToString("# ### ### ### ### ##0.000000", 
                CultureInfo.InvariantCulture).TrimStart().TrimEnd('0').TrimEnd('.');

            // A non-percent rate with a unit shows that unit's short name. Percent rates and rates
            // signed in either ruble code show "руб". Any other case clears the field, which a
            // recycled row needs.
            if (payment.RateSign != "%" && !string.IsNullOrEmpty(payment.RateUnitCode))
            {
                viewHolder.BaseUnitName.Text = CustomsRuleLibrary.CodeUnitToShortString(payment.RateUnitCode, true, 
                    _payments.Owner.ContractDate);
            }
            else if (payment.RateSign == "%" ||
                payment.RateSign == CustomsRuleTypes.RusCurrencyOld_D || 
                payment.RateSign == CustomsRuleTypes.RusCurrencyCode_D)
            {
                viewHolder.BaseUnitName.Text = "руб";
            }
            else
            {
                viewHolder.BaseUnitName.Text = null;
            }

            viewHolder.PayRate.Text = CustomsRuleLibrary.GetRateVisual(payment.Rate, payment.RateFactor, 
                payment.RateSign, payment.RateUnitCode, _payments.Owner.ContractDate, false);

            viewHolder.PaySum.Text = CustomsRuleLibrary.GetTableCostVisual(payment.PaymentSum);

            viewHolder.PayWay.Text = payment.PaymentWay;

            return convertView;
        }

        private class ViewHolder
        {
            public TextView PayCode, PayName, PayBase, BaseUnitName, PayRate, PaySum, PayWay;
        }
    }
}
