// Stand-in for Android.Text and Android.Text.Style of Mono.Android: text with spans (styles kept
// as objects over ranges of the text), the editable buffer of an edit field, the watcher and filter
// interfaces a text view calls, the event arguments of its C# events, and Html.FromHtml, which
// turns HTML into its text (tags dropped, white space collapsed and blocks separated as Android
// does) with spans for the styles it knows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Android.Graphics;
using Android.Runtime;
using Android.Text.Style;
using Java.Lang;

namespace Android.Text
{
    [Flags]
    public enum SpanTypes
    {
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34,
        Composing = 256,
        Paragraph = 51,
        MarkMark = 17,
        MarkPoint = 18,
        PointMark = 33,
        PointPoint = 34,
    }

    [Flags]
    public enum FromHtmlOptions
    {
        ModeLegacy = 0,
        SeparatorLineBreakParagraph = 1,
        SeparatorLineBreakHeading = 2,
        SeparatorLineBreakListItem = 4,
        SeparatorLineBreakList = 8,
        SeparatorLineBreakDiv = 16,
        SeparatorLineBreakBlockquote = 32,
        ModeCompact = 63,
        OptionUseCssColors = 256,
    }

    [Register("android/text/Spanned", "", "Android.Text.ISpannedInvoker")]
    public interface ISpanned : ICharSequence
    {
        int GetSpanStart(Java.Lang.Object tag);
        int GetSpanEnd(Java.Lang.Object tag);
        SpanTypes GetSpanFlags(Java.Lang.Object tag);
        Java.Lang.Object[] GetSpans(int start, int end, Class type);
        int NextSpanTransition(int start, int limit, Class type);
    }

