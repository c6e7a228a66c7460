// Stand-in for Android.Database, Android.Database.Sqlite and Android.Preferences of Mono.Android.
// The app keeps its data through sqlite-net, not through these; files name them in using lines.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Database
{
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
