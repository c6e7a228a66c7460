// Stand-in for AndroidX.Activity, AndroidX.AppCompat, AndroidX.DrawerLayout and AndroidX.ViewPager:
// the back-press dispatcher and activity results, app-compat activities with their action bar and
// action modes, the toolbar, the drawer layout and the view pager with its adapters.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.Activity
{
    [Register("androidx/activity/OnBackPressedCallback", DoNotGenerateAcw = true)]
    public abstract class OnBackPressedCallback : Java.Lang.Object
    {
        protected OnBackPressedCallback(bool enabled) { Enabled = enabled; }

        public bool Enabled { get; set; }

        public abstract void HandleOnBackPressed();
    }

    /// <summary>Back goes to the last enabled callback; with none, the activity finishes.</summary>
    [Register("androidx/activity/OnBackPressedDispatcher", DoNotGenerateAcw = true)]
    public sealed class OnBackPressedDispatcher : Java.Lang.Object
    {
        readonly List<OnBackPressedCallback> _callbacks = new List<OnBackPressedCallback>();
        readonly Action _fallback;

        internal OnBackPressedDispatcher(Action fallback) { _fallback = fallback; }

        public void AddCallback(OnBackPressedCallback callback) => _callbacks.Add(callback);

        public void OnBackPressed()
        {
            var callback = _callbacks.LastOrDefault(c => c.Enabled);
            if (callback != null)
                callback.HandleOnBackPressed();
            else
                _fallback();
        }
    }

    [Register("androidx/activity/ComponentActivity", DoNotGenerateAcw = true)]
    public class ComponentActivity : Android.App.Activity, AndroidX.Lifecycle.IViewModelStoreOwner
    {
        OnBackPressedDispatcher _dispatcher;

        public ComponentActivity() { }
        protected ComponentActivity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public OnBackPressedDispatcher OnBackPressedDispatcher => _dispatcher ??= new OnBackPressedDispatcher(Finish);

        public AndroidX.Lifecycle.ViewModelStore ViewModelStore { get; internal set; } = new AndroidX.Lifecycle.ViewModelStore();

        public override void OnBackPressed() => OnBackPressedDispatcher.OnBackPressed();
    }
}

namespace AndroidX.Activity.Result
{
    [Register("androidx/activity/result/ActivityResult", DoNotGenerateAcw = true)]
    public sealed class ActivityResult : Java.Lang.Object
    {
        public ActivityResult(int resultCode, Intent data)
        {
            ResultCode = resultCode;
            Data = data;
        }

        public int ResultCode { get; }
        public Intent Data { get; }
    }

    public interface IActivityResultCallback : IJavaObject
    {
        void OnActivityResult(Java.Lang.Object result);
    }

    /// <summary>Starts the contract's activity; its result reaches the callback.</summary>
    [Register("androidx/activity/result/ActivityResultLauncher", DoNotGenerateAcw = true)]
    public class ActivityResultLauncher : Java.Lang.Object
    {
        readonly Func<Android.App.Activity> _activity;
        readonly Contract.ActivityResultContract _contract;
        readonly IActivityResultCallback _callback;

        internal ActivityResultLauncher(Func<Android.App.Activity> activity, Contract.ActivityResultContract contract, IActivityResultCallback callback)
        {
            _activity = activity;
            _contract = contract;
            _callback = callback;
        }

        /// <summary>
        /// The contract is never asked to build the intent. The input is cast straight to an
        /// Intent, and the result always arrives as an ActivityResult. In AndroidX, the contract
        /// turns the input into an intent and parses the result.
        /// </summary>
        public void Launch(Java.Lang.Object input) =>
            Device.Phone.StartActivityForCallback(_activity(), (Intent)input, (code, data) => _callback.OnActivityResult(new ActivityResult(code, data)));
    }
}

namespace AndroidX.Activity.Result.Contract
{
    public abstract class ActivityResultContract : Java.Lang.Object
    {
    }

    public static class ActivityResultContracts
    {
        public class StartActivityForResult : ActivityResultContract
        {
        }
    }
}

