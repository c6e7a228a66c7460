/*
 * Date picker dialog fragment that keeps its date in a ViewModel so the date survives recreation
 * of the fragment. NewInstance stores the starting date in plain fields. OnCreate copies those
 * fields into the ViewModel only on first creation, because a recreated fragment has lost them
 * while the ViewModel has kept its values. OnSaveInstanceState writes the picker's current date
 * back, and OnCreateDialog builds the dialog from the ViewModel.
 */
using Android.App;
using Android.OS;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using Java.Lang;

namespace ru.meldenix.customs.handbook.Utils
{
    internal class DatePickerDialogFragment : DialogFragment
    {
        private DatePickerViewModel _datePickerViewModel;
        /// <summary>
        /// This is a plain field that the class does not restore after recreation;
        /// SetOnDateSetListener lets the host attach the listener again.
        /// </summary>
        private DatePickerDialog.IOnDateSetListener _listener;
        private int _year;
        private int _month;
        private int _dayOfMonth;

        /// <summary>
        /// These properties go through the ViewModel, so they only work once OnCreate has fetched
        /// it.
        /// </summary>
        public int Year { get => _datePickerViewModel.Year;
                          set => _datePickerViewModel.Year = value; }
        public int Month { get => _datePickerViewModel.Month;
                           set => _datePickerViewModel.Month = value; }
        public int DayOfMonth { get => _datePickerViewModel.DayOfMonth;
                                set => _datePickerViewModel.DayOfMonth = value; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The ViewModel is scoped to this fragment, so the same instance comes back after a
            // configuration change.
            _datePickerViewModel = (DatePickerViewModel)new ViewModelProvider(this).Get(Class.FromType(typeof(DatePickerViewModel)));
            if (savedInstanceState == null)
            {
                Year = _year;
                Month = _month;
                DayOfMonth = _dayOfMonth;
            }
        }

        /// <summary>
        /// The month is passed straight to DatePickerDialog, which counts months from zero.
        /// </summary>
        public static DatePickerDialogFragment NewInstance(DatePickerDialog.IOnDateSetListener listener, int year, int month, int dayOfMonth)
        {
            return new DatePickerDialogFragment { _listener = listener,  _year = year, _month = month, _dayOfMonth = dayOfMonth };
        }

        public void SetOnDateSetListener(DatePickerDialog.IOnDateSetListener listener)
        {
            _listener = listener;
        }

        public override Dialog OnCreateDialog(Bundle state)
        {
            // Falls back to the application context when the fragment is not attached to an
            // activity.
            return new DatePickerDialog(Activity ?? Application.Context, Tools.DateDialogColorTheme(), _listener, Year, Month, DayOfMonth);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            if (Dialog != null)
            {
                // Captures the date the user has scrolled to, so the rebuilt dialog opens on it
                // rather than on the starting date.
                Year = ((DatePickerDialog)Dialog).DatePicker.Year;
                Month = ((DatePickerDialog)Dialog).DatePicker.Month;
                DayOfMonth = ((DatePickerDialog)Dialog).DatePicker.DayOfMonth;
            }
        }

        private class DatePickerViewModel : ViewModel
        {
            public int Year { get; set; }
            public int Month { get; set; }
            public int DayOfMonth { get; set; }
        }
    }
}
