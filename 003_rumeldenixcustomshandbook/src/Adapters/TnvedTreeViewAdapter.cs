using System.Collections.Generic;
using Android.Content;
using Android.Views;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.Adapters
{
    /// <summary>
    /// Adapter for the commodity code tree. The codes of positions, subpositions and goods are
    /// shown in groups of digits, as the tariff prints them.
    /// </summary>
    public class TnvedTreeViewAdapter : AdapterTreeViewCommon
    {
        public TnvedTreeViewAdapter(Context context, List<CommonTreeViewQualifierModel> treeDataList, bool nextAll) : base(context, treeDataList, nextAll)
        {
        }

        public TnvedTreeViewAdapter(Context context, List<CommonTreeViewQualifierModel> treeDataList, int selPosition)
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
            tag.Title.Text = TitleView(model);
            tag.Text.Text = model.Name;
        }

        protected static string TitleView(CommonTreeViewQualifierModel model) =>
            ((TnvedLevel)model.Level & (TnvedLevel.tlPos | TnvedLevel.tlSubPos | TnvedLevel.tlCode)) != 0
                ? CustomsRuleLibrary.GoodsCodeTypographicView(model.Title, false)
                : model.Title;
    }
}
