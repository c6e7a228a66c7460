/*
 * Lets the user edit the settings used for payment calculation: a registration customs code and a
 * set of calculation flags. Edits are held in fields and copied into Options only when Completed
 * is called. Typing in the code field goes through CustomsTextWatcher into TextChange, which trims
 * the text and refreshes the customs name shown beside it. The code, the flags and the kind of any
 * open dialog are written to the saved-instance bundle. OnPause records which dialog was open, and
 * OnViewCreated reopens it after a delay so it comes back after recreation. A soft-keyboard
 * listener returns focus to the field while the code is still shorter than eight characters.
 */
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Fragment.App;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Dialogs;
using ru.meldenix.customs.handbook.Utils;
using static ru.meldenix.customs.handbook.Utils.ViewUtils;
using System;

namespace ru.meldenix.customs.handbook.Fragments
{
    class OptionsCalculateFragment : OptionsBaseFragment, IOnTextChange, View.IOnClickListener, View.IOnFocusChangeListener,
        IOnSelectedNsiCallBack, IOnSoftKeyboardVisibilityListener
    {
        #region Private
        /// <summary>
        /// Passes each text change in the code field to the owner as a full string, so the owner
        /// never has to deal with start, before or count offsets.
        /// </summary>
        class CustomsTextWatcher : Java.Lang.Object, ITextWatcher
        {
            private IOnTextChange _onTextChange;

            public CustomsTextWatcher(IOnTextChange onTextChange)
            {
                _onTextChange = onTextChange;
            }

            public void AfterTextChanged(IEditable s)
            {
            }

            public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
            {
            }

            public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
            {
                _onTextChange.TextChange(s.ToString());
            }
        }

        /// <summary>
        /// The Select kinds create and show a new dialog. The Recreate kinds only re-show a dialog
        /// that the fragment manager already holds under its tag.
        /// </summary>
        enum OptionsPopupDialogKind
        {
            dkNone,
            dkCustomsSelect,
            dkCustomsRecreate,
            dkHelpSelect,
            dkHelpRecreate
        }

        //*** dialogs tag ***//
        private const string CustomsDialogTag = "CustomsSelectDialog";
        /// <summary>
        /// These tags let OnPause and ShowOptionsDialog find an open dialog in
        /// ParentFragmentManager without keeping a reference to it.
        /// </summary>
        private const string HelpDialogTag = "HelpDialog";

        //*** saved instance ***//
        private const string CustomsDialogKindKey = "customsDialogKindKey";
        private const string CustomsCodeKey = "customsCodeKey";
        private const string CalculatePaymentsKey = "calculatePaymentsKey";

        private View _rootLayout;
        private EditText _customsCode;
        private TextView _customsName;
        private TextView _expertMode;
        private LinearLayout _imputationLayout;
        private LinearLayout _warrantiesLayout;
        private TextView _imputation;
        private TextView _warranties;

        /// <summary>
        /// These hold the edited code and flags until Completed copies them into Options, so
        /// leaving without calling Completed does not change the stored settings.
        /// </summary>
        private string _customsCodeValue;
        private CalculatePaymentsFlags _paymentsValue;
        /// <summary>
        /// Set by focus changes and by the keyboard handler. HideKeyboard asks the input method to
        /// hide the keyboard only while this is true.
        /// </summary>
        private bool _isFocused;

        private DialogFragment _dialogFragment;

        /// <summary>
        /// Set in OnPause and written to the bundle in OnSaveInstanceState. The saved value is only
        /// correct because OnPause runs before the state is saved.
        /// </summary>
        private OptionsPopupDialogKind _dialogKind;

        /// <summary>
        /// Kept in a field so OnDestroyView can detach it from the activity's content view, which
        /// lives longer than this fragment's view.
        /// </summary>
        private OnSoftKeyboardLayoutListener _keyboardLayoutListener;
        #endregion

        public static OptionsCalculateFragment NewInstance()
        {
            var result = new OptionsCalculateFragment();
            return result;
        }

        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            View result = layoutInflater.Inflate(Resource.Layout.options_calculate_fragment, viewGroup, false);
            _rootLayout = result.FindViewById(Resource.Id.rootCalculateLayout);

            _customsCode = _rootLayout.FindViewById<EditText>(Resource.Id.etCustomsCode);
            _customsCode.AddTextChangedListener(new CustomsTextWatcher(this));
            _customsCode.OnFocusChangeListener = this;
            // The dialog is posted 200 ms after the click instead of being shown from inside the
            // click handler.
            _rootLayout.FindViewById(Resource.Id.btCustomsCodeHelp).Click += (a, b) =>
            {
                new Handler(Looper.MainLooper).PostDelayed(new Action(() =>
                {
                    ShowOptionsDialog(OptionsPopupDialogKind.dkCustomsSelect);
                }), 200);
            };
            _customsName = _rootLayout.FindViewById<TextView>(Resource.Id.tvCustomsName);

            _rootLayout.FindViewById(Resource.Id.expertModeLayout).SetOnClickListener(this);
            _expertMode = _rootLayout.FindViewById<TextView>(Resource.Id.tvExpertMode);
            _imputationLayout = _rootLayout.FindViewById<LinearLayout>(Resource.Id.imputationLayout);
            _rootLayout.FindViewById(Resource.Id.imputationSwitchLayout).SetOnClickListener(this);
            _imputation = _rootLayout.FindViewById<TextView>(Resource.Id.tvImputation);
            _warrantiesLayout = _rootLayout.FindViewById<LinearLayout>(Resource.Id.warrantiesLayout);
            _rootLayout.FindViewById(Resource.Id.warrantiesSwitchLayout).SetOnClickListener(this);
            _warranties = _rootLayout.FindViewById<TextView>(Resource.Id.tvWarranties);

            _rootLayout.FindViewById(Resource.Id.btCalculateOptionsHelp).Click += (a, b) =>
            {
                new Handler(Looper.MainLooper).PostDelayed(new Action(() =>
                {
                    ShowOptionsDialog(OptionsPopupDialogKind.dkHelpSelect);
                }), 200);
            };

            // The keyboard listener watches the first child of the activity's content frame, not
            // this fragment's own view, so it sees layout changes across the whole window.
            var content = ((Android.App.Activity)Activity).FindViewById<ViewGroup>(Android.Resource.Id.Content).GetChildAt(0);
            _keyboardLayoutListener = new OnSoftKeyboardLayoutListener(content, this);
            content.ViewTreeObserver.AddOnGlobalLayoutListener(_keyboardLayoutListener);

            return result;
        }

