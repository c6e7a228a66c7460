// Stand-in for Android.Content.Res and Android.Util's display values of Mono.Android: the app's
// resources, read at run time from the Resources folder beside the app, its assets, and the
// device's display and configuration.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
    /// <summary>
    /// Resource ids map to names through the designer class found by reflection, and values are
    /// read from the XML files in the Resources/values folder beside the app.
    /// </summary>
    [Flags]
    public enum UiMode
    {
        TypeNormal = 0x01,
        NightNo = 0x10,
        NightYes = 0x20,
        NightMask = 0x30,
    }

    [Register("android/content/res/Configuration", DoNotGenerateAcw = true)]
    public sealed class Configuration : Java.Lang.Object
    {
        public float FontScale { get; set; } = 1f;
        public UiMode UiMode { get; set; } = UiMode.TypeNormal | UiMode.NightNo;
        public Android.OS.LocaleList Locales => new Android.OS.LocaleList(Locale);
        public Java.Util.Locale Locale { get; set; } = new Java.Util.Locale("ru", "RU");
    }

    [Register("android/content/res/AssetManager", DoNotGenerateAcw = true)]
    public sealed class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        AssetManager() { }

        public static string Folder => Path.Combine(AppContext.BaseDirectory, "Assets");

        public Stream Open(string fileName)
        {
            var path = Path.Combine(Folder, fileName.Replace('/', Path.DirectorySeparatorChar));
            if (!File.Exists(path))
                throw new Java.IO.FileNotFoundException(fileName);
            return File.OpenRead(path);
        }

        public string[] List(string path)
        {
            var folder = Path.Combine(Folder, path ?? string.Empty);
            return Directory.Exists(folder) ? Directory.GetFileSystemEntries(folder).Select(Path.GetFileName).ToArray() : Array.Empty<string>();
        }
    }

    [Register("android/content/res/Resources", DoNotGenerateAcw = true)]
    public class Resources : Java.Lang.Object
    {
        static Resources _system;
        readonly Dictionary<int, (string kind, string name)> _ids = new Dictionary<int, (string, string)>();
        readonly Dictionary<string, XElement> _values = new Dictionary<string, XElement>();

        Resources()
        {
            var designer = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType("_Microsoft.Android.Resource.Designer.ResourceConstant", false))
                .FirstOrDefault(t => t != null);
            if (designer != null)
                foreach (var kind in designer.GetNestedTypes())
                    foreach (var field in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral))
                        _ids[(int)field.GetRawConstantValue()] = (kind.Name, field.Name);
            var values = Path.Combine(Folder, "values");
            if (Directory.Exists(values))
                foreach (var file in Directory.GetFiles(values, "*.xml"))
                    foreach (var element in XDocument.Load(file).Root.Elements())
                    {
                        var name = (string)element.Attribute("name");
                        if (name != null)
                            _values[KindOf(element) + "/" + name.Replace('.', '_')] = element;
                    }
        }

        public static Resources System => _system ??= new Resources();

        public static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        static string KindOf(XElement element)
        {
            switch (element.Name.LocalName)
            {
                case "string": return "String";
                case "color": return "Color";
                case "dimen": return "Dimension";
                case "string-array": case "integer-array": case "array": return "Array";
                case "style": return "Style";
                case "bool": return "Boolean";
                case "integer": return "Integer";
                default: return element.Name.LocalName;
            }
        }

        /// <summary>The kind and name of a resource id, as the designer class declares it.</summary>
        public (string kind, string name) NameOf(int id) =>
            _ids.TryGetValue(id, out var entry) ? entry : throw new NotFoundException($"Resource ID #0x{id:x}");

        public int IdOf(string kind, string name) =>
            _ids.FirstOrDefault(e => e.Value.kind == kind && e.Value.name == name.Replace('.', '_')).Key;

        /// <summary>
        /// The id of a resource by its name and type ("dimen", "string" ...), of the app or of the
        /// framework (package "android"); 0 when there is none, as on Android.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            var reference = "@" + (defPackage == "android" ? "android:" : string.Empty) + defType + "/" + name;
            try
            {
                return Android.Views.LayoutValues.ResourceId(reference);
            }
            catch (NotFoundException)
            {
                return 0;
            }
            catch (NotSupportedException)
            {
                return 0;
            }
        }

        XElement Value(int id, string kind)
        {
            var entry = NameOf(id);
            if (entry.kind != kind || !_values.TryGetValue(kind + "/" + entry.name, out var element))
                throw new NotFoundException($"{kind} resource ID #0x{id:x}");
            return element;
        }

        /// <summary>
        /// An item of the app's style, or of the style it inherits (its parent, else the name before
        /// its last dot); null when none of them sets it.
        /// </summary>
        public string StyleItem(string style, string item)
        {
            while (style != null && _values.TryGetValue("Style/" + style.Replace('.', '_'), out var element))
            {
                var value = element.Elements("item").FirstOrDefault(e => (string)e.Attribute("name") == item || (string)e.Attribute("name") == "android:" + item);
                if (value != null)
                    return value.Value.Trim();
                style = (string)element.Attribute("parent") ?? (style.Contains('.') ? style.Substring(0, style.LastIndexOf('.')) : null);
            }
            return null;
        }

        public string GetString(int id) => Unescape(Value(id, "String").Value);

        /// <summary>
        /// Formats with .NET string.Format, so only {0}-style placeholders are filled; Android's
        /// Java-style %s and %1$s pass through unchanged.
        /// </summary>
        public string GetString(int id, params Java.Lang.Object[] formatArgs) => string.Format(GetString(id), formatArgs.Select(a => (object)a?.ToString()).ToArray());

        public string[] GetStringArray(int id) => Value(id, "Array").Elements("item").Select(e => Unescape(e.Value)).ToArray();

        /// <summary>
        /// Only px is kept as written; every other unit, sp, pt, in and mm included, is multiplied
        /// by Density, whereas Android scales sp by ScaledDensity and converts pt, in and mm by
        /// dpi.
        /// </summary>
        public float GetDimension(int id)
        {
            var text = Value(id, "Dimension").Value.Trim();
            var number = new string(text.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray());
            var value = float.Parse(number, global::System.Globalization.CultureInfo.InvariantCulture);
            return text.EndsWith("px") ? value : value * DisplayMetrics.Density;
        }

        public int GetDimensionPixelOffset(int id) => (int)GetDimension(id);

        /// <summary>
        /// Rounds half to even and can give 0, whereas Android rounds half away from zero and turns
        /// any non-zero size below one pixel into 1 or -1.
        /// </summary>
        public int GetDimensionPixelSize(int id) => (int)Math.Round(GetDimension(id));

        public int GetColor(int id) => unchecked((int)Convert.ToUInt32(Value(id, "Color").Value.Trim().TrimStart('#').PadLeft(8, 'F'), 16));

        static string Unescape(string text) => text.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");

        public DisplayMetrics DisplayMetrics => Device.Phone.DisplayMetrics;

        public Configuration Configuration { get; } = new Configuration();

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message) { }
        }

        [Register("android/content/res/Resources$Theme", DoNotGenerateAcw = true)]
        public sealed class Theme : Java.Lang.Object
        {
            readonly List<int> _styles = new List<int>();

            public IReadOnlyList<int> Styles => _styles;

            public void ApplyStyle(int resId, bool force) => _styles.Add(resId);

            /// <summary>An attribute of the theme: the app's own attributes and the framework's have no value set here.</summary>
            public bool ResolveAttribute(int resid, TypedValue outValue, bool resolveRefs) => false;
        }
    }
}

