using System.Collections.Generic;
using Android.Content;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.Adapters
{
    /// <summary>
    /// Trademark rows with every search word highlighted in the number, the name, the classes and
    /// code, the goods, the owner and the note.
    /// </summary>
    public class IntelPropsSearchAdapter : IntelPropsAdapter
    {
        private readonly Options.QualifierSearchContent _searchContent;

        public IntelPropsSearchAdapter(Context context, List<CommonQualifierModel> qualifierDataList, bool nextAll,
            Options.QualifierSearchContent searchContent) : base(context, qualifierDataList, nextAll)
        {
            _searchContent = searchContent;
        }

        /// <summary>
        /// The base fills the row first; only the texts that can match are shown again with their
        /// matches marked. An unnamed mark keeps its generic label unmarked.
        /// </summary>
        protected override void ShowData(AdapterQualifierCommon.ViewHolder tag, CommonQualifierModel model)
        {
            base.ShowData(tag, model);
            var viewHolder = (IntelPropsAdapter.ViewHolder) tag;
            var value = (IntelPropertyModel) model;
            ShowSearched(viewHolder.Number, value.RegNumber, _searchContent);
            if (!string.IsNullOrEmpty(value.Name))
                ShowSearched(viewHolder.TmText, value.Name, _searchContent);
            ShowSearched(viewHolder.Code, string.IsNullOrEmpty(value._CodeView) ? " -" : value._CodeView, _searchContent);
            ShowSearched(viewHolder.Text, value._Text, _searchContent);
            ShowSearched(viewHolder.Owner, value.UnEscapeOwnerName, _searchContent);
            ShowSearched(viewHolder.TmNote, value.UnEscapeNote, _searchContent);
        }
    }
}
