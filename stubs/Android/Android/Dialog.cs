// Stand-in for Android.App.Dialog and AlertDialog of Mono.Android: a dialog that the device shows
// on its screen while it is open, with the buttons and items that the user can tap.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// Show and Dismiss hand dialogs to the device, and the Perform methods drive their buttons,
    /// items and back key; the builder queues setup steps and runs them in order on Create.
    /// </summary>
    [Register("android/app/Dialog", DoNotGenerateAcw = true)]
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        IDialogInterfaceOnKeyListener _keyListener;

        public Dialog(Context context) : this(context, 0) { }

        /// <summary>
        /// themeResId is ignored.
        /// </summary>
        public Dialog(Context context, int themeResId)
        {
            Context = context;
        }

        public Context Context { get; }
        public Window Window => _window ??= new Window(Context);

        Window _window;
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public string Title { get; private set; }

        /// <summary>The view the dialog shows, if it has one.</summary>
        public View ContentView { get; private set; }

        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;

        public void SetTitle(string title) => Title = title;
        public void SetTitle(int titleId) => Title = Context.Resources.GetString(titleId);
        public void SetCancelable(bool flag) => Cancelable = flag;
        public void SetContentView(View view) => ContentView = view;
        public void SetContentView(int layoutResId) => ContentView = LayoutInflater.From(Context).Inflate(layoutResId, null, false);
        public void SetOnKeyListener(IDialogInterfaceOnKeyListener listener) => _keyListener = listener;

        public View FindViewById(int id) => ContentView?.FindViewById(id);

        public virtual void Show()
        {
            if (IsShowing)
                return;
            IsShowing = true;
            Device.Phone.ShowDialog(this);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            Device.Phone.HideDialog(this);
            // The dismiss handlers run synchronously here; Android posts them as a message that
            // runs later on the dialog's thread.
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            // Raised on every call, even when the dialog is already closed, whereas Android sends
            // the cancel message only the first time.
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        /// <summary>The back key on an open dialog: its key listener first, then cancel if it may be cancelled.</summary>
        public virtual void PerformBack()
        {
            if (_keyListener != null && _keyListener.OnKey(this, Keycode.Back, new KeyEvent(KeyEventActions.Up, Keycode.Back)))
                return;
            if (Cancelable)
                Cancel();
        }
    }

    [Register("android/app/AlertDialog", DoNotGenerateAcw = true)]
    public class AlertDialog : Dialog
    {
        public const int ButtonPositive = -1;
        public const int ButtonNegative = -2;
        public const int ButtonNeutral = -3;

        readonly Dictionary<int, (string text, EventHandler<DialogClickEventArgs> handler)> _buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();

        protected AlertDialog(Context context, int themeResId) : base(context, themeResId) { }

        public string Message { get; private set; }
        public IReadOnlyList<string> Items { get; private set; } = Array.Empty<string>();
        public bool[] CheckedItems { get; private set; }
        EventHandler<DialogMultiChoiceClickEventArgs> _multiChoice;

        /// <summary>The buttons' texts by which (ButtonPositive, ButtonNegative, ButtonNeutral).</summary>
        public IReadOnlyDictionary<int, string> Buttons => _buttons.ToDictionary(b => b.Key, b => b.Value.text);

        /// <summary>A tap on a button: its handler runs, then the dialog closes.</summary>
        public void PerformButtonClick(int which)
        {
            if (!_buttons.TryGetValue(which, out var button))
                throw new ArgumentException("The dialog has no such button");
            button.handler?.Invoke(this, new DialogClickEventArgs(which));
            Dismiss();
        }

        /// <summary>A tap on a multi-choice item toggles it.</summary>
        public void PerformItemClick(int position)
        {
            CheckedItems[position] = !CheckedItems[position];
            _multiChoice?.Invoke(this, new DialogMultiChoiceClickEventArgs(position, CheckedItems[position]));
        }

        public class Builder
        {
            readonly Context _context;
            readonly int _themeResId;
            readonly List<Action<AlertDialog>> _setup = new List<Action<AlertDialog>>();

            public Builder(Context context) : this(context, 0) { }

            public Builder(Context context, int themeResId)
            {
                _context = context;
                _themeResId = themeResId;
            }

            string Text(int resId) => _context.Resources.GetString(resId);

            Builder With(Action<AlertDialog> setup)
            {
                _setup.Add(setup);
                return this;
            }

            public Builder SetTitle(int titleId) => SetTitle(Text(titleId));
            public Builder SetTitle(string title) => With(d => d.SetTitle(title));
            public Builder SetMessage(int messageId) => SetMessage(Text(messageId));
            public Builder SetMessage(string message) => With(d => d.Message = message);
            /// <summary>
            /// The icon is ignored, unlike Android, which shows it beside the title.
            /// </summary>
            public Builder SetIcon(int iconId) => this;
            public Builder SetIconAttribute(int attrId) => this;
            public Builder SetCancelable(bool cancelable) => With(d => d.SetCancelable(cancelable));
            public Builder SetView(View view) => With(d => d.SetContentView(view));
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(Text(textId), handler);
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => With(d => d._buttons[ButtonPositive] = (text, handler));
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(Text(textId), handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => With(d => d._buttons[ButtonNegative] = (text, handler));
            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNeutralButton(Text(textId), handler);
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => With(d => d._buttons[ButtonNeutral] = (text, handler));

            public Builder SetMultiChoiceItems(Java.Lang.ICharSequence[] items, bool[] checkedItems, EventHandler<DialogMultiChoiceClickEventArgs> handler) =>
                With(d =>
                {
                    d.Items = items.Select(i => i.ToString()).ToList();
                    d.CheckedItems = checkedItems ?? new bool[items.Length];
                    d._multiChoice = handler;
                });

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(_context, _themeResId);
                foreach (var setup in _setup)
                    setup(dialog);
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}

namespace Android.Content
{
    public interface IDialogInterfaceOnKeyListener : Android.Runtime.IJavaObject
    {
        bool OnKey(IDialogInterface dialog, Android.Views.Keycode keyCode, Android.Views.KeyEvent e);
    }

    public class DialogMultiChoiceClickEventArgs : EventArgs
    {
        public DialogMultiChoiceClickEventArgs(int which, bool isChecked)
        {
            Which = which;
            IsChecked = isChecked;
        }

        public int Which { get; }
        public bool IsChecked { get; }
    }
}

namespace Android.App
{
    /// <summary>The platform's date dialog: a date picker with OK and cancel; the device answers it like any picker.</summary>
    [Register("android/app/DatePickerDialog", DoNotGenerateAcw = true)]
    public class DatePickerDialog : AlertDialog, Device.IPicker
    {
        public interface IOnDateSetListener : IJavaObject
        {
            void OnDateSet(Android.Widget.DatePicker view, int year, int month, int dayOfMonth);
        }

        readonly IOnDateSetListener _listener;

        /// <summary>
        /// No buttons are set, so Buttons is empty and PerformButtonClick throws, whereas Android's
        /// date dialog has OK and Cancel buttons; Answer stands in for picking and confirming a
        /// day.
        /// </summary>
        public DatePickerDialog(Context context, int themeResId, IOnDateSetListener listener, int year, int monthOfYear, int dayOfMonth)
            : base(context, themeResId)
        {
            _listener = listener;
            DatePicker = new Android.Widget.DatePicker(context);
            DatePicker.UpdateDate(year, monthOfYear, dayOfMonth);
        }

        public Android.Widget.DatePicker DatePicker { get; }

        public string Describe() => $"date {DatePicker.Year:D4}-{DatePicker.Month + 1:D2}-{DatePicker.DayOfMonth:D2}";

        /// <summary>The user picks a day (yyyy-MM-dd) and confirms it.</summary>
        public void Answer(string value)
        {
            var date = DateTime.ParseExact(value, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            DatePicker.UpdateDate(date.Year, date.Month - 1, date.Day);
            _listener?.OnDateSet(DatePicker, date.Year, date.Month - 1, date.Day);
            Dismiss();
        }
    }
}
