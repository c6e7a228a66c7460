// Stand-in for Android.Animation of Mono.Android.
using System;
using Android.Runtime;

namespace Android.Animation
{
    [Register("android/animation/Animator", DoNotGenerateAcw = true)]
    public abstract class Animator : Java.Lang.Object
    {
        protected Animator() { }
        protected Animator(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    [Register("android/animation/ObjectAnimator", DoNotGenerateAcw = true)]
    public sealed class ObjectAnimator : Animator
    {
        internal ObjectAnimator(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}
