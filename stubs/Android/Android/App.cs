// Stand-in for Android.App of Mono.Android: the application and its activity callbacks, the
// attributes that declare components, dialogs and notifications, and the platform scheduling
// types that the job library's proxies name (peers only: no job reaches the platform schedulers).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
        public bool AllowBackup { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool Exported { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public bool NoHistory { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Android.Views.SoftInput WindowSoftInputMode { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataMimeType { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    [Register("android/app/Application", DoNotGenerateAcw = true)]
    public class Application : ContextWrapper
    {
        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityStarted(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityStopped(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityDestroyed(Activity activity);
        }

        static Application _current;
        readonly List<IActivityLifecycleCallbacks> _callbacks = new List<IActivityLifecycleCallbacks>();

        public Application() : base((Context)null) { _current = this; }
        protected Application(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { _current = this; }

        /// <summary>The running application's context.</summary>
        public static Context Context => _current;

        public virtual void OnCreate() { }

        public virtual void OnTerminate() { }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (_callbacks)
                _callbacks.Add(callback);
        }

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (_callbacks)
                _callbacks.Remove(callback);
        }

        /// <summary>The callbacks that the device tells of each activity's lifecycle.</summary>
        public IReadOnlyList<IActivityLifecycleCallbacks> ActivityLifecycleCallbacks
        {
            // Android's Application exposes no list of its registered lifecycle callbacks. This
            // stub keeps them so they can be read back, as an array copied under the lock.
            get { lock (_callbacks) return _callbacks.ToArray(); }
        }
    }

    [Register("android/app/NotificationManager", DoNotGenerateAcw = true)]
    public class NotificationManager : Java.Lang.Object
    {
        readonly Dictionary<int, string> _shown = new Dictionary<int, string>();

        internal NotificationManager() { }

        /// <summary>The notifications shown, by id.</summary>
        public IReadOnlyDictionary<int, string> Shown
        {
            get { lock (_shown) return new Dictionary<int, string>(_shown); }
        }

        readonly Dictionary<string, NotificationChannel> _channels = new Dictionary<string, NotificationChannel>();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (_channels)
                _channels[channel.Id] = channel;
        }

        internal void Show(int id, string text)
        {
            lock (_shown)
                _shown[id] = text;
        }

        public void Cancel(int id)
        {
            lock (_shown)
                _shown.Remove(id);
        }
    }

    [Register("android/app/AlarmManager", DoNotGenerateAcw = true)]
    public class AlarmManager : Java.Lang.Object
    {
        protected AlarmManager(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    [Register("android/app/PendingIntent", DoNotGenerateAcw = true)]
    public sealed class PendingIntent : Java.Lang.Object
    {
        internal PendingIntent(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}

namespace Android.App.Job
{
    [Register("android/app/job/JobInfo", DoNotGenerateAcw = true)]
    public class JobInfo : Java.Lang.Object
    {
        protected JobInfo(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        [Register("android/app/job/JobInfo$Builder", DoNotGenerateAcw = true)]
        public class Builder : Java.Lang.Object
        {
            protected Builder(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        }
    }

    [Register("android/app/job/JobScheduler", DoNotGenerateAcw = true)]
    public abstract class JobScheduler : Java.Lang.Object
    {
        protected JobScheduler(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}

namespace Android.App
{
    /// <summary>The styles a dialog fragment passes to SetStyle.</summary>
    public enum DialogFragmentStyle
    {
        Normal = 0,
        NoTitle = 1,
        NoFrame = 2,
        NoInput = 3
    }

    /// <summary>The search service: the searchable description of an activity.</summary>
    [Register("android/app/SearchManager", DoNotGenerateAcw = true)]
    public class SearchManager : Java.Lang.Object
    {
        /// <summary>
        /// This stub always returns a new SearchableInfo naming the component. Android returns null
        /// when the activity does not exist or is not searchable.
        /// </summary>
        public SearchableInfo GetSearchableInfo(ComponentName componentName) => new SearchableInfo(componentName);
    }

    [Register("android/app/SearchableInfo", DoNotGenerateAcw = true)]
    public sealed class SearchableInfo : Java.Lang.Object
    {
        internal SearchableInfo(ComponentName searchActivity) { SearchActivity = searchActivity; }

        public ComponentName SearchActivity { get; }
    }
}
