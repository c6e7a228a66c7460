/*
 * Hosts the options pages in a ViewPager with a tab strip, tracks which page is showing, and
 * passes Completed on to each page. OnCreateView wires the adapter, tabs, margin and page
 * listener. OnPageSelected hides the keyboard of the calculation page when the user moves away
 * from it. Completed asks every page that is an OptionsBaseFragment to commit its values.
 */
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using com.refractored;

using Android.Util;
using Android.Views;

using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Adapters;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class OptionsMainFragment: AndroidX.Fragment.App.Fragment, ViewPager.IOnPageChangeListener
    {
        OptionsPagerAdapter _adapter;
        ViewPager _pager;
        PagerSlidingTabStrip _tabs;
        /// <summary>
        /// Last selected page; it starts at 0 to match the CurrentItem set in OnCreateView, which
        /// lets OnPageSelected detect a move away from page 0.
        /// </summary>
        int _currentPosition;
        
        public static OptionsMainFragment NewInstance()
        {
            return new OptionsMainFragment();
        }
        
        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Android.OS.Bundle bundle)
        {
            View rootView = layoutInflater.Inflate(Resource.Layout.FragmentOptionsMain, viewGroup, false);

            _pager = rootView.FindViewById<ViewPager>(Resource.Id.opMainPager);
            _tabs = rootView.FindViewById<PagerSlidingTabStrip>(Resource.Id.opMainPagerTabStrip);

            // The adapter uses ChildFragmentManager, so the pages are nested children of this
            // fragment.
            _adapter = new OptionsPagerAdapter(ChildFragmentManager);
            _pager.Adapter = _adapter;
            // Keeps up to three pages on each side of the current one alive, so their views and
            // uncommitted edits are not torn down while swiping.
            _pager.OffscreenPageLimit = 3;
            _tabs.SetViewPager(_pager);

            // Converts 4 dp to pixels for this screen, e.g. 8 px at a density of 2.0.
            var pageMargin = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 4, Resources.DisplayMetrics);
            _pager.PageMargin = pageMargin;
            _pager.AddOnPageChangeListener(this);
            _pager.CurrentItem = 0;

            return rootView;
        }

        public void OnPageScrollStateChanged(int state) { }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels) 
        {
        }

        public void OnPageSelected(int position)
        {
            // Acts only when leaving page 0, and only if that page is an OptionsCalculateFragment.
            if (position != 0 && _currentPosition == 0) 
            {
                if (_adapter[0] is OptionsCalculateFragment fragmentCalculate)
                    fragmentCalculate.HideKeyboard();
            }
            _currentPosition = position;
        }

        public void Completed()
        {
            // Visits the pages in adapter index order and skips any that are not an
            // OptionsBaseFragment.
            for (int i = 0; i < _adapter.Count; i++)
            {
                if (_adapter[i] is OptionsBaseFragment fragmentOptBase)
                {
                    fragmentOptBase.Completed();
                }
            }
        }
    }
}
