// Stand-in for Android.App.Activity of Mono.Android: a screen of the app that the device runs.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    [Register("android/app/Activity", DoNotGenerateAcw = true)]
    public class Activity : ContextWrapper
    {
        public Activity() : base(Application.Context) { }
        protected Activity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed { get; internal set; }
        public virtual string Title { get; set; }

        public virtual void Finish() => IsFinishing = true;

        /// <summary>Runs the action on the main looper; at once when called on its thread.</summary>
        public void RunOnUiThread(Action action)
        {
            if (Looper.MyLooper() == Looper.MainLooper)
                action();
            else
                new Handler(Looper.MainLooper).Post(action);
        }
    }
}