        public override void OnDestroyView()
        {
            _keyboardLayoutListener?.Remove();
            _keyboardLayoutListener = null;
            base.OnDestroyView();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Each bundle read falls back to the current Options value, so a bundle without these
            // keys behaves the same as a fresh start.
            if (savedInstanceState != null)
            {
                _customsCodeValue = savedInstanceState.GetString(CustomsCodeKey, Options.RegCustomsCode);
                _paymentsValue = (CalculatePaymentsFlags)savedInstanceState.GetInt(CalculatePaymentsKey, (int)Options.CalculatePayments);
            }
            else
            {
                _customsCodeValue = Options.RegCustomsCode;
                _paymentsValue = Options.CalculatePayments;
            }

            // ApplyData has to run before any dialog is reopened, because the customs dialog takes
            // _customsCodeValue as its initial code.
            ApplyData();

            if (savedInstanceState != null)
            {
                _dialogKind = (OptionsPopupDialogKind)savedInstanceState.GetInt(CustomsDialogKindKey, (int)OptionsPopupDialogKind.dkNone);
                if (_dialogKind != OptionsPopupDialogKind.dkNone)
                {
                    // The saved kind is a Recreate value here. ShowOptionsDialog lets Recreate
                    // kinds through even when IsVisible is still false, which is likely during
                    // restoration.
                    new Handler(Looper.MainLooper).PostDelayed(new Action(() =>
                    {
                        ShowOptionsDialog(_dialogKind);
                    }), 200);
                }
            }
        }

