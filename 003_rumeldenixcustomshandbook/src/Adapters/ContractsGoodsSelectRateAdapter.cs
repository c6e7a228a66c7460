/*
 * Shows a pick list of customs rate variants, one row per entry of the CustomsRates collection,
 * each with its rate as text and an optional condition note. The text joins the main rate, the
 * additional part and an optional minimum and maximum. All parts are rendered for the tariff view
 * date from Options. Rows are identified by position, since GetItem returns null.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Adapters
{
    public class ContractsGoodsSelectRateAdapter : AdapterCommon
    {
        private readonly LayoutInflater _inflater;

        private CustomsRates _rates;

        public ContractsGoodsSelectRateAdapter(Context context, CustomsRates rates)
        {
            _inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);

            _rates = rates;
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
                convertView = _inflater.Inflate(Resource.Layout.ContractGoodsSelectRateItem, parent, false);

                viewHolder = new ViewHolder
                {
                    RateValue = convertView.FindViewById<TextView>(Resource.Id.ContractGoodsSelectRateItemRateValue),
                    RateNote = convertView.FindViewById<TextView>(Resource.Id.ContractGoodsSelectRateItemRateNote)
                };

                convertView.Tag = viewHolder.Cast<Java.Lang.Object>();
            }
            else
            {
                viewHolder = convertView.Tag.Cast<ViewHolder>();
            }

            var rate = _rates[position];

            string resultRate;

            // Only a row with neither a rate value nor a note reads "[нет]"; a row with a note but
            // no value still goes through formatting.
            if (CommonUtil.Empty(rate.Rate.RateValue) && string.IsNullOrEmpty(rate.Note))
            {
                resultRate = "[нет]";
            }
            else
            {
                // The additional-rate text from GetAddVisual is appended straight after the main
                // rate, with no separator added here.
                resultRate = CustomsRuleLibrary.GetRateVisual(rate.Rate.RateValue, rate.Rate.Factor, 
                    rate.Rate.RateSign, rate.Rate.UnitCode, Common.Options.TnvedViewDate, false) +
                    CustomsRuleLibrary.GetAddVisual(rate.AddRate.RateValue, rate.AddRate.Factor, 
                    rate.AddRate.RateSign, rate.AddRate.UnitCode, Common.Options.TnvedViewDate, false);

                // The minimum clause is appended before the maximum clause, so a rate with both
                // reads main, then "но не менее", then "но не более".
                if (!CommonUtil.Empty(rate.AltRate.RateValue))
                {
                    resultRate += $", но не менее {CustomsRuleLibrary.GetRateVisual(rate.AltRate.RateValue, rate.AltRate.Factor, 
                    rate.AltRate.RateSign, rate.AltRate.UnitCode, Common.Options.TnvedViewDate, false)}";
                }

                if (!CommonUtil.Empty(rate.MaxRate.RateValue))
                {
                    resultRate += $", но не более {CustomsRuleLibrary.GetRateVisual(rate.MaxRate.RateValue, rate.MaxRate.Factor, 
                    rate.MaxRate.RateSign, rate.MaxRate.UnitCode, Common.Options.TnvedViewDate, false)}";
                }
            }

            viewHolder.RateValue.Text = resultRate;

            // The note line is shown only when a note exists and is hidden otherwise, because a
            // recycled row may still show it from an earlier bind.
            if (!string.IsNullOrEmpty(rate.Note))
            {
                viewHolder.RateNote.Text =  $"- если это {rate.Note}";
                viewHolder.RateNote.Visibility = ViewStates.Visible;
            }
            else
            {
                viewHolder.RateNote.Visibility = ViewStates.Gone;
            }

            return convertView;
        }

        public override int Count => _rates.Count;

        private class ViewHolder
        {
            public TextView RateValue, RateNote;
        }
    }
}
