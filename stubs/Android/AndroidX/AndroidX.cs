// Stand-in for the AndroidX libraries of the host: fragments and their manager, and the
// accessibility helper that the picker's views derive from.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Runtime;

namespace AndroidX.Fragment.App
{
    [Register("androidx/fragment/app/Fragment", DoNotGenerateAcw = true)]
    public class Fragment : Java.Lang.Object
    {
        public Fragment() { }
        protected Fragment(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public string Tag { get; internal set; }
        public FragmentManager FragmentManager { get; internal set; }
        public Bundle Arguments { get; set; }
    }

    [Register("androidx/fragment/app/DialogFragment", DoNotGenerateAcw = true)]
    public class DialogFragment : Fragment
    {
        public DialogFragment() { }
        protected DialogFragment(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        /// <summary>Adds the dialog to the manager under its tag, where FindFragmentByTag finds it.</summary>
        public virtual void Show(FragmentManager manager, string tag) => manager.Add(this, tag);

        public virtual void Dismiss() => FragmentManager?.Remove(this);
    }

    [Register("androidx/fragment/app/FragmentManager", DoNotGenerateAcw = true)]
    public class FragmentManager : Java.Lang.Object
    {
        readonly List<Fragment> _fragments = new List<Fragment>();

        public FragmentManager() { }

        public IList<Fragment> Fragments => _fragments.ToList();

        internal void Add(Fragment fragment, string tag)
        {
            fragment.Tag = tag;
            fragment.FragmentManager = this;
            _fragments.Remove(fragment);
            _fragments.Add(fragment);
        }

        internal void Remove(Fragment fragment)
        {
            _fragments.Remove(fragment);
            fragment.FragmentManager = null;
        }

        public Fragment FindFragmentByTag(string tag) => _fragments.LastOrDefault(f => f.Tag == tag);
    }
}

namespace AndroidX.CustomView.Widget
{
    [Register("androidx/customview/widget/ExploreByTouchHelper", DoNotGenerateAcw = true)]
    public abstract class ExploreByTouchHelper : Java.Lang.Object
    {
        protected ExploreByTouchHelper(Android.Views.View host) { }
        protected ExploreByTouchHelper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        protected abstract int GetVirtualViewAt(float x, float y);
        protected abstract void GetVisibleVirtualViews(IList<Java.Lang.Integer> virtualViewIds);
        protected abstract bool OnPerformActionForVirtualView(int virtualViewId, int action, Bundle arguments);
        protected abstract void OnPopulateNodeForVirtualView(int virtualViewId, AndroidX.Core.View.Accessibility.AccessibilityNodeInfoCompat node);
    }
}