        public override void OnPause()
        {
            // The customs dialog is checked first. If both dialogs were somehow present, the help
            // dialog would not be recorded.
            _dialogFragment = (DialogFragment)ParentFragmentManager.FindFragmentByTag(CustomsDialogTag);
            if (_dialogFragment == null)
            {
                _dialogFragment = (DialogFragment)ParentFragmentManager.FindFragmentByTag(HelpDialogTag);
            }
            if (_dialogFragment != null)
            {
                // When the activity is finishing, the dialog is dismissed and dkNone is not set,
                // so _dialogKind keeps its previous value.
                if (((Android.App.Activity)Activity).IsFinishing)
                {
                    _dialogFragment.Dismiss();
                    _dialogFragment = null;
                }
                else
                {
                    if (_dialogFragment is CustomsSelectDialogFragment)
                    {
                        _dialogKind = OptionsPopupDialogKind.dkCustomsRecreate;
                    }
                    else
                    {
                        _dialogKind = OptionsPopupDialogKind.dkHelpRecreate;
                    }
                }
            }
            else
            {
                _dialogKind = OptionsPopupDialogKind.dkNone;
            }
            base.OnPause();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutString(CustomsCodeKey, _customsCodeValue);
            outState.PutInt(CalculatePaymentsKey, (int)_paymentsValue);
            outState.PutInt(CustomsDialogKindKey, (int)_dialogKind);
        }

        void ApplyData()
        {
            // Setting Text fires the watcher. TextChange skips the refresh when the trimmed text
            // equals the current value, so UpdateCustomsName is called directly below as well.
            _customsCode.Text = _customsCodeValue;
            UpdateCustomsName();
            // Each of the three switches uses the same on/off strings, chosen by whether its own
            // flag is set.
            _expertMode.Text = _paymentsValue.HasFlag(CalculatePaymentsFlags.pfExpertMode) ? GetString(Resource.String.expert_mode_switch_on) : GetString(Resource.String.expert_mode_switch_off);
            _imputation.Text = _paymentsValue.HasFlag(CalculatePaymentsFlags.pfCalcImputation) ? GetString(Resource.String.expert_mode_switch_on) : GetString(Resource.String.expert_mode_switch_off);
            _warranties.Text = _paymentsValue.HasFlag(CalculatePaymentsFlags.pfCalcWarranties) ? GetString(Resource.String.expert_mode_switch_on) : GetString(Resource.String.expert_mode_switch_off);

            CheckExpertMode();
        }

