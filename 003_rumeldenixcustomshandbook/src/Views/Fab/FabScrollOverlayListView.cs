/*
 * Turns a ListView's scroll callbacks into OnScrollUp or OnScrollDown calls on the shared overlay
 * base. When the first visible row changes, the direction comes from comparing row indexes. While
 * the same row stays on top, it comes from that row's pixel offset, and only a move larger than
 * the threshold counts. LastScrollY and PreviousFirstVisibleItem carry state between callbacks and
 * both start at 0.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Views.Fab
{
    class FabScrollOverlayListView : FabScrollOverlayCommon, AbsListView.IOnScrollListener
    {
        public int LastScrollY { get; set; }
        public int PreviousFirstVisibleItem { get; set; }
        
        public FabScrollOverlayListView(View scrollView, View fab, int scrollThreshold)
            : base(scrollView, fab, scrollThreshold)
        {
            ((ListView)_scrollView).SetOnScrollListener(this);
        }

        public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
        {
            if (totalItemCount == 0)
                return;
            
            // With the same top row, the top child's Top offsets are compared. For example, with
            // threshold 4, LastScrollY 0 and a new value of -10, the delta is 10, and since 0 >
            // -10 the content moved up, so OnScrollUp runs.
            if (IsSameRow(firstVisibleItem))
            {
                int newScrollY = GetTopItemScrollY();
                bool isSignificantDelta = Math.Abs(LastScrollY - newScrollY) > _scrollThreshold;
                if (isSignificantDelta)
                {
                    if (LastScrollY > newScrollY)
                        OnScrollUp();
                    else
                        OnScrollDown();
                }
                LastScrollY = newScrollY;
                return;
            }

            if (firstVisibleItem > PreviousFirstVisibleItem)
                OnScrollUp();
            else
                OnScrollDown();

            LastScrollY = GetTopItemScrollY();
            PreviousFirstVisibleItem = firstVisibleItem;
        }

        public void OnScrollStateChanged(AbsListView view, [GeneratedEnum] ScrollState scrollState)
        {
        }

        bool IsSameRow(int firstVisibleItem)
        {
            return firstVisibleItem == PreviousFirstVisibleItem;
        }

        int GetTopItemScrollY()
        {
            if (_scrollView == null || ((ListView)_scrollView).GetChildAt(0) == null) return 0;
            return ((ListView)_scrollView).GetChildAt(0).Top;
        }
    }
}
