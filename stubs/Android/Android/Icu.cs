// Stand-in for Android.Icu.Util of Mono.Android.
using System;
using Android.Runtime;

namespace Android.Icu.Util
{
    /// <summary>
    /// Stub with only a JNI-handle constructor, lacking ULocale's members.
    /// </summary>
    [Register("android/icu/util/ULocale", DoNotGenerateAcw = true)]
    public sealed class ULocale : Java.Lang.Object
    {
        internal ULocale(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}
