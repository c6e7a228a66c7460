// Stand-in for Android.App.Activity of Mono.Android: a screen of the app that the device runs. The
// device (Device.Phone) drives its lifecycle; the activity holds its content view, its options
// menu, its title, its result and the fragments of its fragment manager.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum OverrideTransition
    {
        Open = 0,
        Close = 1,
    }

    [Register("android/app/Activity", DoNotGenerateAcw = true)]
    public class Activity : ContextWrapper
    {
        FrameLayout _content;
        IMenu _optionsMenu;
        string _title;
        Resources.Theme _theme;

        /// <summary>
        /// The stub wraps the application context from construction on, whereas on Android the
        /// system attaches an activity's own base context later.
        /// </summary>
        public Activity() : base(Application.Context) { }
        protected Activity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        #region State

        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed { get; internal set; }
        public ComponentName ComponentName => new ComponentName(PackageName, GetType().FullName);
        /// <summary>The activity that started this one for a result, or null, as on Android.</summary>
        public ComponentName CallingActivity => Caller == null || (RequestCode < 0 && !Device.Phone.ExpectsResult(this)) ? null : Caller.ComponentName;

        /// <summary>The activity that started this one, and the request code when it asked for a result.</summary>
        internal Activity Caller { get; set; }
        internal int RequestCode { get; set; } = -1;
        internal Result ResultCode { get; private set; } = Result.Canceled;
        internal Intent ResultData { get; private set; }

        public virtual string Title
        {
            get => _title;
            set => _title = value;
        }

        public virtual void SetTitle(int titleId) => Title = Resources.GetString(titleId);

        public override Resources.Theme Theme => _theme ??= new Resources.Theme();

        public virtual void SetTheme(int resId) => Theme.ApplyStyle(resId, true);

        public Window Window => _window ??= new Window(this);

        Window _window;

        public IWindowManager WindowManager => Device.Phone.WindowManager;

        public virtual MenuInflater MenuInflater => new MenuInflater(this);

        #endregion

        #region Content

        /// <summary>The root that the content view is put in (android.R.id.content).</summary>
        public FrameLayout ContentRoot
        {
            get
            {
                if (_content == null)
                    _content = new FrameLayout(this) { Id = Android.Resource.Id.Content };
                return _content;
            }
        }

        public virtual void SetContentView(int layoutResId)
        {
            ContentRoot.RemoveAllViews();
            LayoutInflater.From(this).Inflate(layoutResId, ContentRoot, true);
        }

        public virtual void SetContentView(View view)
        {
            ContentRoot.RemoveAllViews();
            ContentRoot.AddView(view);
        }

        public View FindViewById(int id) => ContentRoot.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => ContentRoot.FindViewById<T>(id);

        #endregion

        #region Lifecycle

        /// <summary>As on Android, the application's callbacks hear of the creation here, in base.OnCreate.</summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            foreach (var callback in Callbacks)
                callback.OnActivityCreated(this, savedInstanceState);
        }
        protected virtual void OnPostCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnConfigurationChanged(Configuration newConfig) { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual void OnBackPressed() => Finish();

        /// <summary>The lifecycle steps that the device calls, each told to the application's callbacks.</summary>
        internal virtual void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
            if (savedInstanceState != null)
                OnRestoreInstanceState(savedInstanceState);
            OnPostCreate(savedInstanceState);
        }

        internal virtual void PerformStart()
        {
            OnStart();
            foreach (var callback in Callbacks)
                callback.OnActivityStarted(this);
        }

        internal virtual void PerformResume()
        {
            OnResume();
            foreach (var callback in Callbacks)
                callback.OnActivityResumed(this);
            InvalidateOptionsMenu();
        }

        internal virtual void PerformPause()
        {
            OnPause();
            foreach (var callback in Callbacks)
                callback.OnActivityPaused(this);
        }

        internal virtual void PerformStop()
        {
            OnStop();
            foreach (var callback in Callbacks)
                callback.OnActivityStopped(this);
        }

        internal virtual void PerformSaveInstanceState(Bundle outState)
        {
            OnSaveInstanceState(outState);
            foreach (var callback in Callbacks)
                callback.OnActivitySaveInstanceState(this, outState);
        }

        internal virtual void PerformDestroy()
        {
            OnDestroy();
            IsDestroyed = true;
            foreach (var callback in Callbacks)
                callback.OnActivityDestroyed(this);
        }

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        internal void PerformRequestPermissionsResult(int requestCode, string[] permissions, Permission[] results) =>
            OnRequestPermissionsResult(requestCode, permissions, results);

        static IReadOnlyList<Application.IActivityLifecycleCallbacks> Callbacks =>
            (Application.Context as Application)?.ActivityLifecycleCallbacks ?? Array.Empty<Application.IActivityLifecycleCallbacks>();

        #endregion

        #region Options menu

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnPreparePanel(int featureId, View view, IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>The options menu, built by the activity when it is shown.</summary>
        public IMenu OptionsMenu => _optionsMenu;

        /// <summary>
        /// The stub rebuilds the menu at once through OnCreateOptionsMenu and OnPreparePanel,
        /// unlike Android, which only marks the menu to be rebuilt later.
        /// </summary>
        public virtual void InvalidateOptionsMenu()
        {
            var menu = new MenuBuilder(this);
            if (OnCreateOptionsMenu(menu) && OnPreparePanel(0, null, menu))
                _optionsMenu = menu;
            else
                _optionsMenu = null;
        }

        #endregion

        #region Navigation

        public override void StartActivity(Intent intent) => Device.Phone.StartActivity(this, intent);

        public virtual void StartActivityForResult(Intent intent, int requestCode) => Device.Phone.StartActivity(this, intent, requestCode);

        public void SetResult([GeneratedEnum] Result resultCode) => SetResult(resultCode, null);

        public void SetResult([GeneratedEnum] Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            Device.Phone.FinishActivity(this);
        }

        /// <summary>
        /// The stub finishes at once, with no exit transition played first as on Android.
        /// </summary>
        public void FinishAfterTransition() => Finish();

        /// <summary>
        /// The stub ignores nonRoot; on Android, when it is false, the task moves back only if this
        /// activity is its root.
        /// </summary>
        public bool MoveTaskToBack(bool nonRoot) => Device.Phone.MoveTaskToBack();

        public virtual void Recreate() => Device.Phone.RecreateActivity(this);

        /// <summary>
        /// This method and OverrideActivityTransition ignore their arguments in the stub; on
        /// Android they set the animations used when activities open or close.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }

        public void OverrideActivityTransition(OverrideTransition overrideType, int enterAnim, int exitAnim) { }

        /// <summary>Runs the action on the main looper; at once when called on its thread.</summary>
        public void RunOnUiThread(Action action)
        {
            if (Looper.MyLooper() == Looper.MainLooper)
                action();
            else
                new Handler(Looper.MainLooper).Post(action);
        }

        public void RequestPermissions(string[] permissions, int requestCode) => Device.Phone.RequestPermissions(this, permissions, requestCode);

        #endregion
    }
}