namespace AndroidX.AppCompat.View
{
    [Register("androidx/appcompat/view/ActionMode", DoNotGenerateAcw = true)]
    public class ActionMode : Java.Lang.Object
    {
        public interface ICallback : IJavaObject
        {
            bool OnCreateActionMode(ActionMode mode, IMenu menu);
            bool OnPrepareActionMode(ActionMode mode, IMenu menu);
            bool OnActionItemClicked(ActionMode mode, IMenuItem item);
            void OnDestroyActionMode(ActionMode mode);
        }

        readonly ICallback _callback;

        internal ActionMode(Context context, ICallback callback)
        {
            _callback = callback;
            Menu = new Android.Views.MenuBuilder(context);
        }

        public string Title { get; set; }
        public IMenu Menu { get; }
        public MenuInflater MenuInflater => new MenuInflater(Application.Context);
        public bool IsFinished { get; private set; }

        /// <summary>
        /// The mode starts when its callback creates it; preparing it only tells whether the menu
        /// was changed, as on Android.
        /// </summary>
        internal bool Start()
        {
            if (!_callback.OnCreateActionMode(this, Menu))
                return false;
            _callback.OnPrepareActionMode(this, Menu);
            return true;
        }

        /// <summary>A tap on one of the action mode's items.</summary>
        public bool PerformItemClick(IMenuItem item) => _callback.OnActionItemClicked(this, item);

        public void Invalidate() => _callback.OnPrepareActionMode(this, Menu);

        public void Finish()
        {
            if (IsFinished)
                return;
            IsFinished = true;
            _callback.OnDestroyActionMode(this);
            Device.Phone.EndActionMode(this);
        }
    }
}

namespace AndroidX.AppCompat.App
{
    [Register("androidx/appcompat/app/ActionBar", DoNotGenerateAcw = true)]
    public class ActionBar : Java.Lang.Object
    {
        readonly AndroidX.AppCompat.Widget.Toolbar _toolbar;

        internal ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) { _toolbar = toolbar; }

        public string Title
        {
            get => _toolbar.Title;
            set => _toolbar.Title = value;
        }

