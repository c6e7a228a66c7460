/*
 * Declares the C# face of the Java interface
 * com/calrario/materialdatetimepicker/date/DatePickerController, so managed code can call a Java
 * implementation or supply its own to Java. Each member is tied to one Java method by its Register
 * attribute, which gives the Java method name, the JNI signature and a connector that names a
 * handler on IDatePickerControllerInvoker. The interface-level Register names that same invoker
 * type for Java objects known only through this interface. Read-only properties report display and
 * range state, while the methods check ranges, report selections, manage date-change listeners and
 * request vibration. Any implementation must also satisfy IJavaPeerable and IJavaObject, and
 * IDisposable lets callers release it.
 */
using Android.Runtime;
using Android.OS;
using Android.Views;

namespace Com.Calrario.Materialdatetimepicker.Date
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/interface[@name='DatePickerController']"
	[Register("com/calrario/materialdatetimepicker/date/DatePickerController", "", "Com.Calrario.Materialdatetimepicker.Date.IDatePickerControllerInvoker")]
	public interface IDatePickerController : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{
		/// <summary>
		/// Bound to getAccentColor with JNI signature ()I, meaning no arguments and a 32-bit Java
		/// int returned as a C# int. Only a getter is declared, so nothing here lets managed code
		/// change the color. The Java name and signature strings must match the Java method
		/// exactly, or the runtime lookup of that method fails.
		/// </summary>
		int AccentColor
		{
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/interface[@name='DatePickerController']/method[@name='getAccentColor' and count(parameter)=0]"
			[Register("getAccentColor", "()I", "GetGetAccentColorHandler:Com.Calrario.Materialdatetimepicker.Date.IDatePickerControllerInvoker, MaterialDatetimePicker")]
			get;
		}

		/// <summary>
		/// Bound to getEndDate, whose signature ()Ljava/util/Calendar; returns a java.util.Calendar
		/// object reference, surfaced here as Java.Util.Calendar. The declaration sets no rule on
		/// null results or on how the value compares with StartDate, so callers should not assume
		/// either.
		/// </summary>
		Java.Util.Calendar EndDate
		{
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/interface[@name='DatePickerController']/method[@name='getEndDate' and count(parameter)=0]"
			[Register("getEndDate", "()Ljava/util/Calendar;", "GetGetEndDateHandler:Com.Calrario.Materialdatetimepicker.Date.IDatePickerControllerInvoker, MaterialDatetimePicker")]
			get;
		}

		/// <summary>
		/// Bound to getFirstDayOfWeek with signature ()I. The value passes through as a plain int;
		/// this declaration neither maps it to a C# DayOfWeek nor checks its range.
		/// </summary>
		int FirstDayOfWeek
		{
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/interface[@name='DatePickerController']/method[@name='getFirstDayOfWeek' and count(parameter)=0]"
			[Register("getFirstDayOfWeek", "()I", "GetGetFirstDayOfWeekHandler:Com.Calrario.Materialdatetimepicker.Date.IDatePickerControllerInvoker, MaterialDatetimePicker")]
			get;
		}

		/// <summary>
		/// The Java method here is isThemeDark rather than a get-prefixed name, and its signature
		/// ()Z marks a Java boolean return, exposed as a C# bool.
		/// </summary>
		bool IsThemeDark
		{
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/interface[@name='DatePickerController']/method[@name='isThemeDark' and count(parameter)=0]"
			[Register("isThemeDark", "()Z", "GetIsThemeDarkHandler:Com.Calrario.Materialdatetimepicker.Date.IDatePickerControllerInvoker, MaterialDatetimePicker")]
			get;
		}

		/// <summary>
		/// Bound to getMaxYear with signature ()I. Nothing in this interface ties MaxYear to
		/// EndDate or requires it to be at least MinYear; each value comes from its own Java call.
		/// </summary>
		int MaxYear
		{
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/interface[@name='DatePickerController']/method[@name='getMaxYear' and count(parameter)=0]"
			[Register("getMaxYear", "()I", "GetGetMaxYearHandler:Com.Calrario.Materialdatetimepicker.Date.IDatePickerControllerInvoker, MaterialDatetimePicker")]
			get;
		}

		/// <summary>
		/// Bound to getMinYear with signature ()I. As with the other int properties, changing the
		/// Java return type would mean changing both the C# type and this signature string
		/// together.
		/// </summary>
		int MinYear
		{
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/interface[@name='DatePickerController']/method[@name='getMinYear' and count(parameter)=0]"
			[Register("getMinYear", "()I", "GetGetMinYearHandler:Com.Calrario.Materialdatetimepicker.Date.IDatePickerControllerInvoker, MaterialDatetimePicker")]
			get;
		}

		/// <summary>
		/// Bound to getSelectedDay. The $ in the return type MonthAdapter$CalendarDay is the JNI
		/// form of a nested class, so the C# type is MonthAdapter.CalendarDay rather than a
		/// Calendar like StartDate and EndDate.
		/// </summary>
		global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay SelectedDay
		{
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/interface[@name='DatePickerController']/method[@name='getSelectedDay' and count(parameter)=0]"
			[Register("getSelectedDay", "()Lcom/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay;", "GetGetSelectedDayHandler:Com.Calrario.Materialdatetimepicker.Date.IDatePickerControllerInvoker, MaterialDatetimePicker")]
			get;
		}

		/// <summary>
		/// Bound to getStartDate with the same signature shape as EndDate. The methods after it
		/// follow the same Register pattern: IsOutOfRange and OnDayOfMonthSelected each take three
		/// Java ints per signature (III), and the listener methods take a
		/// DatePickerDialog.IOnDateChangedListener, the nested Java type
		/// DatePickerDialog$OnDateChangedListener.
		/// </summary>
		Java.Util.Calendar StartDate
		{
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/interface[@name='DatePickerController']/method[@name='getStartDate' and count(parameter)=0]"
			[Register("getStartDate", "()Ljava/util/Calendar;", "GetGetStartDateHandler:Com.Calrario.Materialdatetimepicker.Date.IDatePickerControllerInvoker, MaterialDatetimePicker")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/interface[@name='DatePickerController']/method[@name='getHighlightedDays' and count(parameter)=0]"
		[Register("getHighlightedDays", "()[Ljava/util/Calendar;", "GetGetHighlightedDaysHandler:Com.Calrario.Materialdatetimepicker.Date.IDatePickerControllerInvoker, MaterialDatetimePicker")]
		global::Java.Util.Calendar[] GetHighlightedDays();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/interface[@name='DatePickerController']/method[@name='isOutOfRange' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register("isOutOfRange", "(III)Z", "GetIsOutOfRange_IIIHandler:Com.Calrario.Materialdatetimepicker.Date.IDatePickerControllerInvoker, MaterialDatetimePicker")]
		bool IsOutOfRange(int p0, int p1, int p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/interface[@name='DatePickerController']/method[@name='onDayOfMonthSelected' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register("onDayOfMonthSelected", "(III)V", "GetOnDayOfMonthSelected_IIIHandler:Com.Calrario.Materialdatetimepicker.Date.IDatePickerControllerInvoker, MaterialDatetimePicker")]
		void OnDayOfMonthSelected(int p0, int p1, int p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/interface[@name='DatePickerController']/method[@name='onYearSelected' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register("onYearSelected", "(I)V", "GetOnYearSelected_IHandler:Com.Calrario.Materialdatetimepicker.Date.IDatePickerControllerInvoker, MaterialDatetimePicker")]
		void OnYearSelected(int p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/interface[@name='DatePickerController']/method[@name='registerOnDateChangedListener' and count(parameter)=1 and parameter[1][@type='com.calrario.materialdatetimepicker.date.DatePickerDialog.OnDateChangedListener']]"
		[Register("registerOnDateChangedListener", "(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateChangedListener;)V", "GetRegisterOnDateChangedListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateChangedListener_Handler:Com.Calrario.Materialdatetimepicker.Date.IDatePickerControllerInvoker, MaterialDatetimePicker")]
		void RegisterOnDateChangedListener(global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateChangedListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/interface[@name='DatePickerController']/method[@name='tryVibrate' and count(parameter)=0]"
		[Register("tryVibrate", "()V", "GetTryVibrateHandler:Com.Calrario.Materialdatetimepicker.Date.IDatePickerControllerInvoker, MaterialDatetimePicker")]
		void TryVibrate();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/interface[@name='DatePickerController']/method[@name='unregisterOnDateChangedListener' and count(parameter)=1 and parameter[1][@type='com.calrario.materialdatetimepicker.date.DatePickerDialog.OnDateChangedListener']]"
		[Register("unregisterOnDateChangedListener", "(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateChangedListener;)V", "GetUnregisterOnDateChangedListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateChangedListener_Handler:Com.Calrario.Materialdatetimepicker.Date.IDatePickerControllerInvoker, MaterialDatetimePicker")]
		void UnregisterOnDateChangedListener(global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateChangedListener p0);
	}
}
