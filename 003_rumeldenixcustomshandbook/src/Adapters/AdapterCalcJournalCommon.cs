/*
 * Supplies the rows of a calculation journal list, building each row view once from the subclass's
 * layout and holder and refilling it whenever the view is reused. GetView first fills the texts
 * through ShowData. It then sets the check marks and the next icon according to whether a
 * DynamicListView has been set, and finally sets the background from the selected position.
 * Setting ListView puts the rows into edit mode. SwapItems, called when a row is dragged, reorders
 * the shared list and then passes both positions to the context if the context implements
 * IOnSwapCallBack.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Com.Nhaarman.Listviewanimations.Itemmanipulation;
using Com.Nhaarman.Listviewanimations.Util;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Models;
using Application = Android.App.Application;

namespace ru.meldenix.customs.handbook.Adapters
{
    /// <summary>
    /// The rows of a calculation journal: each row is the layout QualifierItemID with the
    /// calculation's name, date and payments. While the journal is being edited its list is set
    /// in ListView: every row then shows whether it is checked, and dragging a row swaps it with
    /// its neighbour, which the journal hears through IOnSwapCallBack.
    /// </summary>
    public abstract class AdapterCalcJournalCommon : BaseAdapter, ISwappable
    {
        #region Nested types

        public class ViewHolder : Java.Lang.Object
        {
            public TextView Name;
            public TextView ContractDate;
            public TextView PaymentsAmount;
            public TextView NextIcon;
            public TextView PointIcon;
            public bool Selected;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Loaded once for all journal adapters; each row gets its own drawable made from these,
        /// never these instances themselves.
        /// </summary>
        private static readonly Drawable _defaultBackground;
        private static readonly Drawable _selectedBackground;

        protected readonly List<BaseCalcJournalModel> _qualifierDataList;
        /// <summary>
        /// -1 matches no row, because positions start at 0.
        /// </summary>
        protected int _selectedPosition = -1;
        private readonly LayoutInflater _inflater;
        /// <summary>
        /// Null when the context does not implement IOnSwapCallBack; a swap then only reorders the
        /// list.
        /// </summary>
        private readonly IOnSwapCallBack _swapCallBack;
        private readonly bool _nextAll;
        private DynamicListView _listView;

        #endregion

        #region Constructors

        static AdapterCalcJournalCommon()
        {
            _defaultBackground = ContextCompat.GetDrawable(Application.Context, Resource.Drawable.list_background_state);
            _selectedBackground = ContextCompat.GetDrawable(Application.Context, Resource.Drawable.list_background_state_selected);
        }

        protected AdapterCalcJournalCommon(Context context, List<BaseCalcJournalModel> qualifierDataList, bool nextAll)
        {
            _inflater = LayoutInflater.From(context);
            _swapCallBack = context as IOnSwapCallBack;
            // The caller's list object itself is kept, not a copy, so a swap here also reorders it
            // for the caller.
            _qualifierDataList = qualifierDataList;
            _nextAll = nextAll;
        }

        protected AdapterCalcJournalCommon(Context context, List<BaseCalcJournalModel> qualifierDataList, int selPosition)
            : this(context, qualifierDataList, false)
        {
            _selectedPosition = selPosition;
        }

        #endregion

        #region Abstract members

        protected abstract int QualifierItemID { get; }

        protected abstract ViewHolder CreateNewViewHolder(View convertView);

        #endregion

        #region Properties

        /// <summary>
        /// Setting the list redraws the rows, so that they show their checked state.
        /// </summary>
        public DynamicListView ListView
        {
            set
            {
                _listView = value;
                // The redraw is what shows or hides the check marks; setting null leaves edit mode
                // at this redraw.
                NotifyDataSetChanged();
            }
        }

        public int SelectedPosition
        {
            get => _selectedPosition;
            // The value is only stored: rows show the new selection the next time they are drawn.
            set => _selectedPosition = value;
        }

        #endregion

        #region Adapter

        public override int Count => _qualifierDataList.Count;

        public override bool HasStableIds => true;

        public override Java.Lang.Object GetItem(int position) => _qualifierDataList[position];

        /// <summary>
        /// Ids come from the models rather than from positions, so an id stays with its row after a
        /// swap.
        /// </summary>
        public override long GetItemId(int position) => _qualifierDataList[position]._id;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A reused view already carries its holder; a new view, or one without a ViewHolder
            // tag, is inflated and given a holder.
            if (!(convertView?.Tag is ViewHolder tag))
            {
                convertView = _inflater.Inflate(QualifierItemID, parent, false);
                tag = CreateNewViewHolder(convertView);
                convertView.Tag = tag;
            }

            ShowData(tag, _qualifierDataList[position]);

            if (_listView != null)
            {
                tag.PointIcon.Visibility = ViewStates.Visible;
                tag.PointIcon.SetText(_listView.IsItemChecked(position) ? Resource.String.material_icon_point : Resource.String.icon_circle_outline);
            }
            else
            {
                tag.PointIcon.Visibility = ViewStates.Gone;
            }
            // The next icon shows only outside edit mode, and only when the adapter was made with
            // nextAll.
            tag.NextIcon.Visibility = _nextAll && _listView == null ? ViewStates.Visible : ViewStates.Gone;
            // A reused view keeps its last background, so the background is reset only if the view
            // was drawn selected. For example, with _selectedPosition 3, a view moved from row 3
            // to row 7 has Selected true and gets the default background back. NewDrawable gives
            // each row its own instance from the shared constant state.
            if (position == _selectedPosition)
                convertView.Background = _selectedBackground.GetConstantState().NewDrawable();
            else if (tag.Selected)
                convertView.Background = _defaultBackground.GetConstantState().NewDrawable();
            tag.Selected = position == _selectedPosition;

            return convertView;
        }

        #endregion

        #region Methods

        protected virtual void ShowData(ViewHolder tag, BaseCalcJournalModel model)
        {
            // An empty or null name shows " -", so the column is not blank.
            tag.Name.Text = string.IsNullOrEmpty(model.Name) ? " -" : model.Name;
            tag.ContractDate.Text = model.ContractDate.ToString(CommonConstants.DateFormat);
            tag.PaymentsAmount.Text = CustomsRuleLibrary.GetTableCostVisual(model.CustomsPaymentsAmount);
        }

        /// <summary>
        /// The rows are swapped in the journal's list itself before the journal is told.
        /// </summary>
        public void SwapItems(int firstPosition, int secondPosition)
        {
            var item = _qualifierDataList[firstPosition];
            _qualifierDataList[firstPosition] = _qualifierDataList[secondPosition];
            _qualifierDataList[secondPosition] = item;
            // Example: swapping positions 1 and 2 turns [A, B, C] into [A, C, B], and then
            // OnSwap(1, 2) is called.
            _swapCallBack?.OnSwap(firstPosition, secondPosition);
        }

        #endregion
    }
}
