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

    [Register("java/util/Locale", DoNotGenerateAcw = true)]
    public sealed class Locale : Java.Lang.Object
    {
        public Locale(string language, string country)
        {
            Language = language;
            Country = country;
        }

        public string Language { get; }
        public string Country { get; }

        /// <summary>
        /// Fixed here; Java's Locale.getDefault gives the device's current default locale.
        /// </summary>
        public static Locale Default => new Locale("ru", "RU");
    }

    [Register("java/util/Random", DoNotGenerateAcw = true)]
    public class Random : Java.Lang.Object
    {
        readonly System.Random _random = new System.Random();

        public int NextInt(int bound) => _random.Next(bound);
        public int NextInt() => _random.Next();
    }
}