    [Register("android/text/Spannable", "", "Android.Text.ISpannableInvoker")]
    public interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
        void RemoveSpan(Java.Lang.Object what);
    }

    [Register("android/text/Editable", "", "Android.Text.IEditableInvoker")]
    public interface IEditable : ISpannable
    {
        IEditable Append(ICharSequence text);
        IEditable Append(char text);
        void Clear();
        void ClearSpans();
        IEditable Delete(int st, int en);
        IEditable Insert(int where, ICharSequence text);
        IEditable Replace(int st, int en, ICharSequence text);
        IEditable Replace(int st, int en, ICharSequence source, int start, int end);
        IInputFilter[] GetFilters();
        void SetFilters(IInputFilter[] filters);
    }

    [Register("android/text/TextWatcher", "", "Android.Text.ITextWatcherInvoker")]
    public interface ITextWatcher : IJavaObject
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(ICharSequence s, int start, int count, int after);
        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }

    [Register("android/text/InputFilter", "", "Android.Text.IInputFilterInvoker")]
    public interface IInputFilter : IJavaObject
    {
        /// <summary>Returns what replaces source[start..end] in dest[dstart..dend], or null to accept it as it is.</summary>
        ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    /// <summary>The filter of android:maxLength: keeps the text at most Max characters long.</summary>
    [Register("android/text/InputFilter$LengthFilter", DoNotGenerateAcw = true)]
    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max) { Max = max; }

        public int Max { get; }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            int keep = Max - (dest.Length() - (dend - dstart));
            if (keep <= 0)
                return new Java.Lang.String(string.Empty);
            if (keep >= end - start)
                return null;
            keep += start;
            if (char.IsHighSurrogate(source.CharAt(keep - 1)))
            {
                --keep;
                if (keep == start)
                    return new Java.Lang.String(string.Empty);
            }
            return new Java.Lang.String(source.ToString().Substring(start, keep - start));
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount)
        {
            Text = text;
            Start = start;
            BeforeCount = beforeCount;
            AfterCount = afterCount;
        }

        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }

        public IEditable Editable { get; }
    }

    /// <summary>Text of fixed characters with spans; Spanned, Spannable and Editable texts share it.</summary>
    public abstract class SpannedText : Java.Lang.Object, ISpannable
    {
        internal sealed class Span
        {
            public Java.Lang.Object What;
            public int Start;
            public int End;
            public SpanTypes Flags;
        }

        internal readonly StringBuilder _text;
        internal readonly List<Span> _spans = new List<Span>();

        protected SpannedText(string text) { _text = new StringBuilder(text ?? string.Empty); }

        protected SpannedText(ICharSequence source) : this(source?.ToString())
        {
            if (source is SpannedText spanned)
                foreach (var span in spanned._spans)
                    _spans.Add(new Span { What = span.What, Start = span.Start, End = span.End, Flags = span.Flags });
        }

        public int Length() => _text.Length;
        public char CharAt(int index) => _text[index];
        public override string ToString() => _text.ToString();

        public string SubSequence(int start, int end) => _text.ToString(start, end - start);

        protected virtual void CheckSet(int start, int end)
        {
            // Android throws Java.Lang.IndexOutOfBoundsException here, not
            // ArgumentOutOfRangeException, and also rejects a Paragraph span that does not start
            // and end on paragraph boundaries; this stub checks only the range.
            if (start < 0 || end > _text.Length || start > end)
                throw new ArgumentOutOfRangeException(nameof(start), $"setSpan ({start} ... {end}) ends beyond length {_text.Length}");
        }

        public virtual void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            CheckSet(start, end);
            var known = _spans.FirstOrDefault(s => s.What == what);
            if (known == null)
                _spans.Add(new Span { What = what, Start = start, End = end, Flags = flags });
            else
            {
                known.Start = start;
                known.End = end;
                known.Flags = flags;
            }
        }

        public virtual void RemoveSpan(Java.Lang.Object what) => _spans.RemoveAll(s => s.What == what);

        public int GetSpanStart(Java.Lang.Object tag) => _spans.FirstOrDefault(s => s.What == tag)?.Start ?? -1;
        public int GetSpanEnd(Java.Lang.Object tag) => _spans.FirstOrDefault(s => s.What == tag)?.End ?? -1;
        public SpanTypes GetSpanFlags(Java.Lang.Object tag) => _spans.FirstOrDefault(s => s.What == tag)?.Flags ?? 0;

        /// <summary>The spans of the type (all spans for null or java.lang.Object) that touch start..end.</summary>
        public Java.Lang.Object[] GetSpans(int start, int end, Class type) =>
            _spans.Where(s => (type == null || type.Type.IsInstanceOfType(s.What))
                && s.Start <= end && s.End >= start
                && (s.Start == s.End || start == end || (s.Start != end && s.End != start)))
                .Select(s => s.What).ToArray();

        /// <summary>The spans of type T that touch start..end.</summary>
        public T[] GetSpans<T>(int start, int end) where T : Java.Lang.Object =>
            GetSpans(start, end, Class.FromType(typeof(T))).Cast<T>().ToArray();

        public int NextSpanTransition(int start, int limit, Class type)
        {
            foreach (var span in _spans.Where(s => type == null || type.Type.IsInstanceOfType(s.What)))
            {
                if (span.Start > start && span.Start < limit)
                    limit = span.Start;
                if (span.End > start && span.End < limit)
                    limit = span.End;
            }
            return limit;
        }
    }

    /// <summary>Text with fixed characters and fixed spans.</summary>
    [Register("android/text/SpannedString", DoNotGenerateAcw = true)]
    public sealed class SpannedString : SpannedText
    {
        public SpannedString(ICharSequence source) : base(source) { }
        public SpannedString(string source) : base(source) { }

        /// <summary>
        /// On Android SpannedString is not Spannable and offers no SetSpan or RemoveSpan at all;
        /// here both exist through the base class and throw.
        /// </summary>
        public override void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) =>
            throw new NotSupportedException("SpannedString is immutable");

        public override void RemoveSpan(Java.Lang.Object what) =>
            throw new NotSupportedException("SpannedString is immutable");
    }

    /// <summary>Text with fixed characters whose spans can be set.</summary>
    [Register("android/text/SpannableString", DoNotGenerateAcw = true)]
    public class SpannableString : SpannedText
    {
        public SpannableString(ICharSequence source) : base(source) { }
        public SpannableString(string source) : base(source) { }

        public static SpannableString ValueOf(ICharSequence source) => source as SpannableString ?? new SpannableString(source);
    }

    /// <summary>The editable text of an edit field: characters and spans can change; spans move with the edits.</summary>
    [Register("android/text/SpannableStringBuilder", DoNotGenerateAcw = true)]
    public class SpannableStringBuilder : SpannedText, IEditable
    {
        IInputFilter[] _filters = Array.Empty<IInputFilter>();

        public SpannableStringBuilder() : base(string.Empty) { }
        public SpannableStringBuilder(string text) : base(text) { }
        public SpannableStringBuilder(ICharSequence text) : base(text) { }

        /// <summary>Called before and after each change of the characters (by the text view that owns the buffer).</summary>
        internal Action<int, int, int> BeforeChange;
        internal Action<int, int, int> AfterChange;

        public IInputFilter[] GetFilters() => (IInputFilter[])_filters.Clone();
        public void SetFilters(IInputFilter[] filters) => _filters = (IInputFilter[])(filters ?? throw new ArgumentNullException(nameof(filters))).Clone();

        public IEditable Replace(int st, int en, ICharSequence text) => Replace(st, en, text, 0, text?.Length() ?? 0);

        /// <summary>Replaces st..en with source[start..end], through the filters; spans after the change move with it.</summary>
        public IEditable Replace(int st, int en, ICharSequence source, int start, int end)
        {
            if (st < 0 || en > _text.Length || st > en)
                throw new ArgumentOutOfRangeException(nameof(st), $"replace ({st} ... {en}) ends beyond length {_text.Length}");
            source ??= new Java.Lang.String(string.Empty);
            foreach (var filter in _filters)
            {
                var replacement = filter.FilterFormatted(source, start, end, this, st, en);
                if (replacement != null)
                {
                    source = replacement;
                    start = 0;
                    end = replacement.Length();
                }
            }
            var inserted = source.ToString().Substring(start, end - start);
            int removed = en - st;
            // Nothing removed and nothing inserted (a filter refused the text): no change, and
            // the watchers are not told, as on Android.
            if (removed == 0 && inserted.Length == 0)
                return this;
            // Android tells TextWatcher and SpanWatcher objects attached as spans; this stub tells
            // only these two callbacks, so watchers set with SetSpan are never called.
            BeforeChange?.Invoke(st, removed, inserted.Length);
            _text.Remove(st, removed);
            _text.Insert(st, inserted);
            foreach (var span in _spans)
            {
                span.Start = Move(span.Start, st, en, inserted.Length, ((int)span.Flags >> 4 & 0x3) == 2);
                span.End = Move(span.End, st, en, inserted.Length, ((int)span.Flags & 0x3) == 2);
                // A span emptied by the change stays here at zero length; Android removes an
                // emptied ExclusiveExclusive span.
                if (span.End < span.Start)
                    span.End = span.Start;
            }
            // Only spans lying wholly inside start..end are copied; Android also copies spans that
            // overlap the range partly, clipped to it.
            if (source is SpannedText spanned)
                foreach (var span in spanned._spans.Where(s => s.Start >= start && s.End <= end))
                    _spans.Add(new Span { What = span.What, Start = st + span.Start - start, End = st + span.End - start, Flags = span.Flags });
            AfterChange?.Invoke(st, removed, inserted.Length);
            return this;
        }

        /// <summary>
        /// Where a span's start or end goes when st..en is replaced by inserted characters: a point
        /// after the change moves with it; one at or inside the change goes to its start when it is
        /// a MARK and to the end of the inserted text when it is a POINT (as SPAN_POINT_MARK ... say).
        /// </summary>
        static int Move(int point, int st, int en, int insertedLength, bool isPoint)
        {
            if (point < st)
                return point;
            if (point > en || (point == en && en > st))
                return point + insertedLength - (en - st);
            return isPoint ? st + insertedLength : st;
        }

        public IEditable Insert(int where, ICharSequence text) => Replace(where, where, text, 0, text.Length());
        public IEditable Insert(int where, string text) => Insert(where, new Java.Lang.String(text));
        public IEditable Delete(int st, int en) => Replace(st, en, new Java.Lang.String(string.Empty), 0, 0);
        public IEditable Append(ICharSequence text) => Replace(_text.Length, _text.Length, text, 0, text.Length());
        public IEditable Append(string text) => Append(new Java.Lang.String(text));
        public IEditable Append(char text) => Append(new Java.Lang.String(text.ToString()));
        public void Clear() => Replace(0, _text.Length, new Java.Lang.String(string.Empty), 0, 0);
        public void ClearSpans() => _spans.Clear();
    }

    public static class TextUtils
    {
        public static bool IsEmpty(ICharSequence str) => str == null || str.Length() == 0;
        public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);
        public static string Join(string delimiter, IEnumerable<object> tokens) => string.Join(delimiter, tokens);
    }

    /// <summary>HTML to spanned text, following android.text.Html's converter.</summary>
    public static class Html
    {
        public const FromHtmlOptions FromHtmlModeLegacy = FromHtmlOptions.ModeLegacy;
        public const FromHtmlOptions FromHtmlModeCompact = FromHtmlOptions.ModeCompact;

        public static ISpanned FromHtml(string source) => FromHtml(source, FromHtmlOptions.ModeLegacy);

        public static ISpanned FromHtml(string source, FromHtmlOptions flags) => new HtmlConverter(source ?? string.Empty, flags).Convert();

        static readonly Regex _tag = new Regex(@"<!--.*?-->|<!\[CDATA\[.*?\]\]>|<![^>]*>|<\?[^>]*\?>|<(/?)([A-Za-z][A-Za-z0-9]*)((?:[^>""']|""[^""]*""|'[^']*')*)>", RegexOptions.Singleline | RegexOptions.Compiled);
        static readonly Regex _attribute = new Regex(@"([A-Za-z_:][-A-Za-z0-9_:.]*)\s*(?:=\s*(?:""([^""]*)""|'([^']*)'|([^\s""'>]+)))?", RegexOptions.Compiled);

        sealed class HtmlConverter
        {
            readonly string _source;
            readonly FromHtmlOptions _flags;
            readonly SpannableStringBuilder _out = new SpannableStringBuilder();
            readonly List<(string tag, int start, Java.Lang.Object span)> _open = new List<(string, int, Java.Lang.Object)>();
            int _skipDepth;

            public HtmlConverter(string source, FromHtmlOptions flags)
            {
                _source = source;
                _flags = flags;
            }

            int Margin(FromHtmlOptions flag) => (_flags & flag) != 0 ? 1 : 2;

            public ISpanned Convert()
            {
                int position = 0;
                foreach (Match match in _tag.Matches(_source))
                {
                    Characters(_source.Substring(position, match.Index - position));
                    position = match.Index + match.Length;
                    if (!match.Groups[2].Success)
                        continue;
                    var name = match.Groups[2].Value.ToLowerInvariant();
                    var attributes = match.Groups[3].Value;
                    bool selfClosing = attributes.TrimEnd().EndsWith("/");
                    if (match.Groups[1].Value == "/")
                        End(name);
                    else
                    {
                        Start(name, Attributes(attributes));
                        if (selfClosing)
                            End(name);
                    }
                }
                Characters(_source.Substring(position));
                return _out;
            }

            static Dictionary<string, string> Attributes(string text)
            {
                var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (Match match in _attribute.Matches(text))
                    result[match.Groups[1].Value] = WebUtility.HtmlDecode(match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Success ? match.Groups[3].Value : match.Groups[4].Value);
                return result;
            }

            void Characters(string raw)
            {
                if (_skipDepth > 0 || raw.Length == 0)
                    return;
                var text = WebUtility.HtmlDecode(raw);
                var chunk = new StringBuilder();
                foreach (var c in text)
                {
                    if (c == ' ' || c == '\n' || c == '\r' || c == '\t')
                    {
                        char pred;
                        if (chunk.Length == 0)
                            pred = _out.Length() == 0 ? '\n' : _out.CharAt(_out.Length() - 1);
                        else
                            pred = chunk[chunk.Length - 1];
                        if (pred != ' ' && pred != '\n')
                            chunk.Append(' ');
                    }
                    else
                        chunk.Append(c);
                }
                _out.Append(chunk.ToString());
            }

            void AppendNewlines(int minNewline)
            {
                int length = _out.Length();
                if (length == 0)
                    return;
                int existing = 0;
                for (int i = length - 1; i >= 0 && _out.CharAt(i) == '\n'; i--)
                    existing++;
                for (int j = existing; j < minNewline; j++)
                    _out.Append("\n");
            }

            void Start(string tag, Dictionary<string, string> attributes)
            {
                // Tags not handled below, such as tt, sup and sub, add no span in this stub,
                // whereas Android marks them with monospace, superscript and subscript spans.
                switch (tag)
                {
                    case "br": _out.Append("\n"); break;
                    case "p": AppendNewlines(Margin(FromHtmlOptions.SeparatorLineBreakParagraph)); break;
                    case "div": AppendNewlines(Margin(FromHtmlOptions.SeparatorLineBreakDiv)); break;
                    case "ul": AppendNewlines(Margin(FromHtmlOptions.SeparatorLineBreakList)); break;
                    case "li": AppendNewlines(Margin(FromHtmlOptions.SeparatorLineBreakListItem)); break;
                    // Android also marks a blockquote with a QuoteSpan; this stub adds only the
                    // line breaks.
                    case "blockquote": AppendNewlines(Margin(FromHtmlOptions.SeparatorLineBreakBlockquote)); break;
                    case "h1": case "h2": case "h3": case "h4": case "h5": case "h6":
                        AppendNewlines(Margin(FromHtmlOptions.SeparatorLineBreakHeading));
                        // Android also scales headings with a RelativeSizeSpan that shrinks from
                        // h1 to h6; here headings are only bold.
                        Open(tag, new StyleSpan(TypefaceStyle.Bold));
                        break;
                    case "b": case "strong": Open(tag, new StyleSpan(TypefaceStyle.Bold)); break;
                    case "i": case "em": case "cite": case "dfn": Open(tag, new StyleSpan(TypefaceStyle.Italic)); break;
                    case "u": case "ins": Open(tag, new UnderlineSpan()); break;
                    case "s": case "strike": case "del": Open(tag, new StrikethroughSpan()); break;
                    case "big": Open(tag, new RelativeSizeSpan(1.25f)); break;
                    case "small": Open(tag, new RelativeSizeSpan(0.8f)); break;
                    case "a":
                        Open(tag, attributes.TryGetValue("href", out var href) ? new URLSpan(href) : null);
                        break;
                    case "font":
                        // Only #rgb and #rrggbb colors are read; Android also accepts color names
                        // and turns a face attribute into a TypefaceSpan, which this stub ignores.
                        Open(tag, attributes.TryGetValue("color", out var color) && TryColor(color, out var argb) ? new ForegroundColorSpan(new Color(argb)) : null);
                        break;
                    case "img":
                        // Android also covers this character with an ImageSpan holding a default
                        // drawable; here the character carries no span.
                        _out.Append("\uFFFC");
                        break;
                    case "script": case "style": case "head": case "title":
                        _skipDepth++;
                        _open.Add((tag, _out.Length(), null));
                        break;
                }
            }

            void Open(string tag, Java.Lang.Object span) => _open.Add((tag, _out.Length(), span));

            void End(string tag)
            {
                switch (tag)
                {
                    case "p": AppendNewlines(Margin(FromHtmlOptions.SeparatorLineBreakParagraph)); return;
                    case "div": AppendNewlines(Margin(FromHtmlOptions.SeparatorLineBreakDiv)); return;
                    case "ul": AppendNewlines(Margin(FromHtmlOptions.SeparatorLineBreakList)); return;
                    case "li": AppendNewlines(Margin(FromHtmlOptions.SeparatorLineBreakListItem)); return;
                    case "blockquote": AppendNewlines(Margin(FromHtmlOptions.SeparatorLineBreakBlockquote)); return;
                }
                int index = _open.FindLastIndex(o => o.tag == tag);
                if (index < 0)
                    return;
                var (_, start, span) = _open[index];
                _open.RemoveAt(index);
                if (tag == "script" || tag == "style" || tag == "head" || tag == "title")
                {
                    _skipDepth--;
                    return;
                }
                if (span != null && _out.Length() > start)
                    _out.SetSpan(span, start, _out.Length(), SpanTypes.ExclusiveExclusive);
                if (tag.Length == 2 && tag[0] == 'h' && char.IsDigit(tag[1]))
                    AppendNewlines(Margin(FromHtmlOptions.SeparatorLineBreakHeading));
            }

            static bool TryColor(string text, out int argb)
            {
                argb = 0;
                text = text.Trim();
                if (text.StartsWith("#") && (text.Length == 7 || text.Length == 4))
                {
                    if (text.Length == 4)
                        text = "#" + string.Concat(text.Skip(1).Select(c => new string(c, 2)));
                    try
                    {
                        argb = unchecked((int)(0xff000000 | System.Convert.ToUInt32(text.Substring(1), 16)));
                        return true;
                    }
                    catch (FormatException)
                    {
                        return false;
                    }
                }
                return false;
            }
        }
    }
}

