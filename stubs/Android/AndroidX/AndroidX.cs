// Stand-in for AndroidX.CustomView: the accessibility helper that the picker's views derive from.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Runtime;

namespace AndroidX.CustomView.Widget
{
    [Register("androidx/customview/widget/ExploreByTouchHelper", DoNotGenerateAcw = true)]
    public abstract class ExploreByTouchHelper : Java.Lang.Object
    {
        /// <summary>
        /// The host view is ignored here; the AndroidX helper keeps it as the view whose virtual
        /// children it reports.
        /// </summary>
        protected ExploreByTouchHelper(Android.Views.View host) { }
        protected ExploreByTouchHelper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        protected abstract int GetVirtualViewAt(float x, float y);
        protected abstract void GetVisibleVirtualViews(IList<Java.Lang.Integer> virtualViewIds);
        protected abstract bool OnPerformActionForVirtualView(int virtualViewId, int action, Bundle arguments);
        protected abstract void OnPopulateNodeForVirtualView(int virtualViewId, AndroidX.Core.View.Accessibility.AccessibilityNodeInfoCompat node);
    }
}