        public bool HomeAsUp { get; private set; }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;
        /// <summary>
        /// Both do nothing in this stub. In AppCompat they show the home icon and make the home
        /// button clickable.
        /// </summary>
        public void SetDisplayShowHomeEnabled(bool showHome) { }
        public void SetHomeButtonEnabled(bool enabled) { }
    }

    [Register("androidx/appcompat/app/AppCompatActivity", DoNotGenerateAcw = true)]
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        ActionBar _supportActionBar;

        /// <summary>
        /// The toolbar set as the action bar, else, as AppCompat's delegate makes it, the window's
        /// own when the activity's theme has one (its styles set no windowActionBar false).
        /// </summary>
        public ActionBar SupportActionBar
        {
            get
            {
                if (_supportActionBar == null && SupportToolbar == null
                    && GetType().GetCustomAttributes(typeof(ActivityAttribute), true).FirstOrDefault() is ActivityAttribute { Theme: string theme }
                    && theme.StartsWith("@style/") && Android.Content.Res.Resources.System.StyleItem(theme.Substring(7), "windowActionBar") != "false")
                    SetSupportActionBar(new AndroidX.AppCompat.Widget.Toolbar(this));
                return _supportActionBar;
            }
            private set => _supportActionBar = value;
        }

        public AndroidX.AppCompat.Widget.Toolbar SupportToolbar { get; private set; }

        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            SupportToolbar = toolbar;
            SupportActionBar = toolbar == null ? null : new ActionBar(toolbar);
            if (toolbar != null && string.IsNullOrEmpty(toolbar.Title))
                toolbar.Title = Title;
        }

        public override string Title
        {
            get => base.Title;
            set
            {
                base.Title = value;
                if (SupportToolbar != null)
                    SupportToolbar.Title = value;
            }
        }

        /// <summary>
        /// The options menu shows on the support toolbar, so an item that the activity does not
        /// handle reaches the toolbar's menu item click listener, as on Android.
        /// </summary>
        public override void InvalidateOptionsMenu()
        {
            base.InvalidateOptionsMenu();
            if (OptionsMenu is Android.Views.MenuBuilder menu)
                menu.Callback = item => SupportToolbar != null && SupportToolbar.PerformMenuItemClick(item);
        }

        /// <summary>As AppCompat's delegate does, back first collapses an expanded action view of the action bar.</summary>
        public override void OnBackPressed()
        {
            var expanded = new[] { OptionsMenu, SupportToolbar?.Menu }.Where(m => m != null)
                .SelectMany(m => Enumerable.Range(0, m.Size()).Select(m.GetItem)).FirstOrDefault(i => i.IsActionViewExpanded);
            if (SupportToolbar != null && expanded != null)
                expanded.CollapseActionView();
            else
                base.OnBackPressed();
        }

        public AndroidX.AppCompat.View.ActionMode StartSupportActionMode(AndroidX.AppCompat.View.ActionMode.ICallback callback)
        {
            var mode = new AndroidX.AppCompat.View.ActionMode(this, callback);
            return mode.Start() ? Device.Phone.BeginActionMode(mode) : null;
        }
    }

    /// <summary>The drawer's toggle: the toolbar's home button opens and closes the drawer.</summary>
    [Register("androidx/appcompat/app/ActionBarDrawerToggle", DoNotGenerateAcw = true)]
    public class ActionBarDrawerToggle : Java.Lang.Object, AndroidX.DrawerLayout.Widget.DrawerLayout.IDrawerListener
    {
        readonly AndroidX.DrawerLayout.Widget.DrawerLayout _drawer;

        /// <summary>
        /// The activity, toolbar and description resources are ignored, so the drawer toggles only
        /// through OnOptionsItemSelected. AndroidX, given a toolbar, also sets the toolbar's
        /// navigation click to toggle the drawer.
        /// </summary>
        public ActionBarDrawerToggle(Android.App.Activity activity, AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout,
            AndroidX.AppCompat.Widget.Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            _drawer = drawerLayout;
        }

        public bool DrawerIndicatorEnabled { get; set; } = true;

        /// <summary>
        /// Does nothing here. In AndroidX it sets the indicator's arrow to match whether the drawer
        /// is open.
        /// </summary>
        public void SyncState() { }

        public void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }

        public bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item == null || item.ItemId != Android.Resource.Id.Home || !DrawerIndicatorEnabled)
                return false;
            var start = _drawer.DrawerView;
            if (_drawer.IsDrawerOpen(start))
                _drawer.CloseDrawer(start);
            else
                _drawer.OpenDrawer(start);
            return true;
        }

        /// <summary>
        /// The drawer callbacks do nothing here. In AndroidX they move the indicator's arrow as the
        /// drawer slides, opens and closes.
        /// </summary>
        public virtual void OnDrawerClosed(Android.Views.View drawerView) { }
        public virtual void OnDrawerOpened(Android.Views.View drawerView) { }
        public virtual void OnDrawerSlide(Android.Views.View drawerView, float slideOffset) { }
        public virtual void OnDrawerStateChanged(int newState) { }
    }
}

namespace AndroidX.AppCompat.Widget
{
    [Register("androidx/appcompat/widget/Toolbar", DoNotGenerateAcw = true)]
    public class Toolbar : Android.Views.ViewGroup
    {
        public interface IOnMenuItemClickListener : IJavaObject
        {
            bool OnMenuItemClick(IMenuItem item);
        }

        IOnMenuItemClickListener _menuItemClickListener;

        public Toolbar(Context context) : this(context, null) { }

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var menu = new Android.Views.MenuBuilder(context);
            menu.Callback = item => _menuItemClickListener != null && _menuItemClickListener.OnMenuItemClick(item);
            Menu = menu;
        }

        public string Title { get; set; }
        public IMenu Menu { get; }
        /// <summary>Whether an item of this toolbar's menu, or of the options menu it shows as the action bar, is expanded.</summary>
        public bool HasExpandedActionView =>
            new[] { Menu, (Context as AndroidX.AppCompat.App.AppCompatActivity)?.SupportToolbar == this ? ((Android.App.Activity)Context).OptionsMenu : null }
                .Where(m => m != null).Any(m => Enumerable.Range(0, m.Size()).Any(i => m.GetItem(i).IsActionViewExpanded));

        public void SetTitle(int resId) => Title = Context.Resources.GetString(resId);

        public void InflateMenu(int resId) => new MenuInflater(Context).Inflate(resId, Menu);

        public void SetOnMenuItemClickListener(IOnMenuItemClickListener listener) => _menuItemClickListener = listener;