namespace Android.Text.Style
{
    [Register("android/text/style/CharacterStyle", DoNotGenerateAcw = true)]
    public abstract class CharacterStyle : Java.Lang.Object
    {
        protected CharacterStyle() { }
    }

    [Register("android/text/style/StyleSpan", DoNotGenerateAcw = true)]
    public class StyleSpan : CharacterStyle
    {
        public StyleSpan(TypefaceStyle style) { Style = style; }

        public TypefaceStyle Style { get; }
    }

    [Register("android/text/style/UnderlineSpan", DoNotGenerateAcw = true)]
    public class UnderlineSpan : CharacterStyle
    {
        public UnderlineSpan() { }
    }

    [Register("android/text/style/StrikethroughSpan", DoNotGenerateAcw = true)]
    public class StrikethroughSpan : CharacterStyle
    {
        public StrikethroughSpan() { }
    }

    [Register("android/text/style/ForegroundColorSpan", DoNotGenerateAcw = true)]
    public class ForegroundColorSpan : CharacterStyle
    {
        public ForegroundColorSpan(Color color) { ForegroundColor = color; }

        public int ForegroundColor { get; }
    }

    [Register("android/text/style/BackgroundColorSpan", DoNotGenerateAcw = true)]
    public class BackgroundColorSpan : CharacterStyle
    {
        public BackgroundColorSpan(Color color) { BackgroundColor = color; }

        public int BackgroundColor { get; }
    }

    [Register("android/text/style/RelativeSizeSpan", DoNotGenerateAcw = true)]
    public class RelativeSizeSpan : CharacterStyle
    {
        public RelativeSizeSpan(float proportion) { SizeChange = proportion; }

        public float SizeChange { get; }
    }

    [Register("android/text/style/URLSpan", DoNotGenerateAcw = true)]
    public class URLSpan : CharacterStyle
    {
        public URLSpan(string url) { URL = url; }

        public string URL { get; }
    }
}
