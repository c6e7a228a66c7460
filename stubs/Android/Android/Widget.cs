// Stand-in for Android.Widget of Mono.Android: text views and edit fields (text, hint, watchers,
// filters, selection, typing), buttons, check boxes, images, progress bars, the layouts, list
// views driven by their adapters (rows are asked of the adapter when the list is laid out; item
// clicks, choice mode, scrolling), expandable lists, spinners, the adapters, popup windows,
// toasts, the search view and the date picker. Input reaches a widget through its public
// Perform*/Type*/Select* methods, which the device calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    #region Enums

    public enum ScrollState
    {
        Idle = 0,
        TouchScroll = 1,
        Fling = 2,
    }

    public enum ChoiceMode
    {
        None = 0,
        Single = 1,
        Multiple = 2,
        MultipleModal = 3,
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public enum LayoutRules
    {
        LeftOf = 0,
        RightOf = 1,
        Above = 2,
        Below = 3,
        AlignBaseline = 4,
        AlignLeft = 5,
        AlignTop = 6,
        AlignRight = 7,
        AlignBottom = 8,
        AlignParentLeft = 9,
        AlignParentTop = 10,
        AlignParentRight = 11,
        AlignParentBottom = 12,
        CenterInParent = 13,
        CenterHorizontal = 14,
        CenterVertical = 15,
        StartOf = 16,
        EndOf = 17,
        AlignStart = 18,
        AlignEnd = 19,
        AlignParentStart = 20,
        AlignParentEnd = 21,
    }

    public enum TextViewBufferType
    {
        Normal = 0,
        Spannable = 1,
        Editable = 2,
    }

    #endregion

    #region Text views

    /// <summary>
    /// Text, hint and text settings. Setting the text runs the filters and tells the watchers
    /// (before, on, after) as Android does; an edit field keeps its text in an editable buffer
    /// whose edits (typing) tell the watchers too.
    /// </summary>
    [Register("android/widget/TextView", DoNotGenerateAcw = true)]
    public class TextView : View
    {
        /// <summary>Android's default text size, 14sp.</summary>
        const float DefaultTextSizeSp = 14f;

        sealed class WatcherImplementor : Java.Lang.Object, ITextWatcher
        {
            public EventHandler<TextChangedEventArgs> Before;
            public EventHandler<TextChangedEventArgs> On;
            public EventHandler<AfterTextChangedEventArgs> After;
            public View Sender;

            public bool IsEmpty => Before == null && On == null && After == null;

            public void BeforeTextChanged(ICharSequence s, int start, int count, int after) =>
                Before?.Invoke(Sender, new TextChangedEventArgs(s.ToString(), start, count, after));

            public void OnTextChanged(ICharSequence s, int start, int before, int count) =>
                On?.Invoke(Sender, new TextChangedEventArgs(s.ToString(), start, before, count));

            public void AfterTextChanged(IEditable s) => After?.Invoke(Sender, new AfterTextChangedEventArgs(s));
        }

        static readonly ISpanned _emptySpanned = new SpannedString(string.Empty);

        readonly List<ITextWatcher> _watchers = new List<ITextWatcher>();
        WatcherImplementor _events;
        ICharSequence _text = new Java.Lang.String(string.Empty);
        IInputFilter[] _filters = Array.Empty<IInputFilter>();
        int _selectionStart = -1;
        int _selectionEnd = -1;
        float _textSize;

        public TextView(Context context) : base(context) { Init(); }

        public TextView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init();
            if (attrs is LayoutAttributeSet layout)
                ApplyTextAttributes(layout);
        }

        protected TextView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { Init(); }

        void Init()
        {
            _textSize = DefaultTextSizeSp * Device.Phone.DisplayMetrics.ScaledDensity;
            if (DefaultEditable)
                SetText(new Java.Lang.String(string.Empty), TextViewBufferType.Editable);
        }

        void ApplyTextAttributes(LayoutAttributeSet attrs)
        {
            var values = new LayoutValues(Context, attrs);
            foreach (var (name, value) in attrs.AndroidAttributes)
            {
                // Only the attributes named in this switch are read, and any other is ignored,
                // while Android's TextView also applies others from the layout, such as ellipsize,
                // textAllCaps and compound drawables.
                switch (name)
                {
                    case "text": Text = values.Text(value); break;
                    case "hint": Hint = values.Text(value); break;
                    case "textSize": SetTextSize(ComplexUnitType.Px, values.DimensionF(value)); break;
                    case "textColor": SetTextColor(values.Color(value)); break;
                    case "gravity": Gravity = values.Gravity(value); break;
                    case "maxLines": SetMaxLines(values.Int(value)); break;
                    case "lines": SetLines(values.Int(value)); break;
                    case "singleLine": SetSingleLine(values.Bool(value)); break;
                    case "maxLength": SetFilters(new IInputFilter[] { new InputFilterLengthFilter(values.Int(value)) }); break;
                    case "inputType": InputTypeName = value; break;
                    case "textAppearance": SetTextAppearance(LayoutValues.ResourceId(value)); break;
                    case "textStyle":
                        var style = TypefaceStyle.Normal;
                        foreach (var part in value.Split('|'))
                            style |= part.Trim() == "bold" ? TypefaceStyle.Bold : part.Trim() == "italic" ? TypefaceStyle.Italic : TypefaceStyle.Normal;
                        SetTypeface(Typeface, style);
                        break;
                }
            }
        }

        /// <summary>True for a view whose text is editable (an edit field).</summary>
        protected virtual bool DefaultEditable => false;

        #region Text

        public string Text
        {
            get => _text.ToString();
            set => SetText(value);
        }

        public ICharSequence TextFormatted
        {
            get => _text;
            set => SetText(value);
        }

        /// <summary>The editable buffer of an edit field, or null.</summary>
        public IEditable EditableText => _text as IEditable;

        public int Length() => _text.Length();

        public void SetText(string text) => SetText(new Java.Lang.String(text ?? string.Empty));

        public void SetText(int resid) => SetText((Context?.Resources ?? Resources.System).GetString(resid));

        public void SetText(char[] text, int start, int len) => SetText(new string(text, start, len));

        public void SetText(ICharSequence text) => SetText(text, DefaultEditable ? TextViewBufferType.Editable : TextViewBufferType.Normal);

        /// <summary>Sets the text through the filters, telling the watchers before, on and after as Android does.</summary>
        public void SetText(ICharSequence text, TextViewBufferType type)
        {
            text ??= new Java.Lang.String(string.Empty);
            foreach (var filter in _filters)
            {
                var filtered = filter.FilterFormatted(text, 0, text.Length(), _emptySpanned, 0, 0);
                if (filtered != null)
                    text = filtered;
            }
            int oldLength = _text.Length();
            SendBeforeTextChanged(_text, 0, oldLength, text.Length());
            bool editable = type == TextViewBufferType.Editable || DefaultEditable || _watchers.Count > 0;
            if (_text is SpannableStringBuilder old)
            {
                old.BeforeChange = null;
                old.AfterChange = null;
            }
            if (editable)
            {
                var buffer = new SpannableStringBuilder(text);
                buffer.SetFilters(_filters);
                Attach(buffer);
                text = buffer;
            }
            else if (text is ISpanned spanned)
                text = new SpannedString(spanned);
            else if (!(text is Java.Lang.String))
                text = new Java.Lang.String(text.ToString());
            _text = text;
            if (DefaultEditable)
                _selectionStart = _selectionEnd = 0;
            RequestLayout();
            SendOnTextChanged(text, 0, oldLength, text.Length());
            OnTextChanged(text, 0, oldLength, text.Length());
            if (editable)
                SendAfterTextChanged((IEditable)text);
        }

        void Attach(SpannableStringBuilder buffer)
        {
            buffer.BeforeChange = (start, before, after) => SendBeforeTextChanged(buffer, start, before, after);
            buffer.AfterChange = (start, before, after) =>
            {
                _selectionStart = MoveSelection(_selectionStart, start, before, after);
                _selectionEnd = MoveSelection(_selectionEnd, start, before, after);
                RequestLayout();
                SendOnTextChanged(buffer, start, before, after);
                OnTextChanged(buffer, start, before, after);
                SendAfterTextChanged(buffer);
            };
        }

        static int MoveSelection(int point, int start, int before, int after)
        {
            if (point < 0 || point < start)
                return point;
            if (point > start + before || (point == start + before && before > 0))
                return point + after - before;
            return start + after;
        }

        public void Append(string text) => Append(new Java.Lang.String(text));

        public void Append(ICharSequence text)
        {
            if (_text is IEditable editable)
                editable.Append(text);
            else
                SetText(_text.ToString() + text);
        }

        protected virtual void OnTextChanged(ICharSequence text, int start, int lengthBefore, int lengthAfter) { }

        void SendBeforeTextChanged(ICharSequence text, int start, int before, int after)
        {
            foreach (var watcher in _watchers.ToList())
                watcher.BeforeTextChanged(text, start, before, after);
        }

        void SendOnTextChanged(ICharSequence text, int start, int before, int after)
        {
            foreach (var watcher in _watchers.ToList())
                watcher.OnTextChanged(text, start, before, after);
        }

        void SendAfterTextChanged(IEditable text)
        {
            foreach (var watcher in _watchers.ToList())
                watcher.AfterTextChanged(text);
        }

        public void AddTextChangedListener(ITextWatcher watcher) => _watchers.Add(watcher);

        public void RemoveTextChangedListener(ITextWatcher watcher) => _watchers.Remove(watcher);

        WatcherImplementor Events
        {
            get
            {
                if (_events == null)
                {
                    _events = new WatcherImplementor { Sender = this };
                    AddTextChangedListener(_events);
                }
                return _events;
            }
        }

        void DropEventsIfEmpty()
        {
            if (_events != null && _events.IsEmpty)
            {
                RemoveTextChangedListener(_events);
                _events = null;
            }
        }

        public event EventHandler<TextChangedEventArgs> TextChanged
        {
            add => Events.On += value;
            remove
            {
                if (_events == null)
                    return;
                _events.On -= value;
                DropEventsIfEmpty();
            }
        }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged
        {
            add => Events.Before += value;
            remove
            {
                if (_events == null)
                    return;
                _events.Before -= value;
                DropEventsIfEmpty();
            }
        }

        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged
        {
            add => Events.After += value;
            remove
            {
                if (_events == null)
                    return;
                _events.After -= value;
                DropEventsIfEmpty();
            }
        }

        public IInputFilter[] GetFilters() => (IInputFilter[])_filters.Clone();

        public void SetFilters(IInputFilter[] filters)
        {
            _filters = (IInputFilter[])(filters ?? throw new ArgumentNullException(nameof(filters))).Clone();
            (_text as IEditable)?.SetFilters(_filters);
        }

        #endregion

        #region Selection

        public int SelectionStart => _selectionStart;
        public int SelectionEnd => _selectionEnd;
        public bool HasSelection => _selectionStart >= 0 && _selectionStart != _selectionEnd;

        protected void SetSelectionInternal(int start, int stop)
        {
            int length = _text.Length();
            // Out-of-range points throw ArgumentOutOfRangeException with Android's message.
            // Through Xamarin, Android's check surfaces as Java.Lang.IndexOutOfBoundsException
            // instead.
            if (start < 0 || start > length || stop < 0 || stop > length)
                throw new ArgumentOutOfRangeException(nameof(start), $"setSpan ({start} ... {stop}) ends beyond length {length}");
            _selectionStart = start;
            _selectionEnd = stop;
        }

        #endregion

        #region Hint, error and appearance

        public string Hint
        {
            get => HintFormatted?.ToString();
            set => HintFormatted = value == null ? null : new Java.Lang.String(value);
        }

        public ICharSequence HintFormatted { get; set; }

        public void SetHint(int resid) => Hint = (Context?.Resources ?? Resources.System).GetString(resid);

        public string Error { get; set; }

        /// <summary>
        /// Only the message is kept, and the icon is ignored. Android shows the icon beside the
        /// field and pops up the error text.
        /// </summary>
        public void SetError(string error, Drawable icon) => Error = error;

        /// <summary>The text size in pixels; setting it takes scaled pixels (sp), as on Android.</summary>
        public float TextSize
        {
            get => _textSize;
            set => SetTextSize(ComplexUnitType.Sp, value);
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            var metrics = (Context?.Resources ?? Resources.System).DisplayMetrics;
            switch (unit)
            {
                case ComplexUnitType.Px: _textSize = size; break;
                case ComplexUnitType.Dip: _textSize = size * metrics.Density; break;
                case ComplexUnitType.Sp: _textSize = size * metrics.ScaledDensity; break;
                case ComplexUnitType.Pt: _textSize = size * metrics.Density * 160f / 72f; break;
                case ComplexUnitType.In: _textSize = size * metrics.Density * 160f; break;
                case ComplexUnitType.Mm: _textSize = size * metrics.Density * 160f / 25.4f; break;
                default: throw new ArgumentException("Unknown unit " + unit);
            }
            RequestLayout();
        }

        public Typeface Typeface { get; set; } = Typeface.Default;

        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = Typeface.Create(tf, style);

        /// <summary>
        /// A fixed default color is used here, while Android takes a text view's default color from
        /// the theme's text appearance.
        /// </summary>
        public int CurrentTextColor { get; private set; } = unchecked((int)0xde000000);

        public void SetTextColor(Color color) => CurrentTextColor = color.ToArgb();

        public Color? HighlightColor { get; private set; }

        public void SetHighlightColor(Color color) => HighlightColor = color;

        /// <summary>The text appearance style set last, or 0.</summary>
        public int TextAppearance { get; private set; }

        public void SetTextAppearance(Context context, int resId) => SetTextAppearance(resId);

        public void SetTextAppearance(int resId)
        {
            // The style is only checked to be a style and recorded, so no size, color or typeface
            // is taken from it. Android's setTextAppearance applies those values of the style to
            // the view.
            var (kind, _) = Resources.System.NameOf(resId);
            if (kind != "Style")
                throw new Resources.NotFoundException($"Style resource ID #0x{resId:x} is a {kind}");
            TextAppearance = resId;
        }

        public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Start;

        public int MaxLines { get; private set; } = int.MaxValue;
        public int MinLines { get; private set; }

        public void SetMaxLines(int maxLines)
        {
            MaxLines = maxLines;
            RequestLayout();
        }

        public void SetMinLines(int minLines) => MinLines = minLines;

        public void SetLines(int lines)
        {
            MaxLines = MinLines = lines;
            RequestLayout();
        }

        public void SetSingleLine() => SetSingleLine(true);

        public void SetSingleLine(bool singleLine)
        {
            IsSingleLine = singleLine;
            MaxLines = singleLine ? 1 : int.MaxValue;
            RequestLayout();
        }

        public bool IsSingleLine { get; private set; }

        /// <summary>The android:inputType the layout gave, or null.</summary>
        public string InputTypeName { get; set; }

        /// <summary>
        /// Lines are counted by splitting at newlines, with no wrapping, and the count is held
        /// between 1 and MaxLines. Android counts the wrapped lines of its laid-out text, so a long
        /// line that wraps onto three lines counts 1 here and 3 there.
        /// </summary>
        public int LineCount => Math.Max(1, Math.Min(MaxLines, _text.ToString().Split('\n').Length));

        /// <summary>Measures the text in the device's font (see Paint): each character half the text size wide, each line one text size high.</summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var shown = _text.Length() > 0 ? _text.ToString() : Hint ?? string.Empty;
            var paragraphs = shown.Split('\n');
            float charWidth = _textSize / 2f;
            int paddingH = PaddingLeft + PaddingRight, paddingV = PaddingTop + PaddingBottom;
            int wanted = (int)Math.Ceiling(paragraphs.Max(p => p.Length) * charWidth) + paddingH;
            int width = ResolveSize(Math.Max(wanted, SuggestedMinimumWidth), widthMeasureSpec);
            int perLine = View.MeasureSpec.GetMode(widthMeasureSpec) == MeasureSpecMode.Unspecified || charWidth <= 0
                ? int.MaxValue
                : Math.Max(1, (int)((width - paddingH) / charWidth));
            int lines = paragraphs.Sum(p => Math.Max(1, (int)Math.Ceiling(p.Length / (double)perLine)));
            lines = Math.Max(MinLines, Math.Min(MaxLines, lines));
            int height = ResolveSize(Math.Max((int)Math.Ceiling(lines * _textSize) + paddingV, SuggestedMinimumHeight), heightMeasureSpec);
            SetMeasuredDimension(width, height);
        }

        #endregion

        public override string ToString() => base.ToString() + " \"" + Text + "\"";
    }

    /// <summary>An edit field: editable text with a cursor. The device types into it with TypeText, DeleteBackward and ClearText.</summary>
    [Register("android/widget/EditText", DoNotGenerateAcw = true)]
    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { MakeFocusable(); }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { MakeFocusable(); }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { MakeFocusable(); }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { MakeFocusable(); }
        protected EditText(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { MakeFocusable(); }

        void MakeFocusable()
        {
            FocusableInTouchMode = true;
            Clickable = true;
            LongClickable = true;
        }

        protected override bool DefaultEditable => true;

        public void SetSelection(int index) => SetSelectionInternal(index, index);

        public void SetSelection(int start, int stop) => SetSelectionInternal(start, stop);

        public void SelectAll() => SetSelectionInternal(0, Length());

        public void ExtendSelection(int index) => SetSelectionInternal(SelectionStart, index);

        IEditable Buffer => EditableText ?? throw new InvalidOperationException("The edit field has no editable text");

        void Focus()
        {
            if (!Enabled)
                throw new InvalidOperationException(this + " is disabled and takes no input");
            if (!IsFocused)
                RequestFocus();
            if (SelectionStart < 0)
                SetSelection(Length());
        }

        /// <summary>Input: types the characters one by one at the cursor (replacing a selection), through the filters and watchers, as a keyboard does.</summary>
        public void TypeText(string text)
        {
            Focus();
            foreach (var c in text ?? string.Empty)
            {
                int start = Math.Min(SelectionStart, SelectionEnd), end = Math.Max(SelectionStart, SelectionEnd);
                Buffer.Replace(start, end, new Java.Lang.String(c.ToString()));
            }
        }

        /// <summary>Input: the delete key: removes the selection, or the character before the cursor.</summary>
        public void DeleteBackward()
        {
            Focus();
            int start = Math.Min(SelectionStart, SelectionEnd), end = Math.Max(SelectionStart, SelectionEnd);
            if (start != end)
                Buffer.Delete(start, end);
            else if (start > 0)
                Buffer.Delete(start - 1, start);
        }

        /// <summary>Input: selects all the text and deletes it.</summary>
        public void ClearText()
        {
            Focus();
            if (Length() > 0)
                Buffer.Delete(0, Length());
        }
    }

    [Register("android/widget/Button", DoNotGenerateAcw = true)]
    public class Button : TextView
    {
        public Button(Context context) : base(context) { MakeClickable(); }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { MakeClickable(); }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { MakeClickable(); }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { MakeClickable(); }
        protected Button(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        void MakeClickable()
        {
            Clickable = true;
            Focusable = true;
        }
    }

    /// <summary>A two-state button. A click toggles it, and a change of state tells its listener.</summary>
    [Register("android/widget/CompoundButton", DoNotGenerateAcw = true)]
    public abstract class CompoundButton : Button, ICheckable
    {
        [Register("android/widget/CompoundButton$OnCheckedChangeListener", "", "Android.Widget.CompoundButton/IOnCheckedChangeListenerInvoker")]
        public interface IOnCheckedChangeListener : IJavaObject
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }

            public bool IsChecked { get; }
        }

        sealed class CheckedChangeImplementor : Java.Lang.Object, IOnCheckedChangeListener
        {
            public EventHandler<CheckedChangeEventArgs> Handler;
            public void OnCheckedChanged(CompoundButton buttonView, bool isChecked) => Handler?.Invoke(buttonView, new CheckedChangeEventArgs(isChecked));
        }

        bool _checked;
        bool _broadcasting;
        IOnCheckedChangeListener _listener;

        protected CompoundButton(Context context) : base(context) { }
        protected CompoundButton(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        protected CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }

        protected CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            if (attrs is LayoutAttributeSet layout && layout.Android("checked") != null)
                Checked = new LayoutValues(context, layout).Bool(layout.Android("checked"));
        }

        protected CompoundButton(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value)
                    return;
                _checked = value;
                Invalidate();
                if (_broadcasting)
                    return;
                _broadcasting = true;
                try
                {
                    _listener?.OnCheckedChanged(this, value);
                }
                finally
                {
                    _broadcasting = false;
                }
            }
        }

        public virtual void Toggle() => Checked = !Checked;

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => _listener = listener;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange
        {
            add
            {
                if (!(_listener is CheckedChangeImplementor impl))
                    _listener = impl = new CheckedChangeImplementor();
                impl.Handler += value;
            }
            remove
            {
                if (_listener is CheckedChangeImplementor impl)
                {
                    impl.Handler -= value;
                    if (impl.Handler == null)
                        _listener = null;
                }
            }
        }

        /// <summary>Input: a tap toggles the button, then the click listener hears it.</summary>
        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }
    }

    [Register("android/widget/CheckBox", DoNotGenerateAcw = true)]
    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CheckBox(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected CheckBox(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    [Register("android/widget/RadioButton", DoNotGenerateAcw = true)]
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected RadioButton(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        /// <summary>A checked radio button stays checked when tapped.</summary>
        public override void Toggle()
        {
            if (!Checked)
                base.Toggle();
        }
    }

    /// <summary>A view with a checked state (the screen shows it as a check box).</summary>
    [Register("android/widget/Checkable", "", "Android.Widget.ICheckableInvoker")]
    public interface ICheckable : IJavaObject
    {
        bool Checked { get; set; }
        void Toggle();
    }

    [Register("android/widget/ImageView", DoNotGenerateAcw = true)]
    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            if (attrs is LayoutAttributeSet layout && layout.Android("src") != null)
                SetImageDrawable(new LayoutValues(context, layout).Drawable(layout.Android("src")));
        }

        protected ImageView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public Drawable Drawable { get; private set; }

        public virtual void SetImageDrawable(Drawable drawable)
        {
            Drawable = drawable;
            RequestLayout();
        }

        public virtual void SetImageResource(int resId) =>
            SetImageDrawable(resId == 0 ? null : Drawable.FromResource(Context?.Resources ?? Resources.System, resId));

        public virtual void SetImageBitmap(Bitmap bm) => SetImageDrawable(bm == null ? null : new BitmapDrawable(bm));

        public Color? ColorFilter { get; private set; }

        public void SetColorFilter(Color color) => ColorFilter = color;

        public void ClearColorFilter() => ColorFilter = null;

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int w = Math.Max(0, Drawable?.IntrinsicWidth ?? 0) + PaddingLeft + PaddingRight;
            int h = Math.Max(0, Drawable?.IntrinsicHeight ?? 0) + PaddingTop + PaddingBottom;
            SetMeasuredDimension(ResolveSize(Math.Max(w, SuggestedMinimumWidth), widthMeasureSpec), ResolveSize(Math.Max(h, SuggestedMinimumHeight), heightMeasureSpec));
        }
    }

    [Register("android/widget/ImageButton", DoNotGenerateAcw = true)]
    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { MakeClickable(); }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { MakeClickable(); }
        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { MakeClickable(); }
        protected ImageButton(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        void MakeClickable()
        {
            Clickable = true;
            Focusable = true;
        }
    }

    [Register("android/widget/ProgressBar", DoNotGenerateAcw = true)]
    public class ProgressBar : View
    {
        int _progress;

        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }

        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            if (!(attrs is LayoutAttributeSet layout))
                return;
            var values = new LayoutValues(context, layout);
            if (layout.Android("max") != null)
                Max = values.Int(layout.Android("max"));
            if (layout.Android("progress") != null)
                Progress = values.Int(layout.Android("progress"));
            if (layout.Android("indeterminate") != null)
                Indeterminate = values.Bool(layout.Android("indeterminate"));
        }

        protected ProgressBar(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        /// <summary>
        /// Setting Max or Min here does not pull the current progress into the new range. Android's
        /// setMax lowers a progress that is above the new max.
        /// </summary>
        public int Max { get; set; } = 100;
        public int Min { get; set; }
        public bool Indeterminate { get; set; }
        public int SecondaryProgress { get; set; }

        public int Progress
        {
            get => _progress;
            // Progress is clamped between Min and Max even while Indeterminate is true. Android
            // ignores setProgress on an indeterminate bar.
            set => _progress = Math.Max(Min, Math.Min(Max, value));
        }

        public void IncrementProgressBy(int diff) => Progress += diff;
    }

    #endregion

    #region Layouts

    [Register("android/widget/FrameLayout", DoNotGenerateAcw = true)]
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected FrameLayout(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        [Register("android/widget/FrameLayout$LayoutParams", DoNotGenerateAcw = true)]
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }

            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                if (attrs is LayoutAttributeSet layout && layout.Android("layout_gravity") != null)
                    Gravity = new LayoutValues(c, layout).Gravity(layout.Android("layout_gravity"));
            }

            public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
    }

    [Register("android/widget/LinearLayout", DoNotGenerateAcw = true)]
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            if (!(attrs is LayoutAttributeSet layout))
                return;
            var values = new LayoutValues(context, layout);
            if (layout.Android("orientation") != null)
                Orientation = layout.Android("orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
            if (layout.Android("gravity") != null)
                Gravity = values.Gravity(layout.Android("gravity"));
            if (layout.Android("weightSum") != null)
                WeightSum = values.Float(layout.Android("weightSum"));
        }

        protected LinearLayout(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        [Register("android/widget/LinearLayout$LayoutParams", DoNotGenerateAcw = true)]
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }

            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                if (!(attrs is LayoutAttributeSet layout))
                    return;
                var values = new LayoutValues(c, layout);
                if (layout.Android("layout_weight") != null)
                    Weight = values.Float(layout.Android("layout_weight"));
                if (layout.Android("layout_gravity") != null)
                    Gravity = values.Gravity(layout.Android("layout_gravity"));
            }

            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
        }

        public virtual Orientation Orientation { get; set; } = Orientation.Horizontal;
        public GravityFlags Gravity { get; set; } = GravityFlags.Start | GravityFlags.Top;
        public float WeightSum { get; set; } = -1f;

        public void SetGravity(GravityFlags gravity) => Gravity = gravity;

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() =>
            Orientation == Orientation.Horizontal
                ? new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                : new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);

        /// <summary>Measures the children one after another along the orientation.</summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Weights, WeightSum and both gravities are stored but never used in measuring or
            // placing. Android shares the leftover space by layout_weight and aligns children by
            // gravity.
            bool vertical = Orientation == Orientation.Vertical;
            int along = 0, across = 0;
            foreach (var child in Children.Where(c => c.Visibility != ViewStates.Gone))
            {
                MeasureChild(child, widthMeasureSpec, heightMeasureSpec);
                var (h, v) = Margins(child);
                along += vertical ? child.MeasuredHeight + v : child.MeasuredWidth + h;
                across = Math.Max(across, vertical ? child.MeasuredWidth + h : child.MeasuredHeight + v);
            }
            int width = (vertical ? across : along) + PaddingLeft + PaddingRight;
            int height = (vertical ? along : across) + PaddingTop + PaddingBottom;
            SetMeasuredDimension(ResolveSize(Math.Max(width, SuggestedMinimumWidth), widthMeasureSpec), ResolveSize(Math.Max(height, SuggestedMinimumHeight), heightMeasureSpec));
        }

        /// <summary>Places the children one after another along the orientation, at their measured sizes.</summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            bool vertical = Orientation == Orientation.Vertical;
            int x = PaddingLeft, y = PaddingTop;
            foreach (var child in Children.Where(c => c.Visibility != ViewStates.Gone))
            {
                int left = x, top = y;
                if (child.LayoutParameters is MarginLayoutParams m)
                {
                    left += m.LeftMargin;
                    top += m.TopMargin;
                }
                child.Layout(left, top, left + child.MeasuredWidth, top + child.MeasuredHeight);
                var (h, v) = Margins(child);
                if (vertical)
                    y += child.MeasuredHeight + v;
                else
                    x += child.MeasuredWidth + h;
            }
        }
    }

    [Register("android/widget/RelativeLayout", DoNotGenerateAcw = true)]
    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected RelativeLayout(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public const int True = -1;

        [Register("android/widget/RelativeLayout$LayoutParams", DoNotGenerateAcw = true)]
        public new class LayoutParams : MarginLayoutParams
        {
            readonly Dictionary<LayoutRules, int> _rules = new Dictionary<LayoutRules, int>();

            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }

            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                if (!(attrs is LayoutAttributeSet layout))
                    return;
                foreach (LayoutRules rule in System.Enum.GetValues(typeof(LayoutRules)))
                {
                    var value = layout.Android("layout_" + AttributeName(rule));
                    if (value == null)
                        continue;
                    if (value == "true")
                        AddRule(rule);
                    else if (value != "false")
                        AddRule(rule, LayoutValues.ResourceId(value));
                }
            }

            static string AttributeName(LayoutRules rule)
            {
                var name = rule.ToString();
                return char.ToLowerInvariant(name[0]) + name.Substring(1);
            }

            public void AddRule(LayoutRules verb) => _rules[verb] = True;

            public void AddRule(LayoutRules verb, int subject) => _rules[verb] = subject;

            public void RemoveRule(LayoutRules verb) => _rules.Remove(verb);

            public int GetRule(LayoutRules verb) => _rules.TryGetValue(verb, out var subject) ? subject : 0;

            public int[] GetRules() => System.Enum.GetValues(typeof(LayoutRules)).Cast<LayoutRules>().Select(GetRule).ToArray();
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
    }

    [Register("android/widget/TableLayout", DoNotGenerateAcw = true)]
    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context) { Orientation = Orientation.Vertical; }
        public TableLayout(Context context, IAttributeSet attrs) : base(context, attrs) { Orientation = Orientation.Vertical; }
        protected TableLayout(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { Orientation = Orientation.Vertical; }

        public bool StretchAllColumns { get; set; }
        public bool ShrinkAllColumns { get; set; }
    }

    [Register("android/widget/TableRow", DoNotGenerateAcw = true)]
    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context) { Orientation = Orientation.Horizontal; }
        public TableRow(Context context, IAttributeSet attrs) : base(context, attrs) { Orientation = Orientation.Horizontal; }
        protected TableRow(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { Orientation = Orientation.Horizontal; }

        public int VirtualChildCount => ChildCount;
    }

    /// <summary>A frame of one child that scrolls vertically; a scroll beyond the child's height is held at its end, as on Android.</summary>
    [Register("android/widget/ScrollView", DoNotGenerateAcw = true)]
    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { Init(); }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(); }
        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(); }
        protected ScrollView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        void Init()
        {
            FocusableInTouchMode = true;
            DescendantFocusability = DescendantFocusability.AfterDescendants;
            VerticalScrollBarEnabled = true;
        }

        public bool FillViewport { get; set; }
        public bool SmoothScrollingEnabled { get; set; } = true;

        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            // This throws InvalidOperationException. Android throws IllegalStateException with the
            // same message, which Xamarin surfaces as Java.Lang.IllegalStateException.
            if (ChildCount > 0)
                throw new InvalidOperationException("ScrollView can host only one direct child");
            base.AddView(child, index, @params);
        }

        static int Clamp(int n, int my, int child)
        {
            if (my >= child || n < 0)
                return 0;
            if (my + n > child)
                return child - my;
            return n;
        }

        public override void ScrollTo(int x, int y)
        {
            if (ChildCount == 0)
                return;
            var child = GetChildAt(0);
            x = Clamp(x, Width - PaddingLeft - PaddingRight, child.Width);
            y = Clamp(y, Height - PaddingTop - PaddingBottom, child.Height);
            base.ScrollTo(x, y);
        }

        /// <summary>
        /// The scroll jumps at once with no animation, where Android animates a smooth scroll.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);

        public void SmoothScrollBy(int dx, int dy) => ScrollTo(ScrollX + dx, ScrollY + dy);

        public bool FullScroll(FocusSearchDirection direction)
        {
            int y = direction == FocusSearchDirection.Down && ChildCount > 0 ? GetChildAt(0).Height : 0;
            ScrollTo(ScrollX, y);
            return true;
        }

        protected override void MeasureChild(View child, int parentWidthMeasureSpec, int parentHeightMeasureSpec)
        {
            var p = child.LayoutParameters ?? GenerateDefaultLayoutParams();
            // FillViewport is not applied here, and the child is always measured with an unbounded
            // height. Android's fillViewport stretches a shorter child to the scroll view's
            // height.
            child.Measure(GetChildMeasureSpec(parentWidthMeasureSpec, PaddingLeft + PaddingRight, p.Width),
                View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
        }
    }

    /// <summary>A frame of one child that scrolls horizontally; held at the child's ends as on Android.</summary>
    [Register("android/widget/HorizontalScrollView", DoNotGenerateAcw = true)]
    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { FocusableInTouchMode = true; }
        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { FocusableInTouchMode = true; }
        public HorizontalScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { FocusableInTouchMode = true; }
        protected HorizontalScrollView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public bool FillViewport { get; set; }

        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            if (ChildCount > 0)
                throw new InvalidOperationException("HorizontalScrollView can host only one direct child");
            base.AddView(child, index, @params);
        }

        public override void ScrollTo(int x, int y)
        {
            if (ChildCount == 0)
                return;
            var child = GetChildAt(0);
            int my = Width - PaddingLeft - PaddingRight;
            x = my >= child.Width || x < 0 ? 0 : my + x > child.Width ? child.Width - my : x;
            base.ScrollTo(x, 0);
        }

        /// <summary>
        /// The scroll jumps at once with no animation, where Android animates it.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);

        protected override void MeasureChild(View child, int parentWidthMeasureSpec, int parentHeightMeasureSpec)
        {
            var p = child.LayoutParameters ?? GenerateDefaultLayoutParams();
            child.Measure(View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified),
                GetChildMeasureSpec(parentHeightMeasureSpec, PaddingTop + PaddingBottom, p.Height));
        }
    }

    #endregion

    #region Adapters

    [Register("android/widget/Adapter", "", "Android.Widget.IAdapterInvoker")]
    public interface IAdapter : IJavaObject
    {
        int Count { get; }
        bool HasStableIds { get; }
        bool IsEmpty { get; }
        int ViewTypeCount { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        int GetItemViewType(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    [Register("android/widget/ListAdapter", "", "Android.Widget.IListAdapterInvoker")]
    public interface IListAdapter : IAdapter
    {
        bool AreAllItemsEnabled();
        bool IsEnabled(int position);
    }

    [Register("android/widget/SpinnerAdapter", "", "Android.Widget.ISpinnerAdapterInvoker")]
    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    /// <summary>The usual base of adapters. NotifyDataSetChanged tells the list views that show it.</summary>
    [Register("android/widget/BaseAdapter", DoNotGenerateAcw = true)]
    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        protected BaseAdapter() { }
        protected BaseAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        /// <summary>The list views showing the adapter hear its changes here.</summary>
        internal event Action Changed;
        internal event Action Invalidated;

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual bool HasStableIds => false;
        public virtual bool IsEmpty => Count == 0;
        public virtual int ViewTypeCount => 1;
        public virtual int GetItemViewType(int position) => 0;
        public virtual bool AreAllItemsEnabled() => true;
        public virtual bool IsEnabled(int position) => true;
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);

        public virtual void NotifyDataSetChanged() => Changed?.Invoke();

        public virtual void NotifyDataSetInvalidated() => Invalidated?.Invoke();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        protected BaseAdapter() { }

        public abstract T this[int position] { get; }
    }

    /// <summary>
    /// An adapter over a list of items: each row is the layout resource (a TextView, or holding
    /// one of the field id) showing the item's text.
    /// </summary>
    [Register("android/widget/ArrayAdapter", DoNotGenerateAcw = true)]
    public class ArrayAdapter : BaseAdapter
    {
        protected readonly List<object> _items;
        readonly int _resource;
        readonly int _fieldId;
        int _dropDownResource;

        public ArrayAdapter(Context context, int resource) : this(context, resource, 0, new List<object>()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId) : this(context, resource, textViewResourceId, new List<object>()) { }
        public ArrayAdapter(Context context, int resource, IList<Java.Lang.Object> objects) : this(context, resource, 0, objects.Cast<object>().ToList()) { }
        public ArrayAdapter(Context context, int resource, Java.Lang.Object[] objects) : this(context, resource, 0, objects.Cast<object>().ToList()) { }

        protected ArrayAdapter(Context context, int resource, int textViewResourceId, List<object> items)
        {
            Context = context;
            _resource = _dropDownResource = resource;
            _fieldId = textViewResourceId;
            _items = items;
        }

        public Context Context { get; }
        /// <summary>
        /// The flag is never reset here, so false stays false until it is set again. Android's
        /// ArrayAdapter sets it back to true whenever NotifyDataSetChanged runs.
        /// </summary>
        public bool NotifyOnChange { get; set; } = true;

        /// <summary>An adapter of the strings of an array resource.</summary>
        public static ArrayAdapter CreateFromResource(Context context, int textArrayResId, int textViewResId)
        {
            var strings = (context?.Resources ?? Resources.System).GetStringArray(textArrayResId);
            return new ArrayAdapter(context, textViewResId, 0, strings.Select(s => (object)new Java.Lang.String(s)).ToList());
        }

        public override int Count => _items.Count;

        public override Java.Lang.Object GetItem(int position)
        {
            var item = _items[position];
            return item as Java.Lang.Object ?? (item is string s ? new Java.Lang.String(s) : (Java.Lang.Object)(item == null ? null : new Java.Lang.String(item.ToString())));
        }

        public override long GetItemId(int position) => position;

        public void SetDropDownViewResource(int resource) => _dropDownResource = resource;

        protected void Changed()
        {
            if (NotifyOnChange)
                NotifyDataSetChanged();
        }

        public void Clear()
        {
            _items.Clear();
            Changed();
        }

        public override View GetView(int position, View convertView, ViewGroup parent) => ViewFrom(position, convertView, parent, _resource);

        public override View GetDropDownView(int position, View convertView, ViewGroup parent) => ViewFrom(position, convertView, parent, _dropDownResource);

        View ViewFrom(int position, View convertView, ViewGroup parent, int resource)
        {
            var view = convertView ?? LayoutInflater.From(Context ?? App.Application.Context).Inflate(resource, parent, false);
            TextView text;
            if (_fieldId == 0)
                text = view as TextView ?? throw new InvalidOperationException("ArrayAdapter requires the resource ID to be a TextView");
            else
                text = view.FindViewById<TextView>(_fieldId) ?? throw new InvalidOperationException($"Failed to find view with ID {View.IdName(_fieldId)} in item layout");
            var item = _items[position];
            // A null item shows the text "null" here. Android's ArrayAdapter calls toString on the
            // item, which fails for null.
            if (item is ICharSequence chars)
                text.TextFormatted = chars;
            else
                text.Text = item?.ToString() ?? "null";
            return view;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int resource) : base(context, resource, 0, new List<object>()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId) : base(context, resource, textViewResourceId, new List<object>()) { }
        public ArrayAdapter(Context context, int resource, IList<T> objects) : base(context, resource, 0, objects.Cast<object>().ToList()) { }
        public ArrayAdapter(Context context, int resource, T[] objects) : base(context, resource, 0, objects.Cast<object>().ToList()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects) : base(context, resource, textViewResourceId, objects.Cast<object>().ToList()) { }

        public new T GetItem(int position) => (T)_items[position];

        public int GetPosition(T item) => _items.IndexOf(item);

        public void Add(T item)
        {
            _items.Add(item);
            Changed();
        }

        public void AddAll(ICollection<T> collection)
        {
            _items.AddRange(collection.Cast<object>());
            Changed();
        }

        public void Insert(T item, int index)
        {
            _items.Insert(index, item);
            Changed();
        }

        public void Remove(T item)
        {
            _items.Remove(item);
            Changed();
        }
    }

    [Register("android/widget/ExpandableListAdapter", "", "Android.Widget.IExpandableListAdapterInvoker")]
    public interface IExpandableListAdapter : IJavaObject
    {
        int GroupCount { get; }
        bool HasStableIds { get; }
        bool IsEmpty { get; }
        bool AreAllItemsEnabled();
        Java.Lang.Object GetChild(int groupPosition, int childPosition);
        long GetChildId(int groupPosition, int childPosition);
        View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        int GetChildrenCount(int groupPosition);
        long GetCombinedChildId(long groupId, long childId);
        long GetCombinedGroupId(long groupId);
        Java.Lang.Object GetGroup(int groupPosition);
        long GetGroupId(int groupPosition);
        View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        bool IsChildSelectable(int groupPosition, int childPosition);
        void OnGroupCollapsed(int groupPosition);
        void OnGroupExpanded(int groupPosition);
    }

    [Register("android/widget/BaseExpandableListAdapter", DoNotGenerateAcw = true)]
    public abstract class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
    {
        protected BaseExpandableListAdapter() { }
        protected BaseExpandableListAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        internal event Action Changed;

        public abstract int GroupCount { get; }
        public abstract bool HasStableIds { get; }
        public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);
        public abstract long GetChildId(int groupPosition, int childPosition);
        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        public abstract int GetChildrenCount(int groupPosition);
        public abstract Java.Lang.Object GetGroup(int groupPosition);
        public abstract long GetGroupId(int groupPosition);
        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        public abstract bool IsChildSelectable(int groupPosition, int childPosition);

        public virtual bool IsEmpty => GroupCount == 0;
        public virtual bool AreAllItemsEnabled() => true;
        public virtual long GetCombinedChildId(long groupId, long childId) => unchecked((long)0x8000000000000000UL | ((groupId & 0x7FFFFFFF) << 32) | (childId & 0xFFFFFFFF));
        public virtual long GetCombinedGroupId(long groupId) => (groupId & 0x7FFFFFFF) << 32;
        public virtual void OnGroupCollapsed(int groupPosition) { }
        public virtual void OnGroupExpanded(int groupPosition) { }
        public virtual int GroupTypeCount => 1;
        public virtual int ChildTypeCount => 1;
        public virtual int GetGroupType(int groupPosition) => 0;
        public virtual int GetChildType(int groupPosition, int childPosition) => 0;

        public virtual void NotifyDataSetChanged() => Changed?.Invoke();

        public virtual void NotifyDataSetInvalidated() => Changed?.Invoke();
    }

    #endregion

    #region Adapter views

    /// <summary>A view whose children are the rows of an adapter. The device delivers item clicks with PerformItemClick(position).</summary>
    [Register("android/widget/AdapterView", DoNotGenerateAcw = true)]
    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;
        public const long InvalidRowId = long.MinValue;

        [Register("android/widget/AdapterView$OnItemClickListener", "", "Android.Widget.AdapterView/IOnItemClickListenerInvoker")]
        public interface IOnItemClickListener : IJavaObject
        {
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }

        [Register("android/widget/AdapterView$OnItemLongClickListener", "", "Android.Widget.AdapterView/IOnItemLongClickListenerInvoker")]
        public interface IOnItemLongClickListener : IJavaObject
        {
            bool OnItemLongClick(AdapterView parent, View view, int position, long id);
        }

        [Register("android/widget/AdapterView$OnItemSelectedListener", "", "Android.Widget.AdapterView/IOnItemSelectedListenerInvoker")]
        public interface IOnItemSelectedListener : IJavaObject
        {
            void OnItemSelected(AdapterView parent, View view, int position, long id);
            void OnNothingSelected(AdapterView parent);
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id)
            {
                Handled = handled;
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public bool Handled { get; set; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class NothingSelectedEventArgs : EventArgs
        {
            public NothingSelectedEventArgs(AdapterView parent) { Parent = parent; }

            public AdapterView Parent { get; }
        }

        sealed class ItemClickImplementor : Java.Lang.Object, IOnItemClickListener
        {
            public EventHandler<ItemClickEventArgs> Handler;
            public void OnItemClick(AdapterView parent, View view, int position, long id) => Handler?.Invoke(parent, new ItemClickEventArgs(parent, view, position, id));
        }

        sealed class ItemLongClickImplementor : Java.Lang.Object, IOnItemLongClickListener
        {
            public EventHandler<ItemLongClickEventArgs> Handler;

            public bool OnItemLongClick(AdapterView parent, View view, int position, long id)
            {
                var args = new ItemLongClickEventArgs(true, parent, view, position, id);
                Handler?.Invoke(parent, args);
                return args.Handled;
            }
        }

        sealed class ItemSelectedImplementor : Java.Lang.Object, IOnItemSelectedListener
        {
            public EventHandler<ItemSelectedEventArgs> Selected;
            public EventHandler<NothingSelectedEventArgs> Nothing;
            public bool IsEmpty => Selected == null && Nothing == null;
            public void OnItemSelected(AdapterView parent, View view, int position, long id) => Selected?.Invoke(parent, new ItemSelectedEventArgs(parent, view, position, id));
            public void OnNothingSelected(AdapterView parent) => Nothing?.Invoke(parent, new NothingSelectedEventArgs(parent));
        }

        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AdapterView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        /// <summary>The adapter, whatever its kind.</summary>
        public abstract IAdapter RawAdapter { get; set; }

        public IOnItemClickListener OnItemClickListener { get; set; }
        public IOnItemLongClickListener OnItemLongClickListener { get; set; }
        public IOnItemSelectedListener OnItemSelectedListener { get; set; }

        public void SetOnItemClickListener(IOnItemClickListener listener) => OnItemClickListener = listener;

        public void SetOnItemLongClickListener(IOnItemLongClickListener listener)
        {
            if (!LongClickable)
                LongClickable = true;
            OnItemLongClickListener = listener;
        }

        public void SetOnItemSelectedListener(IOnItemSelectedListener listener) => OnItemSelectedListener = listener;

        public event EventHandler<ItemClickEventArgs> ItemClick
        {
            add
            {
                if (!(OnItemClickListener is ItemClickImplementor impl))
                    OnItemClickListener = impl = new ItemClickImplementor();
                impl.Handler += value;
            }
            remove
            {
                if (OnItemClickListener is ItemClickImplementor impl)
                {
                    impl.Handler -= value;
                    if (impl.Handler == null)
                        OnItemClickListener = null;
                }
            }
        }

        public event EventHandler<ItemLongClickEventArgs> ItemLongClick
        {
            add
            {
                if (!(OnItemLongClickListener is ItemLongClickImplementor impl))
                    SetOnItemLongClickListener(impl = new ItemLongClickImplementor());
                impl.Handler += value;
            }
            remove
            {
                if (OnItemLongClickListener is ItemLongClickImplementor impl)
                {
                    impl.Handler -= value;
                    if (impl.Handler == null)
                        OnItemLongClickListener = null;
                }
            }
        }

        ItemSelectedImplementor SelectedEvents
        {
            get
            {
                if (!(OnItemSelectedListener is ItemSelectedImplementor impl))
                    OnItemSelectedListener = impl = new ItemSelectedImplementor();
                return impl;
            }
        }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected
        {
            add => SelectedEvents.Selected += value;
            remove
            {
                if (OnItemSelectedListener is ItemSelectedImplementor impl)
                {
                    impl.Selected -= value;
                    if (impl.IsEmpty)
                        OnItemSelectedListener = null;
                }
            }
        }

        public event EventHandler<NothingSelectedEventArgs> NothingSelected
        {
            add => SelectedEvents.Nothing += value;
            remove
            {
                if (OnItemSelectedListener is ItemSelectedImplementor impl)
                {
                    impl.Nothing -= value;
                    if (impl.IsEmpty)
                        OnItemSelectedListener = null;
                }
            }
        }

        public int Count => RawAdapter?.Count ?? 0;

        public virtual int FirstVisiblePosition { get; protected set; }

        public int LastVisiblePosition => FirstVisiblePosition + ChildCount - 1;

        public virtual int SelectedItemPosition => InvalidPosition;

        public long SelectedItemId => SelectedItemPosition >= 0 && RawAdapter != null ? RawAdapter.GetItemId(SelectedItemPosition) : InvalidRowId;

        public Java.Lang.Object SelectedItem => SelectedItemPosition >= 0 && RawAdapter != null ? RawAdapter.GetItem(SelectedItemPosition) : null;

        public virtual View SelectedView => null;

        public abstract void SetSelection(int position);

        public Java.Lang.Object GetItemAtPosition(int position) => position < 0 || RawAdapter == null ? null : RawAdapter.GetItem(position);

        public long GetItemIdAtPosition(int position) => position < 0 || RawAdapter == null ? InvalidRowId : RawAdapter.GetItemId(position);

        /// <summary>The position of the row that holds the view, or InvalidPosition.</summary>
        public int GetPositionForView(View view)
        {
            for (var v = view; v != null; v = v.Parent as View)
            {
                if (v.Parent == this)
                {
                    int index = IndexOfChild(v);
                    return index < 0 ? InvalidPosition : FirstVisiblePosition + index;
                }
            }
            return InvalidPosition;
        }

        /// <summary>Calls the item click listener, if any; returns whether there was one.</summary>
        public virtual bool PerformItemClick(View view, int position, long id)
        {
            if (OnItemClickListener == null)
                return false;
            OnItemClickListener.OnItemClick(this, view, position, id);
            return true;
        }

        /// <summary>Input: a tap on the row at position.</summary>
        public abstract bool PerformItemClick(int position);

        /// <summary>Input: a long tap on the row at position.</summary>
        public virtual bool PerformItemLongClick(int position)
        {
            CheckPosition(position);
            var view = RowView(position);
            return OnItemLongClickListener != null && OnItemLongClickListener.OnItemLongClick(this, view, position, RawAdapter.GetItemId(position));
        }

        protected void CheckPosition(int position)
        {
            if (RawAdapter == null || position < 0 || position >= RawAdapter.Count)
                throw new ArgumentOutOfRangeException(nameof(position), $"No row {position} in {this} ({Count} rows)");
        }

        /// <summary>The row view of the position as last laid out, or a new one from the adapter.</summary>
        protected internal View RowView(int position)
        {
            int index = position - FirstVisiblePosition;
            if (index >= 0 && index < ChildCount)
                return GetChildAt(index);
            return RawAdapter.GetView(position, null, this);
        }

        protected void DispatchItemSelected(int position)
        {
            var listener = OnItemSelectedListener;
            if (listener == null)
                return;
            if (position >= 0 && RawAdapter != null && position < RawAdapter.Count)
                listener.OnItemSelected(this, SelectedView, position, RawAdapter.GetItemId(position));
            else
                listener.OnNothingSelected(this);
        }

        /// <summary>
        /// These throw NotSupportedException, while Android's UnsupportedOperationException
        /// surfaces through Xamarin as Java.Lang.UnsupportedOperationException.
        /// </summary>
        public override void AddView(View child, int index, ViewGroup.LayoutParams @params) =>
            throw new NotSupportedException("addView(View, int, LayoutParams) is not supported in AdapterView");

        public override void RemoveView(View view) =>
            throw new NotSupportedException("removeView(View) is not supported in AdapterView");

        public override void RemoveAllViews() =>
            throw new NotSupportedException("removeAllViews() is not supported in AdapterView");

        /// <summary>Replaces the row views (the children) in a layout pass.</summary>
        protected void SetRows(IEnumerable<View> rows)
        {
            foreach (var old in Children.ToList())
                base.RemoveView(old);
            foreach (var row in rows)
            {
                if (row.Parent is ViewGroup other && other != this)
                    throw new InvalidOperationException("The adapter returned a row view that already has a parent");
                base.AddView(row, -1, row.LayoutParameters ?? GenerateDefaultLayoutParams());
            }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AdapterView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public abstract T Adapter { get; set; }

        public override IAdapter RawAdapter
        {
            get => Adapter;
            set => Adapter = (T)value;
        }
    }

    /// <summary>
    /// A scrolling list of rows. When it is laid out it asks its adapter for Count and GetView of
    /// each row from the first visible one (the device's screen shows all of them), reusing the
    /// row views of the last pass as Android does; item clicks check rows in choice mode.
    /// </summary>
    [Register("android/widget/AbsListView", DoNotGenerateAcw = true)]
    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        [Register("android/widget/AbsListView$OnScrollListener", "", "Android.Widget.AbsListView/IOnScrollListenerInvoker")]
        public interface IOnScrollListener : IJavaObject
        {
            void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);
            void OnScrollStateChanged(AbsListView view, [GeneratedEnum] ScrollState scrollState);
        }

        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
            {
                View = view;
                FirstVisibleItem = firstVisibleItem;
                VisibleItemCount = visibleItemCount;
                TotalItemCount = totalItemCount;
            }

            public AbsListView View { get; }
            public int FirstVisibleItem { get; }
            public int VisibleItemCount { get; }
            public int TotalItemCount { get; }
        }

        public class ScrollStateChangedEventArgs : EventArgs
        {
            public ScrollStateChangedEventArgs(AbsListView view, ScrollState scrollState)
            {
                View = view;
                ScrollState = scrollState;
            }

            public AbsListView View { get; }
            public ScrollState ScrollState { get; }
        }

        sealed class ScrollImplementor : Java.Lang.Object, IOnScrollListener
        {
            public EventHandler<ScrollEventArgs> Scroll;
            public EventHandler<ScrollStateChangedEventArgs> StateChanged;
            public bool IsEmpty => Scroll == null && StateChanged == null;
            public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount) => Scroll?.Invoke(view, new ScrollEventArgs(view, firstVisibleItem, visibleItemCount, totalItemCount));
            public void OnScrollStateChanged(AbsListView view, ScrollState scrollState) => StateChanged?.Invoke(view, new ScrollStateChangedEventArgs(view, scrollState));
        }

        IListAdapter _adapter;
        IOnScrollListener _scrollListener;
        ChoiceMode _choiceMode;
        readonly SortedSet<int> _checked = new SortedSet<int>();
        readonly Dictionary<int, List<View>> _scrap = new Dictionary<int, List<View>>();
        int _firstVisible;

        protected AbsListView(Context context) : base(context) { Init(); }
        protected AbsListView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        protected AbsListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init();
            if (attrs is LayoutAttributeSet layout && layout.Android("choiceMode") != null)
            {
                switch (layout.Android("choiceMode"))
                {
                    case "none": ChoiceMode = ChoiceMode.None; break;
                    case "singleChoice": ChoiceMode = ChoiceMode.Single; break;
                    case "multipleChoice": ChoiceMode = ChoiceMode.Multiple; break;
                    case "multipleChoiceModal": ChoiceMode = ChoiceMode.MultipleModal; break;
                }
            }
        }

        protected AbsListView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        void Init()
        {
            FocusableInTouchMode = true;
            Clickable = true;
            VerticalScrollBarEnabled = true;
            DescendantFocusability = DescendantFocusability.AfterDescendants;
        }

        public override IListAdapter Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter is BaseAdapter oldAdapter)
                {
                    oldAdapter.Changed -= OnDataChanged;
                    oldAdapter.Invalidated -= OnDataChanged;
                }
                _adapter = value;
                if (_adapter is BaseAdapter newAdapter)
                {
                    newAdapter.Changed += OnDataChanged;
                    newAdapter.Invalidated += OnDataChanged;
                }
                _checked.Clear();
                _scrap.Clear();
                _firstVisible = 0;
                SetRows(Enumerable.Empty<View>());
                RequestLayout();
            }
        }

        void OnDataChanged()
        {
            int count = Count;
            _checked.RemoveWhere(p => p >= count);
            if (_firstVisible >= count)
                _firstVisible = Math.Max(0, count - 1);
            RequestLayout();
        }

        public override int FirstVisiblePosition
        {
            get => _firstVisible;
            protected set => _firstVisible = value;
        }

        #region Choice mode

        public ChoiceMode ChoiceMode
        {
            get => _choiceMode;
            set
            {
                _choiceMode = value;
                _checked.Clear();
            }
        }

        public int CheckedItemCount => _checked.Count;

        public int CheckedItemPosition => _choiceMode == ChoiceMode.Single && _checked.Count == 1 ? _checked.Min : InvalidPosition;

        public bool IsItemChecked(int position) => _choiceMode != ChoiceMode.None && _checked.Contains(position);

        public IReadOnlyCollection<int> CheckedItemPositionsList => _checked.ToList();

        public long[] GetCheckedItemIds() =>
            _choiceMode == ChoiceMode.None || _adapter == null || !_adapter.HasStableIds ? Array.Empty<long>() : _checked.Select(p => _adapter.GetItemId(p)).ToArray();

        public void SetItemChecked(int position, bool value)
        {
            if (_choiceMode == ChoiceMode.None)
                return;
            if (_choiceMode == ChoiceMode.Single)
            {
                if (value)
                {
                    _checked.Clear();
                    _checked.Add(position);
                }
                else
                    _checked.Remove(position);
            }
            else if (value)
                _checked.Add(position);
            else
                _checked.Remove(position);
            RequestLayout();
        }

        public void ClearChoices() => _checked.Clear();

        /// <summary>Checks the row as the choice mode says, then calls the item click listener, as Android does.</summary>
        public override bool PerformItemClick(View view, int position, long id)
        {
            bool handled = false;
            // In multiple-modal mode a tap toggles the row at once, and no action mode is started.
            // Android toggles rows in that mode only while its choice action mode is running, and
            // otherwise treats the tap as a plain click.
            if (_choiceMode == ChoiceMode.Multiple || _choiceMode == ChoiceMode.MultipleModal)
            {
                SetItemChecked(position, !_checked.Contains(position));
                handled = true;
            }
            else if (_choiceMode == ChoiceMode.Single)
            {
                if (!_checked.Contains(position))
                    SetItemChecked(position, true);
                handled = true;
            }
            return base.PerformItemClick(view, position, id) | handled;
        }

        public override bool PerformItemClick(int position)
        {
            CheckPosition(position);
            if (!_adapter.IsEnabled(position))
                return false;
            return PerformItemClick(RowView(position), position, _adapter.GetItemId(position));
        }

        #endregion

        #region Scrolling

        public void SetOnScrollListener(IOnScrollListener l)
        {
            _scrollListener = l;
            InvokeOnItemScrollListener();
        }

        public event EventHandler<ScrollEventArgs> Scroll
        {
            add
            {
                if (!(_scrollListener is ScrollImplementor impl))
                    _scrollListener = impl = new ScrollImplementor();
                impl.Scroll += value;
            }
            remove
            {
                if (_scrollListener is ScrollImplementor impl)
                {
                    impl.Scroll -= value;
                    if (impl.IsEmpty)
                        _scrollListener = null;
                }
            }
        }

        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged
        {
            add
            {
                if (!(_scrollListener is ScrollImplementor impl))
                    _scrollListener = impl = new ScrollImplementor();
                impl.StateChanged += value;
            }
            remove
            {
                if (_scrollListener is ScrollImplementor impl)
                {
                    impl.StateChanged -= value;
                    if (impl.IsEmpty)
                        _scrollListener = null;
                }
            }
        }

        /// <summary>Tells the scroll listener where the list stands: all rows from the first visible one are shown.</summary>
        protected void InvokeOnItemScrollListener()
        {
            int count = Count;
            _scrollListener?.OnScroll(this, _firstVisible, Math.Max(0, count - _firstVisible), count);
        }

        public bool FastScrollEnabled { get; set; }
        public bool FastScrollAlwaysVisible { get; set; }
        public bool TextFilterEnabled { get; set; }
        public bool SmoothScrollbarEnabled { get; set; } = true;
        public bool StackFromBottom { get; set; }
        public int CacheColorHint { get; set; }

        public override void SetSelection(int position) => SetFirstVisible(position);

        public void SmoothScrollToPosition(int position) => SetFirstVisible(position);

        /// <summary>
        /// The offset and the duration are ignored, so the row jumps straight to the top. Android
        /// animates the scroll and leaves offset pixels above the row.
        /// </summary>
        public void SmoothScrollToPositionFromTop(int position, int offset) => SetFirstVisible(position);

        public void SmoothScrollToPositionFromTop(int position, int offset, int duration) => SetFirstVisible(position);

        protected void SetFirstVisible(int position)
        {
            int count = Count;
            int first = count == 0 ? 0 : Math.Max(0, Math.Min(position, count - 1));
            if (first == _firstVisible)
                return;
            _firstVisible = first;
            RequestLayout();
            InvokeOnItemScrollListener();
        }

        /// <summary>Input: the user scrolls the list so that the row at position comes to the top.</summary>
        public void PerformScroll(int position)
        {
            _scrollListener?.OnScrollStateChanged(this, ScrollState.TouchScroll);
            SetFirstVisible(position);
            _scrollListener?.OnScrollStateChanged(this, ScrollState.Idle);
        }

        #endregion

        #region Rows

        /// <summary>The row views of the last layout pass, first visible first.</summary>
        public IReadOnlyList<View> RowViews => Children;

        /// <summary>Asks the adapter for the rows from the first visible one, reusing the row views of the last pass by view type.</summary>
        protected virtual void LayoutChildren()
        {
            var scrap = new Dictionary<int, Queue<View>>();
            for (int i = 0; i < ChildCount; i++)
            {
                var old = GetChildAt(i);
                int type = old.GetTag(ScrapTypeKey) is Java.Lang.Integer boxed ? boxed.IntValue() : -1;
                if (type < 0)
                    continue;
                if (!scrap.TryGetValue(type, out var queue))
                    scrap[type] = queue = new Queue<View>();
                queue.Enqueue(old);
            }
            SetRows(Enumerable.Empty<View>());
            var rows = new List<View>();
            int count = _adapter?.Count ?? 0;
            if (_firstVisible >= count)
                _firstVisible = Math.Max(0, count - 1);
            for (int position = _firstVisible; position < count; position++)
            {
                int type = _adapter.GetItemViewType(position);
                View convert = type >= 0 && scrap.TryGetValue(type, out var queue) && queue.Count > 0 ? queue.Dequeue() : null;
                var row = _adapter.GetView(position, convert, this) ?? throw new InvalidOperationException($"{_adapter.GetType().Name}.GetView({position}) returned null");
                row.SetTag(ScrapTypeKey, new Java.Lang.Integer(type));
                row.Activated = _checked.Contains(position);
                rows.Add(row);
            }
            SetRows(rows);
            InvokeOnItemScrollListener();
        }

        /// <summary>The key under which a row keeps the view type it was made for.</summary>
        const int ScrapTypeKey = unchecked((int)0x7fff_fff1);

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // A list given a wrap-content height takes only its minimum size here. Android's
            // ListView measures its rows to work out a wrap-content height.
            int width = ResolveSize(SuggestedMinimumWidth, widthMeasureSpec);
            int height = ResolveSize(SuggestedMinimumHeight, heightMeasureSpec);
            SetMeasuredDimension(width, height);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            LayoutChildren();
            int y = PaddingTop, width = r - l - PaddingLeft - PaddingRight;
            foreach (var row in Children.Where(c => c.Visibility != ViewStates.Gone))
            {
                var p = row.LayoutParameters ?? GenerateDefaultLayoutParams();
                row.Measure(View.MeasureSpec.MakeMeasureSpec(Math.Max(0, width), MeasureSpecMode.Exactly),
                    p.Height >= 0 ? View.MeasureSpec.MakeMeasureSpec(p.Height, MeasureSpecMode.Exactly) : View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
                row.Layout(PaddingLeft, y, PaddingLeft + row.MeasuredWidth, y + row.MeasuredHeight);
                y += row.MeasuredHeight;
            }
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

        #endregion
    }

    [Register("android/widget/ListView", DoNotGenerateAcw = true)]
    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ListView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public Drawable Divider { get; set; }
        public int DividerHeight { get; set; }
        public bool ItemsCanFocus { get; set; }

        /// <summary>
        /// The y offset is ignored, so the row is put at the very top. Android places the row y
        /// pixels below the top of the list.
        /// </summary>
        public void SetSelectionFromTop(int position, int y) => SetFirstVisible(position);
    }

    /// <summary>
    /// A list of groups that open to show their children. Its rows are the groups, each followed
    /// by its children when it is expanded; the device taps them with PerformItemClick (flat
    /// position) or PerformGroupClick/PerformChildClick.
    /// </summary>
    [Register("android/widget/ExpandableListView", DoNotGenerateAcw = true)]
    public class ExpandableListView : ListView
    {
        [Register("android/widget/ExpandableListView$OnGroupClickListener", "", "Android.Widget.ExpandableListView/IOnGroupClickListenerInvoker")]
        public interface IOnGroupClickListener : IJavaObject
        {
            bool OnGroupClick(ExpandableListView parent, View v, int groupPosition, long id);
        }

        [Register("android/widget/ExpandableListView$OnChildClickListener", "", "Android.Widget.ExpandableListView/IOnChildClickListenerInvoker")]
        public interface IOnChildClickListener : IJavaObject
        {
            bool OnChildClick(ExpandableListView parent, View v, int groupPosition, int childPosition, long id);
        }

        [Register("android/widget/ExpandableListView$OnGroupExpandListener", "", "Android.Widget.ExpandableListView/IOnGroupExpandListenerInvoker")]
        public interface IOnGroupExpandListener : IJavaObject
        {
            void OnGroupExpand(int groupPosition);
        }

        [Register("android/widget/ExpandableListView$OnGroupCollapseListener", "", "Android.Widget.ExpandableListView/IOnGroupCollapseListenerInvoker")]
        public interface IOnGroupCollapseListener : IJavaObject
        {
            void OnGroupCollapse(int groupPosition);
        }

        public const int PackedPositionTypeGroup = 0;
        public const int PackedPositionTypeChild = 1;
        public const int PackedPositionTypeNull = 2;
        public const long PackedPositionValueNull = 0x00000000FFFFFFFFL;

        readonly HashSet<int> _expanded = new HashSet<int>();
        IExpandableListAdapter _expandableAdapter;
        IOnGroupClickListener _groupClick;
        IOnChildClickListener _childClick;
        IOnGroupExpandListener _groupExpand;
        IOnGroupCollapseListener _groupCollapse;

        public ExpandableListView(Context context) : base(context) { }
        public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ExpandableListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ExpandableListView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public IExpandableListAdapter ExpandableListAdapter => _expandableAdapter;

        public Drawable GroupIndicator { get; private set; }
        public Drawable ChildIndicator { get; private set; }

        public void SetGroupIndicator(Drawable groupIndicator) => GroupIndicator = groupIndicator;
        public void SetChildIndicator(Drawable childIndicator) => ChildIndicator = childIndicator;

        /// <summary>Where the group indicator is drawn, from the left and right of a row.</summary>
        public (int left, int right) IndicatorBounds { get; private set; }

        public void SetIndicatorBounds(int left, int right) => IndicatorBounds = (left, right);

        public void SetIndicatorBoundsRelative(int start, int end) => IndicatorBounds = (start, end);

        public (int left, int right) ChildIndicatorBounds { get; private set; }

        public void SetChildIndicatorBounds(int left, int right) => ChildIndicatorBounds = (left, right);

        /// <summary>Shows the groups of the adapter; its rows go through a flat list adapter, as on Android.</summary>
        public void SetAdapter(IExpandableListAdapter adapter)
        {
            if (_expandableAdapter is BaseExpandableListAdapter old)
                old.Changed -= OnGroupsChanged;
            _expandableAdapter = adapter;
            _expanded.Clear();
            if (adapter is BaseExpandableListAdapter current)
                current.Changed += OnGroupsChanged;
            Adapter = adapter == null ? null : new Connector(this);
        }

        void OnGroupsChanged()
        {
            _expanded.RemoveWhere(g => g >= (_expandableAdapter?.GroupCount ?? 0));
            (Adapter as Connector)?.NotifyDataSetChanged();
        }

        public void SetOnGroupClickListener(IOnGroupClickListener onGroupClickListener) => _groupClick = onGroupClickListener;
        public void SetOnChildClickListener(IOnChildClickListener onChildClickListener) => _childClick = onChildClickListener;
        public void SetOnGroupExpandListener(IOnGroupExpandListener onGroupExpandListener) => _groupExpand = onGroupExpandListener;
        public void SetOnGroupCollapseListener(IOnGroupCollapseListener onGroupCollapseListener) => _groupCollapse = onGroupCollapseListener;

        public bool IsGroupExpanded(int groupPosition) => _expanded.Contains(groupPosition);

        public bool ExpandGroup(int groupPosition) => ExpandGroup(groupPosition, false);

        public bool ExpandGroup(int groupPosition, bool animate)
        {
            if (_expandableAdapter == null || groupPosition < 0 || groupPosition >= _expandableAdapter.GroupCount)
                return false;
            if (!_expanded.Add(groupPosition))
                return false;
            _expandableAdapter.OnGroupExpanded(groupPosition);
            _groupExpand?.OnGroupExpand(groupPosition);
            (Adapter as Connector)?.NotifyDataSetChanged();
            return true;
        }

        public bool CollapseGroup(int groupPosition)
        {
            if (!_expanded.Remove(groupPosition))
                return false;
            _expandableAdapter?.OnGroupCollapsed(groupPosition);
            _groupCollapse?.OnGroupCollapse(groupPosition);
            (Adapter as Connector)?.NotifyDataSetChanged();
            return true;
        }

        /// <summary>The flat row of a group, or of a child (childPosition ≥ 0), or -1.</summary>
        public int FlatPosition(int groupPosition, int childPosition)
        {
            if (_expandableAdapter == null)
                return -1;
            int flat = 0;
            for (int g = 0; g < _expandableAdapter.GroupCount; g++)
            {
                if (g == groupPosition)
                {
                    if (childPosition < 0)
                        return flat;
                    return _expanded.Contains(g) && childPosition < _expandableAdapter.GetChildrenCount(g) ? flat + 1 + childPosition : -1;
                }
                flat += 1 + (_expanded.Contains(g) ? _expandableAdapter.GetChildrenCount(g) : 0);
            }
            return -1;
        }

        /// <summary>The group and child (-1 for a group row) of a flat row.</summary>
        public (int group, int child) Unflatten(int flatPosition)
        {
            int flat = 0;
            for (int g = 0; _expandableAdapter != null && g < _expandableAdapter.GroupCount; g++)
            {
                if (flat == flatPosition)
                    return (g, -1);
                flat++;
                if (_expanded.Contains(g))
                {
                    int children = _expandableAdapter.GetChildrenCount(g);
                    if (flatPosition < flat + children)
                        return (g, flatPosition - flat);
                    flat += children;
                }
            }
            throw new ArgumentOutOfRangeException(nameof(flatPosition));
        }

        public long GetExpandableListPosition(int flatListPosition)
        {
            var (group, child) = Unflatten(flatListPosition);
            return child < 0 ? GetPackedPositionForGroup(group) : GetPackedPositionForChild(group, child);
        }

        public int GetFlatListPosition(long packedPosition)
        {
            int group = GetPackedPositionGroup(packedPosition);
            return GetPackedPositionType(packedPosition) == PackedPositionTypeChild ? FlatPosition(group, GetPackedPositionChild(packedPosition)) : FlatPosition(group, -1);
        }

        public static long GetPackedPositionForChild(int groupPosition, int childPosition) => unchecked((long)(0x8000000000000000UL | ((ulong)(groupPosition & 0x7FFFFFFF) << 32) | (uint)childPosition));
        public static long GetPackedPositionForGroup(int groupPosition) => (long)(groupPosition & 0x7FFFFFFF) << 32 | 0xFFFFFFFFL;
        public static int GetPackedPositionType(long packedPosition) => packedPosition == PackedPositionValueNull ? PackedPositionTypeNull : packedPosition < 0 ? PackedPositionTypeChild : PackedPositionTypeGroup;
        public static int GetPackedPositionGroup(long packedPosition) => packedPosition == PackedPositionValueNull ? -1 : (int)((packedPosition & 0x7FFFFFFF00000000L) >> 32);
        public static int GetPackedPositionChild(long packedPosition) => packedPosition == PackedPositionValueNull || packedPosition >= 0 ? -1 : (int)(packedPosition & 0xFFFFFFFFL);

        public bool SetSelectedChild(int groupPosition, int childPosition, bool shouldExpandGroup)
        {
            if (shouldExpandGroup)
                ExpandGroup(groupPosition);
            int flat = FlatPosition(groupPosition, childPosition);
            if (flat < 0)
                return false;
            SetSelection(flat);
            return true;
        }

        public void SetSelectedGroup(int groupPosition)
        {
            int flat = FlatPosition(groupPosition, -1);
            if (flat >= 0)
                SetSelection(flat);
        }

        /// <summary>A tap on a row: the group listener may take a group tap, else the group opens or closes; a child tap goes to the child listener.</summary>
        public override bool PerformItemClick(View v, int position, long id)
        {
            // The id passed to the listeners here is the connector's combined id. Android's
            // ExpandableListView passes the adapter's own group or child id instead. A child tap
            // with no child listener goes on here to the choice mode and the item click listener.
            // Android's handleItemClick just returns false in that case.
            var (group, child) = Unflatten(position);
            if (child < 0)
            {
                if (_groupClick != null && _groupClick.OnGroupClick(this, v, group, id))
                    return true;
                if (_expanded.Contains(group))
                    CollapseGroup(group);
                else
                    ExpandGroup(group);
                return true;
            }
            if (_childClick != null)
                return _childClick.OnChildClick(this, v, group, child, id);
            return base.PerformItemClick(v, position, id);
        }

        /// <summary>Input: a tap on a group.</summary>
        public bool PerformGroupClick(int groupPosition)
        {
            int flat = FlatPosition(groupPosition, -1);
            if (flat < 0)
                throw new ArgumentOutOfRangeException(nameof(groupPosition));
            return PerformItemClick(flat);
        }

        /// <summary>Input: a tap on a child of an expanded group.</summary>
        public bool PerformChildClick(int groupPosition, int childPosition)
        {
            int flat = FlatPosition(groupPosition, childPosition);
            if (flat < 0)
                throw new ArgumentOutOfRangeException(nameof(childPosition), $"Child {childPosition} of group {groupPosition} is not shown");
            return PerformItemClick(flat);
        }

        /// <summary>The flat list adapter over the groups and the children of the expanded groups.</summary>
        sealed class Connector : BaseAdapter
        {
            readonly ExpandableListView _list;

            public Connector(ExpandableListView list) { _list = list; }

            IExpandableListAdapter Source => _list._expandableAdapter;

            public override int Count
            {
                get
                {
                    int count = 0;
                    for (int g = 0; g < Source.GroupCount; g++)
                        count += 1 + (_list._expanded.Contains(g) ? Source.GetChildrenCount(g) : 0);
                    return count;
                }
            }

            public override bool HasStableIds => Source.HasStableIds;

            public override Java.Lang.Object GetItem(int position)
            {
                var (group, child) = _list.Unflatten(position);
                return child < 0 ? Source.GetGroup(group) : Source.GetChild(group, child);
            }

            public override long GetItemId(int position)
            {
                var (group, child) = _list.Unflatten(position);
                long groupId = Source.GetGroupId(group);
                return child < 0 ? Source.GetCombinedGroupId(groupId) : Source.GetCombinedChildId(groupId, Source.GetChildId(group, child));
            }

            public override int ViewTypeCount => 2;

            public override int GetItemViewType(int position) => _list.Unflatten(position).child < 0 ? 0 : 1;

            public override bool IsEnabled(int position)
            {
                var (group, child) = _list.Unflatten(position);
                return child < 0 || Source.IsChildSelectable(group, child);
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var (group, child) = _list.Unflatten(position);
                if (child < 0)
                    return Source.GetGroupView(group, _list._expanded.Contains(group), convertView, parent);
                return Source.GetChildView(group, child, child == Source.GetChildrenCount(group) - 1, convertView, parent);
            }
        }
    }

    /// <summary>
    /// A view showing the selected item of an adapter. When the selection changes (also when the
    /// adapter is first set), the listener hears of it after the change, on the main looper or
    /// when the spinner is laid out, as on Android. The device chooses with PerformItemClick.
    /// </summary>
    [Register("android/widget/AbsSpinner", DoNotGenerateAcw = true)]
    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        ISpinnerAdapter _adapter;
        int _selected = InvalidPosition;
        int _notified = InvalidPosition;
        bool _checkPosted;

        protected AbsSpinner(Context context) : base(context) { }
        protected AbsSpinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AbsSpinner(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AbsSpinner(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public override ISpinnerAdapter Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter is BaseAdapter old)
                    old.Changed -= OnDataChanged;
                _adapter = value;
                if (_adapter is BaseAdapter current)
                    current.Changed += OnDataChanged;
                _notified = InvalidPosition;
                SetRows(Enumerable.Empty<View>());
                Select(_adapter != null && _adapter.Count > 0 ? 0 : InvalidPosition);
                RequestLayout();
            }
        }

        void OnDataChanged()
        {
            int count = Count;
            if (_selected >= count || (_selected < 0 && count > 0))
                Select(count > 0 ? 0 : InvalidPosition);
            RequestLayout();
        }

        public override int SelectedItemPosition => _selected;

        public override View SelectedView => ChildCount > 0 ? GetChildAt(0) : (_selected >= 0 && _adapter != null ? _adapter.GetView(_selected, null, this) : null);

        public override void SetSelection(int position) => Select(position);

        public void SetSelection(int position, bool animate) => Select(position);

        void Select(int position)
        {
            if (position >= Count)
                position = Count - 1;
            _selected = position;
            RequestLayout();
            if (!_checkPosted)
            {
                _checkPosted = true;
                Post(CheckSelectionChanged);
            }
        }

        /// <summary>Tells the listener of a selection that changed since it last heard.</summary>
        protected void CheckSelectionChanged()
        {
            _checkPosted = false;
            if (_selected == _notified)
                return;
            _notified = _selected;
            DispatchItemSelected(_selected);
        }

        /// <summary>Input: the user picks the item at position from the drop-down; the listener hears it at once.</summary>
        public override bool PerformItemClick(int position)
        {
            CheckPosition(position);
            Select(position);
            LayoutSelected();
            CheckSelectionChanged();
            return true;
        }

        void LayoutSelected()
        {
            var convert = ChildCount > 0 ? GetChildAt(0) : null;
            SetRows(_selected >= 0 && _adapter != null ? new[] { _adapter.GetView(_selected, convert, this) } : Enumerable.Empty<View>());
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            LayoutSelected();
            MeasureChildren(View.MeasureSpec.MakeMeasureSpec(r - l, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(b - t, MeasureSpecMode.AtMost));
            base.OnLayout(changed, l, t, r, b);
            CheckSelectionChanged();
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
    }

    [Register("android/widget/Spinner", DoNotGenerateAcw = true)]
    public class Spinner : AbsSpinner
    {
        public Spinner(Context context) : base(context) { Clickable = true; }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
        public Spinner(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Clickable = true; }
        protected Spinner(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public string Prompt { get; set; }

        public void SetPromptId(int promptId) => Prompt = (Context?.Resources ?? Resources.System).GetString(promptId);

        /// <summary>
        /// This throws InvalidOperationException, while Android's RuntimeException surfaces through
        /// Xamarin as Java.Lang.RuntimeException.
        /// </summary>
        public new void SetOnItemClickListener(IOnItemClickListener l) =>
            throw new InvalidOperationException("setOnItemClickListener cannot be used with a spinner.");
    }

    #endregion

    #region Popups, toasts, search, date picker

    /// <summary>
    /// A floating window with a content view. Shown, it is added to the window manager in a frame
    /// (DecorView) with window layout parameters, as on Android; the device shows it while IsShowing.
    /// </summary>
    [Register("android/widget/PopupWindow", DoNotGenerateAcw = true)]
    public class PopupWindow : Java.Lang.Object
    {
        [Register("android/widget/PopupWindow$OnDismissListener", "", "Android.Widget.PopupWindow/IOnDismissListenerInvoker")]
        public interface IOnDismissListener : IJavaObject
        {
            void OnDismiss();
        }

        sealed class DismissImplementor : Java.Lang.Object, IOnDismissListener
        {
            public EventHandler Handler;
            public void OnDismiss() => Handler?.Invoke(this, EventArgs.Empty);
        }

        static readonly List<PopupWindow> _showing = new List<PopupWindow>();

        IOnDismissListener _dismissListener;
        View.IOnTouchListener _touchInterceptor;

        public PopupWindow() : this((Context)null) { }
        public PopupWindow(Context context) { Context = context; }
        public PopupWindow(Context context, IAttributeSet attrs) : this(context) { }
        public PopupWindow(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
        public PopupWindow(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context) { }
        public PopupWindow(View contentView) : this(contentView, 0, 0, false) { }
        public PopupWindow(int width, int height) : this(null, width, height, false) { }
        public PopupWindow(View contentView, int width, int height) : this(contentView, width, height, false) { }

        public PopupWindow(View contentView, int width, int height, bool focusable)
        {
            Context = contentView?.Context;
            ContentView = contentView;
            Width = width;
            Height = height;
            Focusable = focusable;
        }

        protected PopupWindow(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        /// <summary>The popups shown now, oldest first; the device's screen shows them.</summary>
        public static IReadOnlyList<PopupWindow> Showing
        {
            get { lock (_showing) return _showing.ToList(); }
        }

        public Context Context { get; }
        public View ContentView { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Focusable { get; set; }
        public bool OutsideTouchable { get; set; }
        public bool Touchable { get; set; } = true;
        public bool IsShowing { get; private set; }
        public Drawable Background { get; set; }
        public int AnimationStyle { get; set; } = -1;
        public float Elevation { get; set; }
        public SoftInput SoftInputMode { get; set; }

        /// <summary>The frame that holds the content view while the popup is shown.</summary>
        public FrameLayout DecorView { get; private set; }

        /// <summary>The view the popup was shown at, and how.</summary>
        public View Anchor { get; private set; }

        public void SetBackgroundDrawable(Drawable background) => Background = background;

        public void SetOnDismissListener(IOnDismissListener onDismissListener) => _dismissListener = onDismissListener;

        public event EventHandler DismissEvent
        {
            add
            {
                if (!(_dismissListener is DismissImplementor impl))
                    _dismissListener = impl = new DismissImplementor();
                impl.Handler += value;
            }
            remove
            {
                if (_dismissListener is DismissImplementor impl)
                    impl.Handler -= value;
            }
        }

        public void SetTouchInterceptor(View.IOnTouchListener l) => _touchInterceptor = l;

        public void ShowAsDropDown(View anchor) => ShowAsDropDown(anchor, 0, 0, GravityFlags.Top | GravityFlags.Start);

        public void ShowAsDropDown(View anchor, int xoff, int yoff) => ShowAsDropDown(anchor, xoff, yoff, GravityFlags.Top | GravityFlags.Start);

        public void ShowAsDropDown(View anchor, int xoff, int yoff, GravityFlags gravity)
        {
            var location = new int[2];
            anchor.GetLocationOnScreen(location);
            Show(anchor, gravity, location[0] + xoff, location[1] + anchor.Height + yoff);
        }

        public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y) => Show(parent, gravity, x, y);

        void Show(View anchor, GravityFlags gravity, int x, int y)
        {
            if (IsShowing || ContentView == null)
                return;
            Anchor = anchor;
            var decor = new FrameLayout(ContentView.Context ?? Context ?? anchor?.Context) { Background = Background };
            decor.AddView(ContentView, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            decor.SetOnTouchListener(new DecorTouch(this));
            var p = new WindowManagerLayoutParams(Width, Height) { Gravity = gravity, X = x, Y = y, SoftInputMode = SoftInputMode };
            if (!Focusable)
                p.Flags |= WindowManagerFlags.NotFocusable;
            WindowManagerImpl.Instance.AddView(decor, p);
            DecorView = decor;
            IsShowing = true;
            lock (_showing)
                _showing.Add(this);
        }

        sealed class DecorTouch : Java.Lang.Object, View.IOnTouchListener
        {
            readonly PopupWindow _owner;

            public DecorTouch(PopupWindow owner) { _owner = owner; }

            public bool OnTouch(View v, MotionEvent e) => _owner._touchInterceptor != null && _owner._touchInterceptor.OnTouch(v, e);
        }

        /// <summary>Input: a touch outside the popup: the touch interceptor hears it; an outside-touchable popup is dismissed.</summary>
        public void PerformOutsideTouch()
        {
            if (!IsShowing)
                return;
            var e = MotionEvent.Obtain(SystemClock.UptimeMillis(), SystemClock.UptimeMillis(), MotionEventActions.Outside, -1, -1, MetaKeyStates.None);
            if (_touchInterceptor != null && _touchInterceptor.OnTouch(DecorView, e))
                return;
            if (OutsideTouchable)
                Dismiss();
        }

        /// <summary>
        /// Nothing happens here. Android's update() applies the popup's changed settings to the
        /// window that is showing.
        /// </summary>
        public void Update() { }

        public void Update(int x, int y, int width, int height)
        {
            // Sizes are stored as given, including -1. Android's update(x, y, width, height) takes
            // -1 to mean that the current width or height should be kept.
            Width = width;
            Height = height;
            if (DecorView?.LayoutParameters is WindowManagerLayoutParams p)
            {
                p.X = x;
                p.Y = y;
                p.Width = width;
                p.Height = height;
            }
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            lock (_showing)
                _showing.Remove(this);
            var decor = DecorView;
            DecorView = null;
            try
            {
                WindowManagerImpl.Instance.RemoveView(decor);
            }
            finally
            {
                ((ViewGroup)decor).RemoveView(ContentView);
                _dismissListener?.OnDismiss();
            }
        }
    }

    /// <summary>A short message. Shown toasts are recorded in Shown; the device shows those still on screen (Visible).</summary>
    [Register("android/widget/Toast", DoNotGenerateAcw = true)]
    public class Toast : Java.Lang.Object
    {
        static readonly List<string> _shown = new List<string>();
        static readonly List<(Toast toast, long until)> _onScreen = new List<(Toast, long)>();

        public Toast(Context context) { Context = context; }

        public Context Context { get; }
        public ToastLength Duration { get; set; }
        public View View { get; set; }
        public GravityFlags Gravity { get; private set; }
        public int XOffset { get; private set; }
        public int YOffset { get; private set; }

        /// <summary>The text of the toast, or of the text views of its custom view.</summary>
        public string Text { get; private set; }

        /// <summary>Every toast text shown, in order.</summary>
        public static IReadOnlyList<string> Shown
        {
            get { lock (_shown) return _shown.ToList(); }
        }

        /// <summary>The texts of the toasts on screen now: shown, not cancelled, and their time (2 s short, 3.5 s long) not over.</summary>
        public static IReadOnlyList<string> Visible
        {
            get
            {
                lock (_shown)
                {
                    var now = SystemClock.UptimeMillis();
                    _onScreen.RemoveAll(t => t.until <= now);
                    return _onScreen.Select(t => t.toast.Text).ToList();
                }
            }
        }

        /// <summary>Forgets the toasts shown (the device does it when the app starts).</summary>
        public static void ClearShown()
        {
            lock (_shown)
            {
                _shown.Clear();
                _onScreen.Clear();
            }
        }

        public static Toast MakeText(Context context, string text, ToastLength duration) =>
            new Toast(context) { Duration = duration, Text = text ?? string.Empty };

        public static Toast MakeText(Context context, ICharSequence text, ToastLength duration) => MakeText(context, text?.ToString(), duration);

        public static Toast MakeText(Context context, int resId, ToastLength duration) =>
            MakeText(context, (context?.Resources ?? Resources.System).GetString(resId), duration);

        public void SetText(string s) => Text = s;

        public void SetText(int resId) => Text = (Context?.Resources ?? Resources.System).GetString(resId);

        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
            Gravity = gravity;
            XOffset = xOffset;
            YOffset = yOffset;
        }

        public void Show()
        {
            if (View != null)
                Text = string.Join("\n", View.Descendants().OfType<TextView>().Where(t => t.IsShown).Select(t => t.Text));
            lock (_shown)
            {
                _shown.Add(Text);
                _onScreen.RemoveAll(t => t.toast == this);
                _onScreen.Add((this, SystemClock.UptimeMillis() + (Duration == ToastLength.Long ? 3500 : 2000)));
            }
        }

        public void Cancel()
        {
            lock (_shown)
                _onScreen.RemoveAll(t => t.toast == this);
        }
    }

    /// <summary>
    /// A search field: a query edit field and the query listener. Typing into QueryTextView tells
    /// the listener of each change; SubmitQuery is the keyboard's search key.
    /// </summary>
    [Register("android/widget/SearchView", DoNotGenerateAcw = true)]
    public class SearchView : LinearLayout, ICollapsibleActionView
    {
        [Register("android/widget/SearchView$OnQueryTextListener", "", "Android.Widget.SearchView/IOnQueryTextListenerInvoker")]
        public interface IOnQueryTextListener : IJavaObject
        {
            bool OnQueryTextChange(string newText);
            bool OnQueryTextSubmit(string query);
        }

        [Register("android/widget/SearchView$OnCloseListener", "", "Android.Widget.SearchView/IOnCloseListenerInvoker")]
        public interface IOnCloseListener : IJavaObject
        {
            bool OnClose();
        }

        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(bool handled, string newText)
            {
                Handled = handled;
                NewText = newText;
            }

            public bool Handled { get; set; }
            public string NewText { get; }
        }

        public class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(bool handled, string query)
            {
                Handled = handled;
                Query = query;
            }

            public bool Handled { get; set; }
            public string Query { get; }
        }

        public class CloseEventArgs : EventArgs
        {
            public CloseEventArgs(bool handled) { Handled = handled; }

            public bool Handled { get; set; }
        }

        sealed class QueryImplementor : Java.Lang.Object, IOnQueryTextListener
        {
            public EventHandler<QueryTextChangeEventArgs> Change;
            public EventHandler<QueryTextSubmitEventArgs> Submit;
            public object Sender;

            public bool OnQueryTextChange(string newText)
            {
                var args = new QueryTextChangeEventArgs(true, newText);
                Change?.Invoke(Sender, args);
                return args.Handled;
            }

            public bool OnQueryTextSubmit(string query)
            {
                var args = new QueryTextSubmitEventArgs(true, query);
                Submit?.Invoke(Sender, args);
                return args.Handled;
            }
        }

        sealed class CloseImplementor : Java.Lang.Object, IOnCloseListener
        {
            public EventHandler<CloseEventArgs> Handler;
            public object Sender;

            public bool OnClose()
            {
                var args = new CloseEventArgs(true);
                Handler?.Invoke(Sender, args);
                return args.Handled;
            }
        }

        sealed class QueryWatcher : Java.Lang.Object, ITextWatcher
        {
            readonly SearchView _owner;

            public QueryWatcher(SearchView owner) { _owner = owner; }

            public void AfterTextChanged(IEditable s) { }
            public void BeforeTextChanged(ICharSequence s, int start, int count, int after) { }
            public void OnTextChanged(ICharSequence s, int start, int before, int count) => _owner.OnQueryChanged(s.ToString());
        }

        IOnQueryTextListener _queryListener;
        IOnCloseListener _closeListener;
        bool _iconified;
        bool _expandedInActionView;
        string _oldQuery;

        public SearchView(Context context) : base(context) { Init(context); }
        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(context); }
        public SearchView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(context); }
        protected SearchView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        void Init(Context context)
        {
            Orientation = Orientation.Horizontal;
            QueryTextView = new EditText(context) { InputTypeName = "text" };
            QueryTextView.SetSingleLine(true);
            QueryTextView.AddTextChangedListener(new QueryWatcher(this));
            // As on Android, the view's first child is the search bar, a horizontal row that
            // holds the query field.
            var searchBar = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            searchBar.AddView(QueryTextView, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1f));
            AddView(searchBar, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            _iconified = IconifiedByDefault;
            UpdateViews();
        }

        /// <summary>The query edit field; the device types into it.</summary>
        public EditText QueryTextView { get; private set; }

        public string Query => QueryTextView.Text;

        public string QueryHint
        {
            get => QueryTextView.Hint;
            set => QueryTextView.Hint = value;
        }

        public ICharSequence QueryHintFormatted
        {
            get => QueryTextView.HintFormatted;
            set => QueryTextView.HintFormatted = value;
        }

        public bool IconifiedByDefault { get; private set; } = true;

        public void SetIconifiedByDefault(bool iconified)
        {
            IconifiedByDefault = iconified;
            // This goes through the Iconified setter, so setting true while a query is present
            // only clears the query. Android's setIconifiedByDefault just updates the views'
            // visibility and the hint.
            Iconified = iconified;
        }

        public bool SubmitButtonEnabled { get; set; }
        public int MaxWidth { get; set; }
        public int ImeOptions { get; set; }

        /// <summary>Iconified, only the search icon shows; setting false opens the field, setting true closes it (clearing the query).</summary>
        public bool Iconified
        {
            get => _iconified;
            set
            {
                if (value)
                    OnCloseClicked();
                else
                    OnSearchClicked();
            }
        }

        public bool IsIconfiedByDefault => IconifiedByDefault;

        void UpdateViews() => QueryTextView.Visibility = _iconified ? ViewStates.Gone : ViewStates.Visible;

        void OnSearchClicked()
        {
            _iconified = false;
            UpdateViews();
            QueryTextView.RequestFocus();
        }

        void OnCloseClicked()
        {
            if (string.IsNullOrEmpty(Query))
            {
                if (IconifiedByDefault && (_closeListener == null || !_closeListener.OnClose()))
                {
                    ClearFocus();
                    _iconified = true;
                    UpdateViews();
                }
            }
            else
            {
                QueryTextView.Text = string.Empty;
                QueryTextView.RequestFocus();
            }
        }

        public void SetQuery(string query, bool submit) => SetQuery(new Java.Lang.String(query ?? string.Empty), submit);

        public void SetQuery(ICharSequence query, bool submit)
        {
            QueryTextView.TextFormatted = query;
            if (query != null)
                QueryTextView.SetSelection(QueryTextView.Length());
            if (submit && !string.IsNullOrEmpty(query?.ToString()))
                SubmitQuery();
        }

        void OnQueryChanged(string newText)
        {
            if (_queryListener != null && newText != _oldQuery)
                _queryListener.OnQueryTextChange(newText);
            _oldQuery = newText;
        }

        /// <summary>Input: the keyboard's search key. The listener hears the query; if it does not take it, the field loses focus.</summary>
        public void SubmitQuery()
        {
            var query = Query;
            if (string.IsNullOrEmpty(query?.Trim()))
                return;
            // When no listener takes the query, this stub only clears the field's focus. Android
            // also launches the search for its SearchableInfo, hides the keyboard and dismisses
            // suggestions.
            if (_queryListener == null || !_queryListener.OnQueryTextSubmit(query))
                QueryTextView.ClearFocus();
        }

        public void SetOnQueryTextListener(IOnQueryTextListener listener) => _queryListener = listener;

        /// <summary>The activity that the view's searches go to.</summary>
        public Android.App.SearchableInfo SearchableInfo { get; private set; }

        public void SetSearchableInfo(Android.App.SearchableInfo searchable) => SearchableInfo = searchable;

        public void SetOnCloseListener(IOnCloseListener listener) => _closeListener = listener;

        QueryImplementor QueryEvents
        {
            get
            {
                if (!(_queryListener is QueryImplementor impl))
                    _queryListener = impl = new QueryImplementor { Sender = this };
                return impl;
            }
        }

        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange
        {
            add => QueryEvents.Change += value;
            remove
            {
                if (_queryListener is QueryImplementor impl)
                    impl.Change -= value;
            }
        }

        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit
        {
            add => QueryEvents.Submit += value;
            remove
            {
                if (_queryListener is QueryImplementor impl)
                    impl.Submit -= value;
            }
        }

        public event EventHandler<CloseEventArgs> Close
        {
            add
            {
                if (!(_closeListener is CloseImplementor impl))
                    _closeListener = impl = new CloseImplementor { Sender = this };
                impl.Handler += value;
            }
            remove
            {
                if (_closeListener is CloseImplementor impl)
                    impl.Handler -= value;
            }
        }

        /// <summary>As on Android, expanding empties the field, which the query listener hears once.</summary>
        public virtual void OnActionViewExpanded()
        {
            if (_expandedInActionView)
                return;
            _expandedInActionView = true;
            QueryTextView.Text = string.Empty;
            IconifiedByDefault = false;
            _iconified = false;
            UpdateViews();
            QueryTextView.RequestFocus();
        }

        public virtual void OnActionViewCollapsed()
        {
            SetQuery(string.Empty, false);
            ClearFocus();
            _iconified = true;
            UpdateViews();
            IconifiedByDefault = true;
            _expandedInActionView = false;
        }
    }

    /// <summary>A date: year, month (0-11) and day. The device answers it with UpdateDate, which tells the listener.</summary>
    [Register("android/widget/DatePicker", DoNotGenerateAcw = true)]
    public class DatePicker : FrameLayout
    {
        [Register("android/widget/DatePicker$OnDateChangedListener", "", "Android.Widget.DatePicker/IOnDateChangedListenerInvoker")]
        public interface IOnDateChangedListener : IJavaObject
        {
            void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth);
        }

        public class DateChangedEventArgs : EventArgs
        {
            public DateChangedEventArgs(int year, int monthOfYear, int dayOfMonth)
            {
                Year = year;
                MonthOfYear = monthOfYear;
                DayOfMonth = dayOfMonth;
            }

            public int Year { get; }
            public int MonthOfYear { get; }
            public int DayOfMonth { get; }
        }

        sealed class DateChangedImplementor : Java.Lang.Object, IOnDateChangedListener
        {
            public EventHandler<DateChangedEventArgs> Handler;
            public void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth) => Handler?.Invoke(view, new DateChangedEventArgs(year, monthOfYear, dayOfMonth));
        }

        IOnDateChangedListener _listener;

        public DatePicker(Context context) : base(context) { SetToday(); }
        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { SetToday(); }
        protected DatePicker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { SetToday(); }

        void SetToday()
        {
            var today = DateTime.Today;
            Year = today.Year;
            Month = today.Month - 1;
            DayOfMonth = today.Day;
        }

        public int Year { get; private set; }
        public int Month { get; private set; }
        public int DayOfMonth { get; private set; }
        /// <summary>
        /// These bounds start unlimited and are never applied to the date here. Android's
        /// DatePicker starts with fixed default bounds and clamps any date set into MinDate and
        /// MaxDate.
        /// </summary>
        public long MinDate { get; set; } = long.MinValue;
        public long MaxDate { get; set; } = long.MaxValue;
        public bool CalendarViewShown { get; set; }
        public bool SpinnersShown { get; set; } = true;

        public void Init(int year, int monthOfYear, int dayOfMonth, IOnDateChangedListener onDateChangedListener)
        {
            Year = year;
            Month = monthOfYear;
            DayOfMonth = dayOfMonth;
            _listener = onDateChangedListener;
        }

        public void SetOnDateChangedListener(IOnDateChangedListener onDateChangedListener) => _listener = onDateChangedListener;

        public event EventHandler<DateChangedEventArgs> DateChanged
        {
            add
            {
                if (!(_listener is DateChangedImplementor impl))
                    _listener = impl = new DateChangedImplementor();
                impl.Handler += value;
            }
            remove
            {
                if (_listener is DateChangedImplementor impl)
                    impl.Handler -= value;
            }
        }

        /// <summary>Sets the date (month 0-11); a change tells the listener, as on Android.</summary>
        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            // A day past the month's end is clamped to its last day here, so day 31 of a 30-day
            // month gives day 30. Android's lenient calendar rolls over instead, giving day 1 of
            // the next month.
            var date = new DateTime(year, month + 1, 1).AddDays(Math.Min(dayOfMonth, DateTime.DaysInMonth(year, month + 1)) - 1);
            if (date.Year == Year && date.Month - 1 == Month && date.Day == DayOfMonth)
                return;
            Year = date.Year;
            Month = date.Month - 1;
            DayOfMonth = date.Day;
            _listener?.OnDateChanged(this, Year, Month, DayOfMonth);
        }
    }

    #endregion
}

namespace Android.Util
{
    // Here rather than in Util.cs because only the text views' sizes take it.
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5,
    }
}