        /// <summary>A tap on one of the toolbar's menu items.</summary>
        public bool PerformMenuItemClick(IMenuItem item) => _menuItemClickListener != null && _menuItemClickListener.OnMenuItemClick(item);
    }

    [Register("androidx/appcompat/widget/SearchView", DoNotGenerateAcw = true)]
    public class SearchView : Android.Widget.SearchView
    {
        public SearchView(Context context) : base(context) { }
        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public static class TooltipCompat
    {
        /// <summary>
        /// Ignores the text. AndroidX sets it as the view's tooltip.
        /// </summary>
        public static void SetTooltipText(Android.Views.View view, string tooltipText) { }
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    /// <summary>A layout whose second child is a drawer that opens over the first.</summary>
    [Register("androidx/drawerlayout/widget/DrawerLayout", DoNotGenerateAcw = true)]
    public class DrawerLayout : Android.Views.ViewGroup
    {
        public interface IDrawerListener : IJavaObject
        {
            void OnDrawerClosed(Android.Views.View drawerView);
            void OnDrawerOpened(Android.Views.View drawerView);
            void OnDrawerSlide(Android.Views.View drawerView, float slideOffset);
            void OnDrawerStateChanged(int newState);
        }

        readonly List<IDrawerListener> _listeners = new List<IDrawerListener>();

        public DrawerLayout(Context context) : base(context) { }
        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// One flag covers the whole layout, so every IsDrawerOpen overload ignores its argument.
        /// AndroidX tracks the drawers at the start and end edges separately.
        /// </summary>
        public bool IsOpen { get; private set; }

        /// <summary>The drawer: the last child of the layout.</summary>
        public Android.Views.View DrawerView => ChildCount > 1 ? GetChildAt(ChildCount - 1) : null;

        public void AddDrawerListener(IDrawerListener listener) => _listeners.Add(listener);

        public void SetDrawerShadow(int shadowDrawable, int gravity) { }

        public bool IsDrawerOpen(Android.Views.View drawer) => IsOpen;

        public bool IsDrawerOpen(int gravity) => IsOpen;

        /// <summary>
        /// Opening is instant here: listeners get OnDrawerOpened at once and never get
        /// OnDrawerSlide or OnDrawerStateChanged. AndroidX animates the drawer and reports its
        /// slide and state changes before it reports it open.
        /// </summary>
        public void OpenDrawer(Android.Views.View drawer)
        {
            if (IsOpen)
                return;
            IsOpen = true;
            foreach (var listener in _listeners.ToList())
                listener.OnDrawerOpened(drawer ?? DrawerView);
        }

        /// <summary>
        /// The gravity is ignored, and the last child is opened whichever edge was asked for.
        /// </summary>
        public void OpenDrawer(int gravity) => OpenDrawer(DrawerView);

        public void CloseDrawer(Android.Views.View drawer)
        {
            if (!IsOpen)
                return;
            IsOpen = false;
            foreach (var listener in _listeners.ToList())
                listener.OnDrawerClosed(drawer ?? DrawerView);
        }

        public void CloseDrawer(int gravity) => CloseDrawer(DrawerView);

        public void CloseDrawers() => CloseDrawer(DrawerView);
    }
}

namespace AndroidX.ViewPager.Widget
{
    [Register("androidx/viewpager/widget/PagerAdapter", DoNotGenerateAcw = true)]
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        internal event EventHandler Changed;

        readonly List<Android.Database.DataSetObserver> _observers = new List<Android.Database.DataSetObserver>();

        public abstract int Count { get; }
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new NotSupportedException("PagerAdapter.InstantiateItem");
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) { }
        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);
        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
        /// <summary>Tells the view pager, then the registered observers (a tab strip), that the pages changed.</summary>
        public void NotifyDataSetChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
            foreach (var observer in _observers.ToList())
                observer.OnChanged();
        }

        public void RegisterDataSetObserver(Android.Database.DataSetObserver observer) => _observers.Add(observer);

        public void UnregisterDataSetObserver(Android.Database.DataSetObserver observer) => _observers.Remove(observer);
    }

    /// <summary>Shows one page of its adapter at a time, with its neighbours kept ready.</summary>
    [Register("androidx/viewpager/widget/ViewPager", DoNotGenerateAcw = true)]
    public class ViewPager : Android.Views.ViewGroup
    {
        public interface IOnPageChangeListener : IJavaObject
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }

        readonly List<IOnPageChangeListener> _listeners = new List<IOnPageChangeListener>();
        readonly Dictionary<int, Java.Lang.Object> _items = new Dictionary<int, Java.Lang.Object>();
        PagerAdapter _adapter;
        int _currentItem;

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int OffscreenPageLimit { get; set; } = 1;
        /// <summary>
        /// Only stored. Pages are not laid out side by side here: the current page is shown and
        /// every other child is Gone. AndroidX lays the pages out in a row spaced by this margin.
        /// </summary>
        public int PageMargin { get; set; }

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter != null)
                {
                    _adapter.Changed -= AdapterChanged;
                    foreach (var item in _items.ToList())
                        _adapter.DestroyItem(this, item.Key, item.Value);
                    _items.Clear();
                }
                _adapter = value;
                _currentItem = 0;
                if (_adapter != null)
                {
                    _adapter.Changed += AdapterChanged;
                    Populate();
                }
            }
        }

        public int CurrentItem
        {
            get => _currentItem;
            set => SetCurrentItem(value, false);
        }

        /// <summary>
        /// smoothScroll is ignored, and listeners get only OnPageSelected, never OnPageScrolled or
        /// OnPageScrollStateChanged. AndroidX scrolls to the page and reports the scroll.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (_adapter == null)
                return;
            item = Math.Max(0, Math.Min(item, _adapter.Count - 1));
            var changed = item != _currentItem;
            _currentItem = item;
            Populate();
            if (changed)
                foreach (var listener in _listeners.ToList())
                    listener.OnPageSelected(item);
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Add(listener);

        public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Remove(listener);

        /// <summary>The page object shown now.</summary>
        public Java.Lang.Object CurrentPage => _items.TryGetValue(_currentItem, out var page) ? page : null;

        void AdapterChanged(object sender, EventArgs e)
        {
            foreach (var item in _items.ToList())
                if (_adapter.GetItemPosition(item.Value) == PagerAdapter.PositionNone)
                {
                    _adapter.DestroyItem(this, item.Key, item.Value);
                    _items.Remove(item.Key);
                }
            Populate();
        }

        /// <summary>A page whose view comes after the pages were laid out (a restored fragment's) shows if it is the current one.</summary>
        protected override void OnViewAdded(View child)
        {
            if (_adapter != null)
                child.Visibility = _items.TryGetValue(_currentItem, out var current) && _adapter.IsViewFromObject(child, current) ? ViewStates.Visible : ViewStates.Gone;
        }

        const string CurrentItemKey = "android:viewpager:";

        /// <summary>Keeps the current page of each pager with an id in the view, as its saved view state does.</summary>
        internal static void SaveCurrentItems(View view, Bundle state)
        {
            foreach (var pager in Pagers(view))
                state.PutInt(CurrentItemKey + pager.Id, pager.CurrentItem);
        }

        internal static void RestoreCurrentItems(View view, Bundle state)
        {
            foreach (var pager in Pagers(view))
                if (state.GetInt(CurrentItemKey + pager.Id, -1) is var item && item >= 0)
                    pager.CurrentItem = item;
        }

        static IEnumerable<ViewPager> Pagers(View view)
        {
            if (view is ViewPager pager && pager.Id != 0)
                yield return pager;
            if (view is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                    foreach (var inner in Pagers(group.GetChildAt(i)))
                        yield return inner;
        }

        void Populate()
        {
            var first = Math.Max(0, _currentItem - OffscreenPageLimit);
            var last = Math.Min(_adapter.Count - 1, _currentItem + OffscreenPageLimit);
            foreach (var item in _items.Where(i => i.Key < first || i.Key > last).ToList())
            {
                _adapter.DestroyItem(this, item.Key, item.Value);
                _items.Remove(item.Key);
            }
            for (int position = first; position <= last; position++)
                if (!_items.ContainsKey(position))
                    _items[position] = _adapter.InstantiateItem(this, position);
            for (int i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                child.Visibility = _items.TryGetValue(_currentItem, out var current) && _adapter.IsViewFromObject(child, current)
                    ? ViewStates.Visible
                    : ViewStates.Gone;
            }
        }
    }
}
