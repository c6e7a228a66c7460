// The device: its activity stack. It starts the app's activities from intents, runs their
// lifecycles (create, start, resume, pause, stop, destroy, save and restore state, recreate),
// delivers results, shows dialogs and action modes, and shows an intent for something outside
// the app as opened.
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Device
{
    public static partial class Phone
    {
        static readonly List<Activity> _activities = new List<Activity>();
        static readonly List<Dialog> _dialogs = new List<Dialog>();
        static readonly Dictionary<Activity, Action<int, Intent>> _resultCallbacks = new Dictionary<Activity, Action<int, Intent>>();
        static AndroidX.AppCompat.View.ActionMode _actionMode;

        /// <summary>The activities from the bottom of the stack to the top.</summary>
        public static IReadOnlyList<Activity> Activities => _activities.ToList();

        public static Activity TopActivity => _activities.LastOrDefault();

        /// <summary>The dialogs open now, oldest first.</summary>
        public static IReadOnlyList<Dialog> Dialogs => _dialogs.ToList();

        public static AndroidX.AppCompat.View.ActionMode ActionMode => _actionMode;

        public static IWindowManager WindowManager => Android.Views.WindowManagerImpl.Instance;

        /// <summary>A permission prompt waiting for the user's answer.</summary>
        public static (Activity activity, string[] permissions, int requestCode)? PermissionRequest { get; private set; }

        /// <summary>A new start of the device: no activity, dialog, prompt or pending work is left from before.</summary>
        static void Reset()
        {
            // Activities still alive get onDestroy here, while Android, when it kills a process,
            // calls no lifecycle method on its activities.
            foreach (var activity in _activities.ToList())
                if (!activity.IsDestroyed)
                    activity.PerformDestroy();
            _activities.Clear();
            _dialogs.Clear();
            _resultCallbacks.Clear();
            _actionMode = null;
            PermissionRequest = null;
            lock (OutsideIntents)
                OutsideIntents.Clear();
            _intentsShown = 0;
            _toastsShown = Android.Widget.Toast.Shown.Count;
            foreach (var id in Notifications.Shown.Keys.ToList())
                Notifications.Cancel(id);
            Jobs = null;
            Looper.MainLooper.Clear();
        }

        #region Starting and finishing

        /// <summary>Starts the app in the assembly: its application, then its launcher activity.</summary>
        public static Activity LaunchApp(System.Reflection.Assembly app, string dataFolder, string extraText = null)
        {
            StartApplication(app, dataFolder);
            var launcher = app.GetTypes().FirstOrDefault(t =>
                t.GetCustomAttributes(typeof(ActivityAttribute), false).OfType<ActivityAttribute>().Any(a => a.MainLauncher))
                ?? throw new InvalidOperationException("The app has no launcher activity");
            var intent = new Intent(Intent.ActionMain).SetComponent(new ComponentName(Package.Name, launcher.FullName));
            // Another app that starts this one hands it a text.
            if (extraText != null)
                intent.PutExtra(Intent.ExtraText, extraText);
            var activity = Launch(launcher, intent);
            RunLooper();
            return activity;
        }

        /// <summary>Starts the app's launcher activity, or the activity of the given type.</summary>
        public static Activity Launch(Type activityType, Intent intent = null)
        {
            intent ??= new Intent(Application.Context, activityType);
            _activities.RemoveAll(a => a.IsDestroyed);
            return Open(activityType, intent, null, -1, null);
        }

        internal static void StartActivity(Context context, Intent intent, int requestCode = -1)
        {
            var type = intent.Target == null ? AppActivityType(intent) : null;
            if (type == null)
            {
                // As Android does, an address that no app on the device takes throws; the device's
                // browser takes the web's.
                if (intent.Component == null && intent.Data?.Scheme is string scheme && scheme != "http" && scheme != "https"
                    && Package.Manager.QueryIntentActivities(intent, (PackageInfoFlags)0).Count == 0)
                    throw new ActivityNotFoundException("No Activity found to handle " + intent.Data);
                // An intent for something outside the app is only recorded in OutsideIntents and
                // nothing is started, where Android would start the other app's activity.
                lock (OutsideIntents)
                    OutsideIntents.Add(intent);
                return;
            }
            // Started from another thread, the activity comes up on the main thread, as Android
            // brings it up there.
            if (Looper.MyLooper() != Looper.MainLooper)
            {
                Looper.MainLooper.Enqueue(() => Open(type, intent, context as Activity, requestCode, null), 0);
                return;
            }
            Open(type, intent, context as Activity, requestCode, null);
        }

        internal static void StartActivityForCallback(Activity caller, Intent intent, Action<int, Intent> callback)
        {
            var type = AppActivityType(intent);
            if (type == null)
            {
                lock (OutsideIntents)
                    OutsideIntents.Add(intent);
                return;
            }
            Open(type, intent, caller, -1, callback);
        }

        static Type AppActivityType(Intent intent)
        {
            if (intent.ComponentType != null)
                return intent.ComponentType;
            if (intent.Component == null || intent.Component.PackageName != Package.Name)
                return null;
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(intent.Component.ClassName, false)).FirstOrDefault(t => t != null);
        }

        static Activity Open(Type type, Intent intent, Activity caller, int requestCode, Action<int, Intent> callback)
        {
            var activity = (Activity)Activator.CreateInstance(type, true);
            activity.Title = LabelOf(type);
            activity.Intent = intent;
            activity.Caller = caller;
            activity.RequestCode = requestCode;
            if (callback != null)
                _resultCallbacks[activity] = callback;
            var previous = TopActivity;
            if (previous != null && !previous.IsFinishing)
                previous.PerformPause();
            _activities.Add(activity);
            activity.PerformCreate(null);
            if (activity.IsFinishing)
                return activity;
            activity.PerformStart();
            activity.PerformResume();
            if (previous != null && !previous.IsFinishing)
                previous.PerformStop();
            return activity;
        }

        /// <summary>As Android does, an activity's title is its label, else the application's.</summary>
        static string LabelOf(Type type)
        {
            var label = type.GetCustomAttribute<ActivityAttribute>()?.Label ?? Package.Manager.Label;
            return label != null && label.StartsWith("@string/") ? Android.Content.Res.Resources.System.GetString(Android.Content.Res.Resources.System.IdOf("String", label.Substring(8))) : label;
        }

        internal static void FinishActivity(Activity activity)
        {
            if (!_activities.Contains(activity))
                return;
            var wasTop = activity == TopActivity;
            foreach (var dialog in _dialogs.Where(d => d.Context == activity).ToList())
                _dialogs.Remove(dialog);
            Post(() => Close(activity, wasTop));
        }

        static void Close(Activity activity, bool wasTop)
        {
            if (!_activities.Remove(activity))
                return;
            if (wasTop)
            {
                activity.PerformPause();
                var next = TopActivity;
                if (next != null)
                {
                    Deliver(activity, next);
                    next.PerformStart();
                    next.PerformResume();
                }
                activity.PerformStop();
            }
            activity.PerformDestroy();
        }

        /// <summary>Whether a result callback waits for the activity.</summary>
        internal static bool ExpectsResult(Activity activity) => _resultCallbacks.ContainsKey(activity);

        static void Deliver(Activity finished, Activity next)
        {
            if (_resultCallbacks.TryGetValue(finished, out var callback))
            {
                _resultCallbacks.Remove(finished);
                callback((int)finished.ResultCode, finished.ResultData);
            }
            else if (finished.RequestCode >= 0 && finished.Caller != null)
            {
                finished.Caller.PerformActivityResult(finished.RequestCode, finished.ResultCode, finished.ResultData);
            }
        }

        /// <summary>Recreates an activity, as a rotation does: its state is saved and handed to the new one.</summary>
        internal static void RecreateActivity(Activity activity)
        {
            var index = _activities.IndexOf(activity);
            if (index < 0)
                return;
            var top = activity == TopActivity;
            var state = new Bundle();
            if (top)
                activity.PerformPause();
            // State is saved here before onStop, while recent Android releases call
            // onSaveInstanceState after onStop.
            activity.PerformSaveInstanceState(state);
            var fragments = (activity as AndroidX.Fragment.App.FragmentActivity)?.SupportFragmentManager.Save();
            var store = (activity as AndroidX.Activity.ComponentActivity)?.ViewModelStore;
            activity.PerformStop();
            activity.PerformDestroy();
            var fresh = (Activity)Activator.CreateInstance(activity.GetType(), true);
            fresh.Title = LabelOf(fresh.GetType());
            fresh.Intent = activity.Intent;
            fresh.Caller = activity.Caller;
            fresh.RequestCode = activity.RequestCode;
            if (store != null)
                ((AndroidX.Activity.ComponentActivity)fresh).ViewModelStore = store;
            _activities[index] = fresh;
            if (fragments != null)
                state.Put(SavedFragmentsKey, fragments);
            fresh.PerformCreate(state);
            fresh.PerformStart();
            if (top)
                fresh.PerformResume();
        }

        internal const string SavedFragmentsKey = "android:fragments";

        internal static bool MoveTaskToBack()
        {
            foreach (var activity in _activities.ToList())
            {
                activity.PerformPause();
                activity.PerformStop();
            }
            return true;
        }

        #endregion

        #region Dialogs, action modes, permissions

        internal static void ShowDialog(Dialog dialog)
        {
            if (!_dialogs.Contains(dialog))
                _dialogs.Add(dialog);
        }

        internal static void HideDialog(Dialog dialog) => _dialogs.Remove(dialog);

        internal static AndroidX.AppCompat.View.ActionMode BeginActionMode(AndroidX.AppCompat.View.ActionMode mode)
        {
            _actionMode?.Finish();
            _actionMode = mode;
            return mode;
        }

        internal static void EndActionMode(AndroidX.AppCompat.View.ActionMode mode)
        {
            if (_actionMode == mode)
                _actionMode = null;
        }

        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            var missing = permissions.Where(p => !Granted(p)).ToArray();
            if (missing.Length == 0)
                Post(() => activity.PerformRequestPermissionsResult(requestCode, permissions, permissions.Select(_ => Permission.Granted).ToArray()));
            else
                PermissionRequest = (activity, permissions, requestCode);
        }

        /// <summary>The user answers the permission prompt.</summary>
        public static void AnswerPermissions(bool grant)
        {
            var request = PermissionRequest ?? throw new InvalidOperationException("No permission is being asked for");
            PermissionRequest = null;
            // One answer grants or denies every permission of the request together, where Android
            // asks about each permission group on its own.
            if (grant)
            {
                foreach (var permission in request.permissions)
                    AndroidX.Core.Content.ContextCompat.SetPermissionGranted(permission, true);
                File.WriteAllLines(PermissionsFile(DataFolder), AndroidX.Core.Content.ContextCompat.GrantedPermissions);
            }
            var results = request.permissions.Select(p => Granted(p) ? Permission.Granted : Permission.Denied).ToArray();
            request.activity.PerformRequestPermissionsResult(request.requestCode, request.permissions, results);
        }

        #endregion

        static bool Granted(string permission) =>
            AndroidX.Core.Content.ContextCompat.CheckSelfPermission(Application.Context, permission) == Permission.Granted;

        static void Post(Action action) => new Handler(Looper.MainLooper).Post(action);
    }
}
