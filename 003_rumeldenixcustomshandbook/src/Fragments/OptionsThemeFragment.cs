/*
 * Holds a pending colour-theme choice and a dark-theme flag for an options page, and writes them
 * to Options only when Completed is called. OnViewCreated loads the values from saved state or
 * from Options, and OnSaveInstanceState stores them so that unsaved choices survive a rebuild of
 * the fragment. OnClick and OnTouch change or mirror the choice, and ApplyData then redraws the
 * three image/label pairs and the dark-theme text. Completed compares the pending values with
 * Options and recreates the activity only when something changed.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.Views;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace ru.meldenix.customs.handbook.Fragments
{
    internal class OptionsThemeFragment : OptionsBaseFragment, View.IOnClickListener
    {
        private const string UserThemeKey = "userThemeKey";
        private const string DarkThemeKey = "darkThemeKey";

        /// <summary>
        /// Pending choices; Options is not touched until Completed runs.
        /// </summary>
        UserThemeFlags _userThemeValue;
        bool _darkThemeValue;

        private CheckableImage _purpleChk;
        private CheckableImage _blueChk;
        private CheckableImage _tealChk;
        private TextView _purpleTxt;
        private TextView _blueTxt;
        private TextView _tealTxt;
        private TextView _darkTheme;
        /// <summary>
        /// Medium marks the selected label and Regular marks the others. Both are loaded from
        /// assets on each OnCreateView.
        /// </summary>
        private Typeface _medFace;
        private Typeface _regFace;

        public static OptionsThemeFragment NewInstance()
        {
            return new OptionsThemeFragment();
        }

        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            View view = layoutInflater.Inflate(Resource.Layout.fragment_options_theme, viewGroup, false);

            // Activity must already be attached here, because its Assets supply the font files.
            _medFace = Typeface.CreateFromAsset(Activity.Assets, "fonts/Roboto-Medium.ttf");
            _regFace = Typeface.CreateFromAsset(Activity.Assets, "fonts/Roboto-Regular.ttf");

            _purpleChk = view.FindViewById<CheckableImage>(Resource.Id.odThemeDefault);
            _purpleChk.SetOnClickListener(this);
            _purpleTxt = view.FindViewById<TextView>(Resource.Id.odThemeDefaultTxt);
            _purpleTxt.SetOnClickListener(this);
            // The label also forwards its raw touches to its image (see OnTouch), so the image
            // shows its pressed state while the label is being touched.
            _purpleTxt.Touch += OnTouch;

            _blueChk = view.FindViewById<CheckableImage>(Resource.Id.odThemeBlue);
            _blueChk.SetOnClickListener(this);
            _blueTxt = view.FindViewById<TextView>(Resource.Id.odThemeBlueTxt);
            _blueTxt.SetOnClickListener(this);
            _blueTxt.Touch += OnTouch;

            _tealChk = view.FindViewById<CheckableImage>(Resource.Id.odThemeTeal);
            _tealChk.SetOnClickListener(this);
            _tealTxt = view.FindViewById<TextView>(Resource.Id.odThemeTealTxt);
            _tealTxt.SetOnClickListener(this);
            _tealTxt.Touch += OnTouch;

            // The dark-theme row is wired up only on API level 29 or later. Below that level
            // _darkTheme stays null, so every later use of it needs the same version check.
            if ((int)Build.VERSION.SdkInt >= 29)
            {
                view.FindViewById(Resource.Id.odThemeDarkHeader).Visibility = ViewStates.Visible;
                view.FindViewById(Resource.Id.odThemeBorderDarkTheme).SetOnClickListener(this);
                _darkTheme = view.FindViewById<TextView>(Resource.Id.odThemeDarkTheme);
            }

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Saved values take priority so that a choice made before a rotation is kept. The
            // Options values serve as defaults if a key is missing.
            if (savedInstanceState != null)
            {
                _userThemeValue = (UserThemeFlags)savedInstanceState.GetInt(UserThemeKey, (int)Options.UserTheme);
                _darkThemeValue = savedInstanceState.GetBoolean(DarkThemeKey, Options.SupportDarkTheme);
            }
            else
            {
                _userThemeValue = Options.UserTheme;
                _darkThemeValue = Options.SupportDarkTheme;
            }

            ApplyData();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutInt(UserThemeKey, (int)_userThemeValue);
            outState.PutBoolean(DarkThemeKey, _darkThemeValue);
        }

        /// <summary>
        /// Derives every visual state from the two pending fields. If _userThemeValue matches none
        /// of the three flags, all images end up unchecked and all labels regular.
        /// </summary>
        private void ApplyData()
        {
            _purpleChk.Checked = _userThemeValue == UserThemeFlags.utDefault;
            _blueChk.Checked = _userThemeValue == UserThemeFlags.utBlue;
            _tealChk.Checked = _userThemeValue == UserThemeFlags.utTeal;
            _purpleTxt.Typeface = _userThemeValue == UserThemeFlags.utDefault ? _medFace : _regFace;
            _blueTxt.Typeface = _userThemeValue == UserThemeFlags.utBlue ? _medFace : _regFace;
            _tealTxt.Typeface = _userThemeValue == UserThemeFlags.utTeal ? _medFace : _regFace;

            if ((int)Build.VERSION.SdkInt >= 29)
            {
                // Has the same version guard as OnCreateView, because _darkTheme exists only
                // there.
                _darkTheme.Text = _darkThemeValue ? GetString(Resource.String.strYes) : GetString(Resource.String.strNo);
            }
        }

        /// <summary>
        /// Images and labels share cases, so tapping either one selects the same theme. Each click,
        /// including one matching no case, ends in a full redraw.
        /// </summary>
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.odThemeDefault:
                case Resource.Id.odThemeDefaultTxt:
                    _userThemeValue = UserThemeFlags.utDefault;
                    break;
                case Resource.Id.odThemeBlue:
                case Resource.Id.odThemeBlueTxt:
                    _userThemeValue = UserThemeFlags.utBlue;
                    break;
                case Resource.Id.odThemeTeal:
                case Resource.Id.odThemeTealTxt:
                    _userThemeValue = UserThemeFlags.utTeal;
                    break;
                case Resource.Id.odThemeBorderDarkTheme:
                    _darkThemeValue = !_darkThemeValue;
                    break;
            }
            ApplyData();
        }

        /// <summary>
        /// Builds a new event with the label's action at coordinates 0,0 and a one-millisecond
        /// duration, then dispatches it to the paired image.
        /// </summary>
        private void OnTouch(object sender, View.TouchEventArgs args)
        {
            MotionEvent e = MotionEvent.Obtain(SystemClock.UptimeMillis(), SystemClock.UptimeMillis() + 1, args.Event.Action, 0, 0, 0);

            // Any sender other than the purple or blue label falls through to teal. Only the three
            // labels subscribe to this handler.
            CheckableImage chk = sender == _purpleTxt ? _purpleChk : sender == _blueTxt ? _blueChk : _tealChk;
            chk.DispatchTouchEvent(e);
        }

        public override void Completed()
        {
            // Recreating the activity is what makes a new theme take effect. Skipping it when
            // nothing changed avoids a needless restart.
            if (Options.UserTheme != _userThemeValue || Options.SupportDarkTheme != _darkThemeValue)
            {
                Options.UserTheme = _userThemeValue;
                Options.SupportDarkTheme = _darkThemeValue;
                Activity.Recreate();
            }
        }
    }
}
