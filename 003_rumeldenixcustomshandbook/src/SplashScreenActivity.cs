/*
 * Runs the launcher splash screen. It shows an animated logo over a scaled background, asks for
 * notification and location permissions on first run, and acts as the IDbDeployListener that
 * receives deployment messages, progress and completion. Progress and message state live in
 * Globals.SplashState, so a recreated or second instance can replay them. _startState is set from
 * the saved bundle and from lifecycle callbacks, and it decides whether finishing opens the next
 * screen. Permission handling ends by signalling Globals.SplashLock. Completion goes through
 * CompleteSplash, which starts MainActivity or opens a tree view from a "tnv:" text extra, then
 * finishes the splash.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Android.Widget;
using System;
using System.Threading;
using Android.Animation;
using Android.Views.Animations;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Fonts;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Update;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.Views;
using ru.meldenix.customs.handbook.Views.Kbv;
using R = ru.meldenix.customs.handbook.Resource;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/ApplicationName",
        MainLauncher = true,
        Theme = "@style/AppTheme.Translucent",
        ScreenOrientation = ScreenOrientation.User,
        Exported = true)]
    [IntentFilter(new[] {"android.intent.action.MAIN"}, Categories = new[] {"android.intent.category.LAUNCHER"})]
    public class SplashScreenActivity : SimpleAppCompatActivity, IDbDeployListener
    {
        #region Private Constant Declarations

        // Bundle key that OnSaveInstanceState always writes as true; if OnCreate finds it set, the
        // instance counts as recreated and enters ssLockDblStart.
        private const string RecreatedKey = "recreated";
        // Bundle key that carries IsForceKill across recreation.
        private const string ForceKillKey = "forceKill";

        #endregion

        #region Private Variable Declarations

        // Scaled-down background shown by the KenBurnsView, kept so OnDestroy can recycle it.
        private Bitmap _backGround;
        private FontelloTextView _mLogo;
        private ProgressWheel _progress;
        private RelativeLayout _pLayout;
        private RobotoTextView _progressText;
        private RobotoTextView _installText;
        // Lifecycle marker: ssLockDblStart for a recreated instance, ssRecreated once state is
        // saved, ssUserStop after a stop or a cancel. CompleteSplash skips opening the next screen
        // only in ssUserStop.
        private StartState _startState = StartState.ssNone;

        #endregion

        #region Private Enumeration

        private enum StartState
        {
            ssNone,
            ssRecreated,
            ssUserStop,
            ssLockDblStart
        }

        // Picked at random in OnCreate: aMode1 runs Animation1 and aMode2 runs Animation2.
        private enum AnimationMode
        {
            aMode1,
            aMode2
        }

        #endregion

        #region Public Property

        // When true, the back button finishes the activity instead of moving the task back. It is
        // set through IDbDeployListener.OnSetForceKill and kept across recreation.
        public bool IsForceKill
        {
            get;
            private set;
        }

        protected override ThemeOptionFlags ThemeOption => ThemeOptionFlags.toTranslucent;

        #endregion

        #region Public Methods

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // A recreated instance skips the permission step and the progress replay below;
            // OnRestoreInstanceState does the replay for it instead.
            if ((savedInstanceState != null) && (savedInstanceState.GetBoolean(RecreatedKey, false)))
                _startState = StartState.ssLockDblStart;
            else
                _startState = StartState.ssNone;

            if (savedInstanceState != null)
                IsForceKill = savedInstanceState.GetBoolean(ForceKillKey, false);

            base.OnCreate(savedInstanceState);

            Window.RequestFeature(WindowFeatures.NoTitle);
            SetContentView(R.Layout.SplashScreenLayout);
            var image = FindViewById<KenBurnsView>(R.Id.myImage);
            _mLogo = FindViewById<FontelloTextView>(R.Id.myLogo);

            var options = Tools.GetBitmapOptionsOfImage(this, R.Drawable.splashback);
            // Loads the splash drawable at a 150 by 150 request, using the options read just
            // before.
            _backGround = Tools.LoadScaledDownBitmapForDisplay(this, options, 150, 150, R.Drawable.splashback);
            image.SetImageBitmap(_backGround);

            _progress = FindViewById<ProgressWheel>(R.Id.splashProgress);
            _progressText = FindViewById<RobotoTextView>(R.Id.splashProgressText);
            _pLayout = FindViewById<RelativeLayout>(R.Id.progressLayout);
            // The progress area stays hidden until AnimationProgress shows it.
            _pLayout.Visibility = ViewStates.Gone;
            _installText = FindViewById<RobotoTextView>(R.Id.installText);

            //Animation          
            var ranMode = new Random().Next(0, 2); //second parameter exclusively
            SetAnimation((AnimationMode) ranMode);

            if (_startState != StartState.ssLockDblStart)
            {
                var lm = (LocationManager) GetSystemService(LocationService);
                // Location counts as enabled on any run after the first. On the first run it needs
                // a LocationManager, the GPS or network provider switched on, and fine location
                // granted.
                var locationEnabled = !Options.IsFirstRun ||
                                      (lm != null &&
                                       (lm.IsProviderEnabled(LocationManager.GpsProvider) ||
                                        lm.IsProviderEnabled(LocationManager.NetworkProvider)) &&
                                       (ContextCompat.CheckSelfPermission(this,
                                           Android.Manifest.Permission.AccessFineLocation) == Permission.Granted));

                // On a first run with Android 13 or later and notifications not granted,
                // notification permission is requested, plus fine location when location is not
                // enabled. Otherwise only location is asked for, if needed. Every request ends in
                // OnRequestPermissionsResult, which calls SetOne.
                if (Options.IsFirstRun &&
                    Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu &&
                    ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.PostNotifications) !=
                    Permission.Granted)
                {
                    if (!locationEnabled)
                    {
                        ActivityCompat.RequestPermissions(this,
                            new[]
                            {
                                Android.Manifest.Permission.PostNotifications,
                                Android.Manifest.Permission.AccessFineLocation
                            }, 111);
                    }
                    else
                    {
                        ActivityCompat.RequestPermissions(this,
                            new[] {Android.Manifest.Permission.PostNotifications}, 111);
                    }
                }
                else if (!locationEnabled)
                {
                    ActivityCompat.RequestPermissions(this,
                        new[]
                        {
                            Android.Manifest.Permission.AccessFineLocation
                        }, 111);
                }
                else
                    SetOne();
            }

            // A fresh instance replays progress already recorded by the deployment. For example,
            // pmPercentage at 40 shows the wheel with "40%" and spinning.
            if ((_startState == StartState.ssNone) && (Globals.SplashState.Progress > ProgressMode.pmNone))
            {
                AnimationProgress(Globals.SplashState.Progress == ProgressMode.pmPercentage,
                    Globals.SplashState.ProgressPercentage);

                if (!string.IsNullOrEmpty(Globals.SplashState.ProgressMessage))
                    AnimationMessage(Globals.SplashState.ProgressMessage);
            }
        }

        private void Animation1()
        {
            // The logo shrinks on both axes from four times its size to normal while fading in
            // from transparent. All three animations play together for 1200 ms after a 500 ms
            // delay.
            var scaleXL =
                ObjectAnimator.OfFloat(_mLogo, "scaleX", 4, 1); //alpha, rotationX, scaleX, scaleY, translationX
            scaleXL.SetInterpolator(new AccelerateDecelerateInterpolator());
            scaleXL.SetDuration(1200);

            var scaleYL = ObjectAnimator.OfFloat(_mLogo, "scaleY", 4, 1);
            scaleYL.SetInterpolator(new AccelerateDecelerateInterpolator());
            scaleYL.SetDuration(1200);

            var alphaL = ObjectAnimator.OfFloat(_mLogo, "alpha", 0, 1);
            alphaL.SetInterpolator(new AccelerateDecelerateInterpolator());
            alphaL.SetDuration(1200);

            var animatorL = new AnimatorSet();
            animatorL.Play(scaleXL).With(scaleYL).With(alphaL);
            animatorL.StartDelay = 500;
            animatorL.Start();
        }

        private void Animation2()
        {
            // This mode has no fade-in, so the logo is made fully opaque before the looping
            // rotation from the RotateInfinity resource starts.
            _mLogo.Alpha = 1;
            _mLogo.StartAnimation(AnimationUtils.LoadAnimation(this, Resource.Animation.RotateInfinity));
        }

        private void AnimationMessage(string message)
        {
            // Posted to the UI thread so callers on other threads can show messages; the text
            // fades in over 1000 ms.
            RunOnUiThread(() =>
            {
                _installText.Text = message;
                var messageAlpha = ObjectAnimator.OfFloat(_installText, "alpha", 0, 1);
                messageAlpha.SetDuration(1000);
                messageAlpha.Start();
            });
        }

        private void AnimationProgress(bool showPercentage, int percentage)
        {
            // Posted to the UI thread; the progress text is anchored to the right of the wheel
            // each time the area is shown.
            RunOnUiThread(() =>
            {
                _pLayout.Visibility = ViewStates.Visible;
                ((RelativeLayout.LayoutParams) _progressText.LayoutParameters).AddRule(LayoutRules.RightOf,
                    Resource.Id.splashProgress);

                // Without percentage, the wheel spins with no text. With percentage, it shows
                // "N%", stopped at 0 and spinning otherwise, so OnStartProgress(true) shows a
                // still "0%" until OnShowProgress reports a value.
                if (!showPercentage)
                {
                    _progress.Text = string.Empty;
                    _progress.SpinSpeed = 5;
                    _progress.Spin();
                }
                else
                {
                    _progress.Text = $@"{percentage}%";

                    if (percentage == 0)
                        _progress.StopSpinning();
                    else
                    {
                        _progress.SpinSpeed = 5;
                        _progress.Spin();
                    }
                }
            });
        }

        private void SetAnimation(AnimationMode mode)
        {
            switch (mode)
            {
                case AnimationMode.aMode1:
                    Animation1();
                    break;
                case AnimationMode.aMode2:
                    Animation2();
                    break;
            }
        }

        #endregion

        #region Protected Methods

        // Runs whatever the request code or outcome, so a grant or a denial both end with SetOne
        // signalling the splash lock.
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            SetOne();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The guard turns a repeated call, or an already recycled bitmap, into a no-op.
            if ((_backGround == null) || (_backGround.IsRecycled)) 
                return;

            _backGround.Recycle();
            _backGround = null;
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);

            // pmNone or below means there is nothing to replay. Otherwise the recreated instance
            // restores the wheel and the message from Globals.SplashState, as OnCreate does for
            // fresh instances.
            if (Globals.SplashState.Progress <= ProgressMode.pmNone) 
                return;

            AnimationProgress(Globals.SplashState.Progress == ProgressMode.pmPercentage,
                Globals.SplashState.ProgressPercentage);

            if (!string.IsNullOrEmpty(Globals.SplashState.ProgressMessage))
                AnimationMessage(Globals.SplashState.ProgressMessage);
        }

        protected override void OnBackButtonPressed(out bool defaultBehave)
        {
            // A forced kill suppresses the default back handling and closes through
            // FinishActivity.
            if (IsForceKill)
            {
                defaultBehave = false;
                FinishActivity();
            }
            else
            { 
                // On Android 12 (S) and later, the task is moved back only if this activity is its
                // root. The default behaviour runs below S, or when MoveTaskToBack returns false.
                defaultBehave = (Build.VERSION.SdkInt < BuildVersionCodes.S) || (!MoveTaskToBack(false));
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutBoolean(RecreatedKey, true);
            outState.PutBoolean(ForceKillKey, IsForceKill);
            // Whether OnStop runs before or after this, the state ends as ssRecreated. OnStop
            // leaves ssRecreated alone, and this line overwrites ssUserStop.
            _startState = StartState.ssRecreated;
        }

        protected override void OnStop()
        {
            base.OnStop();

            // ssUserStop makes a later CompleteSplash finish without opening the next screen.
            if (_startState != StartState.ssRecreated)
                _startState = StartState.ssUserStop;
        }

        #endregion

        #region Install Interface

        void IDbDeployListener.OnShowMessage(string message)
        {
            AnimationMessage(message);
            // Stored so a recreated or new splash instance can replay the message.
            Globals.SplashState.ProgressMessage = message;
        }

        void IDbDeployListener.OnShowAndGo()
        {
            // The first completion waits on a background thread: 2500 ms for a normal start, 1000
            // ms for a recreated one. It then sets Showed and completes, unless another path
            // already did.
            if (!Globals.SplashState.Showed)
            {
                new Thread(() =>
                {
                    if (_startState != StartState.ssLockDblStart)
                    {
                        Thread.Sleep(2500);

                        // A normal start gives up in two cases: the splash was already shown and
                        // at least two activities are counted, or this activity was destroyed
                        // during the wait.
                        if ((Globals.SplashState.Showed) && (Globals.ActivityCount >= 2) || ((Build.VERSION.SdkInt >= BuildVersionCodes.JellyBeanMr1) && IsDestroyed)) 
                            return;

                        Globals.SplashState.Showed = true;
                        CompleteSplash();
                    }
                    else
                    {
                        Thread.Sleep(1000);

                        if (Globals.SplashState.Showed) 
                            return;

                        Globals.SplashState.Showed = true;
                        CompleteSplash();
                    }
                }).Start();
            }
            else if ((((_startState != StartState.ssLockDblStart) && (Globals.ActivityCount < 2)) ||
                      (Intent.HasExtra(Intent.ExtraText))))
                CompleteSplash();
            else
                Finish();
        }

        void IDbDeployListener.OnTaskFinished()
        {
            // Completes first and then sets Showed, so a later OnShowAndGo takes its already-shown
            // branch.
            CompleteSplash();
            Globals.SplashState.Showed = true;
        }

        void IDbDeployListener.OnSetForceKill(bool value)
        {
            IsForceKill = value;
        }

        void IDbDeployListener.OnTaskCanceled()
        {
            // Cancellation switches to ssUserStop, so CompleteSplash clears the state and finishes
            // without opening the next screen.
            _startState = StartState.ssUserStop;
            CompleteSplash();
        }

        public void OnStartProgress(bool showPercentage)
        {
            // Records the mode for replay and shows the wheel at 0.
            Globals.SplashState.Progress = showPercentage ? ProgressMode.pmPercentage : ProgressMode.pmSpin;
            AnimationProgress(showPercentage, 0);
        }

        public void OnShowProgress(int percentage)
        {
            // The UI is updated only when the wheel is bound, but the percentage is always stored
            // for replay.
            if (_progress != null)
            {
                RunOnUiThread(() =>
                {
                    _progress.Text = $@"{percentage}%";

                    // Spinning restarts only when stopped, for example after AnimationProgress
                    // showed a still "0%".
                    if (!_progress.IsSpinning)
                    {
                        _progress.SpinSpeed = 5;
                        _progress.Spin();
                    }
                });
            }

            Globals.SplashState.ProgressPercentage = percentage;
        }

        #endregion

        #region Private Methods

        private void CompleteSplash()
        {
            // Clearing progress and message afterwards keeps the next splash from replaying them.
            if (_startState != StartState.ssUserStop)
                StartMain();

            Globals.SplashState.Progress = ProgressMode.pmNone;
            Globals.SplashState.ProgressMessage = null;
            Finish();
        }

        private void SetOne()
        {
            if ((Globals.SplashLock != null) && (!Globals.SplashLock.IsDisposed))
                Globals.SplashLock.Set();
        }

        private void StartMain()
        {
            var ticket = string.Empty;

            if (Intent.HasExtra(Intent.ExtraText))
                ticket = Intent.GetStringExtra(Intent.ExtraText);

            // A text extra starting with "tnv:", in any letter case, is read as a link. The
            // extracted code is split at its first underscore, so "123_456" gives number "123" and
            // date "456". Both parts must be numeric, and a date StoD cannot convert falls back to
            // today before OpenTnved runs.
            if (!string.IsNullOrEmpty(ticket) &&
                ticket.StartsWith("tnv:", StringComparison.OrdinalIgnoreCase))
            {
                var code = CommonUtil.ExtractLinkFromRef(ticket);
                var pos = code.IndexOf('_');

                // pos > 0 requires at least one character before the underscore.
                if (pos > 0)
                {
                    var number = code.Substring(0, pos);
                    var date = code.Substring(pos + 1);

                    if (CommonUtil.IsNumber(number) && (CommonUtil.IsNumber(date)))
                    {
                        try
                        {
                            Options.TnvedViewDate = CommonUtil.StoD(date);
                        }
                        catch
                        {
                            Options.TnvedViewDate = DateTime.Today;
                        }

                        OpenTnved(number);
                    }
                }
            }
            else if ((int) Options.DataBaseUpdateMode != 0)
            {
                StartActivity(new Intent(this, typeof(MainActivity)));
                UpdateCommon.RunUpdateJob(false);
            }
            else
                StartActivity(new Intent(this, typeof(MainActivity)));
        }

        private void OpenTnved(string code)
        {
            // The lookup uses the view date that StartMain just set.
            var record = TnvedContent.FindTnvedQualifierCodeDirty(code, Options.TnvedViewDate);

            if (record == null)
                return;

            var prevItem = TnvedContent.GetTnvedQualifierPrevLevel(record.Index, Options.TnvedViewDate);
            // A record with no parent level is opened only if its trimmed index length equals
            // TreeViewOffsetWidth; any other parentless record stops here.
            if ((prevItem == null) && (record.Index.Trim().Length != TreeViewContentCommon.TreeViewOffsetWidth))
                return;

            var openIntent = new Intent(this, typeof(TnvedTreeViewActivity));
            // NewTask plus ClearTop starts the tree view in a task, removing activities above an
            // existing instance of it.
            openIntent.AddFlags(ActivityFlags.NewTask);
            openIntent.AddFlags(ActivityFlags.ClearTop);

            // The parent's index, level, title and caption (LongName, else Name) are passed when a
            // parent exists. The record's own index is always passed as the selection.
            if (prevItem != null)
            {
                openIntent.PutExtra(CommonConstants.TreeViewParentIndexOption, prevItem.Index);
                openIntent.PutExtra(CommonConstants.TreeViewParentLevelOption, Convert.ToInt32(prevItem.Level));
                openIntent.PutExtra(CommonConstants.TreeViewCaptionTitleOption, prevItem.Title);
                openIntent.PutExtra(CommonConstants.TreeViewCaptionTextOption,
                    !string.IsNullOrEmpty(prevItem.LongName) ? prevItem.LongName : prevItem.Name);
            }

            openIntent.PutExtra(CommonConstants.SelectedIndexOption, record.Index);

            StartActivity(openIntent);
        }

        #endregion
    }
}
