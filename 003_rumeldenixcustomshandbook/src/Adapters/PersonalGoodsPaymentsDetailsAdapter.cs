/*
 * Fills pay_item rows, one per entry of a ContractPayCalcList, with the payment's code, its name,
 * its base with a unit, an optional euro equivalent, the rate and the sum. Names, units and rate
 * text come from NsiContent and CustomsRuleLibrary, using the contract date of the list's Owner.
 * Row ids are the entries' _id values, and HasStableIds lets the list rely on them. Views are
 * recycled through a ViewHolder kept in the view's Tag.
 */
using System;
using System.Globalization;
using Android.Content;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Adapters;

public class PersonalGoodsPaymentsDetailsAdapter : BaseAdapter
{
    private readonly LayoutInflater _inflater;
    private readonly ContractPayCalcList _payments;
    private readonly double _eurRate;

    public PersonalGoodsPaymentsDetailsAdapter(Context context, ContractPayCalcList payments, double eurRate)
    {
        _inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
        _payments = payments;
        _eurRate = eurRate;
    }

    public override int Count
    {
        get
        {
            return _payments.Count;
        }
    }

    public override Java.Lang.Object GetItem(int position)
    {
        return _payments[position];
    }

    public override long GetItemId(int position)
    {
        return _payments[position]._id;
    }

    public override bool HasStableIds
    {
        get { return true; }
    }

    public override View GetView(int position, View convertView, ViewGroup parent)
    {
        ViewHolder tag;
        if (convertView == null)
        {
            convertView = _inflater.Inflate(Resource.Layout.pay_item, parent, false);

            tag = new ViewHolder
            {
                PayCode = convertView.FindViewById<TextView>(Resource.Id.pay_item_code),
                PayName = convertView.FindViewById<TextView>(Resource.Id.pay_item_name),
                PayBase = convertView.FindViewById<TextView>(Resource.Id.pay_item_base),
                BaseUnitName = convertView.FindViewById<TextView>(Resource.Id.payment_base_unit_name),
                EurBase = convertView.FindViewById<TextView>(Resource.Id.pay_item_eur_base),
                PayRate = convertView.FindViewById<TextView>(Resource.Id.pay_item_rate),
                PaySum = convertView.FindViewById<TextView>(Resource.Id.pay_item_pay_sum)
            };
            // The holder is stored as a Java object so that later calls can cast the Tag back to a
            // ViewHolder and skip the FindViewById lookups.
            convertView.Tag = tag.Cast<Java.Lang.Object>();
        }
        else
        {
            tag = convertView.Tag.Cast<ViewHolder>();
        }

        var pay = _payments[position];

        string FormEurBase()
        {
            // Only for InternalCode 8 with a "%" rate, and only when CommonUtil.Empty does not
            // report the euro rate as empty. The result is base divided by rate, rounded to 2
            // places away from zero and trimmed like the base. For example, 1000 / 80 = 12.5 is
            // formatted as "12.500000", trimmed to "12.5" and shown as "(12.5 евро)".
            if (pay.InternalCode == 8 && pay.RateSign == "%" && !CommonUtil.Empty(_eurRate))
                return "(" + Math.Round(
                        (pay.Base / _eurRate), 2,
                        MidpointRounding.AwayFromZero)
                    .ToString("# ### ### ### ### ##0.000000",
                        CultureInfo.InvariantCulture).TrimStart().TrimEnd('0')
                    .TrimEnd('.') + " евро)";
            else return null;
        }

        tag.PayCode.Text = pay.PaymentCode;
        tag.PayName.Text = NsiContent.PaymentName(pay.PaymentCode, _payments.Owner.ContractDate);
        // Leading # positions that hold no digit still leave their literal spaces, so TrimStart
        // removes them. Because six decimals are always printed, TrimEnd('0') cannot reach integer
        // zeros: 100 becomes "100.000000", then "100.", then "100".
        tag.PayBase.Text = pay.Base.ToString("# ### ### ### ### ##0.000000", CultureInfo.InvariantCulture)
            .TrimStart().TrimEnd('0').TrimEnd('.');
        // A non-percent rate that has a unit code shows that unit's short name. A percent rate or
        // a ruble currency sign shows "руб".
        if (pay.RateSign != "%" && !string.IsNullOrEmpty(pay.RateUnitCode))
        {
            tag.BaseUnitName.Text = CustomsRuleLibrary.CodeUnitToShortString(pay.RateUnitCode, true,
                _payments.Owner.ContractDate);
        }
        else if (pay.RateSign == "%" || pay.RateSign == CustomsRuleTypes.RusCurrencyOld_D ||
                 pay.RateSign == CustomsRuleTypes.RusCurrencyCode_D)
        {
            tag.BaseUnitName.Text = "руб";
        }
        else
        {
            // The text is cleared explicitly, because a recycled row would otherwise keep the unit
            // from an earlier payment.
            tag.BaseUnitName.Text = null;
        }

        // FormEurBase returns null when its condition fails, which also clears stale text on a
        // recycled row.
        tag.EurBase.Text = FormEurBase();
        tag.PayRate.Text = CustomsRuleLibrary.GetRateVisual(pay.Rate, pay.RateFactor, pay.RateSign, pay.RateUnitCode,
            _payments.Owner.ContractDate, false);
        tag.PaySum.Text = CustomsRuleLibrary.GetTableCostVisual(pay.PaymentSum);

        return convertView;
    }

    private class ViewHolder
    {
        public TextView PayCode;
        public TextView PayName;
        public TextView PayBase;
        public TextView BaseUnitName;
        public TextView EurBase;
        public TextView PayRate;
        public TextView PaySum;
    }
}
