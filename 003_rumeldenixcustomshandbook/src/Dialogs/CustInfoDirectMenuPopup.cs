/*
 * Shows a popup where the user enters a goods code, picks a date and a country, and, on
 * confirmation, saves these into Options. The public constructor builds a state from the saved
 * options, and PutInstanceState fills the fields from it. Clicks on the code and date views post a
 * PostShowDialog, whose ShowDialog opens the code tree or a date picker. Choices come back through
 * OnNsiSelected and OnDateSet. GetInstanceState records which child dialog is open so that it can
 * be reopened later. ValidateOptions checks the code and, for a changed date, may ask for
 * confirmation before EndValidateDirect stores the values.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Com.Calrario.Materialdatetimepicker.Date;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Utils;
using Math = System.Math;
using StringComparison = System.StringComparison;
using View = Android.Views.View;
using DatePickerDialog = Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;

namespace ru.meldenix.customs.handbook.Dialogs
{
    public sealed class CustInfoDirectMenuPopup : TnvedCommonMenuPopup, DatePickerDialog.IOnDateSetListener, ViewUtils.IOnSoftKeyboardVisibilityListener
    {
        /// <summary>
        /// This tag is used to find the code dialog so the popup can tell whether it is open, read
        /// its position, rebind its callback and dismiss it on close.
        /// </summary>
        private const string TnvedDialogTag = "TnvedSelectDialog";
        private readonly EditText _tnved;
        private readonly TextView _date;
        /// <summary>
        /// This position is saved with the state and used once by the next code dialog opened, then
        /// cleared, so later openings start from the typed code instead.
        /// </summary>
        private string _lastTnvedPosition;

        private bool IsTnvedDialogOpened => ((FragmentActivity) _owner).SupportFragmentManager.FindFragmentByTag(TnvedDialogTag) != null;

        /// <summary>
        /// This is empty when no code dialog is open, so the saved LastPosition is empty too.
        /// </summary>
        private string TnvedDialogPosition => (((FragmentActivity) _owner).SupportFragmentManager.FindFragmentByTag(TnvedDialogTag) is TnvedSelectDialogFragment dialog) ? dialog.CurrentIndex : string.Empty;

        /// <summary>
        /// The popup starts from the options its last confirmation saved, with no child dialog
        /// open.
        /// </summary>
        public CustInfoDirectMenuPopup(Context context, View anchorView) : this(context, anchorView, new CustInfoDirectMenuPopupInstanceState()
            {
                IsImport = Options.CustomsInfoDirectIsImport,
                TnvedCode = Options.CustomsInfoDirectTnvedCode,
                CustInfoDate = Options.CustomsInfoDirectDate,
                CountryCode = Options.CustomsInfoDirectCountryCode,
                DialogKind = CustInfoDirectPopupDialogKind.dkNone
            }) {}

        /// <summary>
        /// The base applies the state before the code and date fields are found, so it is applied
        /// again once they are.
        /// </summary>
        private CustInfoDirectMenuPopup(Context context, View anchorView, CustInfoDirectMenuPopupInstanceState instanceState)
            : base(context, anchorView, Resource.Layout.CustInfoDirectPopupMenu, instanceState)
        {
            _tnved = ContentView.FindViewById<EditText>(Resource.Id.tnvedCode);
            _date = ContentView.FindViewById<TextView>(Resource.Id.infoDate);
            PutInstanceState(instanceState);
            // Dialogs are not opened inside the click handler: the PostShowDialog made for the
            // dialog kind is posted to the main looper to run 200 ms later.
            ContentView.FindViewById(Resource.Id.tnvedSelect).Click += (view, args) =>
                new Handler(Looper.MainLooper).PostDelayed(CreateNsiSelectDialog(CustInfoDirectPopupDialogKind.dkTnvedSelectIsOpen), 200);
            ContentView.FindViewById(Resource.Id.date_layout).Click += (view, args) =>
                new Handler(Looper.MainLooper).PostDelayed(CreateNsiSelectDialog(CustInfoDirectPopupDialogKind.dkDateSelectIsOpen), 200);
            // The keyboard listener reports visibility changes back to
            // OnKeyboardVisibilityChanged.
            ContentView.ViewTreeObserver.AddOnGlobalLayoutListener(new ViewUtils.OnSoftKeyboardLayoutListener(ContentView, this));
        }

        /// <summary>
        /// Before the date field is found, while the base constructor runs, this falls back to the
        /// saved option date instead of parsing the field's text.
        /// </summary>
        public override DateTime UsedDate => (_date != null) ? _date.Text.CtoD() : Options.CustomsInfoDirectDate;
        protected override Enum CountrySelectKind => CustInfoDirectPopupDialogKind.dkCountrySelectIsOpen;
        protected override Enum EmptyDialogKind => CustInfoDirectPopupDialogKind.dkNone;

        protected override PostShowDialog CreateNsiSelectDialog(Enum dialogKind) => new InfoPostShowDialog(this, dialogKind);

        /// <summary>
        /// Spaces are stripped from the code, so "0101 21" is stored as "010121". An open code
        /// dialog takes precedence over an open country dialog when choosing DialogKind.
        /// </summary>
        protected override TnvedCommonMenuPopupInstanceState GetInstanceState() => new CustInfoDirectMenuPopupInstanceState()
        {
            IsImport = _importChk.Checked,
            TnvedCode = _tnved.Text.Replace(" ", string.Empty),
            LastPosition = TnvedDialogPosition,
            CustInfoDate = UsedDate,
            CountryCode = CountryCode,
            DialogKind = (IsTnvedDialogOpened) ? CustInfoDirectPopupDialogKind.dkTnvedSelectIsOpen :
                (IsCountryDialogOpened) ? CustInfoDirectPopupDialogKind.dkCountrySelectIsOpen : CustInfoDirectPopupDialogKind.dkNone
        };

        protected override void PutInstanceState(TnvedCommonMenuPopupInstanceState inst)
        {
            // The tariff and date fields are filled first, and then the base state is applied, so
            // the country label is named on the date shown.
            if (_tnved != null)
            {
                // The null check skips this block when the base constructor calls this method
                // before the fields exist.
                _tnved.Text = ((CustInfoDirectMenuPopupInstanceState) inst).TnvedCode;
                // An empty code gets focus. Otherwise the caret goes to the end, ignoring trailing
                // spaces, so "0101 " puts it at 4.
                if (string.IsNullOrEmpty(_tnved.Text))
                    _tnved.RequestFocus();
                else
                    _tnved.SetSelection(_tnved.Text.TrimEnd().Length);
                _date.Text = ((CustInfoDirectMenuPopupInstanceState) inst).CustInfoDate.ToString(CommonConstants.DateFormat);
            }
            base.PutInstanceState(inst);
            // This is read after the base call. ShowDialog consumes it when the code dialog is
            // next shown.
            _lastTnvedPosition = ((CustInfoDirectMenuPopupInstanceState) inst).LastPosition;
        }

        public override void Close()
        {
            ((DialogFragment) ((FragmentActivity) _owner).SupportFragmentManager.FindFragmentByTag(TnvedDialogTag))?.Dismiss();
            base.Close();
        }

        public override void OnNsiSelected(SelectedNsiTypes nt, Object selected)
        {
            // Code selections are handled here, and every other kind, such as a country, goes to
            // the base.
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
            // When the keyboard hides with a code typed, focus moves to the content view. An empty
            // code field keeps its focus.
            if (!visible && !string.IsNullOrEmpty(_tnved.Text))
                ContentView.RequestFocus();
        }

        /// <summary>
        /// This returns a confirmation question for a date later than today, or one whose DtoS form
        /// sorts ordinally before CommonConstants.CustomsSupportFromDtoS, and an empty string
        /// otherwise.
        /// </summary>
        private string CheckUsedDate()
        {
            if (UsedDate > DateTime.Today)
                return "Введенная дата превышает дату, установленную в системе. Вывод справки о товаре может оказаться некорректным. Вы настаиваете на использовании даты " + UsedDate.ToString(CommonConstants.DateFormat) + "?";
            else if (string.Compare(UsedDate.DtoS(), CommonConstants.CustomsSupportFromDtoS, StringComparison.Ordinal) < 0)
                return "Программой осуществляется поддержка мер тарифного (нетарифного) регулирования с " + CommonConstants.CustomsSupportFromDtoS.StoD().ToString(CommonConstants.DateFormat) + ". Ввод более ранних дат может привести к некорректному отображению справки. Вы настаиваете на использовании даты " + UsedDate.ToString(CommonConstants.DateFormat) + "?";
            else
                return string.Empty;
        }

        /// <summary>
        /// This runs only once the checks pass or the user confirms. It saves the fields into
        /// Options before handing over to the base.
        /// </summary>
        private void EndValidateDirect()
        {
            Options.CustomsInfoDirectIsImport = _importChk.Checked;
            Options.CustomsInfoDirectTnvedCode = _tnved.Text.Replace(" ", string.Empty);
            Options.CustomsInfoDirectDate = UsedDate;
            Options.CustomsInfoDirectCountryCode = CountryCode;
            base.ValidateOptions();
        }

        protected override void ValidateOptions()
        {
            // With spaces removed, "12 3" becomes "123", whose length 3 is rejected by the second
            // check.
            string tnved = _tnved.Text.Replace(" ", string.Empty);
            if (string.IsNullOrEmpty(tnved))
                Tools.ShowToast(_owner, "Не введен код товара", 2);
            else if (tnved.Length < 4)
                Tools.ShowToast(_owner, "Длина кода товара менее 4 цифр", 4);
            else if (Options.CustomsInfoDirectDate != UsedDate)
            {
                string alertStatement = CheckUsedDate();
                if (!string.IsNullOrEmpty(alertStatement))
                    new AlertDialog.Builder(_owner, Tools.AlertDialogColorTheme())
                        .SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon)
                        .SetTitle(Resource.String.menu_info_direct)
                        .SetMessage(alertStatement)
                        .SetPositiveButton(Resource.String.text_Btn_Continue, (a, b) => EndValidateDirect())
                        .SetNegativeButton(Resource.String.text_Btn_Discontinue, (a, b) => {})
                        .Show();
                else
                    EndValidateDirect();
            }
            else
                EndValidateDirect();
        }

        /// <summary>
        /// The picker's month is zero-based, so month 0 becomes January through monthOfYear + 1.
        /// </summary>
        public void OnDateSet(DatePickerDialog view, int year, int monthOfYear, int dayOfMonth)
        {
            _date.Text = new DateTime(year, monthOfYear + 1, dayOfMonth).ToString(CommonConstants.DateFormat);
        }

        private sealed class InfoPostShowDialog : PostShowDialog
        {
            public InfoPostShowDialog(TnvedCommonMenuPopup owner, Enum dialogKind) : base(owner, dialogKind) {}

            protected override void ShowDialog()
            {
                CustInfoDirectMenuPopup owner = (CustInfoDirectMenuPopup) _owner;
                if (_dialogKind.Equals(CustInfoDirectPopupDialogKind.dkTnvedSelectIsOpen))
                {
                    TnvedSelectDialogFragment dialog = new ()
                    {
                        TreeViewDate = owner.UsedDate,
                        SelectedNsiCallBack = owner
                    };
                    // A saved tree position takes precedence and is cleared after use. Without
                    // one, the dialog starts from the typed code with spaces removed.
                    if (string.IsNullOrEmpty(owner._lastTnvedPosition))
                        dialog.InitialCode = owner._tnved.Text.Replace(" ", string.Empty);
                    else
                    {
                        dialog.InitialIndex = owner._lastTnvedPosition;
                        owner._lastTnvedPosition = null;
                    }
                    dialog.Show(((FragmentActivity) owner._owner).SupportFragmentManager, TnvedDialogTag);
                }
                else if (_dialogKind.Equals(CustInfoDirectPopupDialogKind.dkCountrySelectIsOpen))
                    base.ShowDialog();
                else if (_dialogKind.Equals(CustInfoDirectPopupDialogKind.dkDateSelectIsOpen))
                {
                    // The picker takes a zero-based month, so March (3) is passed as 2, mirroring
                    // the + 1 in OnDateSet.
                    DatePickerDialog dialog = DatePickerDialog.NewInstance(owner, owner.UsedDate.Year, owner.UsedDate.Month - 1, owner.UsedDate.Day);
                    dialog.SetThemeDark(false);
                    // Convert.ToString with base 16 writes the int's bits as hex, so an opaque
                    // colour such as 0xFF2196F3 becomes "#ff2196f3".
                    dialog.SetAccentColor("#" + Convert.ToString(Tools.DatePickerColor(owner._owner), 16));
                    dialog.Show(((FragmentActivity) owner._owner).SupportFragmentManager, CommonConstants.DatepickerDialogTag);
                }
                else if (((FragmentActivity) owner._owner).SupportFragmentManager.FindFragmentByTag(TnvedDialogTag) is TnvedSelectDialogFragment dlg)
                    dlg.SelectedNsiCallBack = owner;
            }
        }
    }
}
