// Stand-in for Android.Database, Android.Database.Sqlite and Android.Preferences of Mono.Android.
// The app keeps its data through sqlite-net, not through these; files name them in using lines.
// DataSetObserver is what a pager adapter tells of its changes (the tab strip hears it).
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Database
{
    /// <summary>Hears that the data of an adapter it is registered with changed or became invalid.</summary>
    [Register("android/database/DataSetObserver", DoNotGenerateAcw = true)]
    public abstract class DataSetObserver : Java.Lang.Object
    {
        protected DataSetObserver() { }
        protected DataSetObserver(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual void OnChanged() { }

        public virtual void OnInvalidated() { }
    }

    [Register("android/database/SQLException", DoNotGenerateAcw = true)]
    public class SQLException : Java.Lang.RuntimeException
    {
        public SQLException(string message) : base(message) { }
    }
}

namespace Android.Database.Sqlite
{
    [Register("android/database/sqlite/SQLiteException", DoNotGenerateAcw = true)]
    public class SQLiteException : Android.Database.SQLException
    {
        public SQLiteException(string message) : base(message) { }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) =>
            context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
    }
}
