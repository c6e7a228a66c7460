// The device: the stand-in of the phone that the app runs on. It holds the device's state (data
// folder with the permissions granted to the app, network, SD card, location, free space), starts
// the app the way Android does (the Application subclass first), and hands out the system services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Device
{
    public static partial class Phone
    {
        static readonly List<ConnectivityManager.NetworkCallback> _networkCallbacks = new List<ConnectivityManager.NetworkCallback>();
        static readonly NotificationManager _notifications = new NotificationManager();
        static readonly ClipboardManager _clipboard = new ClipboardManager();
        static string _dataFolder;

        #region State

        /// <summary>The folder that holds the app's data on this device.</summary>
        public static string DataFolder
        {
            get => _dataFolder ?? throw new InvalidOperationException("The device has no data folder; start the app first");
            private set => _dataFolder = value;
        }

        public static bool NetworkConnected { get; set; } = true;
        public static bool NetworkWifi { get; set; } = true;
        public static bool SdCardMounted { get; set; } = true;
        public static long FreeSpace { get; set; } = 16L * 1024 * 1024 * 1024;
        public static (double latitude, double longitude, long time)? Location { get; set; }
        public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.UpsideDownCake;
        public static string Manufacturer { get; set; } = "Device";
        public static string Model { get; set; } = "Stand-in";
        public static DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public static (string Name, PackageManager Manager) Package { get; private set; }

        public static NotificationManager Notifications => _notifications;

        /// <summary>Activities of other apps installed on the device, as "package/class" and the actions their filters take.</summary>
        public static List<string> OutsideActivities { get; } = new List<string>();

        /// <summary>Intents for something outside the app, as the screen shows them opened.</summary>
        public static List<Intent> OutsideIntents { get; } = new List<Intent>();

        public static bool Killed { get; private set; }

        #endregion

        #region Starting the app

        /// <summary>
        /// Starts the app in the assembly on this device with its data in dataFolder: creates its
        /// [Application] class and runs OnCreate.
        /// </summary>
        public static Application StartApplication(Assembly app, string dataFolder)
        {
            // Another data folder is another installation of the app: it has the permissions granted
            // to that installation, which the device keeps in its folder.
            if (_dataFolder != Path.GetFullPath(dataFolder))
                AndroidX.Core.Content.ContextCompat.GrantedPermissions = File.Exists(PermissionsFile(dataFolder))
                    ? new HashSet<string>(File.ReadAllLines(PermissionsFile(dataFolder))) : null;
            DataFolder = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(DataFolder);
            Killed = false;
            Reset();
            var manager = new PackageManager(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
            Package = (manager.PackageName, manager);
            Looper.PrepareMainLooper();
            var type = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null) ?? typeof(Application);
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
            var application = ctor != null
                ? (Application)ctor.Invoke(new object[] { Java.Interop.JavaSide.NewPeerHandle(), JniHandleOwnership.DoNotTransfer })
                : (Application)Activator.CreateInstance(type);
            application.OnCreate();
            return application;
        }

        internal static void KillApp() => Killed = true;

        /// <summary>The permissions granted to the installation in a data folder, one a line.</summary>
        static string PermissionsFile(string dataFolder) => Path.Combine(dataFolder, "granted_permissions.txt");

        #endregion

        #region Services

        internal static Java.Lang.Object SystemService(string name)
        {
            switch (name)
            {
                case Context.ConnectivityService: return new ConnectivityManager();
                case Context.LocationService: return new Android.Locations.LocationManager();
                case Context.NotificationService: return _notifications;
                case Context.TelephonyService: return new Android.Telephony.TelephonyManager();
                case Context.LayoutInflaterService: return Android.Views.LayoutInflater.From(Application.Context);
                case Context.WindowService: return Android.Views.WindowManagerImpl.Instance;
                case Context.VibratorService: return Vibrator.Instance;
                case Context.VibratorManagerService: return new VibratorManager();
                case Context.InputMethodService: return Android.Views.InputMethods.InputMethodManager.Instance;
                case Context.ClipboardService: return _clipboard;
                case Context.SearchService: return new Android.App.SearchManager();
                default: throw new NotSupportedException("System service " + name);
            }
        }

        internal static void AddNetworkCallback(ConnectivityManager.NetworkCallback callback)
        {
            lock (_networkCallbacks)
                _networkCallbacks.Add(callback);
        }

        internal static void RemoveNetworkCallback(ConnectivityManager.NetworkCallback callback)
        {
            lock (_networkCallbacks)
                _networkCallbacks.Remove(callback);
        }

        #endregion
    }
}