namespace Android.OS
{
    [Register("android/os/LocaleList", DoNotGenerateAcw = true)]
    public sealed class LocaleList : Java.Lang.Object
    {
        readonly Java.Util.Locale _locale;

        internal LocaleList(Java.Util.Locale locale) { _locale = locale; }

        public Java.Util.Locale Get(int index) => index == 0 ? _locale : null;
        public int Size() => 1;
    }
}

namespace Android.Util
{
    [Register("android/util/TypedValue", DoNotGenerateAcw = true)]
    public class TypedValue : Java.Lang.Object
    {
        public int Data { get; set; }
        public int ResourceId { get; set; }

        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            // A null metrics falls back to the device's metrics here, where Android would throw;
            // pt, in and mm, which Android converts, throw NotSupportedException.
            metrics ??= Device.Phone.DisplayMetrics;
            switch (unit)
            {
                case ComplexUnitType.Px: return value;
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                default: throw new NotSupportedException("TypedValue.ApplyDimension " + unit);
            }
        }

        /// <summary>
        /// Returns data as given, whereas Android decodes the packed unit and value and converts
        /// them to pixels.
        /// </summary>
        public static int ComplexToDimensionPixelSize(int data, DisplayMetrics metrics) => data;
    }

    public static class Log
    {
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);

        static int Write(string level, string tag, string msg)
        {
            System.Diagnostics.Debug.WriteLine($"{level}/{tag}: {msg}");
            // Always 0, whereas Android's Log methods return the number of bytes written.
            return 0;
        }
    }

    [Register("android/util/DisplayMetrics", DoNotGenerateAcw = true)]
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 2f;
        public int WidthPixels { get; set; } = 720;
        public int HeightPixels { get; set; } = 1280;
        public float ScaledDensity { get; set; } = 2f;
    }
}