        /// <summary>
        /// Only the trimmed text is stored. For example, typing a space after "1234567" leaves the
        /// value as "1234567", so no refresh happens.
        /// </summary>
        public void TextChange(string newText)
        {
            string value = newText.Trim();
            if (_customsCodeValue != value)
            {
                _customsCodeValue = value;
                UpdateCustomsName();
            }
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.expertModeLayout:
                    {
                        if (_paymentsValue.HasFlag(CalculatePaymentsFlags.pfExpertMode))
                        {
                            // Either a set bit is cleared with AND NOT, or a clear bit is set with
                            // XOR. XOR only works here because the flag is known to be clear in
                            // this branch.
                            _paymentsValue &= ~CalculatePaymentsFlags.pfExpertMode;
                        }
                        else
                        {
                            _paymentsValue ^= CalculatePaymentsFlags.pfExpertMode;
                        }
                        _expertMode.Text = _paymentsValue.HasFlag(CalculatePaymentsFlags.pfExpertMode) ? GetString(Resource.String.expert_mode_switch_on) : GetString(Resource.String.expert_mode_switch_off);
                        // Only the expert-mode toggle changes the input passed to CheckView for
                        // the imputation layout, so only this case calls CheckExpertMode.
                        CheckExpertMode();
                    }
                    break;
                case Resource.Id.imputationSwitchLayout:
                    {
                        if (_paymentsValue.HasFlag(CalculatePaymentsFlags.pfCalcImputation))
                        {
                            _paymentsValue &= ~CalculatePaymentsFlags.pfCalcImputation;
                        }
                        else
                        {
                            _paymentsValue ^= CalculatePaymentsFlags.pfCalcImputation;
                        }
                        _imputation.Text = _paymentsValue.HasFlag(CalculatePaymentsFlags.pfCalcImputation) ? GetString(Resource.String.expert_mode_switch_on) : GetString(Resource.String.expert_mode_switch_off);
                    }
                    break;
                case Resource.Id.warrantiesSwitchLayout:
                    {
                        if (_paymentsValue.HasFlag(CalculatePaymentsFlags.pfCalcWarranties))
                        {
                            _paymentsValue &= ~CalculatePaymentsFlags.pfCalcWarranties;
                        }
                        else
                        {
                            _paymentsValue ^= CalculatePaymentsFlags.pfCalcWarranties;
                        }
                        _warranties.Text = _paymentsValue.HasFlag(CalculatePaymentsFlags.pfCalcWarranties) ? GetString(Resource.String.expert_mode_switch_on) : GetString(Resource.String.expert_mode_switch_off);
                    }
                    break;
            }
        }

        private void CheckExpertMode()
        {
            // The imputation layout follows the expert-mode flag, while the warranties layout is
            // always passed false, whatever the flags are.
            CheckView(_imputationLayout, _paymentsValue.HasFlag(CalculatePaymentsFlags.pfExpertMode));
            CheckView(_warrantiesLayout, false);
        }

        private void UpdateCustomsName()
        {
            // A lookup is made only at exactly eight characters, using today's date. For example,
            // "1234567" clears the name, and "12345678" is looked up, giving either the model's
            // name or a not-found marker.
            if (_customsCodeValue.Length == 8)
            {
                var model = CustomsContent.GetCustomsQualifierCodeSimple(_customsCodeValue, DateTime.Today);
                if (model != null)
                {
                    _customsName.Text = model.Name;
                }
                else
                {
                    _customsName.Text = "[не найден в классификаторе]";
                }
            }
            else
            {
                _customsName.Text = string.Empty;
            }
        }

        public void OnFocusChange(View v, bool hasFocus)
        {
            // This tracks the code field's focus, but OnKeyboardVisibilityChanged can also set it
            // to true.
            _isFocused = hasFocus;
        }

        #region IOnSelectedNsi

        public void OnNsiSelected(SelectedNsiTypes nt, object selected)
        {
            // Assigning Text fires the watcher, so _customsCodeValue and the customs name update
            // through TextChange and not here. The cursor is placed after the last non-space
            // character.
            _customsCode.Text = (string)selected;
            _customsCode.SetSelection(_customsCode.Text.TrimEnd().Length);
        }

        #endregion

        public void OnKeyboardVisibilityChanged(bool visible)
        {
            // Acts only when the keyboard hides. While the code is empty or shorter than eight
            // characters, focus is pulled back to the field. Once the code is complete, focus goes
            // to the root layout so the field loses it.
            if (!visible)
            {
                if (string.IsNullOrEmpty(_customsCodeValue) || _customsCodeValue.Length < 8)
                {
                    int selStart = -1;
                    // The selection position is captured only when the field has lost focus, so it
                    // can be restored after RequestFocus. When the field is still focused,
                    // selStart stays at -1 and the cursor is left where it is.
                    if (!_customsCode.HasFocus)
                    {
                        selStart = _customsCode.SelectionStart;
                    }
                    // Posting to the field's queue runs the focus request after the current layout
                    // pass that reported the keyboard change.
                    _customsCode.Post(new Action(() =>
                    {
                        _customsCode.RequestFocus();
                        if (selStart >= 0)
                        {
                            _customsCode.SetSelection(selStart);
                        }
                        _isFocused = true;
                    }));
                }
                else
                {
                    _rootLayout.RequestFocus();
                }
            }
        }

        public override void Completed()
        {
            // An empty code skips all code checks, so the stored code is left unchanged while the
            // flags are still saved. A code shorter than eight characters shows a toast and is not
            // saved.
            if (!string.IsNullOrEmpty(_customsCodeValue))
            {
                if (_customsCodeValue.Length < 8)
                {
                    Tools.ShowToast(Activity, @"Код таможенного органа должен содержать 8 цифр!", 3);
                }
                else
                {
                    // A code that is eight characters or longer but not found in the classifier is
                    // still saved, but only when no registration code is stored yet. A found code
                    // always replaces the stored one.
                    if (CustomsContent.GetCustomsQualifierCodeSimple(_customsCodeValue, DateTime.Today) == null)
                    {
                        Tools.ShowToast(Activity, @"Код таможенного органа не найден в классификаторе таможен!", 3);
                        if (string.IsNullOrEmpty(Options.RegCustomsCode))
                        {
                            Options.RegCustomsCode = _customsCodeValue;
                        }
                    }
                    else
                    {
                        Options.RegCustomsCode = _customsCodeValue;
                    }
                }
            }
            // The flags are written on every call, even when the code was rejected.
            Options.CalculatePayments = _paymentsValue;
            HideKeyboard();
        }

        public void HideKeyboard()
        {
            if (_isFocused)
            {
                // The field's window token is used, so the hide request applies to the window that
                // holds the code field.
                _isFocused = false;
                ((InputMethodManager)((Context)Activity).GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(_customsCode.WindowToken, 0);
            }
        }

        private void ShowOptionsDialog(OptionsPopupDialogKind dialogKind)
        {
            // A Select request is ignored while the fragment is not visible. This covers a delayed
            // click post that fires after the fragment was hidden. Recreate requests skip this
            // check.
            if (IsVisible || (dialogKind == OptionsPopupDialogKind.dkCustomsRecreate || dialogKind == OptionsPopupDialogKind.dkHelpRecreate))
            {
                if (dialogKind == OptionsPopupDialogKind.dkCustomsSelect)
                {
                    // The dialog is shown under CustomsDialogTag so that OnPause and the recreate
                    // branch can find it again by tag.
                    new CustomsSelectDialogFragment
                    {
                        InitialCode = _customsCodeValue,
                        TreeViewDate = DateTime.Today,
                        SelectedNsiCallBack = this
                    }.Show(ParentFragmentManager, CustomsDialogTag);
                }
                else if (dialogKind == OptionsPopupDialogKind.dkCustomsRecreate)
                {
                    var dialog = (CustomsSelectDialogFragment)ParentFragmentManager.FindFragmentByTag(CustomsDialogTag);
                    if (dialog != null)
                    {
                        // The found dialog's callback is pointed at this instance, so a selection
                        // made after recreation reaches OnNsiSelected on the current fragment.
                        dialog.SelectedNsiCallBack = this;
                        ParentFragmentManager.BeginTransaction().Show(dialog).Commit();
                    }
                }
                else if (dialogKind == OptionsPopupDialogKind.dkHelpSelect)
                {
                    // Unlike the customs dialog, the help dialog is added through a transaction
                    // with its tag and is given no callback or initial data.
                    ParentFragmentManager.BeginTransaction().Add(new OptionsHelpDialogFragment(), HelpDialogTag).Commit();
                }
                else if (dialogKind == OptionsPopupDialogKind.dkHelpRecreate)
                {
                    var dialog = (OptionsHelpDialogFragment)ParentFragmentManager.FindFragmentByTag(HelpDialogTag);
                    if (dialog != null)
                    {
                        ParentFragmentManager.BeginTransaction().Show(dialog).Commit();
                    }
                }
            }
        }
    }
}
