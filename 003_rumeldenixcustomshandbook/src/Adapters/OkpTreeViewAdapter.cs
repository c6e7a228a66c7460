using System.Collections.Generic;
using Android.Content;
using Android.Views;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.Adapters
{
    /// <summary>
    /// Adapter for the tree of the OKP, the all-Russian classifier of products.
    /// </summary>
    public class OkpTreeViewAdapter : AdapterTreeViewCommon
    {
        public OkpTreeViewAdapter(Context context, List<CommonTreeViewQualifierModel> treeDataList, bool nextAll) : base(context, treeDataList, nextAll)
        {
        }

        public OkpTreeViewAdapter(Context context, List<CommonTreeViewQualifierModel> treeDataList, int selPosition)
            : base(context, treeDataList, selPosition)
        {
        }

        protected override void ShowData(ViewHolder tag, CommonTreeViewQualifierModel model)
        {
            tag.LogoIcon.Visibility = ViewStates.Gone;
            ShowText(tag, model);
        }

        /// <summary>
        /// Overridable so that a search variant can mark matches in the code and name.
        /// </summary>
        protected virtual void ShowText(ViewHolder tag, CommonTreeViewQualifierModel model)
        {
            tag.Title.Text = model.Title;
            tag.Text.Text = model.Name;
        }
    }
}
