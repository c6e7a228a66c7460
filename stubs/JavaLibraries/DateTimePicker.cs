// Stand-in for the Java side of the date/time picker library (com.calrario.materialdatetimepicker):
// a picker keeps its date or time and its listener; when it is answered (by the device's input) the
// listener gets the picked values, month zero-based as the app passes it, and the dialog closes.
using System;
using AndroidX.Fragment.App;
using Java.Interop;

namespace JavaLibraries.Picker
{
    [JavaClass("com/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay")]
    public sealed class CalendarDay
    {
        internal CalendarDay(int year, int month, int day)
        {
            Year = year;
            Month = month;
            Day = day;
        }

        [JavaMember("year.I")]
        public int Year { get; set; }

        [JavaMember("month.I")]
        public int Month { get; set; }

        [JavaMember("day.I")]
        public int Day { get; set; }
    }

    /// <summary>What both pickers share: the listener, the look, and closing after an answer.</summary>
    public abstract class Picker : Device.IPicker
    {
        protected Picker(IntPtr listener) { Listener = listener; }

        public IntPtr Listener { get; protected set; }
        public bool ThemeDark { get; protected set; }
        public string AccentColor { get; protected set; }

        public abstract string Describe();

        public abstract void Answer(string value);

        protected void Close()
        {
            if (JavaSide.Peer(JavaSide.HandleOf(this)) is DialogFragment dialog)
                dialog.Dismiss();
        }
    }

    [JavaClass("com/calrario/materialdatetimepicker/date/DatePickerDialog")]
    public sealed class DatePickerDialog : Picker
    {
        DatePickerDialog(IntPtr listener, int year, int month, int day) : base(listener)
        {
            Selected = new CalendarDay(year, month, day);
        }

        [JavaMember("newInstance.(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateSetListener;III)Lcom/calrario/materialdatetimepicker/date/DatePickerDialog;")]
        public static DatePickerDialog NewInstance(IntPtr listener, int year, int monthOfYear, int dayOfMonth) =>
            new DatePickerDialog(listener, year, monthOfYear, dayOfMonth);

        [JavaMember("getSelectedDay.()Lcom/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay;")]
        public CalendarDay Selected { get; }

        [JavaMember("setThemeDark.(Z)V")]
        public void SetThemeDark(bool themeDark) => ThemeDark = themeDark;

        [JavaMember("setAccentColor.(Ljava/lang/String;)V")]
        public void SetAccentColor(string color) => AccentColor = color;

        [JavaMember("setOnDateSetListener.(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateSetListener;)V")]
        public void SetOnDateSetListener(IntPtr listener) => Listener = listener;

        public override string Describe() => $"date {Selected.Year:D4}-{Selected.Month + 1:D2}-{Selected.Day:D2}";

        /// <summary>The device's answer, yyyy-MM-dd.</summary>
        public override void Answer(string value)
        {
            var date = DateTime.ParseExact(value, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            Pick(date.Year, date.Month - 1, date.Day);
        }

        /// <summary>The user picked a day (month zero-based) and confirmed it.</summary>
        public void Pick(int year, int monthOfYear, int dayOfMonth)
        {
            Selected.Year = year;
            Selected.Month = monthOfYear;
            Selected.Day = dayOfMonth;
            if (Listener != IntPtr.Zero)
                JavaSide.CallManaged(Listener, "onDateSet", "(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog;III)V",
                    this, year, monthOfYear, dayOfMonth);
            Close();
        }
    }

    [JavaClass("com/calrario/materialdatetimepicker/time/TimePickerDialog")]
    public sealed class TimePickerDialog : Picker
    {
        TimePickerDialog(IntPtr listener, int hourOfDay, int minute, bool is24HourMode) : base(listener)
        {
            Hour = hourOfDay;
            Minute = minute;
            Is24HourMode = is24HourMode;
        }

        public int Hour { get; private set; }
        public int Minute { get; private set; }
        public int Second { get; private set; }
        public bool Is24HourMode { get; }

        [JavaMember("newInstance.(Lcom/calrario/materialdatetimepicker/time/TimePickerDialog$OnTimeSetListener;IIZ)Lcom/calrario/materialdatetimepicker/time/TimePickerDialog;")]
        public static TimePickerDialog NewInstance(IntPtr listener, int hourOfDay, int minute, bool is24HourMode) =>
            new TimePickerDialog(listener, hourOfDay, minute, is24HourMode);

        public override string Describe() => $"time {Hour:D2}:{Minute:D2}";

        /// <summary>The device's answer, HH:mm.</summary>
        public override void Answer(string value)
        {
            var parts = value.Split(':');
            Pick(int.Parse(parts[0]), int.Parse(parts[1]));
        }

        /// <summary>The user picked a time and confirmed it. There is no dial view here, so the listener's view is null.</summary>
        public void Pick(int hourOfDay, int minute, int second = 0)
        {
            Hour = hourOfDay;
            Minute = minute;
            Second = second;
            if (Listener != IntPtr.Zero)
                JavaSide.CallManaged(Listener, "onTimeSet", "(Lcom/calrario/materialdatetimepicker/time/RadialPickerLayout;III)V",
                    IntPtr.Zero, hourOfDay, minute, second);
            Close();
        }
    }
}
