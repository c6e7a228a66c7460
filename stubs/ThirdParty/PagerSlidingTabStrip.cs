// Stand-in for the PagerSlidingTabStrip binding (namespace com.refractored): a horizontal strip of
// tabs over an AndroidX ViewPager. Each tab is a text view showing its page's title, so the
// device's screen prints the titles and its "tap <title>" taps a tab; a tap on a tab shows that
// page, and the strip follows the pager's page changes and its adapter's changes.
using System;
using Android.Content;
using Android.Database;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;

namespace com.refractored
{
    [Register("com/refractored/PagerSlidingTabStrip", DoNotGenerateAcw = true)]
    public class PagerSlidingTabStrip : HorizontalScrollView
    {
        readonly LinearLayout _tabsContainer;
        readonly PageListener _pageListener;
        readonly AdapterObserver _adapterObserver;
        ViewPager _pager;

        public PagerSlidingTabStrip(Context context) : this(context, null) { }

        public PagerSlidingTabStrip(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        public PagerSlidingTabStrip(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            FillViewport = true;
            _tabsContainer = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            AddView(_tabsContainer, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            _pageListener = new PageListener(this);
            _adapterObserver = new AdapterObserver(this);
        }

        protected PagerSlidingTabStrip(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>Hears the pager's page changes after the strip has followed them.</summary>
        public ViewPager.IOnPageChangeListener OnPageChangeListener { get; set; }

        /// <summary>Shows a tab for each page of the pager's adapter and follows the pager from now on.</summary>
        public void SetViewPager(ViewPager pager)
        {
            if (pager.Adapter == null)
                throw new Java.Lang.IllegalStateException("ViewPager does not have adapter instance.");
            _pager?.RemoveOnPageChangeListener(_pageListener);
            _pager?.Adapter?.UnregisterDataSetObserver(_adapterObserver);
            _pager = pager;
            pager.Adapter.RegisterDataSetObserver(_adapterObserver);
            pager.AddOnPageChangeListener(_pageListener);
            BuildTabs();
        }

        /// <summary>Builds the tabs again from the adapter's page titles.</summary>
        void BuildTabs()
        {
            _tabsContainer.RemoveAllViews();
            var adapter = _pager.Adapter;
            for (int position = 0; position < adapter.Count; position++)
                AddTab(position, adapter.GetPageTitleFormatted(position));
            UpdateSelection(_pager.CurrentItem);
        }

        void AddTab(int position, Java.Lang.ICharSequence title)
        {
            var tab = new TextView(Context) { Focusable = true, Gravity = GravityFlags.Center };
            tab.TextFormatted = title ?? new Java.Lang.String(string.Empty);
            tab.SetSingleLine();
            tab.Click += (sender, e) => PerformTabClick(position);
            _tabsContainer.AddView(tab, position, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent));
        }

        /// <summary>Input: a tap on the tab at position: the pager shows that page.</summary>
        public void PerformTabClick(int position)
        {
            if (_pager == null || position < 0 || position >= _tabsContainer.ChildCount)
                throw new ArgumentOutOfRangeException(nameof(position), $"No tab {position} in {this}");
            if (_pager.CurrentItem != position)
                _pager.CurrentItem = position;
        }

        void UpdateSelection(int position)
        {
            for (int i = 0; i < _tabsContainer.ChildCount; i++)
                _tabsContainer.GetChildAt(i).Selected = i == position;
            var tab = _tabsContainer.GetChildAt(position);
            if (tab != null)
                ScrollTo(tab.Left, 0);
        }

        sealed class PageListener : Java.Lang.Object, ViewPager.IOnPageChangeListener
        {
            readonly PagerSlidingTabStrip _strip;

            public PageListener(PagerSlidingTabStrip strip) { _strip = strip; }

            public void OnPageScrollStateChanged(int state) => _strip.OnPageChangeListener?.OnPageScrollStateChanged(state);

            public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels) =>
                _strip.OnPageChangeListener?.OnPageScrolled(position, positionOffset, positionOffsetPixels);

            public void OnPageSelected(int position)
            {
                _strip.UpdateSelection(position);
                _strip.OnPageChangeListener?.OnPageSelected(position);
            }
        }

        sealed class AdapterObserver : DataSetObserver
        {
            readonly PagerSlidingTabStrip _strip;

            public AdapterObserver(PagerSlidingTabStrip strip) { _strip = strip; }

            public override void OnChanged() => _strip.BuildTabs();
        }
    }
}
