// Stand-in for Android.Content.PM of Mono.Android: the app's package as its manifest describes it.
using System;
using System.Collections.Generic;
using System.IO;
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
        }

        public string PackageName => _info.PackageName;

        public PackageInfo GetPackageInfo(string packageName, int flags) =>
            packageName == _info.PackageName ? _info : throw new NameNotFoundException(packageName);

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => GetPackageInfo(packageName, (int)flags);

        /// <summary>Only this app is installed on the device.</summary>
        public Intent GetLaunchIntentForPackage(string packageName) => null;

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
