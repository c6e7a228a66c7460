/*
 * Supplies the rows of one level of a classifier tree from a fixed row layout, so subclasses
 * supply only ShowData. GetView creates the holder itself and sets the logo and the next icon to
 * their default states. It then lets ShowData fill the row and change those two icons, and finally
 * sets the background from the selected position. The list passed in is kept as is and indexed
 * directly by position.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using ru.meldenix.customs.handbook.Models;
using Application = Android.App.Application;

namespace ru.meldenix.customs.handbook.Adapters
{
    /// <summary>
    /// The rows of a level of a classifier tree: each shows the node's logo, code and name, and a
    /// next icon when the node has children. Made with nextAll, every row shows it (a found list,
    /// whose rows lead into the tree); made with a position, that row is drawn as the selected
    /// one.
    /// </summary>
    public abstract class AdapterTreeViewCommon : BaseAdapter
    {
        #region Nested types

        public class ViewHolder : Java.Lang.Object
        {
            public TextView LogoIcon;
            public TextView Title;
            public TextView Text;
            public TextView NextIcon;
            public bool Selected;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Shared by all tree adapters; each row gets its own drawable made from these.
        /// </summary>
        private static readonly Drawable _defaultBackground;
        private static readonly Drawable _selectedBackground;

        protected readonly List<CommonTreeViewQualifierModel> _treeDataList;
        private readonly LayoutInflater _inflater;
        private readonly bool _nextAll;
        /// <summary>
        /// -1 matches no position, so adapters made with nextAll mark no row as selected.
        /// </summary>
        private readonly int _selectedPosition = -1;

        #endregion

        #region Constructors

        static AdapterTreeViewCommon()
        {
            _defaultBackground = ContextCompat.GetDrawable(Application.Context, Resource.Drawable.list_background_state);
            _selectedBackground = ContextCompat.GetDrawable(Application.Context, Resource.Drawable.list_background_state_selected);
        }

        protected AdapterTreeViewCommon(Context context, List<CommonTreeViewQualifierModel> treeDataList, bool nextAll)
        {
            _inflater = LayoutInflater.From(context);
            _treeDataList = treeDataList;
            _nextAll = nextAll;
        }

        protected AdapterTreeViewCommon(Context context, List<CommonTreeViewQualifierModel> treeDataList, int selPosition)
            : this(context, treeDataList, false)
        {
            _selectedPosition = selPosition;
        }

        #endregion

        #region Adapter

        public override int Count => _treeDataList.Count;

        public override bool HasStableIds => true;

        public override Java.Lang.Object GetItem(int position) => _treeDataList[position];

        /// <summary>
        /// Ids come from the node models, so they stay with a node whatever its position.
        /// </summary>
        public override long GetItemId(int position) => _treeDataList[position]._id;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A reused view already carries its holder; any other view is replaced by a newly
            // inflated tree row.
            if (!(convertView?.Tag is ViewHolder tag))
            {
                convertView = _inflater.Inflate(Resource.Layout.tree_view_item, parent, false);
                tag = new ViewHolder
                {
                    LogoIcon = convertView.FindViewById<TextView>(Resource.Id.treeViewItemLogo),
                    Title = convertView.FindViewById<TextView>(Resource.Id.treeViewItemCode),
                    Text = convertView.FindViewById<TextView>(Resource.Id.treeViewItemName),
                    NextIcon = convertView.FindViewById<TextView>(Resource.Id.treeViewItemIcon)
                };
                convertView.Tag = tag;
            }

            var model = _treeDataList[position];
            // Set before ShowData, which may hide them for a row of its own kind.
            tag.LogoIcon.Visibility = ViewStates.Visible;
            // Invisible, unlike Gone, keeps the icon's space, so codes and names line up on rows
            // with and without children.
            tag.NextIcon.Visibility = _nextAll || model.HasChild ? ViewStates.Visible : ViewStates.Invisible;
            ShowData(tag, model);

            // A reused view keeps its last background, so it is reset only if it was drawn
            // selected. For example, with _selectedPosition 0, a view moved from row 0 to row 5
            // gets the default background back.
            if (position == _selectedPosition)
                convertView.Background = _selectedBackground.GetConstantState().NewDrawable();
            else if (tag.Selected)
                convertView.Background = _defaultBackground.GetConstantState().NewDrawable();
            tag.Selected = position == _selectedPosition;

            return convertView;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills the code and name, and may hide or change the logo and next icon that were set
        /// just before it is called.
        /// </summary>
        protected abstract void ShowData(ViewHolder tag, CommonTreeViewQualifierModel model);

        #endregion
    }
}
