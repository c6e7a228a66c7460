/*
 * Shows an adapter's items as a dialog list placed over a spinner view and raises ItemSelected on
 * each click. Adapter and IncreaseDP must be set before the view is created. OnStart then places
 * and sizes the window from the source view's on-screen location. The parameterless constructor
 * leaves no source, so that dialog keeps the default placement.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using System;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.Views;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;

namespace ru.meldenix.customs.handbook.Fragments
{
    class CustomSpinnerDialogFragment : DialogFragment, AdapterView.IOnItemClickListener
    {
        private readonly View _source;
        private Com.Nhaarman.Listviewanimations.Itemmanipulation.DynamicListView _spinnerListView;
        public event EventHandler<AdapterView.ItemSelectedEventArgs> ItemSelected;

        public IListAdapter Adapter { set; get; }
        public int IncreaseDP { get; set; }

        public CustomSpinnerDialogFragment()
        { }

        public CustomSpinnerDialogFragment(CustomSpinner source)
        {
            _source = source;
        }

        public override void OnStart()
        {
            base.OnStart();
            // Window attributes are set here because Dialog.Window exists once the dialog has been
            // created.
            SetDialogProperties();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            SetStyle(StyleNoTitle, Resource.Style.DialogRoundedCornersTransparentStyle);
            return base.OnCreateDialog(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            View view = layoutInflater.Inflate(Resource.Layout.fragment_custom_spinner_dialog, viewGroup, false);
            _spinnerListView = view.FindViewById<Com.Nhaarman.Listviewanimations.Itemmanipulation.DynamicListView>(Resource.Id.listView);
            _spinnerListView.Adapter = Adapter;
            _spinnerListView.OnItemClickListener = this;
            return view;
        }

        private void SetDialogProperties()
        {
            if (_source == null)
                return;

            int[] location = new int[2];
            _source.GetLocationOnScreen(location);
            int x = location[0];
            int y = location[1];
            TypedValue typedValue = new TypedValue();
            // The height used below comes from the theme's preferred list item height, converted
            // to pixels, despite the variable's name.
            Activity.Theme.ResolveAttribute(Android.Resource.Attribute.ListPreferredItemHeight,
            typedValue, true);
            int actionBarHeight = TypedValue.ComplexToDimensionPixelSize(typedValue.Data,
            Activity.Resources.DisplayMetrics);
            Window window = Dialog.Window;
            window.SetGravity(GravityFlags.Left | GravityFlags.Top);
            WindowManagerLayoutParams layoutParams = window.Attributes;
            layoutParams.DimAmount = 0.2f;
            // The window is shifted left by half of DpToPx(3) and up by half of (item height minus
            // DpToPx(5)). Example: with an item height of 96 and DpToPx(5) returning 10, Y is the
            // source's y minus 43. The int casts truncate before halving.
            layoutParams.X = x - ((int)Tools.DpToPx(3) / 2);
            layoutParams.Y = y - ((actionBarHeight - (int)Tools.DpToPx(5)) / 2);
            layoutParams.Width = _source.Width + (int)Tools.DpToPx(IncreaseDP);
            window.Attributes = layoutParams;
        }

        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            // Clicks are only forwarded; the dialog stays open unless a subscriber closes it.
            ItemSelected?.Invoke(this, new AdapterView.ItemSelectedEventArgs(parent, view, position, id));
        }
    }
}
