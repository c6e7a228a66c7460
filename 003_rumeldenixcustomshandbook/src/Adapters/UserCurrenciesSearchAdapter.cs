/*
 * Fills each currency row with the search matches marked in the code, the name and the rate line
 * built by RateView, all through ShowSearched.
 */
using System.Collections.Generic;
using Android.Content;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.Adapters
{
    /// <summary>
    /// Same rows as the base adapter, with every search word highlighted in the code, the name and
    /// the rate.
    /// </summary>
    public class UserCurrenciesSearchAdapter : UserCurrenciesAdapter
    {
        private readonly Options.QualifierSearchContent _searchContent;

        public UserCurrenciesSearchAdapter(Context context, List<CommonQualifierModel> qualifierDataList, bool nextAll,
            Options.QualifierSearchContent searchContent) : base(context, qualifierDataList, nextAll)
        {
            _searchContent = searchContent;
        }

        protected override void ShowData(AdapterQualifierCommon.ViewHolder tag, CommonQualifierModel model)
        {
            // base.ShowData is not called here, so these three calls fill the row, and a missing
            // code view shows as " -".
            ShowSearched(tag.Code, string.IsNullOrEmpty(model._CodeView) ? " -" : model._CodeView, _searchContent);
            ShowSearched(tag.Text, model._Text, _searchContent);
            // The holder is cast to the derived type that the base adapter's CreateNewViewHolder
            // builds. The model must be a UserCurrencyQualifierModel, or the cast throws
            // InvalidCastException.
            ShowSearched(((UserCurrenciesAdapter.ViewHolder)tag).Note, RateView((UserCurrencyQualifierModel)model), _searchContent);
        }
    }
}
