/*
 * Shows a popup holding only the import flag and a country, starting from the saved options. It
 * records the open country dialog as its only child dialog state, and ValidateOptions writes the
 * flag and country into Options before the base finishes.
 */
using System;
using Android.Content;
using Android.Views;
using ru.meldenix.customs.handbook.Common;

namespace ru.meldenix.customs.handbook.Dialogs
{
    public sealed class CustInfoMenuPopup : TnvedCommonMenuPopup
    {
        public CustInfoMenuPopup(Context context, View anchorView) : base(context, anchorView, Resource.Layout.CustInfoSpravPopupMenu,
            new TnvedCommonMenuPopupInstanceState()
            {
                IsImport = Options.CustomsInfoIsImport,
                CountryCode = Options.CustomsInfoCountryCode,
                DialogKind = CustInfoPopupDialogKind.dkNone
            }) {}

        protected override Enum CountrySelectKind => CustInfoPopupDialogKind.dkCountrySelectIsOpen;

        protected override Enum EmptyDialogKind => CustInfoPopupDialogKind.dkNone;

        protected override PostShowDialog CreateNsiSelectDialog(Enum dialogKind) => new PostShowDialog(this, dialogKind);

        /// <summary>
        /// There is no code or date here, so only the country dialog can be recorded as open.
        /// </summary>
        protected override TnvedCommonMenuPopupInstanceState GetInstanceState() => new ()
        {
            IsImport = _importChk.Checked,
            CountryCode = CountryCode,
            DialogKind = (IsCountryDialogOpened) ? CustInfoPopupDialogKind.dkCountrySelectIsOpen : CustInfoPopupDialogKind.dkNone
        };

        protected override void ValidateOptions()
        {
            Options.CustomsInfoIsImport = _importChk.Checked;
            Options.CustomsInfoCountryCode = CountryCode;
            base.ValidateOptions();
        }
    }
}
