// Stand-in for Android.Content.PM of Mono.Android: the app's package as its manifest describes it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Runtime;

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        MatchDefaultOnly = 0x10000,
    }

    [Register("android/content/pm/PackageInfo", DoNotGenerateAcw = true)]
    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public int VersionCode { get; set; }
        public string VersionName { get; set; }
        public long LongVersionCode => VersionCode;
    }

    [Register("android/content/pm/PackageManager", DoNotGenerateAcw = true)]
    public class PackageManager : Java.Lang.Object
    {
        readonly PackageInfo _info;

        /// <summary>The package of the manifest beside the app.</summary>
        internal PackageManager(string manifestFile)
        {
            var android = XNamespace.Get("http://schemas.android.com/apk/res/android");
            var root = File.Exists(manifestFile) ? XDocument.Load(manifestFile).Root : null;
            _info = new PackageInfo
            {
                PackageName = (string)root?.Attribute("package") ?? "app",
                VersionCode = int.TryParse((string)root?.Attribute(android + "versionCode"), out var code) ? code : 1,
                VersionName = (string)root?.Attribute(android + "versionName") ?? "1.0",
            };
            Label = (string)root?.Element("application")?.Attribute(android + "label");
        }

        /// <summary>The application's label in the manifest: the title of an activity that has none.</summary>
        internal string Label { get; }

        public string PackageName => _info.PackageName;

        /// <summary>
        /// The flags are ignored, and only the app's own package is known. Any other name throws
        /// NameNotFoundException here, even one listed among the outside activities, whereas
        /// Android returns the info of any installed package it can see.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags) =>
            packageName == _info.PackageName ? _info : throw new NameNotFoundException(packageName);

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => GetPackageInfo(packageName, (int)flags);

        /// <summary>
        /// The activities of other apps on the device: Phone.OutsideActivities, each "package/class"
        /// and then the actions that its intent filter takes, split by spaces.
        /// </summary>
        static IEnumerable<(string Package, string Class, string[] Actions)> OutsideActivities =>
            Device.Phone.OutsideActivities.Select(a => a.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                .Select(a => (a[0].Substring(0, a[0].IndexOf('/')), a[0].Substring(a[0].IndexOf('/') + 1), a.Skip(1).ToArray()));

        /// <summary>The main activity of another app on the device (its first activity listed), or null.</summary>
        public Intent GetLaunchIntentForPackage(string packageName) =>
            OutsideActivities.FirstOrDefault(a => a.Package == packageName) is var (package, activity, _) && package != null
                ? new Intent(Intent.ActionMain).AddCategory("android.intent.category.LAUNCHER").SetComponent(new ComponentName(packageName, activity))
                : null;

        /// <summary>The activities of other apps on the device that an intent names, or, for an intent that names none, that take its action.</summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags) =>
            OutsideActivities.Where(a => intent.Component != null
                    ? a.Package == intent.Component.PackageName && a.Class == intent.Component.ClassName
                    : intent.Action != null && a.Actions.Contains(intent.Action))
                .Select(a => new ResolveInfo { ActivityInfo = new ActivityInfo { Name = a.Class, PackageName = a.Package } }).ToList();

        public IList<ResolveInfo> QueryIntentActivities(Intent intent, ResolveInfoFlags flags) => QueryIntentActivities(intent, (PackageInfoFlags)flags.Value);

        public ActivityInfo GetActivityInfo(ComponentName component, PackageInfoFlags flags) => GetActivityInfo(component);

        public ActivityInfo GetActivityInfo(ComponentName component, ComponentInfoFlags flags) => GetActivityInfo(component);

        /// <summary>An activity of the app as its [Activity] attribute declares it: its label resource among others.</summary>
        ActivityInfo GetActivityInfo(ComponentName component)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(component.ClassName, false)).FirstOrDefault(t => t != null)
                ?? throw new NameNotFoundException(component.ClassName);
            var attribute = (Android.App.ActivityAttribute)Attribute.GetCustomAttribute(type, typeof(Android.App.ActivityAttribute));
            var label = attribute?.Label;
            return new ActivityInfo
            {
                Name = component.ClassName,
                PackageName = component.PackageName,
                ApplicationInfo = new ApplicationInfo { PackageName = component.PackageName },
                LabelRes = label != null && label.StartsWith("@string/") ? Android.Content.Res.Resources.System.IdOf("String", label.Substring(8)) : 0,
            };
        }

        public sealed class ResolveInfoFlags : Java.Lang.Object
        {
            ResolveInfoFlags(long value) { Value = value; }
            public long Value { get; }
            public static ResolveInfoFlags Of(long value) => new ResolveInfoFlags(value);
        }

        public sealed class ComponentInfoFlags : Java.Lang.Object
        {
            ComponentInfoFlags(long value) { Value = value; }
            public long Value { get; }
            public static ComponentInfoFlags Of(long value) => new ComponentInfoFlags(value);
        }

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        User = 2,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
    }
}

namespace Android.Content.PM
{
    public class PackageItemInfo : Java.Lang.Object
    {
        public string Name { get; set; }
        public string PackageName { get; set; }
        public int LabelRes { get; set; }
    }

    public class ApplicationInfo : PackageItemInfo
    {
    }

    public class ComponentInfo : PackageItemInfo
    {
        public ApplicationInfo ApplicationInfo { get; set; }
    }

    public class ActivityInfo : ComponentInfo
    {
    }

    public class ResolveInfo : Java.Lang.Object
    {
        public ActivityInfo ActivityInfo { get; set; }
        public int Icon { get; set; }
        /// <summary>
        /// This stub returns the activity's class name. Android loads the activity's label text and
        /// falls back to a name only when there is none.
        /// </summary>
        public string LoadLabel(PackageManager pm) => ActivityInfo?.Name;
    }

    /// <summary>An intent offered in a chooser under its own label and icon.</summary>
    [Register("android/content/pm/LabeledIntent", DoNotGenerateAcw = true)]
    public class LabeledIntent : Intent
    {
        /// <summary>
        /// This stub keeps only the copied intent and ignores the source package, label and icon,
        /// which Android stores for a chooser to show.
        /// </summary>
        public LabeledIntent(Intent origIntent, string sourcePackage, string nonLocalizedLabel, int icon) : base(origIntent) { }
    }
}
