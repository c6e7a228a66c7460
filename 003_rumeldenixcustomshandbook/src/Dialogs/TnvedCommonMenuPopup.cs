/*
 * Shows a drop-down options popup for the goods nomenclature screens, offering an import/export
 * choice and a country picker with Cancel and OK buttons. Subclasses supply the dialog kinds,
 * build the delayed dialog-opening runnables and capture the state, while this class handles
 * layout, toggling, country display and placement next to the anchor view. State flows through
 * InstanceState: restoring it reapplies the toggles and the country, and reopens any dialog that
 * was open. OK runs ValidateOptions, which by default notifies the owning activity through
 * IOnSelectOptionsCallBack and then closes the popup together with any country dialog.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;

using AndroidX.Fragment.App;

using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.Views;

namespace ru.meldenix.customs.handbook.Dialogs
{
    public abstract class TnvedCommonMenuPopup : CompatPopupWindow, View.IOnClickListener, IOnSelectedNsiCallBack
    {
        /// <summary>
        /// A single gray span object, reapplied each time the country text is rebuilt, to dim the
        /// country code or the "unselected" text.
        /// </summary>
        private readonly Java.Lang.Object _decorateSpan =
            new ForegroundColorSpan(Color.Gray);

        protected const string CountryDialogTag = "CountrySelectDialog";
        private string _countryCode;

        protected readonly SimpleAppCompatActivity _owner;

        protected readonly CheckableImage _importChk;
        private readonly CheckableImage _exportChk;
        private readonly View
            _anchorView;
        private readonly TextView
            _country,
            _importTxt,
            _exportTxt;

        private readonly Typeface
            _medFace,
            _regFace;

        private readonly IOnSelectOptionsCallBack _selectOptionsCallBack;

        protected abstract Enum EmptyDialogKind
        {
            get;
        }

        protected abstract Enum CountrySelectKind
        {
            get;
        }

        protected abstract PostShowDialog CreateNsiSelectDialog(Enum dialogKind);

        protected TnvedCommonMenuPopup(Context context, View anchorView, int layoutID,
            TnvedCommonMenuPopupInstanceState instanceState)
            : base(context, null, Android.Resource.Attribute.PopupMenuStyle)
        {
            _owner = (SimpleAppCompatActivity)context;
            _anchorView = anchorView;

            View popupView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(layoutID, null);
            // The layout is measured with no size limits so that its natural width and height can
            // decide the popup size below.
            popupView.Measure(
                View.MeasureSpec.MakeMeasureSpec(ViewGroup.LayoutParams.WrapContent, MeasureSpecMode.Unspecified),
                View.MeasureSpec.MakeMeasureSpec(ViewGroup.LayoutParams.WrapContent, MeasureSpecMode.Unspecified));
            ContentView = popupView;

            Rect drawPadding = GetDrawablePadding(Background);
            Point size = Tools.GetWindowSize();
            // Size is the content plus the background's drawable padding, capped by the window.
            // For example, content 700 plus padding 20 in a 1080-wide window gives 720, and the
            // height is also capped by the window height minus the status bar.
            Width = Math.Min(size.X, popupView.MeasuredWidth + drawPadding.Left + drawPadding.Right);
            Height = Math.Min(size.Y - GetStatusBarHeight(), popupView.MeasuredHeight + drawPadding.Top + drawPadding.Bottom);
            OutsideTouchable = true;
            Focusable = true;
            // The interceptor dismisses the popup when a touch lands outside it, as handled in
            // TnvedCommonPopupTouchListener.
            SetTouchInterceptor(new TnvedCommonPopupTouchListener(this));

            _medFace = Typeface.CreateFromAsset(_owner.Assets, "fonts/Roboto-Medium.ttf");
            _regFace = Typeface.CreateFromAsset(_owner.Assets, "fonts/Roboto-Regular.ttf");

            _importChk = popupView.FindViewById<CheckableImage>(Resource.Id.importCheck);
            _importChk.SetOnClickListener(this);
            _importTxt = popupView.FindViewById<TextView>(Resource.Id.importText);
            _importTxt.SetOnClickListener(this);
            // Touches on the label are forwarded to its check image, so the image shows press
            // feedback while the click is handled in OnClick.
            _importTxt.Touch += OnTouch;

            _exportChk = popupView.FindViewById<CheckableImage>(Resource.Id.exportCheck);
            _exportChk.SetOnClickListener(this);
            _exportTxt = popupView.FindViewById<TextView>(Resource.Id.exportText);
            _exportTxt.SetOnClickListener(this);
            _exportTxt.Touch += OnTouch;

            _country = popupView.FindViewById<TextView>(Resource.Id.countryText);
            popupView.FindViewById(Resource.Id.country_layout).Click += (view, args) =>
                {
                    // The country dialog is opened after 200 ms through a PostShowDialog, which
                    // checks again that the popup is still showing before it opens anything.
                    new Handler(Looper.MainLooper).PostDelayed(
                        CreateNsiSelectDialog(CountrySelectKind), 200);
                };

            // Runs from the base constructor through the virtual PutInstanceState, so overrides
            // run before the subclass constructor body has run.
            SetInstanceState(instanceState);

            // The context must be an activity that implements IOnSelectOptionsCallBack, or this
            // cast throws.
            _selectOptionsCallBack = (IOnSelectOptionsCallBack)_owner;
            popupView.FindViewById(Resource.Id.cancelButton).SetOnClickListener(this);
            popupView.FindViewById(Resource.Id.okButton).SetOnClickListener(this);
        }

        /// <summary>
        /// The country dialog counts as open if a fragment with its tag is registered, which is how
        /// callers can tell it needs restoring.
        /// </summary>
        protected bool IsCountryDialogOpened { get { return _owner.SupportFragmentManager.FindFragmentByTag(CountryDialogTag) != null; } }

        public string CountryCode { get { return _countryCode; } }

        public virtual DateTime UsedDate { get { return Options.TnvedViewDate; } }

        private void OnTouch(object sender, View.TouchEventArgs args)
        {
            // Builds a one-millisecond synthetic event with the same action at position 0,0,
            // enough to drive the check image's pressed state.
            MotionEvent touchEvent = MotionEvent.Obtain(SystemClock.UptimeMillis(), SystemClock.UptimeMillis() + 1, args.Event.Action, 0, 0, 0);
            (sender == _exportTxt ? _exportChk : _importChk).DispatchTouchEvent(touchEvent);
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                // The image and its label act as one control, and import and export are mutually
                // exclusive: the chosen side is checked and set in the medium font, the other side
                // in the regular font.
                case Resource.Id.importCheck:
                case Resource.Id.importText:
                    _importChk.Checked = true;
                    _importTxt.Typeface = _medFace;
                    _exportChk.Checked = false;
                    _exportTxt.Typeface = _regFace;
                    break;

                case Resource.Id.exportCheck:
                case Resource.Id.exportText:
                    _importChk.Checked = false;
                    _importTxt.Typeface = _regFace;
                    _exportChk.Checked = true;
                    _exportTxt.Typeface = _medFace;
                    break;

                case Resource.Id.cancelButton:
                    Close();
                    break;

                case Resource.Id.okButton:
                    ValidateOptions();
                    break;
            }
        }

        public TnvedCommonMenuPopupInstanceState InstanceState
        {
            get { return GetInstanceState(); }

            set { SetInstanceState(value); }
        }

        /// <summary>
        /// Export is always the inverse of IsImport, so exactly one side is checked after
        /// restoring.
        /// </summary>
        protected virtual void PutInstanceState(TnvedCommonMenuPopupInstanceState inst)
        {
            _importChk.Checked = inst.IsImport;
            _exportChk.Checked = !inst.IsImport;
            _importTxt.Typeface = inst.IsImport ? _medFace : _regFace;
            _exportTxt.Typeface = inst.IsImport ? _regFace : _medFace;
            SetCountry(inst.CountryCode);
        }

        protected void SetInstanceState(TnvedCommonMenuPopupInstanceState inst)
        {
            PutInstanceState(inst);
            // A state whose DialogKind differs from EmptyDialogKind means a dialog was open when
            // the state was saved, so it is reopened after the same 200 ms delay.
            if (!inst.DialogKind.Equals(EmptyDialogKind))
            {
                new Handler(Looper.MainLooper).PostDelayed(
                        CreateNsiSelectDialog(inst.DialogKind), 200);
            }
        }

        protected abstract TnvedCommonMenuPopupInstanceState GetInstanceState();

        public void Show()
        {
            ShowAsDropDown(_anchorView, 0, 0);
            Rect rect = new Rect();
            _anchorView.GetGlobalVisibleRect(rect);
            // The popup's internal window view is looked up under two possible field names. If
            // neither is found, the default drop-down position is kept.
            View popupView = GetPopupView("mPopupView", "view/View") ?? GetPopupView("mDecorView", "widget/PopupWindow$PopupDecorView");
            if (popupView != null)
            {
                WindowManagerLayoutParams layoutPar = (WindowManagerLayoutParams)popupView.LayoutParameters;
                int statusBarHeight = GetStatusBarHeight();
                int windowHeight = Tools.GetWindowSize().Y;
                // Right-aligns the popup with the anchor and keeps its top no lower than the
                // anchor's top. For example, anchor top 300, height 100, window 1920 and status
                // bar 60 give min(300, max(1820, 60)) = 300.
                layoutPar.X = rect.Right - Width;
                layoutPar.Y = Math.Min(rect.Top, Math.Max(windowHeight - rect.Height(), statusBarHeight));
                layoutPar.Gravity = GravityFlags.Top | GravityFlags.Left;
                _owner.WindowManager.UpdateViewLayout(popupView, layoutPar);
            }
        }

        /// <summary>
        /// Dismisses the country dialog first, if one is attached, so it does not outlive the
        /// popup.
        /// </summary>
        public virtual void Close()
        {
            ((DialogFragment)_owner.SupportFragmentManager.FindFragmentByTag(CountryDialogTag))?.Dismiss();
            Dismiss();
        }

        /// <summary>
        /// Метод, устанавливающий (при наличии) возвращаемый выбранным словарём выбранный код
        /// </summary>
        /// <param name="nt">Тип выбранного словаря</param>
        /// <param name="selected">Выбранное значение</param>
        public virtual void OnNsiSelected(SelectedNsiTypes nt, object selected)
        {
            // The selected value is treated as a country code string, since the country dialog is
            // the only one this base class opens.
            SetCountry((string)selected);
        }

        private void SetCountry(string code)
        {
            _countryCode = code;
            UpdateCountry();
        }

        private void UpdateCountry()
        {
            // Falls back to the "unselected" text when there is no code or no name for it on
            // UsedDate, and in that case the whole text is grayed.
            string forPut = CommonConstants.CountryUnselected;
            if (!string.IsNullOrEmpty(_countryCode))
            {
                string countryName = NsiContent.WorldCountryName(_countryCode, UsedDate);
                if (!string.IsNullOrEmpty(countryName))
                    forPut = countryName + " [" + _countryCode + "]";
            }
            int spanStart, spanLenght;
            if (forPut == CommonConstants.CountryUnselected)
            {
                spanStart = 0;
                spanLenght = forPut.Length;
            }
            else
            {
                // For a found country the text reads "Name [CODE]", and only the code part is
                // grayed.
                spanStart = forPut.IndexOf(_countryCode, StringComparison.Ordinal);
                spanLenght = _countryCode.Length;
            }
            SpannableString sstr = new SpannableString(forPut);
            sstr.SetSpan(_decorateSpan, spanStart, spanStart + spanLenght, SpanTypes.InclusiveInclusive);
            _country.TextFormatted = sstr;
        }

        /// <summary>
        /// A runnable posted to the main looper to open a selection dialog later. Subclasses
        /// override ShowDialog for dialog kinds other than country.
        /// </summary>
        protected class PostShowDialog : Java.Lang.Object, Java.Lang.IRunnable
        {
            protected readonly TnvedCommonMenuPopup _owner;
            protected readonly Enum _dialogKind;

            public PostShowDialog(TnvedCommonMenuPopup owner, Enum dialogKind)
            {
                _owner = owner;
                _dialogKind = dialogKind;
            }

            protected virtual void ShowDialog()
            {
                // Opens with the popup's current code preselected and the popup itself as the
                // callback, so the choice comes back through OnNsiSelected.
                CountrySelectDialogFragment Dialog = new CountrySelectDialogFragment
                {
                    UseEuroUnion = true,
                    ViewDate = _owner.UsedDate,
                    SelectedCountry = _owner._countryCode,
                    SelectedNsiCallBack = _owner
                };
                Dialog.Show(_owner._owner.SupportFragmentManager, CountryDialogTag);
            }

            public void Run()
            {
                // Skips the dialog if the popup was dismissed during the delay.
                if (_owner.IsShowing)
                    ShowDialog();
            }
        }

        private class TnvedCommonPopupTouchListener : Java.Lang.Object, View.IOnTouchListener
        {
            private readonly PopupWindow _owner;

            public TnvedCommonPopupTouchListener(PopupWindow owner)
            {
                _owner = owner;
            }

            public bool OnTouch(View v, MotionEvent e)
            {
                // Only touches outside the popup window dismiss it and are consumed; all other
                // touches pass through normally.
                if (e.Action == MotionEventActions.Outside)
                {
                    _owner.Dismiss();
                    return true;
                }
                return false;
            }
        }

        public interface IOnSelectOptionsCallBack
        {
            void OnSelectOptions();
        }

        /// <summary>
        /// Hook for subclasses to check the options before confirming; the base version accepts
        /// them at once.
        /// </summary>
        protected virtual void ValidateOptions()
        {
            OkButtonClicked();
        }

        private void OkButtonClicked()
        {
            // The activity is notified before closing, so the state can still be read while the
            // popup is dismissed.
            _selectOptionsCallBack.OnSelectOptions();
            Close();
        }
    }
}
