/*
 * Feeds the animated expandable glossary list: groups are ApuGroupItem entries and children are
 * their Items. A group's children are loaded from GlossaryContent the first time that group's view
 * is built, so GetRealChildrenCount reports zero for a group until then. Group rows use one of two
 * layouts, depending on whether the group has a title; child rows use a single layout. An optional
 * selected group or child gets a highlight background. ShowText fills the text fields and is
 * virtual so search subclasses can add highlighting.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.GlossaryCommon;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using static ru.meldenix.customs.handbook.Views.AnimatedExpandableListView;
using Application = Android.App.Application;

namespace ru.meldenix.customs.handbook.Adapters
{
    public class GlossaryListViewAdapter : AnimatedExpandableListAdapter
    {
        /// <summary>
        /// Loaded once from the application context and shared by all instances; each row gets its
        /// own copy through GetConstantState().NewDrawable(), so rows do not share one drawable
        /// instance.
        /// </summary>
        private static readonly Drawable _defaultBackground;
        private static readonly Drawable _selectedBackground;
        /// <summary>
        /// -1 means nothing is selected; only the second constructor sets these.
        /// </summary>
        private readonly int _selectedGroupPosition = -1;
        private readonly int _selectedPosition = -1;
        private readonly LayoutInflater _inflater;
        private List<ApuGroupItem> _glossaryList;

        static GlossaryListViewAdapter()
        {
            _defaultBackground = ContextCompat.GetDrawable(Application.Context, Resource.Drawable.transparent);
            _selectedBackground = ContextCompat.GetDrawable(Application.Context, Resource.Drawable.selectable_background_gloss);
        }
        public GlossaryListViewAdapter(Context context, List<ApuGroupItem> glossaryList, bool needNext)
        {
            _inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            _glossaryList = glossaryList;
        }

        /// <summary>
        /// A selectedPosition below zero selects the group row itself; otherwise the child at that
        /// position in that group is selected.
        /// </summary>
        public GlossaryListViewAdapter(Context context, List<ApuGroupItem> glossaryList, int selectedGroupPosition, int selectedPosition) : this(context, glossaryList, false)
        {
            _selectedGroupPosition = selectedGroupPosition;
            _selectedPosition = selectedPosition;
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return _glossaryList[groupPosition].Items[childPosition].Cast<Java.Lang.Object>();
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return _glossaryList[groupPosition].Cast<Java.Lang.Object>();
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            ApuGroupItem groupItem = GetGroup(groupPosition).Cast<ApuGroupItem>();
            // Children are loaded only when the group reports children and none are loaded yet,
            // and are stored in groupItem.Items so later binds skip the query. If the query
            // returns nothing, it runs again on the next bind.
            if (groupItem.HasChilds && groupItem.Items.Count == 0)
            {
                List<ApuTreeViewQualifierModel> list = GlossaryContent.GetGlossaryQualifierLeveList(groupItem.Index);
                foreach (ApuTreeViewQualifierModel apuTreeViewQualifierModel in list)
                {
                    ApuChildItem apuChildItem = new ApuChildItem()
                    {
                        Title = apuTreeViewQualifierModel.Title,
                        Name = apuTreeViewQualifierModel.Name,
                        Detail = apuTreeViewQualifierModel.DetailName,
                        Index = apuTreeViewQualifierModel.Index
                    };
                    groupItem.Items.Add(apuChildItem);
                }
            }

            // A recycled holder is reused only if its layout kind matches: the untitled layout has
            // no Title view, so when Title presence disagrees with whether the group has a title,
            // a fresh view is inflated.
            ViewHolder viewHolder = convertView?.Tag.Cast<ViewHolder>();
            // проверим пошли данные или нет
            if (viewHolder == null || (viewHolder.Title == null) != string.IsNullOrEmpty(groupItem.Title))
            {
                viewHolder = new ViewHolder();
                if (string.IsNullOrEmpty(groupItem.Title))
                {
                    convertView = _inflater.Inflate(Resource.Layout.LayoutGroupListView, parent, false);
                    viewHolder.Text = convertView.FindViewById<TextView>(Resource.Id.text);
                    viewHolder.Indicator = convertView.FindViewById<TextView>(Resource.Id.icon);
                }
                else
                {
                    convertView = _inflater.Inflate(Resource.Layout.GlossaryListViewGroupWithPriority, parent, false);
                    viewHolder.Title = convertView.FindViewById<TextView>(Resource.Id.title);
                    viewHolder.Text = convertView.FindViewById<TextView>(Resource.Id.text);
                }
                convertView.Tag = viewHolder.Cast<Java.Lang.Object>();
            }

            ShowText(viewHolder, groupItem);

            if (string.IsNullOrEmpty(groupItem.Title))
            {
                // Indicator exists only in the untitled group layout, which is why the plus/minus
                // sign is set only there.
                viewHolder.Indicator.SetText(isExpanded ? Resource.String.icon_minus_sign : Resource.String.icon_plus_sign);
            }
            // Set bg true position
            if (groupPosition == _selectedGroupPosition && _selectedPosition < 0)
            {
                // Above API 15 the Background property is set; older versions use
                // SetBackgroundDrawable.
                if ((int) Build.VERSION.SdkInt > 15)
                {
                    convertView.Background = _selectedBackground.GetConstantState().NewDrawable();
                }
                else
                {
                    convertView.SetBackgroundDrawable(_selectedBackground.GetConstantState().NewDrawable());
                }
                viewHolder.Selected = true;
            }
            else if (viewHolder.Selected)
            {
                if ((int) Build.VERSION.SdkInt > 15)
                {
                    convertView.Background = _defaultBackground.GetConstantState().NewDrawable();
                }
                else
                {
                    convertView.SetBackgroundDrawable(_defaultBackground.GetConstantState().NewDrawable());
                }
                viewHolder.Selected = false;
            }

            return convertView;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public override int GroupCount
        {
            get { return _glossaryList.Count(); }
        }

        public override bool HasStableIds
        {
            get { return true; }
        }

        public override View GetRealChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            ApuChildItem childItem = GetChild(groupPosition, childPosition).Cast<ApuChildItem>();
            ViewHolder viewHolder;
            if (convertView == null)
            {
                convertView = _inflater.Inflate(Resource.Layout.LayoutChildListView, parent, false);
                viewHolder = new ViewHolder
                {
                    Title = convertView.FindViewById<TextView>(Resource.Id.title),
                    Text = convertView.FindViewById<TextView>(Resource.Id.text),
                    Indicator = convertView.FindViewById<TextView>(Resource.Id.indicator)
                };
                convertView.Tag = viewHolder.Cast<Java.Lang.Object>();
            }
            else
            {
                viewHolder = convertView.Tag.Cast<ViewHolder>();
            }

            ShowText(viewHolder, childItem);
            // Set bg if list position true
            if (groupPosition == _selectedGroupPosition && childPosition == _selectedPosition)
            {
                if ((int) Build.VERSION.SdkInt > 15)
                {
                    convertView.Background = _selectedBackground.GetConstantState().NewDrawable();
                }
                else
                {
                    convertView.SetBackgroundDrawable(_selectedBackground.GetConstantState().NewDrawable());
                }
                viewHolder.Selected = true;
            }
            else if (viewHolder.Selected)
            {
                if ((int) Build.VERSION.SdkInt > 15)
                {
                    convertView.Background = _defaultBackground.GetConstantState().NewDrawable();
                }
                else
                {
                    convertView.SetBackgroundDrawable(_defaultBackground.GetConstantState().NewDrawable());
                }
                viewHolder.Selected = false;
            }

            return convertView;
        }

        public override int GetRealChildrenCount(int position)
        {
            // Counts only the children loaded so far, which GetGroupView fills in the first time
            // the group is bound.
            return _glossaryList[position].Items.Count();
        }

        /// <summary>
        /// The title goes through GoodsCodeTypographicView. A group item shows its name, plus its
        /// detail with the name part in bold; a child shows "- " followed by its detail, or its
        /// name when there is no detail.
        /// </summary>
        protected virtual void ShowText(ViewHolder tag, ApuChildItem model)
        {
            if (!string.IsNullOrEmpty(model.Title))
            {
                tag.Title.Text = CustomsRuleLibrary.GoodsCodeTypographicView(model.Title, false);
            }
            else if (tag.Title != null)
            {
                tag.Title.Text = string.Empty;
            }
            if (model is ApuGroupItem)
            {
                string detail = model.Name;
                if (!string.IsNullOrEmpty(model.Detail))
                {
                    detail += " " + model.Detail;
                    Android.Text.SpannableString trueName = new Android.Text.SpannableString(detail);
                    // Bold covers the first Name.Length characters, which is the name itself: name
                    // "Wool" and detail "raw" give "Wool raw" with 0..4 bold.
                    trueName.SetSpan(new Android.Text.Style.StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, model.Name.Length, Android.Text.SpanTypes.ExclusiveExclusive);
                    tag.Text.TextFormatted = trueName;
                }
                else
                {
                    tag.Text.Text = detail;
                }
            }
            else
            {
                tag.Text.Text = "- " + (!string.IsNullOrEmpty(model.Detail) ? model.Detail : model.Name);
            }
        }

        /// <summary>
        /// Selected records whether the row currently carries the highlight background, so
        /// GetGroupView and GetRealChildView only reset backgrounds that need it.
        /// </summary>
        public class ViewHolder
        {
            public TextView Title;
            public TextView Text;
            public TextView Indicator;
            public bool Selected;
        }
    }
}
