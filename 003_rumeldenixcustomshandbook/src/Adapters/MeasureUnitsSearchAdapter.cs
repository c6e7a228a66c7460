using System.Collections.Generic;
using Android.Content;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.Adapters
{
    /// <summary>
    /// Same rows as the base adapter, with every search word highlighted in the code, the short
    /// name and the full name.
    /// </summary>
    public class MeasureUnitsSearchAdapter : MeasureUnitsAdapter
    {
        private readonly Options.QualifierSearchContent _searchContent;

        public MeasureUnitsSearchAdapter(Context context, List<CommonQualifierModel> qualifierDataList, bool nextAll,
            Options.QualifierSearchContent searchContent) : base(context, qualifierDataList, nextAll)
        {
            _searchContent = searchContent;
        }

        protected override void ShowData(AdapterQualifierCommon.ViewHolder tag, CommonQualifierModel model)
        {
            ShowSearched(tag.Code, string.IsNullOrEmpty(model._CodeView) ? " -" : model._CodeView, _searchContent);
            ShowSearched(tag.Text, model._Text, _searchContent);
            ShowSearched(((MeasureUnitsAdapter.ViewHolder)tag).Note, model.Name, _searchContent);
        }
    }
}
