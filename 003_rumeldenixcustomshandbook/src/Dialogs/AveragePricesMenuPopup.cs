using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Utils;
using View = Android.Views.View;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;

namespace ru.meldenix.customs.handbook.Dialogs
{
    /// <summary>
    /// Popup that asks which average prices to show: the goods code, the direction and the
    /// country. The code may also be chosen in the tariff dialog; a confirmation saves all of them
    /// to their own Options fields.
    /// </summary>
    public sealed class AveragePricesMenuPopup : TnvedCommonMenuPopup, ViewUtils.IOnSoftKeyboardVisibilityListener
    {
        private const string TnvedDialogTag = "TnvedSelectDialog";
        private readonly EditText _tnved;
        private string _lastTnvedPosition;

        /// <summary>
        /// The popup starts from the options its last confirmation saved, with no child dialog
        /// open.
        /// </summary>
        public AveragePricesMenuPopup(Context context, View anchorView) : this(context, anchorView, new AveragePricesMenuPopupInstanceState()
            {
                IsImport = Options.AveragePricesIsImport,
                TnvedCode = Options.AveragePricesTnvedCode,
                CountryCode = Options.AveragePricesCountryCode,
                DialogKind = AveragePricesPopupDialogKind.dkNone
            }) {}

        /// <summary>
        /// The base applies the state before the code field is found, so it is applied again once
        /// it is.
        /// </summary>
        private AveragePricesMenuPopup(Context context, View anchorView, AveragePricesMenuPopupInstanceState instanceState)
            : base(context, anchorView, Resource.Layout.AveragePricesPopupMenu, instanceState)
        {
            _tnved = ContentView.FindViewById<EditText>(Resource.Id.tnvedCode);
            PutInstanceState(instanceState);
            ContentView.FindViewById(Resource.Id.tnvedSelect).Click += (view, args) =>
                new Handler(Looper.MainLooper).PostDelayed(CreateNsiSelectDialog(AveragePricesPopupDialogKind.dkTnvedSelectIsOpen), 200);
            ContentView.ViewTreeObserver.AddOnGlobalLayoutListener(new ViewUtils.OnSoftKeyboardLayoutListener(ContentView, this));
        }

        /// <summary>
        /// The tariff dialog counts as open while a fragment with its tag is in the owner's
        /// fragment manager, so this check is still right after the activity is recreated.
        /// </summary>
        private bool IsTnvedDialogOpened => ((FragmentActivity) _owner).SupportFragmentManager.FindFragmentByTag(TnvedDialogTag) != null;

        /// <summary>
        /// The position inside the open tariff dialog, or an empty string when no such dialog is
        /// shown.
        /// </summary>
        private string TnvedDialogPosition => (((FragmentActivity) _owner).SupportFragmentManager.FindFragmentByTag(TnvedDialogTag) is TnvedSelectDialogFragment dialog) ? dialog.CurrentIndex : string.Empty;

        protected override Enum CountrySelectKind => AveragePricesPopupDialogKind.dkCountrySelectIsOpen;

        protected override Enum EmptyDialogKind => AveragePricesPopupDialogKind.dkNone;

        protected override PostShowDialog CreateNsiSelectDialog(Enum dialogKind) => new PricesPostShowDialog(this, dialogKind);

        /// <summary>
        /// Spaces are removed from the code. The tariff dialog is checked before the country
        /// dialog, so it wins if both are open.
        /// </summary>
        protected override TnvedCommonMenuPopupInstanceState GetInstanceState() => new AveragePricesMenuPopupInstanceState()
        {
            IsImport = _importChk.Checked,
            TnvedCode = _tnved.Text.Replace(" ", string.Empty),
            LastPosition = TnvedDialogPosition,
            CountryCode = CountryCode,
            DialogKind = (IsTnvedDialogOpened) ? AveragePricesPopupDialogKind.dkTnvedSelectIsOpen :
                (IsCountryDialogOpened) ? AveragePricesPopupDialogKind.dkCountrySelectIsOpen : AveragePricesPopupDialogKind.dkNone
        };

        protected override void PutInstanceState(TnvedCommonMenuPopupInstanceState inst)
        {
            base.PutInstanceState(inst);
            if (_tnved != null)
            {
                _tnved.Text = ((AveragePricesMenuPopupInstanceState) inst).TnvedCode;
                if (string.IsNullOrEmpty(_tnved.Text))
                    _tnved.RequestFocus();
                else
                    _tnved.SetSelection(_tnved.Text.TrimEnd().Length);
            }
            // Kept until the tariff dialog is reshown, which uses it once.
            _lastTnvedPosition = ((AveragePricesMenuPopupInstanceState) inst).LastPosition;
        }

        /// <summary>
        /// Dismisses the tariff dialog first so it is not left behind after the popup closes.
        /// </summary>
        public override void Close()
        {
            ((DialogFragment) ((FragmentActivity) _owner).SupportFragmentManager.FindFragmentByTag(TnvedDialogTag))?.Dismiss();
            base.Close();
        }

        public override void OnNsiSelected(SelectedNsiTypes nt, object selected)
        {
            if (nt == SelectedNsiTypes.ntTnved)
            {
                _tnved.Text = (string) selected;
                _tnved.SetSelection(_tnved.Text.TrimEnd().Length);
            }
            else
                base.OnNsiSelected(nt, selected);
        }

        public void OnKeyboardVisibilityChanged(bool visible)
        {
            if (!visible && !string.IsNullOrEmpty(_tnved.Text))
                ContentView.RequestFocus();
        }

        /// <summary>
        /// The selections are stored before the base confirms them; a code too short to look up
        /// is stored too, and the page says so.
        /// </summary>
        protected override void ValidateOptions()
        {
            Options.AveragePricesIsImport = _importChk.Checked;
            Options.AveragePricesTnvedCode = _tnved.Text.Replace(" ", string.Empty);
            Options.AveragePricesCountryCode = CountryCode;
            base.ValidateOptions();
        }

        /// <summary>
        /// Shows the child dialog that matches the stored kind after the popup is shown or
        /// restored.
        /// </summary>
        private sealed class PricesPostShowDialog : PostShowDialog
        {
            public PricesPostShowDialog(TnvedCommonMenuPopup owner, Enum dialogKind) : base(owner, dialogKind) {}

            protected override void ShowDialog()
            {
                AveragePricesMenuPopup owner = (AveragePricesMenuPopup) _owner;
                if (_dialogKind.Equals(AveragePricesPopupDialogKind.dkTnvedSelectIsOpen))
                {
                    TnvedSelectDialogFragment dialog = new ()
                    {
                        TreeViewDate = owner.UsedDate,
                        SelectedNsiCallBack = owner
                    };
                    if (string.IsNullOrEmpty(owner._lastTnvedPosition))
                        dialog.InitialCode = owner._tnved.Text.Replace(" ", string.Empty);
                    else
                    {
                        dialog.InitialIndex = owner._lastTnvedPosition;
                        owner._lastTnvedPosition = null;
                    }
                    dialog.Show(((FragmentActivity) owner._owner).SupportFragmentManager, TnvedDialogTag);
                }
                else if (_dialogKind.Equals(AveragePricesPopupDialogKind.dkCountrySelectIsOpen))
                    base.ShowDialog();
                else if (((FragmentActivity) owner._owner).SupportFragmentManager.FindFragmentByTag(TnvedDialogTag) is TnvedSelectDialogFragment dlg)
                    dlg.SelectedNsiCallBack = owner;
            }
        }
    }
}
