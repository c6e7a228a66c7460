// Stand-in for the ListViewAnimations binding (namespaces Com.Nhaarman.Listviewanimations.*): the
// DynamicListView, a list view whose rows can be dragged to another place, and Swappable, the
// adapter that swaps the rows the drag passes. The device's "drag" command moves a row with
// DragTo after the app has started the drag (StartDragging, on a long tap of the row); any other
// input lifts the finger (Lift).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Com.Nhaarman.Listviewanimations.Util;

namespace Com.Nhaarman.Listviewanimations.Util
{
    /// <summary>An adapter whose items can trade places, as a dragged row passes another.</summary>
    [Register("com/nhaarman/listviewanimations/util/Swappable", "", "Com.Nhaarman.Listviewanimations.Util.ISwappableInvoker")]
    public interface ISwappable : IJavaObject
    {
        void SwapItems(int positionOne, int positionTwo);
    }
}

namespace Com.Nhaarman.Listviewanimations.Itemmanipulation
{
    [Register("com/nhaarman/listviewanimations/itemmanipulation/DynamicListView", DoNotGenerateAcw = true)]
    public class DynamicListView : ListView, Device.IDragList
    {
        bool _dragAndDropEnabled;
        int _draggedPosition = InvalidPosition;

        public DynamicListView(Context context) : base(context) { }
        public DynamicListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public DynamicListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected DynamicListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>A new adapter ends a drag in progress.</summary>
        public override IListAdapter Adapter
        {
            get => base.Adapter;
            set
            {
                _draggedPosition = InvalidPosition;
                base.Adapter = value;
            }
        }

        /// <summary>Lets the app start dragging rows.</summary>
        public void EnableDragAndDrop() => _dragAndDropEnabled = true;

        /// <summary>
        /// Picks up the row at position, as the finger holding it starts a drag. Nothing happens
        /// while drag and drop is not enabled, while another row is dragged, or for a position
        /// out of the list.
        /// </summary>
        public void StartDragging(int position)
        {
            if (!_dragAndDropEnabled || _draggedPosition != InvalidPosition)
                return;
            if (Adapter == null)
                throw new Java.Lang.IllegalStateException("This DynamicListView has no adapter set!");
            if (position < 0 || position >= Adapter.Count)
                return;
            _draggedPosition = position;
        }

        /// <summary>Input: the finger lifts where it picked the row up, which ends the drag.</summary>
        public void Lift() => _draggedPosition = InvalidPosition;

        /// <summary>
        /// Input: the finger moves the dragged row to position and lifts. The row passes the rows
        /// on its way one by one; for each the adapter swaps the two items and the list is
        /// redrawn, as on Android.
        /// </summary>
        public void DragTo(int position)
        {
            if (_draggedPosition == InvalidPosition)
                throw new InvalidOperationException($"No row of {this} is being dragged");
            var swappable = Adapter as ISwappable ?? throw new InvalidCastException("The adapter of a DynamicListView must implement Swappable to move rows");
            position = Math.Max(0, Math.Min(position, Adapter.Count - 1));
            try
            {
                while (_draggedPosition != position)
                {
                    int next = _draggedPosition + Math.Sign(position - _draggedPosition);
                    swappable.SwapItems(_draggedPosition, next);
                    _draggedPosition = next;
                    (Adapter as BaseAdapter)?.NotifyDataSetChanged();
                }
            }
            finally
            {
                _draggedPosition = InvalidPosition;
            }
        }
    }
}
