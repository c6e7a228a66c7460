/*
 * Shows a toast-like message popup at the bottom centre and dismisses it after a given number of
 * seconds. It is placed over the topmost visible dialog fragment, if one exists. Otherwise it uses
 * the first child of the activity's content view, so the message appears above any open dialog.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using ru.meldenix.customs.handbook.Fragments;

namespace ru.meldenix.customs.handbook.Dialogs
{
    internal class CustomToastPopup : CompatPopupWindow
    {
        private readonly AppCompatActivity _owner;
        private readonly View _anchorView;
        private readonly int _durationSec;

        public CustomToastPopup(Context context, string message, int durationSec) : base(context, null, Android.Resource.Attribute.PopupWindowStyle)
        {
            _owner = (AppCompatActivity) context;
            Fragment dialog = GetVisibleDialogFragment();
            // CustomSpinnerDialogFragment is skipped in the search, so a visible spinner never
            // becomes the anchor.
            _anchorView = (dialog == null) ? ((ViewGroup) ((global::Android.App.Activity) _owner).FindViewById(Android.Resource.Id.Content)).GetChildAt(0) : dialog.View;
            _durationSec = durationSec;
            View contentView = ((LayoutInflater) context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.CustomToast, null);
            contentView.FindViewById<TextView>(Resource.Id.toast_text).Text = message;
            contentView.Measure(View.MeasureSpec.MakeMeasureSpec(ViewGroup.LayoutParams.WrapContent, MeasureSpecMode.Unspecified),
                View.MeasureSpec.MakeMeasureSpec(ViewGroup.LayoutParams.WrapContent, MeasureSpecMode.Unspecified));
            ContentView = contentView;
            Width = ViewGroup.LayoutParams.WrapContent;
            Height = ViewGroup.LayoutParams.WrapContent;
            // A transparent background leaves the look to the inflated layout.
            SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
        }

        public void Show()
        {
            ShowAtLocation(_anchorView, GravityFlags.Bottom | GravityFlags.CenterHorizontal, 0, 0);
            // The dismissal is skipped once the activity is destroyed (API 17 and up) or finishing
            // (older versions).
            new Handler(Looper.MainLooper).PostDelayed(() => {
                if ((global::Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.JellyBeanMr1 && !_owner.IsDestroyed) ||
                    (global::Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.JellyBeanMr1 && !_owner.IsFinishing))
                {
                    Dismiss();
                }}, _durationSec * 1000);
        }

        public Fragment GetVisibleDialogFragment()
        {
            var fragments = _owner.SupportFragmentManager.Fragments;
            if (fragments != null)
            {
                // Walking the list in reverse checks the most recently added fragments first. The
                // method returns null when no fragment qualifies.
                foreach (Fragment fragment in fragments.Reverse())
                {
                    if (fragment is DialogFragment && !(fragment is CustomSpinnerDialogFragment) && fragment.IsVisible)
                    {
                        return fragment;
                    }
                }
            }
            return null;
        }
    }
}
