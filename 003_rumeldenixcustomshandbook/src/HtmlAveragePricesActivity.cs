/*
 * Average-prices HTML screen built on ActivityHtmlInfoCommon that adds a custom popup menu opened
 * from a toolbar action view. While the popup is open, its state is captured on pause or save,
 * written to the bundle, rebuilt in OnRestoreInstanceState, and used by OnCreateOptionsMenu to
 * reopen the popup after 200 ms if the activity is still started. The popup is closed in OnStop or
 * OnSaveInstanceState depending on the Android version. After a page loads, the action icon blinks
 * when no average-prices code of at least four characters is set.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Fragment.App;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Dialogs;
using ru.meldenix.customs.handbook.Fragments;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/HtmlAveragePricesActivityName", Theme = "@style/AppTheme.NoActionBar")]
    public class HtmlAveragePricesActivity : ActivityHtmlInfoCommon, TnvedCommonMenuPopup.IOnSelectOptionsCallBack,
        PopupWindow.IOnDismissListener
    {
        /// <summary>
        /// Set while a popup is shown and cleared by OnDismiss; non-null tells OnPause and
        /// OnSaveInstanceState to capture its state.
        /// </summary>
        private AveragePricesMenuPopup _customPopMenu;
        /// <summary>
        /// Holds popup state captured on pause or restored from the bundle until it is written out
        /// or used to reopen the popup; cleared afterwards so it is applied once.
        /// </summary>
        private AveragePricesMenuPopupInstanceState _popupState;

        /// <summary>
        /// True from OnStart to OnStop; a delayed reopen is skipped while false.
        /// </summary>
        private bool _isActive;

        private const string HtmlFragmentTag = "SelectAveragePrices";

        /// <summary>
        /// Bundle keys for each field of _popupState.
        /// </summary>
        private const string PopupMenuOpenedKey = "popupMenuOpenedKey";
        private const string PopupMenuTnvedKey = "popupMenuTnvedKey";
        private const string PopupMenuPosKey = "popupMenuPosKey";
        private const string PopupMenuImportKey = "popupMenuImportKey";
        private const string PopupMenuCountryKey = "popupMenuCountryKey";
        private const string PopupDialogKindKey = "popupDialogKindKey";

        protected override int ContentId => Resource.Layout.activity_html_average_prices;

        protected override string HtmlInfoFragmentTag => HtmlFragmentTag;

        protected override int HtmlInfoTitleMenuID => Resource.Menu.average_prices_menu;

        private class HtmlViewClient : HtmlViewClientCommon
        {
            public HtmlViewClient(ActivityHtmlInfoCommon owner)
                : base(owner)
            {
            }

            public override void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                base.OnPageFinished(view, url);
                
                // Fires when the code is missing or shorter than four characters: "01" blinks,
                // "0101" does not.
                if (string.IsNullOrEmpty(Options.AveragePricesTnvedCode) || Options.AveragePricesTnvedCode.Length < 4)
                {
                    var itemView = _owner.FindViewById(Resource.Id.action_average_prices);
                    // A view's Handler is null until the view is attached to a window, and the
                    // delayed stop needs it.
                    if (itemView != null && itemView.Handler != null)
                    {
                        // Fades fully out and back in 200 ms steps, repeating until cleared.
                        var blinking = new AlphaAnimation(1, 0)
                        {
                            Duration = 200,
                            Interpolator = new LinearInterpolator(),
                            RepeatCount = -1,
                            RepeatMode = RepeatMode.Reverse
                        };
                        itemView.StartAnimation(blinking);
                        var owner = itemView.Handler;
                        // Stops the blinking after 3.5 s, about 17 fade steps.
                        owner?.PostDelayed(() => { itemView.ClearAnimation(); }, 3500);
                    }
                }
            }
        }

        protected override HtmlViewClientCommon CreateHtmlViewClient()
        {
            return new HtmlViewClient(this);
        }
        
        protected override HtmlInfoFragmentCommon CreateHtmlInfoFragment()
        {
            return (HtmlAveragePricesFragment) new HtmlAveragePricesFragment();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            base.OnCreateOptionsMenu(menu);

            // Replaces the item's view with a custom layout; click and long click both open a new
            // popup with no saved state.
            var menuItem = menu.FindItem(Resource.Id.action_average_prices);
            menuItem.SetActionView(Resource.Layout.action_menu_action_view);
            var overflowButton = menuItem.ActionView;
            if (overflowButton != null)
            {
                overflowButton.Click += (_, _) => ShowPricePopupMenu(overflowButton, null);
                overflowButton.LongClick += (_, _) => ShowPricePopupMenu(overflowButton, null);
            }

            // A restored or captured state marked open, while no popup is shown, reopens the popup
            // after 200 ms; any other state is discarded.
            if (_popupState is {IsOpened: true} && _customPopMenu == null)
            {
                new Handler(Looper.MainLooper).PostDelayed(new PostShowMenuPopup(this, overflowButton), 200);
            }
            else
            {
                _popupState = null;
            }

            return true;
        }

        protected class PostShowMenuPopup : Java.Lang.Object, Java.Lang.IRunnable
        {
            private readonly HtmlAveragePricesActivity _owner;
            private readonly View _overflowButton;

            public PostShowMenuPopup(HtmlAveragePricesActivity owner, View overflowButton)
            {
                _owner = owner;
                _overflowButton = overflowButton;
            }

            public void Run()
            {
                // The state is used once and then dropped.
                if (_owner._isActive)
                {
                    _owner.ShowPricePopupMenu(_overflowButton, _owner._popupState);
                    _owner._popupState = null;
                }
            }
        }

        public override void OnGetReady()
        {
            ((HtmlAveragePricesFragment) _htmlFragment).Select(null);
        }

        /// <summary>
        /// Popup callback; like OnGetReady, it calls Select with null on the fragment.
        /// </summary>
        public void OnSelectOptions()
        {
            ((HtmlAveragePricesFragment) _htmlFragment).Select(null);
        }

        protected override void OnStart()
        {
            base.OnStart();
            _isActive = true;
        }

        protected override void OnPause()
        {
            base.OnPause();

            // Captures the open popup's state without closing it; an existing capture is kept.
            if (_customPopMenu != null && _popupState == null)
            {
                _popupState = (AveragePricesMenuPopupInstanceState) _customPopMenu.InstanceState;
                _popupState.IsOpened = true;
            }
        }

        protected override void OnStop()
        {
            // Android 9 and later run OnSaveInstanceState after OnStop and earlier versions run it
            // before, so with the check there the popup closes in whichever callback comes first.
            // It is not closed here when finishing or while TnvedSearchActivity is current.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.P && !IsFinishing && SimpleAppCompatActivity.Globals.CurrentActivity is not TnvedSearchActivity)
            {
                _customPopMenu?.Close();
            }

            _isActive = false;
            base.OnStop();
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            // Missing keys fall back to a closed popup, empty fields and dkNone;
            // OnCreateOptionsMenu discards the state if IsOpened is false.
            _popupState = new AveragePricesMenuPopupInstanceState
            {
                IsOpened = savedInstanceState.GetBoolean(PopupMenuOpenedKey, false),
                TnvedCode = savedInstanceState.GetString(PopupMenuTnvedKey, string.Empty),
                LastPosition = savedInstanceState.GetString(PopupMenuPosKey, string.Empty),
                IsImport = savedInstanceState.GetBoolean(PopupMenuImportKey, false),
                CountryCode = savedInstanceState.GetString(PopupMenuCountryKey, string.Empty),
                DialogKind = (AveragePricesPopupDialogKind) savedInstanceState.GetInt(PopupDialogKindKey,
                    (int) AveragePricesPopupDialogKind.dkNone)
            };
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Captures state if the popup is still open and no capture is pending.
            if (_customPopMenu != null && _popupState == null)
            {
                _popupState = (AveragePricesMenuPopupInstanceState) _customPopMenu.InstanceState;
                _popupState.IsOpened = true;
            }

            if (Build.VERSION.SdkInt < BuildVersionCodes.P && SimpleAppCompatActivity.Globals.CurrentActivity is not TnvedSearchActivity)
            {
                _customPopMenu?.Close();
            }

            base.OnSaveInstanceState(outState);

            if (_popupState != null)
            {
                outState.PutBoolean(PopupMenuOpenedKey, _popupState.IsOpened);
                outState.PutString(PopupMenuTnvedKey, _popupState.TnvedCode);
                outState.PutString(PopupMenuPosKey, _popupState.LastPosition);
                outState.PutBoolean(PopupMenuImportKey, _popupState.IsImport);
                outState.PutString(PopupMenuCountryKey, _popupState.CountryCode);
                // While TnvedSearchActivity is current, the dialog kind is stored as
                // dkTnvedSelectIsAttach instead of the popup's own kind.
                if (SimpleAppCompatActivity.Globals.CurrentActivity is TnvedSearchActivity)
                {
                    outState.PutInt(PopupDialogKindKey, (int) AveragePricesPopupDialogKind.dkTnvedSelectIsAttach);
                }
                else
                {
                    outState.PutInt(PopupDialogKindKey, Convert.ToInt32(_popupState.DialogKind));
                }

                // Cleared once written, so the state lives on only in the bundle.
                _popupState = null;
            }
        }

        public void OnDismiss()
        {
            // Dropping the reference keeps later pause or save callbacks from capturing a closed
            // popup.
            _customPopMenu = null;
        }

        private void ShowPricePopupMenu(View overflowButton, TnvedCommonMenuPopupInstanceState inst)
        {
            // Each call builds a new popup and stores it as the shown one.
            _customPopMenu = new AveragePricesMenuPopup(this, overflowButton);
            _customPopMenu.SetOnDismissListener(this);

            if (inst != null)
            {
                _customPopMenu.InstanceState = inst;
            }

            _customPopMenu.Show();
        }
    }
}
