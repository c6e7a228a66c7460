using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Views;
using Android.Widget;
using Com.Nhaarman.Listviewanimations.Util;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.Adapters
{
    /// <summary>
    /// Adapter for the user's currencies; adds the rate and its date to the code and name handled
    /// by AdapterQualifierCommon. Dragging a row swaps it with its neighbour, which the screen
    /// hears through IOnSwapCallBack.
    /// </summary>
    public class UserCurrenciesAdapter : AdapterQualifierCommon, ISwappable
    {
        private readonly IOnSwapCallBack _swapCallBack;

        protected class ViewHolder : AdapterQualifierCommon.ViewHolder
        {
            public TextView Note;
        }

        protected override int QualifierItemID => Resource.Layout.QualifierItemWC;

        /// <summary>
        /// Builds the holder as the derived type, so ShowData can cast the tag to
        /// UserCurrenciesAdapter.ViewHolder.
        /// </summary>
        protected override AdapterQualifierCommon.ViewHolder CreateNewViewHolder(View convertView)
        {
            return new UserCurrenciesAdapter.ViewHolder
            {
                NextIcon = convertView.FindViewById<TextView>(Resource.Id.IconItemNext),
                Code = convertView.FindViewById<TextView>(Resource.Id.innerCode),
                Text = convertView.FindViewById<TextView>(Resource.Id.innerText),
                Note = convertView.FindViewById<TextView>(Resource.Id.innerNote)
            };
        }

        public UserCurrenciesAdapter(Context context, List<CommonQualifierModel> qualifierDataList, bool nextAll)
            : base(context, qualifierDataList, nextAll)
        {
            _swapCallBack = context as IOnSwapCallBack;
        }

        public UserCurrenciesAdapter(Context context, List<CommonQualifierModel> qualifierDataList, int selPosition)
            : base(context, qualifierDataList, selPosition)
        {
            _swapCallBack = context as IOnSwapCallBack;
        }

        /// <summary>
        /// The model must be a UserCurrencyQualifierModel, or the cast throws InvalidCastException.
        /// </summary>
        protected override void ShowData(AdapterQualifierCommon.ViewHolder tag, CommonQualifierModel model)
        {
            base.ShowData(tag, model);
            ((UserCurrenciesAdapter.ViewHolder)tag).Note.Text = RateView((UserCurrencyQualifierModel)model);
        }

        /// <summary>
        /// For example "100 = 82.5000 руб. с 01.12.2026".
        /// </summary>
        protected static string RateView(UserCurrencyQualifierModel model) =>
            $"{model.Amount} = {model.Rate.ToString("#0.0000", CultureInfo.InvariantCulture)} руб. с {model.BeginDate.ToString(CommonConstants.DateFormat)}";

        /// <summary>
        /// The rows are swapped in the screen's list itself before the screen is told.
        /// </summary>
        public void SwapItems(int firstPosition, int secondPosition)
        {
            (_qualifierDataList[firstPosition], _qualifierDataList[secondPosition]) = (_qualifierDataList[secondPosition], _qualifierDataList[firstPosition]);
            _swapCallBack?.OnSwap(firstPosition, secondPosition);
        }
    }
}
