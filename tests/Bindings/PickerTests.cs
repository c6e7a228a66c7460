/*
 * Exercises the date and time picker binding. A dialog is shown into a FragmentManager and a pick
 * is made on the Java side. The test then checks what reaches the .NET listener and that the
 * dialog is gone afterwards. The date test sets a new listener on the dialog it found by tag, as a
 * recreated screen does.
 */
using System;
using AndroidX.Fragment.App;
using Com.Calrario.Materialdatetimepicker.Date;
using Com.Calrario.Materialdatetimepicker.Time;
using Java.Interop;
using Xunit;

namespace CustomsHandbook.Tests.Bindings
{
    /// <summary>The picker binding, called the way the app's date fields call it.</summary>
    public class PickerTests
    {
        class DateListener : Java.Lang.Object, DatePickerDialog.IOnDateSetListener
        {
            /// <summary>
            /// Keeps the dialog as well, so the test can see that the callback names the dialog it
            /// was set on.
            /// </summary>
            public (DatePickerDialog view, int year, int month, int day) Picked;
            public void OnDateSet(DatePickerDialog view, int year, int monthOfYear, int dayOfMonth) => Picked = (view, year, monthOfYear, dayOfMonth);
        }

        class TimeListener : Java.Lang.Object, TimePickerDialog.IOnTimeSetListener
        {
            public (int hour, int minute) Picked;
            /// <summary>
            /// The seconds argument is dropped; only hour and minute are kept.
            /// </summary>
            public void OnTimeSet(RadialPickerLayout view, int hourOfDay, int minute, int second) => Picked = (hourOfDay, minute);
        }

        [Fact]
        public void PickedDateReachesTheListenerThatTheRestoredDialogWasGiven()
        {
            var manager = new FragmentManager();
            // The test never looks at this first listener; it checks only the one set on the
            // dialog found below.
            var dpd = DatePickerDialog.NewInstance(new DateListener(), 2026, 11, 14);
            dpd.SetThemeDark(true);
            dpd.SetAccentColor("#0E7AC4");
            dpd.Show(manager, "dpd");

            // Looked up by the tag given to Show, the way a screen finds the dialog again after a
            // restore.
            var found = (DatePickerDialog)manager.FindFragmentByTag("dpd");
            var listener = new DateListener();
            found.SetOnDateSetListener(listener);
            // The found dialog still carries the date it was created with.
            Assert.Equal((2026, 11, 14), (found.SelectedDay.Year, found.SelectedDay.Month, found.SelectedDay.Day));

            ((JavaLibraries.Picker.DatePickerDialog)JavaSide.Of(found)).Pick(2027, 0, 31);

            Assert.Same(found, listener.Picked.view);
            Assert.Equal((2027, 0, 31), (listener.Picked.year, listener.Picked.month, listener.Picked.day));
            // Picking closes the dialog, so it can no longer be found by its tag.
            Assert.Null(manager.FindFragmentByTag("dpd"));
        }

        [Fact]
        public void PickedTimeReachesTheTimeListener()
        {
            var manager = new FragmentManager();
            var listener = new TimeListener();
            var tpd = TimePickerDialog.NewInstance(listener, 9, 30, true);
            tpd.Show(manager, "tpd");

            ((JavaLibraries.Picker.TimePickerDialog)JavaSide.Of(tpd)).Pick(18, 45);

            // The values passed to Pick arrive unchanged in the listener.
            Assert.Equal((18, 45), listener.Picked);
            Assert.Null(manager.FindFragmentByTag("tpd"));
        }
    }
}
