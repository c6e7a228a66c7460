// Stand-in for Android.App of Mono.Android: the platform scheduling types that the job library's
// proxies name. They are peers only: no job reaches the platform schedulers here.
using System;
using Android.Runtime;

namespace Android.App
{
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
