/*
 * Two activities on ActivityHtmlGoodsInfoCommon that differ in the popup menu they build, the
 * CustomsGoodsInfo recreation routine they call, and how popup state crosses pause and recreation.
 * HtmlGoodsInfoActivity captures the state and closes the popup on every pause, and saves only the
 * open flag, import flag, country and dialog kind. HtmlGoodsInfoDirectActivity keeps the popup
 * open past pause, closes it in OnStop or OnSaveInstanceState depending on the Android version,
 * also saves code, position and date, and blinks the toolbar action after a page load when its own
 * code option is missing or short.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Webkit;
using AndroidX.AppCompat.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Dialogs;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/HtmlGoodsInfoActivityName", Theme = "@style/AppTheme.NoActionBar")]
    public class HtmlGoodsInfoActivity : ActivityHtmlGoodsInfoCommon
    {
        protected override TnvedCommonMenuPopup CreateCustInfoPopupMenu(View overflowButton)
        {
            return new CustInfoMenuPopup(this, overflowButton);
        }

        protected override void RecreateCustomsGoodsInfo()
        {
            CustomsGoodsInfo.RecreateCustomsGoodsInfo();
        }

        protected override void OnPause()
        {
            base.OnPause();

            // Every pause overwrites the captured state and closes the popup, so the saved state
            // reflects the last pause.
            if (_customPopMenu != null)
            {
                _popupState = _customPopMenu.InstanceState;
                _popupState.IsOpened = true;
                _customPopMenu.Close();
            }
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            // The import flag defaults to true when absent, while the other fields default to a
            // closed popup, empty country and dkNone.
            _popupState = new TnvedCommonMenuPopupInstanceState
            {
                IsOpened = savedInstanceState.GetBoolean(PopupMenuOpenedKey, false),
                IsImport = savedInstanceState.GetBoolean(PopupMenuImportKey, true),
                CountryCode = savedInstanceState.GetString(PopupMenuCountryKey, string.Empty),
                DialogKind = (CustInfoPopupDialogKind) savedInstanceState.GetInt(PopupDialogKindKey,
                    (int) CustInfoPopupDialogKind.dkNone)
            };
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // State is written but not cleared, so it stays on the instance after saving.
            if (_popupState != null)
            {
                outState.PutBoolean(PopupMenuOpenedKey, _popupState.IsOpened);
                outState.PutBoolean(PopupMenuImportKey, _popupState.IsImport);
                outState.PutString(PopupMenuCountryKey, _popupState.CountryCode);
                outState.PutInt(PopupDialogKindKey, Convert.ToInt32(_popupState.DialogKind));
            }
        }
    }

    [Activity(Label = "@string/HtmlGoodsInfoActivityName", Theme = "@style/AppTheme.NoActionBar")]
    public class HtmlGoodsInfoDirectActivity : ActivityHtmlGoodsInfoCommon
    {
        protected override HtmlViewClientCommon CreateHtmlViewClient()
        {
            return new HtmlViewDirectClient(this);
        }

        protected override TnvedCommonMenuPopup CreateCustInfoPopupMenu(View overflowButton)
        {
            return new CustInfoDirectMenuPopup(this, overflowButton);
        }

        protected override void RecreateCustomsGoodsInfo()
        {
            CustomsGoodsInfo.RecreateCustomsGoodsInfoDirect();
        }

        /// <summary>
        /// Bundle keys for fields that only the direct popup state carries.
        /// </summary>
        private const string PopupMenuTnvedKey = "popupMenuTnvedKey";
        private const string PopupMenuPosKey = "popupMenuPosKey";
        private const string PopupMenuDateKey = "popupMenuDateKey";

        /// <summary>
        /// Adds a check on CustomsInfoDirectTnvedCode after the base handling; a missing code or
        /// one under four characters makes the action item blink for 3.5 s.
        /// </summary>
        private class HtmlViewDirectClient : HtmlViewClient
        {
            public HtmlViewDirectClient(ActivityHtmlInfoCommon owner)
                : base(owner)
            {
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);

                if (string.IsNullOrEmpty(Options.CustomsInfoDirectTnvedCode) ||
                    Options.CustomsInfoDirectTnvedCode.Length < 4)
                {
                    var itemView = _owner.FindViewById(Resource.Id.action_average_prices);
                    if (itemView != null)
                    {
                        var blinking = new AlphaAnimation(1, 0)
                        {
                            Duration = 200,
                            Interpolator = new LinearInterpolator(),
                            RepeatCount = -1,
                            RepeatMode = RepeatMode.Reverse
                        };
                        itemView.StartAnimation(blinking);
                        var owner = itemView.Handler;
                        owner?.PostDelayed(() => { itemView.ClearAnimation(); }, 3500);
                    }
                }
            }
        }

        protected override void OnPause()
        {
            base.OnPause();

            // Captures the state of a still-open popup without closing it; a pending capture is
            // kept.
            if (_customPopMenu != null && _popupState == null)
            {
                _popupState = _customPopMenu.InstanceState;
                _popupState.IsOpened = true;
            }
        }

        protected override void OnStop()
        {
            // On Android 9 and later OnStop runs before OnSaveInstanceState, so the popup closes
            // here, unless finishing or while TnvedSearchActivity is current.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.P && IsFinishing == false &&
                SimpleAppCompatActivity.Globals.CurrentActivity is not TnvedSearchActivity)
            {
                _customPopMenu?.Close();
            }

            base.OnStop();
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            // The date round-trips as a string through CommonUtil.DtoS and StoD and defaults to
            // today when the key is missing; import defaults to true.
            _popupState = new CustInfoDirectMenuPopupInstanceState
            {
                IsOpened = savedInstanceState.GetBoolean(PopupMenuOpenedKey, false),
                TnvedCode = savedInstanceState.GetString(PopupMenuTnvedKey, string.Empty),
                LastPosition = savedInstanceState.GetString(PopupMenuPosKey, string.Empty),
                CustInfoDate = CommonUtil.StoD(savedInstanceState.GetString(PopupMenuDateKey, CommonUtil.DtoS(DateTime.Today))),
                IsImport = savedInstanceState.GetBoolean(PopupMenuImportKey, true),
                CountryCode = savedInstanceState.GetString(PopupMenuCountryKey, string.Empty),
                DialogKind = (CustInfoDirectPopupDialogKind) savedInstanceState.GetInt(PopupDialogKindKey,
                    (int) CustInfoDirectPopupDialogKind.dkNone)
            };
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            if (_customPopMenu != null && _popupState == null)
            {
                _popupState = _customPopMenu.InstanceState;
                _popupState.IsOpened = true;
            }

            if (Build.VERSION.SdkInt < BuildVersionCodes.P &&
                SimpleAppCompatActivity.Globals.CurrentActivity is not TnvedSearchActivity)
            {
                // Before Android 9, save runs ahead of OnStop, so the popup closes here instead.
                _customPopMenu?.Close();
            }

            base.OnSaveInstanceState(outState);
            if (_popupState != null)
            {
                outState.PutBoolean(PopupMenuOpenedKey, _popupState.IsOpened);
                // These casts require _popupState to be a CustInfoDirectMenuPopupInstanceState,
                // the type OnRestoreInstanceState creates.
                outState.PutString(PopupMenuTnvedKey, ((CustInfoDirectMenuPopupInstanceState) _popupState).TnvedCode);
                outState.PutString(PopupMenuPosKey, ((CustInfoDirectMenuPopupInstanceState) _popupState).LastPosition);
                outState.PutString(PopupMenuDateKey, CommonUtil.DtoS(((CustInfoDirectMenuPopupInstanceState) _popupState).CustInfoDate));
                outState.PutBoolean(PopupMenuImportKey, _popupState.IsImport);
                outState.PutString(PopupMenuCountryKey, _popupState.CountryCode);
                // While TnvedSearchActivity is current, dkTnvedSelectIsAttach is saved instead of
                // the popup's own kind.
                if (SimpleAppCompatActivity.Globals.CurrentActivity is TnvedSearchActivity)
                {
                    outState.PutInt(PopupDialogKindKey, (int) CustInfoDirectPopupDialogKind.dkTnvedSelectIsAttach);
                }
                else
                {
                    outState.PutInt(PopupDialogKindKey, Convert.ToInt32(_popupState.DialogKind));
                }

                // Cleared after writing, so a reopen after recreation relies on the bundle.
                _popupState = null;
            }
        }
    }
}
