// Stand-in for Android.Content of Mono.Android: the context that the device gives the app (its
// folders, preferences, resources and services), intents and the dialog listener interfaces.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
        ResetTaskIfNeeded = 0x00200000,
    }

    [Register("android/content/Context", DoNotGenerateAcw = true)]
    public abstract class Context : Java.Lang.Object
    {
        public const string ClipboardService = "clipboard";
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string LocationService = "location";
        public const string SearchService = "search";
        public const string VibratorManagerService = "vibrator_manager";
        public const string VibratorService = "vibrator";
        public const string WindowService = "window";
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";

        protected Context() { }
        protected Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual Context ApplicationContext => Android.App.Application.Context;
        public virtual string PackageName => Device.Phone.Package.Name;
        public virtual PackageManager PackageManager => Device.Phone.Package.Manager;
        public virtual Resources Resources => Resources.System;
        public virtual AssetManager Assets => AssetManager.Instance;
        /// <summary>
        /// This stub always returns null, unlike Android, where a context returns its theme.
        /// </summary>
        public virtual Resources.Theme Theme => null;

        /// <summary>The app's internal files folder on the device.</summary>
        public virtual Java.IO.File FilesDir => Folder(Path.Combine(Device.Phone.DataFolder, "files"));

        /// <summary>The app's files folder on the SD card, or null when no card is mounted.</summary>
        public virtual Java.IO.File GetExternalFilesDir(string type) =>
            Device.Phone.SdCardMounted ? Folder(Path.Combine(Device.Phone.DataFolder, "sdcard", "files", type ?? string.Empty)) : null;

        static Java.IO.File Folder(string path)
        {
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }

        /// <summary>
        /// The mode argument is ignored. Instances are cached per name as in Android, but the
        /// values live in a JSON file under the device's data folder rather than in Android's XML
        /// preferences file.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(name);

        public virtual Java.Lang.Object GetSystemService(string name) => Device.Phone.SystemService(name);

        /// <summary>
        /// Only the notification and connectivity classes are mapped, and any other class throws
        /// NotSupportedException. Android returns null for a class that is not a supported system
        /// service.
        /// </summary>
        public Java.Lang.Object GetSystemService(Java.Lang.Class serviceClass) =>
            serviceClass.Type == typeof(Android.App.NotificationManager) ? GetSystemService(NotificationService)
            : serviceClass.Type == typeof(Android.Net.ConnectivityManager) ? GetSystemService(ConnectivityService)
            : throw new NotSupportedException("System service " + serviceClass.Name);

        public string GetString(int resId) => Resources.GetString(resId);

        public virtual void StartActivity(Intent intent) => Device.Phone.StartActivity(this, intent);
    }

    [Register("android/content/ContextWrapper", DoNotGenerateAcw = true)]
    public class ContextWrapper : Context
    {
        public ContextWrapper(Context baseContext) { BaseContext = baseContext; }
        protected ContextWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public Context BaseContext { get; }
    }

    [Register("android/content/ComponentName", DoNotGenerateAcw = true)]
    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(string package, string className)
        {
            PackageName = package;
            ClassName = className;
        }

        public ComponentName(Context context, Java.Lang.Class cls) : this(context.PackageName, cls.Name) { }

        public string PackageName { get; }
        public string ClassName { get; }
    }

    [Register("android/content/Intent", DoNotGenerateAcw = true)]
    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraInitialIntents = "android.intent.extra.INITIAL_INTENTS";

        Bundle _extras;

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context context, Type type) { Component = new ComponentName(context.PackageName, type.FullName); ComponentType = type; }
        public Intent(Context context, Java.Lang.Class cls) : this(context, cls.Type) { }
        /// <summary>
        /// Categories are not copied, unlike Android's copy constructor, which carries them over
        /// with the rest. The extras come through the Extras property, which copies the bundle, so
        /// later extras changes on either intent do not reach the other.
        /// </summary>
        public Intent(Intent o)
        {
            Action = o.Action; Data = o.Data; Type = o.Type; Package = o.Package; Component = o.Component;
            ComponentType = o.ComponentType; Flags = o.Flags; _extras = o.Extras;
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public string Package { get; private set; }
        public ComponentName Component { get; private set; }
        public ActivityFlags Flags { get; private set; }
        public IList<string> Categories { get; } = new List<string>();

        /// <summary>The app class the intent names, when it names one of the app's activities.</summary>
        public Type ComponentType { get; private set; }

        public Bundle Extras => _extras == null ? null : new Bundle(_extras);

        Bundle Values => _extras ??= new Bundle();

        public Intent PutExtra(string name, string value) { Values.PutString(name, value); return this; }
        public Intent PutExtra(string name, int value) { Values.PutInt(name, value); return this; }
        public Intent PutExtra(string name, bool value) { Values.PutBoolean(name, value); return this; }
        public Intent PutExtra(string name, long value) { Values.PutLong(name, value); return this; }
        public Intent PutExtra(string name, double value) { Values.PutDouble(name, value); return this; }
        public Intent PutExtra(string name, string[] value) { Values.PutStringArray(name, value); return this; }
        public Intent PutExtra(string name, Bundle value) { Values.PutBundle(name, value); return this; }
        public Intent PutExtra(string name, Java.Lang.ICharSequence value) { Values.Put(name, value); return this; }
        public Intent PutExtra(string name, IParcelable[] value) { Values.Put(name, value); return this; }
        public Intent PutExtras(Bundle extras) { foreach (var key in extras.KeySet()) Values.Put(key, extras.Get(key)); return this; }
        public bool HasExtra(string name) => _extras != null && _extras.ContainsKey(name);
        public void RemoveExtra(string name) => _extras?.Remove(name);
        public string GetStringExtra(string name) => _extras?.GetString(name);
        public int GetIntExtra(string name, int defaultValue) => _extras == null ? defaultValue : _extras.GetInt(name, defaultValue);
        public bool GetBooleanExtra(string name, bool defaultValue) => _extras == null ? defaultValue : _extras.GetBoolean(name, defaultValue);

        public Intent SetComponent(ComponentName component) { Component = component; ComponentType = null; return this; }
        public Intent SetData(Android.Net.Uri uri) { Data = uri; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetPackage(string package) { Package = package; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent AddCategory(string category) { Categories.Add(category); return this; }

        /// <summary>
        /// Android puts the target into the chooser's extras under its EXTRA_INTENT key. This stub
        /// keeps it in Target instead, so the chooser's Extras hold only the title.
        /// </summary>
        public static Intent CreateChooser(Intent target, string title) =>
            new Intent("android.intent.action.CHOOSER").PutExtra("android.intent.extra.TITLE", title).WithTarget(target);

        Intent WithTarget(Intent target)
        {
            Target = target;
            return this;
        }

        /// <summary>The intent a chooser was made for.</summary>
        public Intent Target { get; private set; }
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
        ISharedPreferencesEditor Clear();
        void Apply();
        bool Commit();
    }

    public interface ISharedPreferences : IJavaObject
    {
        bool Contains(string key);
        bool GetBoolean(string key, bool defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    /// <summary>
    /// Preferences kept in a JSON file of the device's data folder, written on Apply. The file is
    /// that of the device's current data folder, read again when the app is started on another.
    /// </summary>
    sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> _open = new Dictionary<string, SharedPreferences>();
        readonly string _name;
        string _file;
        Dictionary<string, JsonElement> _loaded;

        SharedPreferences(string name) { _name = name; }

        internal static SharedPreferences Open(string name)
        {
            lock (_open)
            {
                if (!_open.TryGetValue(name, out var prefs))
                    _open[name] = prefs = new SharedPreferences(name);
                return prefs;
            }
        }

        /// <summary>The values of the file of the current data folder.</summary>
        Dictionary<string, JsonElement> _values
        {
            get
            {
                var file = Path.Combine(Device.Phone.DataFolder, "shared_prefs", _name + ".json");
                if (_file != file)
                {
                    _loaded = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
                        : new Dictionary<string, JsonElement>();
                    _file = file;
                }
                return _loaded;
            }
        }

        T Get<T>(string key, T defValue)
        {
            lock (this)
                return _values.TryGetValue(key, out var value) ? value.Deserialize<T>() : defValue;
        }

        public bool Contains(string key) { lock (this) return _values.ContainsKey(key); }
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public long GetLong(string key, long defValue) => Get(key, defValue);
        public string GetString(string key, string defValue) => Get(key, defValue);
        public ISharedPreferencesEditor Edit() => new Editor(this);

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences _owner;
            readonly Dictionary<string, JsonElement?> _changes = new Dictionary<string, JsonElement?>();
            bool _clear;

            public Editor(SharedPreferences owner) { _owner = owner; }

            ISharedPreferencesEditor Put<T>(string key, T value)
            {
                _changes[key] = JsonSerializer.SerializeToElement(value);
                return this;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor Remove(string key) { _changes[key] = null; return this; }
            public ISharedPreferencesEditor Clear() { _clear = true; return this; }
            /// <summary>
            /// This stub writes the file at once on the calling thread. Android's Apply updates
            /// memory at once and writes to disk in the background.
            /// </summary>
            public void Apply() => Commit();

            public bool Commit()
            {
                lock (_owner)
                {
                    var values = _owner._values;
                    if (_clear)
                        values.Clear();
                    foreach (var change in _changes)
                    {
                        if (change.Value.HasValue)
                            values[change.Key] = change.Value.Value;
                        else
                            values.Remove(change.Key);
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(_owner._file));
                    File.WriteAllText(_owner._file, JsonSerializer.Serialize(values));
                }
                // This stub always returns true, because a failed write throws from
                // File.WriteAllText instead. Android's Commit returns false when the write fails.
                return true;
            }
        }
    }

    /// <summary>The device's clipboard: the clip copied last, which the app can read back.</summary>
    [Register("android/content/ClipboardManager", DoNotGenerateAcw = true)]
    public class ClipboardManager : Java.Lang.Object
    {
        internal ClipboardManager() { }

        public ClipData PrimaryClip { get; set; }

        public bool HasPrimaryClip => PrimaryClip != null;

        public ClipDescription PrimaryClipDescription => PrimaryClip?.Description;
    }

    [Register("android/content/ClipDescription", DoNotGenerateAcw = true)]
    public class ClipDescription : Java.Lang.Object
    {
        public const string MimetypeTextPlain = "text/plain";

        readonly string[] _mimeTypes;

        internal ClipDescription(string label, params string[] mimeTypes)
        {
            Label = label;
            _mimeTypes = mimeTypes;
        }

        public string Label { get; }

        public bool HasMimeType(string mimeType) => _mimeTypes.Contains(mimeType);
    }

    [Register("android/content/ClipData", DoNotGenerateAcw = true)]
    public class ClipData : Java.Lang.Object
    {
        readonly List<Item> _items = new List<Item>();

        ClipData(ClipDescription description, Item item)
        {
            Description = description;
            _items.Add(item);
        }

        public ClipDescription Description { get; }

        public int ItemCount => _items.Count;

        public Item GetItemAt(int index) => _items[index];

        public static ClipData NewPlainText(string label, string text) =>
            new ClipData(new ClipDescription(label, ClipDescription.MimetypeTextPlain), new Item(text));

        public class Item : Java.Lang.Object
        {
            public Item(string text) { Text = text; }

            public string Text { get; }
        }
    }

    [Register("android/content/DialogInterface", "", "")]
    public interface IDialogInterface : IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    [Register("android/content/DialogInterface$OnCancelListener", "", "")]
    public interface IDialogInterfaceOnCancelListener : IJavaObject
    {
        void OnCancel(IDialogInterface dialog);
    }

    [Register("android/content/DialogInterface$OnDismissListener", "", "")]
    public interface IDialogInterfaceOnDismissListener : IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    /// <summary>Thrown by StartActivity when no installed activity takes the intent.</summary>
    [Register("android/content/ActivityNotFoundException", DoNotGenerateAcw = true)]
    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }
}
