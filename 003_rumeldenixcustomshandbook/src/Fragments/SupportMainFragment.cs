/*
 * Hosts the Support section as a view pager with a sliding tab strip. SupportPagerAdapter supplies
 * the pages through the child fragment manager, so the page fragments belong to this fragment and
 * not to the activity.
 */
namespace ru.meldenix.customs.handbook.Fragments
{
    using Android.OS;
    using Android.Util;
    using Android.Views;


    using AndroidX.Fragment.App;
    using ViewPager = AndroidX.ViewPager.Widget.ViewPager;

    using ru.meldenix.customs.handbook.Adapters;
    using ru.meldenix.customs.handbook.Fragments;

    using Resource = ru.meldenix.customs.handbook.Resource;

    using com.refractored;

    public class SupportMainFragment : Fragment
    {
        private ViewPager _pager;
        private PagerSlidingTabStrip _tabs;

        private SupportPagerAdapter _adapter;

        //---------------------------------------------------------------------------------------------------------
        public static SupportMainFragment NewInstance() => new SupportMainFragment();

        //---------------------------------------------------------------------------------------------------------
        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            View view = layoutInflater.Inflate(Resource.Layout.support_tab_fragment, viewGroup, false);

            _pager = view.FindViewById<ViewPager>(Resource.Id.pager);
            _tabs = view.FindViewById<PagerSlidingTabStrip>(Resource.Id.tabs);

            // Uses the child fragment manager for the page fragments.
            _adapter = new SupportPagerAdapter(ChildFragmentManager);

            _pager.Adapter = _adapter;
            // Keeps up to two pages on each side of the current one alive instead of recreating
            // them while swiping.
            _pager.OffscreenPageLimit = 2;
            // The tab strip builds its tabs from the pager's adapter, so the adapter is set first.
            _tabs.SetViewPager(_pager);

            // Converts 4 dp to pixels for the gap between pages; a screen density of 2.0 gives 8
            // px.
            int pageMargin = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 4f, Resources.DisplayMetrics);

            _pager.PageMargin = pageMargin;


            // Always opens on the first page.
            _pager.CurrentItem = 0;

            return view;
        }
    }
}
