/*
 * Tree-view adapter for customs hierarchy entries, built on AdapterTreeViewCommon. ShowData picks
 * a logo glyph from the entry's level, then calls the virtual ShowText to set the title and name
 * text.
 */
using Android.Content;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;
using System.Collections.Generic;

namespace ru.meldenix.customs.handbook.Adapters
{
    public class CustomsTreeViewAdapter : AdapterTreeViewCommon
    {
        public CustomsTreeViewAdapter(Context context, List<CommonTreeViewQualifierModel> treeDataList, bool nextAll) : base(context, treeDataList, nextAll)
        {
        }

        public CustomsTreeViewAdapter(Context context, List<CommonTreeViewQualifierModel> treeDataList, int selPosition)
            : base(context, treeDataList, selPosition)
        {
        }

        protected override void ShowData(ViewHolder tag, CommonTreeViewQualifierModel model)
        {
            // Levels not listed here leave LogoIcon as it is, so a recycled row keeps its previous
            // icon.
            switch (model.Level)
            {
                case CustomLevel.clFts:
                    tag.LogoIcon.SetText(Resource.String.logoSmall);
                    break;
                case CustomLevel.clFtsSubs:
                    tag.LogoIcon.SetText(Resource.String.logoMiddle);
                    break;
                case CustomLevel.clRtu:
                    tag.LogoIcon.SetText(Resource.String.logoLarge);
                    break;
                case CustomLevel.clCustom:
                    tag.LogoIcon.SetText(Resource.String.icCustom);
                    break;
                case CustomLevel.clCustPoint:
                    tag.LogoIcon.SetText(Resource.String.icCustomPoint);
                    break;
            }

            ShowText(tag, model);
        }

        /// <summary>
        /// Title comes from the model's Title and body text from its Name.
        /// </summary>
        protected virtual void ShowText(ViewHolder tag, CommonTreeViewQualifierModel model)
        {
            tag.Title.Text = model.Title;
            tag.Text.Text = model.Name;
        }
    }
}
