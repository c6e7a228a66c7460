// Stand-in for Java.Util of Mono.Android.
using System;
using Android.Runtime;

namespace Java.Util
{
    [Register("java/util/Calendar", DoNotGenerateAcw = true)]
    public abstract class Calendar : Java.Lang.Object
    {
        protected Calendar(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}
