using System;
using System.Collections.Generic;
using Android.Content;
using Android.Text;
using Android.Views;
using AndroidX.Core.Content;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using Application = Android.App.Application;
using Color = Android.Graphics.Color;

namespace ru.meldenix.customs.handbook.Adapters
{
    /// <summary>
    /// Search variant of the OkpD2 tree adapter: highlights every space-separated search word in
    /// the code and in the name.
    /// </summary>
    public class OkpD2TreeViewSearchAdapter : OkpD2TreeViewAdapter
    {
        private readonly Context _context;
        private readonly Options.QualifierSearchContent _searchContent;

        public OkpD2TreeViewSearchAdapter(Context context, List<CommonTreeViewQualifierModel> treeDataList, bool nextAll, Options.QualifierSearchContent searchContent) : base(context, treeDataList, nextAll)
        {
            _context = context;
            _searchContent = searchContent;
        }

        /// <summary>
        /// Empty models render a fixed "not found" row and skip highlighting entirely.
        /// </summary>
        protected override void ShowText(AdapterTreeViewCommon.ViewHolder tag, CommonTreeViewQualifierModel model)
        {
            if (model.IsEmpty())
            {
                tag.NextIcon.Visibility = ViewStates.Gone;
                tag.Title.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.colorDarkOrange)));
                tag.Title.SetTextSize(Android.Util.ComplexUnitType.Px, Application.Context.Resources.GetDimension(Resource.Dimension.text_14sp));
                tag.Title.Text = "[не найдено]";
                tag.Text.Text = string.Empty;
                return;
            }
            var comparison = _searchContent.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            var title = model.Title ?? string.Empty;
            var name = model.Name ?? string.Empty;
            var titleSpan = new SpannableString(title);
            var nameSpan = new SpannableString(name);
            bool findTitle = false, findName = false;
            foreach (var search in CommonUtil.CharOne(' ', _searchContent.SearchValue).Split(' '))
            {
                var find = CommonUtil.PreparingDirtyFind(search);
                if (string.IsNullOrEmpty(find))
                    continue;
                // Only the first hit in the code is marked, while the name marks every one.
                var index = title.IndexOf(find, comparison);
                if (index >= 0)
                {
                    findTitle = true;
                    titleSpan.SetSpan(ViewUtils.SearchedDecorate, index, index + find.Length, SpanTypes.ExclusiveExclusive);
                }
                index = name.IndexOf(find, comparison);
                while (index >= 0)
                {
                    findName = true;
                    nameSpan.SetSpan(ViewUtils.SearchedDecorate, index, index + find.Length, SpanTypes.ExclusiveExclusive);
                    index = name.IndexOf(find, index + find.Length, comparison);
                }
            }
            if (findTitle)
                tag.Title.TextFormatted = titleSpan;
            else
                tag.Title.Text = title;
            if (findName)
                tag.Text.TextFormatted = nameSpan;
            else
                tag.Text.Text = name;
        }
    }
}
