// Stand-in for Android.Graphics and Android.Graphics.Drawables of Mono.Android. Nothing is painted
// here: the device's screen is text. Values keep what was set; fonts are opened from the app's
// assets, images and drawables from its Resources folder, so that a missing one fails as on a phone.
// Text is measured in the device's one font, which is monospaced (see Paint).
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Graphics
{
    /// <summary>A colour as 8-bit alpha, red, green and blue, convertible to and from its ARGB int.</summary>
    public struct Color : IEquatable<Color>
    {
        /// <summary>
        /// Graphics values keep what they are given and nothing is painted: colours pack into one
        /// ARGB word, rectangles and points do plain arithmetic, and BitmapFactory reads only an
        /// image's size from its header. Drawable.FromResource finds a resource's file through
        /// Resources, picks a drawable class by the file's type or its XML root element, and tags
        /// the result with the resource name.
        /// </summary>
        readonly uint _argb;

        public Color(int argb) { _argb = unchecked((uint)argb); }

        public Color(int r, int g, int b) : this(r, g, b, 255) { }

        public Color(int r, int g, int b, int a)
        {
            _argb = (uint)(Clamp(a) << 24 | Clamp(r) << 16 | Clamp(g) << 8 | Clamp(b));
        }

        public Color(byte r, byte g, byte b) : this((int)r, g, b, 255) { }

        public Color(byte r, byte g, byte b, byte a) : this((int)r, g, b, a) { }

        static int Clamp(int value) => Math.Max(0, Math.Min(255, value));

        public byte A => (byte)(_argb >> 24);
        public byte R => (byte)(_argb >> 16);
        public byte G => (byte)(_argb >> 8);
        public byte B => (byte)_argb;

        public int ToArgb() => unchecked((int)_argb);

        public static int Argb(int alpha, int red, int green, int blue) => new Color(red, green, blue, alpha).ToArgb();
        public static int Rgb(int red, int green, int blue) => new Color(red, green, blue).ToArgb();
        public static int GetAlphaComponent(int color) => (color >> 24) & 0xff;
        public static int GetRedComponent(int color) => (color >> 16) & 0xff;
        public static int GetGreenComponent(int color) => (color >> 8) & 0xff;
        public static int GetBlueComponent(int color) => color & 0xff;

        /// <summary>Parses "#RRGGBB" or "#AARRGGBB" as android.graphics.Color.parseColor does.</summary>
        public static Color ParseColor(string colorString)
        {
            // Only #RRGGBB and #AARRGGBB are accepted; Android also takes colour names such as red
            // or gray.
            if (colorString == null || !colorString.StartsWith("#") || (colorString.Length != 7 && colorString.Length != 9))
                throw new ArgumentException("Unknown color");
            var value = Convert.ToUInt32(colorString.Substring(1), 16);
            if (colorString.Length == 7)
                value |= 0xff000000;
            return new Color(unchecked((int)value));
        }

        public static Color Transparent => new Color(0);
        public static Color Black => new Color(unchecked((int)0xff000000));
        public static Color White => new Color(unchecked((int)0xffffffff));
        public static Color Gray => new Color(unchecked((int)0xff808080));
        public static Color DarkGray => new Color(unchecked((int)0xffa9a9a9));
        public static Color LightGray => new Color(unchecked((int)0xffd3d3d3));
        public static Color Red => new Color(unchecked((int)0xffff0000));
        public static Color Green => new Color(unchecked((int)0xff008000));
        public static Color Blue => new Color(unchecked((int)0xff0000ff));
        public static Color Yellow => new Color(unchecked((int)0xffffff00));

        public static implicit operator int(Color color) => color.ToArgb();

        public bool Equals(Color other) => other._argb == _argb;
        public override bool Equals(object obj) => obj is Color other && Equals(other);
        public override int GetHashCode() => (int)_argb;
        public static bool operator ==(Color left, Color right) => left._argb == right._argb;
        public static bool operator !=(Color left, Color right) => left._argb != right._argb;
        public override string ToString() => "#" + _argb.ToString("x8");
    }

    [Register("android/graphics/Canvas", DoNotGenerateAcw = true)]
    public class Canvas : Java.Lang.Object
    {
        public Canvas() { }
        public Canvas(Bitmap bitmap) { Bitmap = bitmap; }
        protected Canvas(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        /// <summary>The bitmap drawn into, when the canvas was made over one.</summary>
        public Bitmap Bitmap { get; }
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        FilterBitmap = 2,
        Dither = 4,
        UnderlineText = 8,
        StrikeThruText = 16,
        FakeBoldText = 32,
    }

    /// <summary>
    /// Text and colour settings. The device has one font, monospaced: each character is half the
    /// text size wide; a line reaches three quarters of the text size above the baseline and a
    /// quarter below it. MeasureText and GetTextBounds answer in those metrics.
    /// </summary>
    [Register("android/graphics/Paint", DoNotGenerateAcw = true)]
    public class Paint : Java.Lang.Object
    {
        /// <summary>Android's default text size, in pixels.</summary>
        const float DefaultTextSize = 12f;

        public Paint() { }
        public Paint(PaintFlags flags) { Flags = flags; }
        public Paint(Paint source)
        {
            Flags = source.Flags;
            TextSize = source.TextSize;
            Color = source.Color;
            Typeface = source.Typeface;
        }
        protected Paint(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public PaintFlags Flags { get; set; }
        public float TextSize { get; set; } = DefaultTextSize;
        public Color Color { get; set; } = Color.Black;
        public Typeface Typeface { get; set; }

        public bool AntiAlias
        {
            get => Flags.HasFlag(PaintFlags.AntiAlias);
            set => Flags = value ? Flags | PaintFlags.AntiAlias : Flags & ~PaintFlags.AntiAlias;
        }

        public Typeface SetTypeface(Typeface typeface)
        {
            Typeface = typeface;
            return typeface;
        }

        public float MeasureText(string text) => (text ?? string.Empty).Length * TextSize / 2f;

        public float MeasureText(string text, int start, int end) => MeasureText(Slice(text, start, end));

        /// <summary>The smallest box around the characters start..end, relative to the baseline at 0.</summary>
        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            var slice = Slice(text, start, end);
            bounds.Set(0, slice.Length == 0 ? 0 : (int)Math.Round(-TextSize * 0.75f), (int)Math.Round(MeasureText(slice)), slice.Length == 0 ? 0 : (int)Math.Round(TextSize * 0.25f));
        }

        public void GetTextBounds(char[] text, int index, int count, Rect bounds) => GetTextBounds(new string(text), index, index + count, bounds);

        static string Slice(string text, int start, int end)
        {
            if (text == null)
                throw new ArgumentNullException(nameof(text));
            if (start < 0 || end > text.Length || start > end)
                throw new ArgumentOutOfRangeException(nameof(start), $"start {start} end {end} length {text.Length}");
            return text.Substring(start, end - start);
        }
    }

    [Register("android/graphics/Rect", DoNotGenerateAcw = true)]
    public sealed class Rect : Java.Lang.Object
    {
        public Rect() { }

        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public Rect(Rect source) : this(source.Left, source.Top, source.Right, source.Bottom) { }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }

        public int Width() => Right - Left;
        public int Height() => Bottom - Top;
        public int CenterX() => (Left + Right) >> 1;
        public int CenterY() => (Top + Bottom) >> 1;
        public float ExactCenterX() => (Left + Right) * 0.5f;
        public float ExactCenterY() => (Top + Bottom) * 0.5f;
        public bool IsEmpty => Left >= Right || Top >= Bottom;

        public void Set(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public void Set(Rect source) => Set(source.Left, source.Top, source.Right, source.Bottom);

        public void SetEmpty() => Set(0, 0, 0, 0);

        public void Offset(int dx, int dy) => Set(Left + dx, Top + dy, Right + dx, Bottom + dy);

        public void OffsetTo(int newLeft, int newTop) => Set(newLeft, newTop, newLeft + Width(), newTop + Height());

        public void Inset(int dx, int dy) => Set(Left + dx, Top + dy, Right - dx, Bottom - dy);

        public bool Contains(int x, int y) => Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;

        public bool Intersect(Rect other)
        {
            if (Left < other.Right && other.Left < Right && Top < other.Bottom && other.Top < Bottom)
            {
                Set(Math.Max(Left, other.Left), Math.Max(Top, other.Top), Math.Min(Right, other.Right), Math.Min(Bottom, other.Bottom));
                return true;
            }
            return false;
        }

        public override string ToString() => $"Rect({Left}, {Top} - {Right}, {Bottom})";
        public override bool Equals(object obj) => obj is Rect r && r.Left == Left && r.Top == Top && r.Right == Right && r.Bottom == Bottom;
        public override int GetHashCode() => HashCode.Combine(Left, Top, Right, Bottom);
    }

    [Register("android/graphics/RectF", DoNotGenerateAcw = true)]
    public class RectF : Java.Lang.Object
    {
        public RectF() { }

        public RectF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public RectF(RectF source) : this(source.Left, source.Top, source.Right, source.Bottom) { }
        public RectF(Rect source) : this(source.Left, source.Top, source.Right, source.Bottom) { }

        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }

        public float Width() => Right - Left;
        public float Height() => Bottom - Top;
        public float CenterX() => (Left + Right) * 0.5f;
        public float CenterY() => (Top + Bottom) * 0.5f;
        public bool IsEmpty => Left >= Right || Top >= Bottom;

        public void Set(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public void Set(RectF source) => Set(source.Left, source.Top, source.Right, source.Bottom);

        public void Offset(float dx, float dy) => Set(Left + dx, Top + dy, Right + dx, Bottom + dy);

        public bool Contains(float x, float y) => Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;

        public override string ToString() => $"RectF({Left}, {Top}, {Right}, {Bottom})";
    }

    [Register("android/graphics/Point", DoNotGenerateAcw = true)]
    public class Point : Java.Lang.Object
    {
        public Point() { }

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }
        public int Y { get; set; }

        public void Set(int x, int y)
        {
            X = x;
            Y = y;
        }

        public override string ToString() => $"Point({X}, {Y})";
        public override bool Equals(object obj) => obj is Point p && p.X == X && p.Y == Y;
        public override int GetHashCode() => HashCode.Combine(X, Y);
    }

    [Register("android/graphics/PointF", DoNotGenerateAcw = true)]
    public class PointF : Java.Lang.Object
    {
        public PointF() { }

        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }
        public float Y { get; set; }
    }

    /// <summary>Insets of a window, in pixels.</summary>
    [Register("android/graphics/Insets", DoNotGenerateAcw = true)]
    public sealed class Insets : Java.Lang.Object
    {
        Insets(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public static Insets None { get; } = new Insets(0, 0, 0, 0);

        public static Insets Of(int left, int top, int right, int bottom) =>
            left == 0 && top == 0 && right == 0 && bottom == 0 ? None : new Insets(left, top, right, bottom);

        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }
    }

    [Flags]
    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3,
    }

    /// <summary>A font: a family or an asset file and a style.</summary>
    [Register("android/graphics/Typeface", DoNotGenerateAcw = true)]
    public class Typeface : Java.Lang.Object
    {
        Typeface(string family, string assetPath, TypefaceStyle style)
        {
            Family = family;
            AssetPath = assetPath;
            Style = style;
        }

        protected Typeface(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public static Typeface Default { get; } = new Typeface("sans-serif", null, TypefaceStyle.Normal);
        public static Typeface DefaultBold { get; } = new Typeface("sans-serif", null, TypefaceStyle.Bold);
        public static Typeface SansSerif { get; } = new Typeface("sans-serif", null, TypefaceStyle.Normal);
        public static Typeface Serif { get; } = new Typeface("serif", null, TypefaceStyle.Normal);
        public static Typeface Monospace { get; } = new Typeface("monospace", null, TypefaceStyle.Normal);

        /// <summary>The family name, or null for a font made from an asset.</summary>
        public string Family { get; }

        /// <summary>The asset the font was made from, or null for a family.</summary>
        public string AssetPath { get; }

        public TypefaceStyle Style { get; }
        public bool IsBold => Style.HasFlag(TypefaceStyle.Bold);
        public bool IsItalic => Style.HasFlag(TypefaceStyle.Italic);

        /// <summary>Makes a font from an asset file; a missing asset throws, as on Android.</summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            if (mgr == null)
                throw new ArgumentNullException(nameof(mgr));
            try
            {
                using (mgr.Open(path)) { }
            }
            catch (Java.IO.FileNotFoundException)
            {
                throw new Java.Lang.RuntimeException("Font asset not found " + path);
            }
            return new Typeface(null, path, TypefaceStyle.Normal);
        }

        public static Typeface Create(Typeface family, TypefaceStyle style)
        {
            family ??= Default;
            return family.Style == style ? family : new Typeface(family.Family, family.AssetPath, style);
        }

        public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName ?? "sans-serif", null, style);

        public static Typeface DefaultFromStyle(TypefaceStyle style) => Create(Default, style);

        public override string ToString() => (AssetPath ?? Family) + (Style == TypefaceStyle.Normal ? "" : " " + Style);
    }

    /// <summary>An image of a size; its pixels are not kept (nothing is painted on the device).</summary>
    [Register("android/graphics/Bitmap", DoNotGenerateAcw = true)]
    public sealed class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
        public bool IsRecycled { get; private set; }

        public void Recycle() => IsRecycled = true;

        /// <summary>
        /// The config is ignored and not kept.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0)
                throw new ArgumentException("width and height must be > 0");
            return new Bitmap(width, height);
        }

        /// <summary>
        /// Returns a new blank bitmap of the requested size; src and filter are ignored, whereas
        /// Android scales src's pixels.
        /// </summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => CreateBitmap(dstWidth, dstHeight, Config.Argb8888);

        [Register("android/graphics/Bitmap$Config", DoNotGenerateAcw = true)]
        public sealed class Config : Java.Lang.Object
        {
            Config(string name) { Name = name; }

            public string Name { get; }

            public static Config Argb8888 { get; } = new Config("ARGB_8888");
            public static Config Rgb565 { get; } = new Config("RGB_565");
        }
    }

    /// <summary>
    /// Decodes images: the size is read from the PNG, GIF, BMP or JPEG header, and a sample size
    /// divides it as Android does. Data it cannot read gives null, as on Android.
    /// </summary>
    public static class BitmapFactory
    {
        [Register("android/graphics/BitmapFactory$Options", DoNotGenerateAcw = true)]
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
            public string OutMimeType { get; set; }
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => DecodeByteArray(data, offset, length, null);

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            // A bad range throws ArgumentOutOfRangeException here; Android throws
            // ArrayIndexOutOfBoundsException.
            if (data == null || offset < 0 || length < 0 || offset + length > data.Length)
                throw new ArgumentOutOfRangeException(nameof(offset));
            var bytes = new byte[length];
            Array.Copy(data, offset, bytes, 0, length);
            return Decode(bytes, opts);
        }

        public static Bitmap DecodeStream(Stream stream) => DecodeStream(stream, null, null);

        public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts)
        {
            if (stream == null)
                return null;
            using var copy = new MemoryStream();
            stream.CopyTo(copy);
            return Decode(copy.ToArray(), opts);
        }

        public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);

        public static Bitmap DecodeFile(string pathName, Options opts) => File.Exists(pathName) ? Decode(File.ReadAllBytes(pathName), opts) : null;

        public static Bitmap DecodeResource(Resources res, int id) => DecodeResource(res, id, null);

        /// <summary>Decodes a drawable image of the app's resources; an XML drawable gives null, as on Android.</summary>
        public static Bitmap DecodeResource(Resources res, int id, Options opts)
        {
            var file = Drawables.Drawable.ResourceFile(res ?? Resources.System, id);
            if (file == null || file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                return null;
            // The size is the file's own, not scaled to the screen density as Android does for an
            // image in a density folder such as drawable-mdpi.
            return Decode(File.ReadAllBytes(file), opts);
        }

        public static Task<Bitmap> DecodeResourceAsync(Resources res, int id, Options opts) => Task.Run(() => DecodeResource(res, id, opts));

        public static Task<Bitmap> DecodeByteArrayAsync(byte[] data, int offset, int length) => Task.Run(() => DecodeByteArray(data, offset, length));

        public static Task<Bitmap> DecodeStreamAsync(Stream stream) => Task.Run(() => DecodeStream(stream));

        static Bitmap Decode(byte[] data, Options opts)
        {
            var size = ReadSize(data, out var mime);
            if (opts != null)
            {
                opts.OutWidth = size?.width ?? -1;
                opts.OutHeight = size?.height ?? -1;
                opts.OutMimeType = mime;
            }
            if (size == null || (opts != null && opts.InJustDecodeBounds))
                return null;
            int sample = opts == null || opts.InSampleSize <= 1 ? 1 : HighestPowerOfTwo(opts.InSampleSize);
            return new Bitmap(Math.Max(1, (size.Value.width + sample - 1) / sample), Math.Max(1, (size.Value.height + sample - 1) / sample));
        }

        static int HighestPowerOfTwo(int value)
        {
            int power = 1;
            while (power * 2 <= value)
                power *= 2;
            return power;
        }

        static (int width, int height)? ReadSize(byte[] d, out string mime)
        {
            mime = null;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                mime = "image/png";
                return (BigEndian(d, 16), BigEndian(d, 20));
            }
            if (d.Length >= 10 && d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
            {
                mime = "image/gif";
                return (d[6] | d[7] << 8, d[8] | d[9] << 8);
            }
            if (d.Length >= 26 && d[0] == 'B' && d[1] == 'M')
            {
                mime = "image/bmp";
                return (BitConverter.ToInt32(d, 18), Math.Abs(BitConverter.ToInt32(d, 22)));
            }
            if (d.Length >= 4 && d[0] == 0xff && d[1] == 0xd8)
            {
                int i = 2;
                while (i + 9 < d.Length && d[i] == 0xff)
                {
                    int marker = d[i + 1];
                    int length = d[i + 2] << 8 | d[i + 3];
                    if (marker >= 0xc0 && marker <= 0xcf && marker != 0xc4 && marker != 0xc8 && marker != 0xcc)
                    {
                        mime = "image/jpeg";
                        return (d[i + 7] << 8 | d[i + 8], d[i + 5] << 8 | d[i + 6]);
                    }
                    i += 2 + length;
                }
            }
            return null;
        }

        static int BigEndian(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>
    /// Something that can be drawn. A drawable made from a resource keeps the resource's name;
    /// its type follows the resource as on Android (an image is a BitmapDrawable, an XML shape a
    /// GradientDrawable, a selector a StateListDrawable, a colour a ColorDrawable ...).
    /// </summary>
    [Register("android/graphics/drawable/Drawable", DoNotGenerateAcw = true)]
    public abstract class Drawable : Java.Lang.Object
    {
        Rect _bounds = new Rect();

        protected Drawable() { }
        protected Drawable(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        /// <summary>The resource the drawable was made from ("drawable/name"), or null.</summary>
        public string ResourceName { get; internal set; }

        public int Alpha { get; set; } = 255;
        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;

        public virtual void SetAlpha(int alpha) => Alpha = alpha;

        public Rect Bounds
        {
            // A copy each time, so changing the returned Rect leaves the drawable's bounds alone;
            // Android's getBounds may hand out the drawable's own Rect.
            get => new Rect(_bounds);
            set => _bounds = new Rect(value);
        }

        public void SetBounds(int left, int top, int right, int bottom) => _bounds = new Rect(left, top, right, bottom);

        public virtual bool GetPadding(Rect padding)
        {
            padding.Set(0, 0, 0, 0);
            return false;
        }

        public virtual Drawable Mutate() => this;

        /// <summary>What drawables of one kind and resource share; each one it makes has its own bounds and state.</summary>
        public virtual ConstantState GetConstantState() => new ConstantState(this);

        /// <summary>
        /// Given for every drawable here, whereas Android's base Drawable.getConstantState returns
        /// null and only subclasses supply one.
        /// </summary>
        public class ConstantState : Java.Lang.Object
        {
            readonly Drawable _source;

            internal ConstantState(Drawable source) => _source = source;

            public Drawable NewDrawable()
            {
                var drawable = (Drawable)_source.MemberwiseClone();
                drawable.SetHandle(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                return drawable;
            }
        }

        public override string ToString() => ResourceName ?? GetType().Name;

        /// <summary>The file of a drawable resource in the Resources folder, or null for a value resource.</summary>
        internal static string ResourceFile(Resources res, int id)
        {
            var (kind, name) = res.NameOf(id);
            if (kind != "Drawable" && kind != "Mipmap")
                throw new Resources.NotFoundException($"Drawable resource ID #0x{id:x}");
            // Folders are tried shortest name first, so drawable wins over drawable-hdpi whatever
            // the device's density; Android picks the folder that best matches the density.
            var folders = Directory.Exists(Resources.Folder)
                ? Directory.GetDirectories(Resources.Folder, kind == "Drawable" ? "drawable*" : "mipmap*").OrderBy(f => f.Length)
                : Enumerable.Empty<string>();
            foreach (var folder in folders)
                foreach (var file in Directory.GetFiles(folder))
                {
                    var fileName = Path.GetFileName(file);
                    var stem = fileName.Substring(0, fileName.IndexOf('.') < 0 ? fileName.Length : fileName.IndexOf('.'));
                    if (stem.Replace('.', '_') == name)
                        return file;
                }
            return null;
        }

        /// <summary>Loads a drawable or colour resource, as Resources.getDrawable does.</summary>
        public static Drawable FromResource(Resources res, int id)
        {
            res ??= Resources.System;
            var (kind, name) = res.NameOf(id);
            if (kind == "Color")
                return new ColorDrawable(new Color(res.GetColor(id))) { ResourceName = "color/" + name };
            var file = ResourceFile(res, id) ?? throw new Resources.NotFoundException($"Drawable resource ID #0x{id:x} ({name}) has no file");
            Drawable drawable;
            if (file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
            {
                // Only the root element picks the class; nothing inside the XML is read, so a
                // shape's colour, a selector's states, a layer list's layers and a bitmap's src
                // are left empty, whereas Android inflates them.
                var root = XDocument.Load(file).Root.Name.LocalName;
                switch (root)
                {
                    case "shape": drawable = new GradientDrawable(); break;
                    case "selector": drawable = new StateListDrawable(); break;
                    case "layer-list": drawable = new LayerDrawable(); break;
                    case "vector": drawable = new VectorDrawable(); break;
                    case "bitmap": drawable = new BitmapDrawable((Bitmap)null); break;
                    case "color": drawable = new ColorDrawable(); break;
                    default: throw new NotSupportedException($"Drawable <{root}> of {Path.GetFileName(file)}");
                }
            }
            else
            {
                drawable = new BitmapDrawable(BitmapFactory.DecodeResource(res, id));
            }
            drawable.ResourceName = "drawable/" + name;
            return drawable;
        }
    }

    [Register("android/graphics/drawable/ColorDrawable", DoNotGenerateAcw = true)]
    public class ColorDrawable : Drawable
    {
        public ColorDrawable() { }
        public ColorDrawable(Color color) { Color = color; }

        public Color Color { get; set; }

        public override string ToString() => ResourceName ?? Color.ToString();
    }

    [Register("android/graphics/drawable/BitmapDrawable", DoNotGenerateAcw = true)]
    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
        /// <summary>
        /// res is ignored; Android takes the drawable's target density from it.
        /// </summary>
        public BitmapDrawable(Resources res, Bitmap bitmap) : this(bitmap) { }

        public Bitmap Bitmap { get; }
        public override int IntrinsicWidth => Bitmap?.Width ?? -1;
        public override int IntrinsicHeight => Bitmap?.Height ?? -1;
    }

    [Register("android/graphics/drawable/GradientDrawable", DoNotGenerateAcw = true)]
    public class GradientDrawable : Drawable
    {
        public GradientDrawable() { }

        public Color? Color { get; private set; }

        public void SetColor(int argb) => Color = new Color(argb);
    }

    /// <summary>A drawable of a shape (Shapes) with a paint.</summary>
    [Register("android/graphics/drawable/ShapeDrawable", DoNotGenerateAcw = true)]
    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable() { }
        public ShapeDrawable(Shapes.Shape s) { Shape = s; }

        public Shapes.Shape Shape { get; set; }
        public Paint Paint { get; } = new Paint();
    }

    [Register("android/graphics/drawable/StateListDrawable", DoNotGenerateAcw = true)]
    public class StateListDrawable : Drawable
    {
        public StateListDrawable() { }
    }

    [Register("android/graphics/drawable/LayerDrawable", DoNotGenerateAcw = true)]
    public class LayerDrawable : Drawable
    {
        internal LayerDrawable() { }
    }

    [Register("android/graphics/drawable/VectorDrawable", DoNotGenerateAcw = true)]
    public class VectorDrawable : Drawable
    {
        public VectorDrawable() { }
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    /// <summary>A shape that a ShapeDrawable draws; it keeps its size.</summary>
    [Register("android/graphics/drawable/shapes/Shape", DoNotGenerateAcw = true)]
    public abstract class Shape : Java.Lang.Object
    {
        protected Shape() { }

        public float Width { get; private set; }
        public float Height { get; private set; }

        public void Resize(float width, float height)
        {
            Width = Math.Max(0, width);
            Height = Math.Max(0, height);
        }
    }

    [Register("android/graphics/drawable/shapes/RectShape", DoNotGenerateAcw = true)]
    public class RectShape : Shape
    {
        public RectShape() { }
    }

    [Register("android/graphics/drawable/shapes/OvalShape", DoNotGenerateAcw = true)]
    public class OvalShape : RectShape
    {
        public OvalShape() { }
    }

    [Register("android/graphics/drawable/shapes/RoundRectShape", DoNotGenerateAcw = true)]
    public class RoundRectShape : RectShape
    {
        /// <summary>
        /// No length check here: Android throws ArrayIndexOutOfBoundsException when outerRadii or
        /// innerRadii has fewer than eight values.
        /// </summary>
        public RoundRectShape(float[] outerRadii, RectF inset, float[] innerRadii)
        {
            OuterRadii = outerRadii;
            Inset = inset;
            InnerRadii = innerRadii;
        }

        public float[] OuterRadii { get; }
        public RectF Inset { get; }
        public float[] InnerRadii { get; }
    }
}
