/*
 * Exposes a Java date-picker dialog fragment to C# through JNI. Each C# property or method packs
 * its arguments into JNI values and calls the Java member named by its __id key on this object's
 * Java peer, then wraps any returned Java reference as a managed object. The reverse path runs
 * through a cached delegate and a static n_ callback per member: when Java calls one of these
 * methods on an instance backed by a managed subclass, the callback resolves the managed wrapper
 * and runs the overridable C# member. Nested types carry the two Java listener interfaces:
 * invokers wrap Java-side listeners for C# callers, and implementors are Java-visible objects that
 * forward calls to C# delegates. The DateSet event shares one such implementor through a weak
 * reference and installs or removes it through SetOnDateSetListener.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Com.Calrario.Materialdatetimepicker.Date
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']"
	[global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/date/DatePickerDialog", DoNotGenerateAcw=true)]
	public class DatePickerDialog : global::AndroidX.Fragment.App.DialogFragment, global::Android.Views.View.IOnClickListener, global::Com.Calrario.Materialdatetimepicker.Date.IDatePickerController {
		/// <summary>
		/// Raw JNI handle of the Java class this type binds, read from the shared peer-member table
		/// so other code in the assembly can use it without another class lookup.
		/// </summary>
		internal static nint class_ref => _members.JniPeerType.PeerReference.Handle;
		/// <summary>
		/// Returns the static member table below, so base-class infrastructure resolves Java
		/// members against this class and not against a parent binding.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		/// <summary>
		/// Reports the Java class handle of this binding to the base peer machinery; it comes from
		/// the same table as class_ref, so both always name the same class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override nint ThresholdClass => _members.JniPeerType.PeerReference.Handle;

		/// <summary>
		/// Managed type paired with ThresholdClass, taken from the member table rather than from
		/// GetType(), so subclasses still report this binding's type.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType => _members.ManagedPeerType;

		/// <summary>
		/// Wraps an existing Java instance instead of creating one; the runtime calls it when a
		/// Java reference must be surfaced as this type, and transfer says whether the wrapper
		/// takes over the reference it is given.
		/// </summary>
		protected DatePickerDialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// One table per class that caches the Java class reference and the method IDs looked up by
		/// each "name.signature" key, so every call site below shares a single lookup per member.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calrario/materialdatetimepicker/date/DatePickerDialog", typeof (DatePickerDialog));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/constructor[@name='DatePickerDialog' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe DatePickerDialog () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When the runtime builds this object for a Java instance that already exists, the
			// handle is set before this constructor runs; returning here stops a second Java
			// object from being made for the same managed object.
			if (Handle != IntPtr.Zero)
				return;

			// GetType() rather than the declared type lets a managed subclass get an instance of
			// its own Java class; the first step gives back a local reference to the new object.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// Records the new Java object as this wrapper's peer before the Java constructor runs,
			// so any call back into managed code during construction finds this instance;
			// TransferLocalRef hands the local reference to the wrapper.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java no-argument constructor on the object that the first step allocated,
			// completing the two-step creation.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Cached delegate that Java calls for getAccentColor on managed subclasses; it stays null
		/// until the runtime first asks for the handler.
		/// </summary>
		static Delegate? cb_getAccentColor;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on the getter, so the runtime reaches it by name when
		/// binding native methods; that indirect use is why the unused-member warning is switched
		/// off around it.
		/// </summary>
		static Delegate GetGetAccentColorHandler ()
		{
			// The first request builds the wrapped delegate and later requests reuse it, so the
			// callback stays reachable and is not collected while Java still holds the native
			// registration.
			if (cb_getAccentColor == null)
				cb_getAccentColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetAccentColor);
			return cb_getAccentColor;
		}

		/// <summary>
		/// Entry point from Java for getAccentColor on an instance whose behaviour lives in managed
		/// code; the int result goes straight back as a JNI int.
		/// </summary>
		static int n_GetAccentColor (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer means the lookup only borrows native__this, which Java still owns; the
			// ! only silences the nullable warning and adds no runtime check.
			return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.AccentColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setAccentColor_I;
#pragma warning disable 0169
		static Delegate GetSetAccentColor_IHandler ()
		{
			if (cb_setAccentColor_I == null)
				cb_setAccentColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetAccentColor_I);
			return cb_setAccentColor_I;
		}

		/// <summary>
		/// Entry point from Java for setAccentColor(int); it assigns through the virtual property,
		/// so a managed override of the setter is what runs.
		/// </summary>
		static void n_SetAccentColor_I (IntPtr jnienv, IntPtr native__this, int color)
		{
			global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.AccentColor = color;
		}
#pragma warning restore 0169

		/// <summary>
		/// Int-based accent colour; the getter and setter map to two separate Java methods, and a
		/// string overload, SetAccentColor, also exists further down and calls a different Java
		/// signature.
		/// </summary>
		public virtual unsafe int AccentColor {
			[Register ("getAccentColor", "()I", "GetGetAccentColorHandler")]
			get {
				// The member-table key is name and JNI signature joined by a dot; it must match
				// the Java method exactly, or the lookup fails when the call is made.
				const string __id = "getAccentColor.()I";

				// Passing null as the argument pointer is allowed because the Java method takes no
				// parameters.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
			[Register ("setAccentColor", "(I)V", "GetSetAccentColor_IHandler")]
			set {
				const string __id = "setAccentColor.(I)V";
				// One JNI argument slot on the stack; it needs no heap allocation and lives only
				// until this setter returns, which is after the Java call has finished.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate? cb_getEndDate;
#pragma warning disable 0169
		static Delegate GetGetEndDateHandler ()
		{
			if (cb_getEndDate == null)
				cb_getEndDate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetEndDate);
			return cb_getEndDate;
		}

		/// <summary>
		/// Returns the managed EndDate to Java as a new local JNI reference that the JNI caller
		/// takes over.
		/// </summary>
		static IntPtr n_GetEndDate (IntPtr jnienv, IntPtr native__this)
		{
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle ( global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.EndDate);
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only: only a Java getter is registered for EndDate, so the value can only change
		/// through Java-side methods.
		/// </summary>
		public virtual unsafe global::Java.Util.Calendar? EndDate {
			[Register ("getEndDate", "()Ljava/util/Calendar;", "GetGetEndDateHandler")]
			get {
				const string __id = "getEndDate.()Ljava/util/Calendar;";

				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef makes the wrapper take over the local reference returned by
				// Java, so it is not leaked; a Java null comes back as a C# null.
				return global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getFirstDayOfWeek;
#pragma warning disable 0169
		static Delegate GetGetFirstDayOfWeekHandler ()
		{
			if (cb_getFirstDayOfWeek == null)
				cb_getFirstDayOfWeek = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetFirstDayOfWeek);
			return cb_getFirstDayOfWeek;
		}

		static int n_GetFirstDayOfWeek (IntPtr jnienv, IntPtr native__this)
		{
			// Like the other int callbacks, the value crosses JNI unchanged and no conversion or
			// range check is applied here.
			return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.FirstDayOfWeek;
		}
#pragma warning restore 0169

		static Delegate? cb_setFirstDayOfWeek_I;
#pragma warning disable 0169
		static Delegate GetSetFirstDayOfWeek_IHandler ()
		{
			if (cb_setFirstDayOfWeek_I == null)
				cb_setFirstDayOfWeek_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetFirstDayOfWeek_I);
			return cb_setFirstDayOfWeek_I;
		}

		static void n_SetFirstDayOfWeek_I (IntPtr jnienv, IntPtr native__this, int startOfWeek)
		{
			global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.FirstDayOfWeek = startOfWeek;
		}
#pragma warning restore 0169

		/// <summary>
		/// Gets and sets the first-day-of-week value on the Java side; any int is passed through
		/// as-is, and only the Java code decides which values it accepts.
		/// </summary>
		public virtual unsafe int FirstDayOfWeek {
			[Register ("getFirstDayOfWeek", "()I", "GetGetFirstDayOfWeekHandler")]
			get {
				const string __id = "getFirstDayOfWeek.()I";

				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
			[Register ("setFirstDayOfWeek", "(I)V", "GetSetFirstDayOfWeek_IHandler")]
			set {
				const string __id = "setFirstDayOfWeek.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate? cb_isThemeDark;
#pragma warning disable 0169
		static Delegate GetIsThemeDarkHandler ()
		{
			if (cb_isThemeDark == null)
				cb_isThemeDark = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsThemeDark);
			return cb_isThemeDark;
		}

		/// <summary>
		/// A Java boolean arrives and leaves as a C# bool through the delegate's signature; no
		/// extra conversion happens here.
		/// </summary>
		static bool n_IsThemeDark (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.IsThemeDark;
		}
#pragma warning restore 0169

		/// <summary>
		/// Getter only; the matching write goes through the separate SetThemeDark method, not a
		/// property setter.
		/// </summary>
		public virtual unsafe bool IsThemeDark {
			[Register ("isThemeDark", "()Z", "GetIsThemeDarkHandler")]
			get {
				const string __id = "isThemeDark.()Z";

				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getMaxDate;
#pragma warning disable 0169
		static Delegate GetGetMaxDateHandler ()
		{
			if (cb_getMaxDate == null)
				cb_getMaxDate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMaxDate);
			return cb_getMaxDate;
		}

		static IntPtr n_GetMaxDate (IntPtr jnienv, IntPtr native__this)
		{
			// Hands the MaxDate calendar back to Java as a fresh local reference; a null property
			// value gives a null JNI handle.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle ( global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.MaxDate);
		}
#pragma warning restore 0169

		static Delegate? cb_setMaxDate_Ljava_util_Calendar_;
#pragma warning disable 0169
		static Delegate GetSetMaxDate_Ljava_util_Calendar_Handler ()
		{
			if (cb_setMaxDate_Ljava_util_Calendar_ == null)
				cb_setMaxDate_Ljava_util_Calendar_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetMaxDate_Ljava_util_Calendar_);
			return cb_setMaxDate_Ljava_util_Calendar_;
		}

		/// <summary>
		/// Resolves both the dialog and the incoming calendar without taking their references,
		/// because Java still owns them for the duration of the call.
		/// </summary>
		static void n_SetMaxDate_Ljava_util_Calendar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_calendar)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// A null native_calendar resolves to a C# null here and is passed on unchanged to the
			// setter.
			global::Java.Util.Calendar? calendar = global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (native_calendar, JniHandleOwnership.DoNotTransfer);
			__this.MaxDate = calendar;
		}
#pragma warning restore 0169

		/// <summary>
		/// Maximum date as a Java Calendar; getter and setter are separate Java methods, and each
		/// value crosses JNI as an object reference, not as a copy of its fields.
		/// </summary>
		public virtual unsafe global::Java.Util.Calendar? MaxDate {
			[Register ("getMaxDate", "()Ljava/util/Calendar;", "GetGetMaxDateHandler")]
			get {
				const string __id = "getMaxDate.()Ljava/util/Calendar;";

				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setMaxDate", "(Ljava/util/Calendar;)V", "GetSetMaxDate_Ljava_util_Calendar_Handler")]
			set {
				const string __id = "setMaxDate.(Ljava/util/Calendar;)V";
				// The finally block runs even if the Java call throws, so the value is always kept
				// alive up to the end of the call.
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value becomes a JNI null reference; otherwise the wrapper's own
					// handle is passed, which stays valid only while the wrapper is alive.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps the managed Calendar reachable until the Java call has returned, so
					// its handle cannot be released by a finalizer mid-call.
					GC.KeepAlive (value);
				}
			}
		}

		static Delegate? cb_getMaxYear;
#pragma warning disable 0169
		static Delegate GetGetMaxYearHandler ()
		{
			if (cb_getMaxYear == null)
				cb_getMaxYear = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMaxYear);
			return cb_getMaxYear;
		}

		static int n_GetMaxYear (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.MaxYear;
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only maximum year straight from Java; SetYearRange is the only setter for the year
		/// range in this class.
		/// </summary>
		public virtual unsafe int MaxYear {
			[Register ("getMaxYear", "()I", "GetGetMaxYearHandler")]
			get {
				const string __id = "getMaxYear.()I";

				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getMinDate;
#pragma warning disable 0169
		static Delegate GetGetMinDateHandler ()
		{
			if (cb_getMinDate == null)
				cb_getMinDate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMinDate);
			return cb_getMinDate;
		}

		/// <summary>
		/// Same return path as the other Calendar getters: a new local reference, or a null handle
		/// when MinDate is null.
		/// </summary>
		static IntPtr n_GetMinDate (IntPtr jnienv, IntPtr native__this)
		{
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle ( global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.MinDate);
		}
#pragma warning restore 0169

		static Delegate? cb_setMinDate_Ljava_util_Calendar_;
#pragma warning disable 0169
		static Delegate GetSetMinDate_Ljava_util_Calendar_Handler ()
		{
			if (cb_setMinDate_Ljava_util_Calendar_ == null)
				cb_setMinDate_Ljava_util_Calendar_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetMinDate_Ljava_util_Calendar_);
			return cb_setMinDate_Ljava_util_Calendar_;
		}

		/// <summary>
		/// Mirrors the MaxDate callback: both references are borrowed, and a null calendar is
		/// allowed through.
		/// </summary>
		static void n_SetMinDate_Ljava_util_Calendar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_calendar)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Util.Calendar? calendar = global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (native_calendar, JniHandleOwnership.DoNotTransfer);
			__this.MinDate = calendar;
		}
#pragma warning restore 0169

		/// <summary>
		/// Minimum date, marshalled in the same way as MaxDate: null maps to a JNI null, and the
		/// wrapper is kept alive across the call.
		/// </summary>
		public virtual unsafe global::Java.Util.Calendar? MinDate {
			[Register ("getMinDate", "()Ljava/util/Calendar;", "GetGetMinDateHandler")]
			get {
				const string __id = "getMinDate.()Ljava/util/Calendar;";

				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setMinDate", "(Ljava/util/Calendar;)V", "GetSetMinDate_Ljava_util_Calendar_Handler")]
			set {
				const string __id = "setMinDate.(Ljava/util/Calendar;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		static Delegate? cb_getMinYear;
#pragma warning disable 0169
		static Delegate GetGetMinYearHandler ()
		{
			if (cb_getMinYear == null)
				cb_getMinYear = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMinYear);
			return cb_getMinYear;
		}

		static int n_GetMinYear (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.MinYear;
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only minimum year; the int comes back unchanged from the Java getter.
		/// </summary>
		public virtual unsafe int MinYear {
			[Register ("getMinYear", "()I", "GetGetMinYearHandler")]
			get {
				const string __id = "getMinYear.()I";

				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getSelectedDay;
#pragma warning disable 0169
		static Delegate GetGetSelectedDayHandler ()
		{
			if (cb_getSelectedDay == null)
				cb_getSelectedDay = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSelectedDay);
			return cb_getSelectedDay;
		}

		/// <summary>
		/// Returns the managed SelectedDay to Java as a new local reference of the nested
		/// MonthAdapter.CalendarDay class.
		/// </summary>
		static IntPtr n_GetSelectedDay (IntPtr jnienv, IntPtr native__this)
		{
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle ( global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.SelectedDay);
		}
#pragma warning restore 0169

		/// <summary>
		/// Selected day, wrapped as the binding of the nested Java MonthAdapter.CalendarDay class;
		/// a Java null gives a C# null.
		/// </summary>
		public virtual unsafe global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay? SelectedDay {
			[Register ("getSelectedDay", "()Lcom/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay;", "GetGetSelectedDayHandler")]
			get {
				const string __id = "getSelectedDay.()Lcom/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay;";

				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getStartDate;
#pragma warning disable 0169
		static Delegate GetGetStartDateHandler ()
		{
			if (cb_getStartDate == null)
				cb_getStartDate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetStartDate);
			return cb_getStartDate;
		}

		static IntPtr n_GetStartDate (IntPtr jnienv, IntPtr native__this)
		{
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle ( global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.StartDate);
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only start date, returned and owned in the same way as EndDate.
		/// </summary>
		public virtual unsafe global::Java.Util.Calendar? StartDate {
			[Register ("getStartDate", "()Ljava/util/Calendar;", "GetGetStartDateHandler")]
			get {
				const string __id = "getStartDate.()Ljava/util/Calendar;";

				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_autoDismiss_Z;
#pragma warning disable 0169
		/// <summary>
		/// Connector for autoDismiss(boolean); it caches an Action-shaped delegate because the Java
		/// method returns void.
		/// </summary>
		static Delegate GetAutoDismiss_ZHandler ()
		{
			if (cb_autoDismiss_Z == null)
				cb_autoDismiss_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_AutoDismiss_Z);
			return cb_autoDismiss_Z;
		}

		/// <summary>
		/// Forwards a Java call on a managed-backed instance to the virtual AutoDismiss, so managed
		/// overrides run.
		/// </summary>
		static void n_AutoDismiss_Z (IntPtr jnienv, IntPtr native__this, bool autoDismiss)
		{
			global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.AutoDismiss (autoDismiss);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='autoDismiss' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("autoDismiss", "(Z)V", "GetAutoDismiss_ZHandler")]
		public virtual unsafe void AutoDismiss (bool autoDismiss)
		{
			// Calls Java autoDismiss with one boolean; any effect on dismissal is decided entirely
			// by the Java method.
			const string __id = "autoDismiss.(Z)V";

			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (autoDismiss);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_dismissOnPause_Z;
#pragma warning disable 0169
		static Delegate GetDismissOnPause_ZHandler ()
		{
			if (cb_dismissOnPause_Z == null)
				cb_dismissOnPause_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_DismissOnPause_Z);
			return cb_dismissOnPause_Z;
		}

		static void n_DismissOnPause_Z (IntPtr jnienv, IntPtr native__this, bool dismissOnPause)
		{
			global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.DismissOnPause (dismissOnPause);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='dismissOnPause' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("dismissOnPause", "(Z)V", "GetDismissOnPause_ZHandler")]
		public virtual unsafe void DismissOnPause (bool dismissOnPause)
		{
			// Calls Java dismissOnPause with one boolean, using the same single-slot argument
			// pattern as AutoDismiss.
			const string __id = "dismissOnPause.(Z)V";

			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (dismissOnPause);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_getDisabledDays;
#pragma warning disable 0169
		static Delegate GetGetDisabledDaysHandler ()
		{
			if (cb_getDisabledDays == null)
				cb_getDisabledDays = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDisabledDays);
			return cb_getDisabledDays;
		}

		/// <summary>
		/// Converts the managed array returned by GetDisabledDays into a new Java Calendar array
		/// and returns its handle to Java.
		/// </summary>
		static IntPtr n_GetDisabledDays (IntPtr jnienv, IntPtr native__this)
		{
			return global::Android.Runtime.JNIEnv.NewArray ( global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.GetDisabledDays ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='getDisabledDays' and count(parameter)=0]"
		[Register ("getDisabledDays", "()[Ljava/util/Calendar;", "GetGetDisabledDaysHandler")]
		public virtual unsafe global::Java.Util.Calendar[] GetDisabledDays ()
		{
			// Returns a managed array built from the Java array; element wrappers refer to the
			// same Java Calendar objects.
			const string __id = "getDisabledDays.()[Ljava/util/Calendar;";

			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// GetArray copies the Java array's elements into a new managed array and takes over
			// the local array reference, so later writes to the returned array are not seen by
			// Java.
			return (global::Java.Util.Calendar[]) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Java.Util.Calendar));
		}

		static Delegate? cb_getHighlightedDays;
#pragma warning disable 0169
		static Delegate GetGetHighlightedDaysHandler ()
		{
			if (cb_getHighlightedDays == null)
				cb_getHighlightedDays = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetHighlightedDays);
			return cb_getHighlightedDays;
		}

		static IntPtr n_GetHighlightedDays (IntPtr jnienv, IntPtr native__this)
		{
			// Same array conversion as the disabled-days callback, applied to GetHighlightedDays.
			return global::Android.Runtime.JNIEnv.NewArray ( global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.GetHighlightedDays ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='getHighlightedDays' and count(parameter)=0]"
		[Register ("getHighlightedDays", "()[Ljava/util/Calendar;", "GetGetHighlightedDaysHandler")]
		public virtual unsafe global::Java.Util.Calendar[] GetHighlightedDays ()
		{
			// Fetches the highlighted days as a managed copy of the Java array; the array itself
			// is a snapshot, even though its Calendar elements are shared.
			const string __id = "getHighlightedDays.()[Ljava/util/Calendar;";

			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return (global::Java.Util.Calendar[]) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Java.Util.Calendar));
		}

		static Delegate? cb_getSelectableDays;
#pragma warning disable 0169
		static Delegate GetGetSelectableDaysHandler ()
		{
			if (cb_getSelectableDays == null)
				cb_getSelectableDays = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSelectableDays);
			return cb_getSelectableDays;
		}

		static IntPtr n_GetSelectableDays (IntPtr jnienv, IntPtr native__this)
		{
			// Same array conversion as the other day-list callbacks, applied to GetSelectableDays.
			return global::Android.Runtime.JNIEnv.NewArray ( global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.GetSelectableDays ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='getSelectableDays' and count(parameter)=0]"
		[Register ("getSelectableDays", "()[Ljava/util/Calendar;", "GetGetSelectableDaysHandler")]
		public virtual unsafe global::Java.Util.Calendar[] GetSelectableDays ()
		{
			// Fetches the selectable days as a managed copy of the Java array, in the same way as
			// the other day-list getters.
			const string __id = "getSelectableDays.()[Ljava/util/Calendar;";

			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return (global::Java.Util.Calendar[]) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Java.Util.Calendar));
		}

		/// <summary>
		/// The field name spells out the Java signature so that each overload gets its own cached
		/// delegate.
		/// </summary>
		static Delegate? cb_initialize_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateSetListener_III;
#pragma warning disable 0169
		static Delegate GetInitialize_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateSetListener_IIIHandler ()
		{
			if (cb_initialize_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateSetListener_III == null)
				cb_initialize_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateSetListener_III = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, int, int>) n_Initialize_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateSetListener_III);
			return cb_initialize_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateSetListener_III;
		}

		/// <summary>
		/// Java-to-managed path for initialize: it resolves the dialog and listener, then calls the
		/// virtual Initialize with the three ints unchanged.
		/// </summary>
		static void n_Initialize_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateSetListener_III (IntPtr jnienv, IntPtr native__this, IntPtr native_callBack, int year, int monthOfYear, int dayOfMonth)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The listener may be a Java object; in that case the lookup wraps it in the invoker
			// named by the interface's Register attribute, and null stays null.
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateSetListener? callBack = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateSetListener> (native_callBack, JniHandleOwnership.DoNotTransfer);
			__this.Initialize (callBack, year, monthOfYear, dayOfMonth);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='initialize' and count(parameter)=4 and parameter[1][@type='com.calrario.materialdatetimepicker.date.DatePickerDialog.OnDateSetListener'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("initialize", "(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateSetListener;III)V", "GetInitialize_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateSetListener_IIIHandler")]
		public virtual unsafe void Initialize (global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateSetListener? callBack, int year, int monthOfYear, int dayOfMonth)
		{
			// Calls Java initialize with a listener and three ints in the order year, monthOfYear,
			// dayOfMonth; the values are passed without validation.
			const string __id = "initialize.(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateSetListener;III)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				// A null callBack becomes a JNI null; a non-null one must be a Java-peered object,
				// because it is cast to Java.Lang.Object to read its handle.
				__args [0] = new JniArgumentValue ((callBack == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callBack).Handle);
				__args [1] = new JniArgumentValue (year);
				__args [2] = new JniArgumentValue (monthOfYear);
				__args [3] = new JniArgumentValue (dayOfMonth);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Only the listener needs KeepAlive, because the ints are copied into the argument
				// slots.
				GC.KeepAlive (callBack);
			}
		}

		static Delegate? cb_isOutOfRange_III;
#pragma warning disable 0169
		static Delegate GetIsOutOfRange_IIIHandler ()
		{
			if (cb_isOutOfRange_III == null)
				cb_isOutOfRange_III = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int, int, bool>) n_IsOutOfRange_III);
			return cb_isOutOfRange_III;
		}

		/// <summary>
		/// Returns the managed IsOutOfRange(int,int,int) result to Java as its boolean.
		/// </summary>
		static bool n_IsOutOfRange_III (IntPtr jnienv, IntPtr native__this, int year, int month, int day)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.IsOutOfRange (year, month, day);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='isOutOfRange' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("isOutOfRange", "(III)Z", "GetIsOutOfRange_IIIHandler")]
		public virtual unsafe bool IsOutOfRange (int year, int month, int day)
		{
			// One of two IsOutOfRange overloads; both call the same Java name and are told apart
			// only by the JNI signature in __id.
			const string __id = "isOutOfRange.(III)Z";

			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (year);
			__args [1] = new JniArgumentValue (month);
			__args [2] = new JniArgumentValue (day);
			// The boolean result is produced by the Java method; no range logic runs on the C#
			// side.
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			return __rm;
		}

		static Delegate? cb_isOutOfRange_Ljava_util_Calendar_;
#pragma warning disable 0169
		static Delegate GetIsOutOfRange_Ljava_util_Calendar_Handler ()
		{
			if (cb_isOutOfRange_Ljava_util_Calendar_ == null)
				cb_isOutOfRange_Ljava_util_Calendar_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_IsOutOfRange_Ljava_util_Calendar_);
			return cb_isOutOfRange_Ljava_util_Calendar_;
		}

		/// <summary>
		/// Handles the Calendar overload of isOutOfRange; a null calendar reaches the managed
		/// method as null.
		/// </summary>
		static bool n_IsOutOfRange_Ljava_util_Calendar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_calendar)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Util.Calendar? calendar = global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (native_calendar, JniHandleOwnership.DoNotTransfer);
			return __this.IsOutOfRange (calendar);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='isOutOfRange' and count(parameter)=1 and parameter[1][@type='java.util.Calendar']]"
		[Register ("isOutOfRange", "(Ljava/util/Calendar;)Z", "GetIsOutOfRange_Ljava_util_Calendar_Handler")]
		public virtual unsafe bool IsOutOfRange (global::Java.Util.Calendar? calendar)
		{
			// Calendar-based IsOutOfRange; the verdict comes entirely from the Java method of this
			// signature.
			const string __id = "isOutOfRange.(Ljava/util/Calendar;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((calendar == null) ? IntPtr.Zero : ((global::Java.Lang.Object) calendar).Handle);
				// Returning inside try still runs the finally, so the calendar is kept alive until
				// after the result is read.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				GC.KeepAlive (calendar);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='newInstance' and count(parameter)=4 and parameter[1][@type='com.calrario.materialdatetimepicker.date.DatePickerDialog.OnDateSetListener'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("newInstance", "(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateSetListener;III)Lcom/calrario/materialdatetimepicker/date/DatePickerDialog;", "")]
		public static unsafe global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog? NewInstance (global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateSetListener? callBack, int year, int monthOfYear, int dayOfMonth)
		{
			// Static factory with an empty connector in its Register attribute, so there is no
			// Java-to-managed callback and it cannot be overridden from managed code.
			const string __id = "newInstance.(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateSetListener;III)Lcom/calrario/materialdatetimepicker/date/DatePickerDialog;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((callBack == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callBack).Handle);
				__args [1] = new JniArgumentValue (year);
				__args [2] = new JniArgumentValue (monthOfYear);
				__args [3] = new JniArgumentValue (dayOfMonth);
				// Uses the static-method table, so no instance is needed; the Java method gets the
				// same four arguments as Initialize.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Takes over the returned local reference; the ! suppresses only the nullable
				// warning, so a Java null would still come back as null.
				return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Keeps the listener wrapper alive until the factory call returns, because Java
				// only received its raw handle.
				GC.KeepAlive (callBack);
			}
		}

		static Delegate? cb_notifyOnDateListener;
#pragma warning disable 0169
		static Delegate GetNotifyOnDateListenerHandler ()
		{
			if (cb_notifyOnDateListener == null)
				cb_notifyOnDateListener = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_NotifyOnDateListener);
			return cb_notifyOnDateListener;
		}

		/// <summary>
		/// Java-to-managed path for notifyOnDateListener; it takes no arguments beyond the
		/// instance.
		/// </summary>
		static void n_NotifyOnDateListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.NotifyOnDateListener ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='notifyOnDateListener' and count(parameter)=0]"
		[Register ("notifyOnDateListener", "()V", "GetNotifyOnDateListenerHandler")]
		public virtual unsafe void NotifyOnDateListener ()
		{
			// Calls Java notifyOnDateListener; which listeners it reaches is decided on the Java
			// side.
			const string __id = "notifyOnDateListener.()V";

			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate? cb_onClick_Landroid_view_View_;
#pragma warning disable 0169
		static Delegate GetOnClick_Landroid_view_View_Handler ()
		{
			if (cb_onClick_Landroid_view_View_ == null)
				cb_onClick_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnClick_Landroid_view_View_);
			return cb_onClick_Landroid_view_View_;
		}

		/// <summary>
		/// Resolves the clicked View without taking its reference and passes it, possibly null, to
		/// the virtual OnClick.
		/// </summary>
		static void n_OnClick_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_v)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Views.View? v = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_v, JniHandleOwnership.DoNotTransfer);
			__this.OnClick (v);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='onClick' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("onClick", "(Landroid/view/View;)V", "GetOnClick_Landroid_view_View_Handler")]
		public virtual unsafe void OnClick (global::Android.Views.View? v)
		{
			// Implements View.IOnClickListener by calling the Java onClick of this dialog, so
			// Java, not C#, decides what the click does.
			const string __id = "onClick.(Landroid/view/View;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((v == null) ? IntPtr.Zero : ((global::Java.Lang.Object) v).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (v);
			}
		}

		static Delegate? cb_onDayOfMonthSelected_III;
#pragma warning disable 0169
		static Delegate GetOnDayOfMonthSelected_IIIHandler ()
		{
			if (cb_onDayOfMonthSelected_III == null)
				cb_onDayOfMonthSelected_III = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int, int>) n_OnDayOfMonthSelected_III);
			return cb_onDayOfMonthSelected_III;
		}

		/// <summary>
		/// Passes the three ints from Java to the virtual OnDayOfMonthSelected in the same order
		/// they arrived.
		/// </summary>
		static void n_OnDayOfMonthSelected_III (IntPtr jnienv, IntPtr native__this, int year, int month, int day)
		{
			global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.OnDayOfMonthSelected (year, month, day);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='onDayOfMonthSelected' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("onDayOfMonthSelected", "(III)V", "GetOnDayOfMonthSelected_IIIHandler")]
		public virtual unsafe void OnDayOfMonthSelected (int year, int month, int day)
		{
			// Argument order must stay year, month, day to match the (III)V Java method, because
			// positions, not names, select each parameter.
			const string __id = "onDayOfMonthSelected.(III)V";

			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (year);
			__args [1] = new JniArgumentValue (month);
			__args [2] = new JniArgumentValue (day);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_onYearSelected_I;
#pragma warning disable 0169
		static Delegate GetOnYearSelected_IHandler ()
		{
			if (cb_onYearSelected_I == null)
				cb_onYearSelected_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_OnYearSelected_I);
			return cb_onYearSelected_I;
		}

		/// <summary>
		/// Java-to-managed path for onYearSelected, forwarding the single int unchanged.
		/// </summary>
		static void n_OnYearSelected_I (IntPtr jnienv, IntPtr native__this, int year)
		{
			global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.OnYearSelected (year);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='onYearSelected' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("onYearSelected", "(I)V", "GetOnYearSelected_IHandler")]
		public virtual unsafe void OnYearSelected (int year)
		{
			// Calls Java onYearSelected with one int; no range is enforced here.
			const string __id = "onYearSelected.(I)V";

			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (year);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_registerOnDateChangedListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateChangedListener_;
#pragma warning disable 0169
		static Delegate GetRegisterOnDateChangedListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateChangedListener_Handler ()
		{
			if (cb_registerOnDateChangedListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateChangedListener_ == null)
				cb_registerOnDateChangedListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateChangedListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RegisterOnDateChangedListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateChangedListener_);
			return cb_registerOnDateChangedListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateChangedListener_;
		}

		/// <summary>
		/// Resolves the listener for registerOnDateChangedListener; a managed implementor resolves
		/// to its existing managed object, and any other Java object is wrapped by
		/// IOnDateChangedListenerInvoker.
		/// </summary>
		static void n_RegisterOnDateChangedListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateChangedListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateChangedListener? listener = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateChangedListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.RegisterOnDateChangedListener (listener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='registerOnDateChangedListener' and count(parameter)=1 and parameter[1][@type='com.calrario.materialdatetimepicker.date.DatePickerDialog.OnDateChangedListener']]"
		[Register ("registerOnDateChangedListener", "(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateChangedListener;)V", "GetRegisterOnDateChangedListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateChangedListener_Handler")]
		public virtual unsafe void RegisterOnDateChangedListener (global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateChangedListener? listener)
		{
			// Hands a listener to Java registerOnDateChangedListener; a null listener reaches Java
			// as a null reference.
			const string __id = "registerOnDateChangedListener.(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateChangedListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (listener);
			}
		}

		static Delegate? cb_setAccentColor_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetAccentColor_Ljava_lang_String_Handler ()
		{
			if (cb_setAccentColor_Ljava_lang_String_ == null)
				cb_setAccentColor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetAccentColor_Ljava_lang_String_);
			return cb_setAccentColor_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java string to a C# string without taking the reference; the ! only
		/// silences the nullable warning before calling the string overload.
		/// </summary>
		static void n_SetAccentColor_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_color)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? color = global::Android.Runtime.JNIEnv.GetString (native_color, JniHandleOwnership.DoNotTransfer);
			__this.SetAccentColor (color!);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='setAccentColor' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setAccentColor", "(Ljava/lang/String;)V", "GetSetAccentColor_Ljava_lang_String_Handler")]
		public virtual unsafe void SetAccentColor (string color)
		{
			// String overload of the accent colour; it is separate from the int AccentColor
			// property and calls a different Java signature.
			const string __id = "setAccentColor.(Ljava/lang/String;)V";

			// Creates a new Java string local reference that this method owns and must delete.
			var native_color = global::Android.Runtime.JNIEnv.NewString (color);
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_color);
			// The string is built before the try, so the finally always frees a reference that
			// really exists.
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Deleting the local reference after the call stops local references from piling
				// up when this is called many times from one native frame.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_color);
			}
		}

		static Delegate? cb_setCancelText_I;
#pragma warning disable 0169
		static Delegate GetSetCancelText_IHandler ()
		{
			if (cb_setCancelText_I == null)
				cb_setCancelText_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetCancelText_I);
			return cb_setCancelText_I;
		}

		/// <summary>
		/// Forwards Java setCancelText(int) to the int overload.
		/// </summary>
		static void n_SetCancelText_I (IntPtr jnienv, IntPtr native__this, int cancelResid)
		{
			global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.SetCancelText (cancelResid);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='setCancelText' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setCancelText", "(I)V", "GetSetCancelText_IHandler")]
		public virtual unsafe void SetCancelText (int cancelResid)
		{
			// The int overload passes a resource id through unchanged; Java resolves it.
			const string __id = "setCancelText.(I)V";

			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (cancelResid);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_setCancelText_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetCancelText_Ljava_lang_String_Handler ()
		{
			if (cb_setCancelText_Ljava_lang_String_ == null)
				cb_setCancelText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCancelText_Ljava_lang_String_);
			return cb_setCancelText_Ljava_lang_String_;
		}

		static void n_SetCancelText_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cancelString)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? cancelString = global::Android.Runtime.JNIEnv.GetString (native_cancelString, JniHandleOwnership.DoNotTransfer);
			__this.SetCancelText (cancelString!);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='setCancelText' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setCancelText", "(Ljava/lang/String;)V", "GetSetCancelText_Ljava_lang_String_Handler")]
		public virtual unsafe void SetCancelText (string cancelString)
		{
			// String overload of the cancel text; it uses the same create-call-delete pattern for
			// the Java string as SetTitle and SetOkText.
			const string __id = "setCancelText.(Ljava/lang/String;)V";

			var native_cancelString = global::Android.Runtime.JNIEnv.NewString (cancelString);
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_cancelString);
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_cancelString);
			}
		}

		static Delegate? cb_setDisabledDays_arrayLjava_util_Calendar_;
#pragma warning disable 0169
		static Delegate GetSetDisabledDays_arrayLjava_util_Calendar_Handler ()
		{
			if (cb_setDisabledDays_arrayLjava_util_Calendar_ == null)
				cb_setDisabledDays_arrayLjava_util_Calendar_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDisabledDays_arrayLjava_util_Calendar_);
			return cb_setDisabledDays_arrayLjava_util_Calendar_;
		}

		/// <summary>
		/// Copies the Java array into a managed array, lets the managed override use it, then
		/// copies the managed contents back so Java sees any changes the override made.
		/// </summary>
		static void n_SetDisabledDays_arrayLjava_util_Calendar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_disabledDays)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Util.Calendar[]? disabledDays = (global::Java.Util.Calendar[]?) global::Android.Runtime.JNIEnv.GetArray (native_disabledDays, JniHandleOwnership.DoNotTransfer, typeof (global::Java.Util.Calendar));
			__this.SetDisabledDays (disabledDays!);
			// The copy-back is skipped when Java passed a null array, since there is nothing to
			// write into.
			if (disabledDays != null)
				global::Android.Runtime.JNIEnv.CopyArray (disabledDays, native_disabledDays);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='setDisabledDays' and count(parameter)=1 and parameter[1][@type='java.util.Calendar[]']]"
		[Register ("setDisabledDays", "([Ljava/util/Calendar;)V", "GetSetDisabledDays_arrayLjava_util_Calendar_Handler")]
		public virtual unsafe void SetDisabledDays (global::Java.Util.Calendar[]? disabledDays)
		{
			// Sends a managed Calendar array to Java setDisabledDays through a temporary Java
			// array.
			const string __id = "setDisabledDays.([Ljava/util/Calendar;)V";

			// NewArray builds a Java array holding the elements' Java references; the managed
			// array itself is not shared with Java.
			var native_disabledDays = global::Android.Runtime.JNIEnv.NewArray (disabledDays);
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_disabledDays);
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// After the call, any element changes Java made in the temporary array are copied
				// back into the caller's array, and then the temporary array is freed; a null
				// input skips both steps.
				if (disabledDays != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_disabledDays, disabledDays);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_disabledDays);
				}
				// Keeps the managed array and its Calendar wrappers alive until the Java array has
				// been used and released.
				GC.KeepAlive (disabledDays);
			}
		}

		static Delegate? cb_setHighlightedDays_arrayLjava_util_Calendar_;
#pragma warning disable 0169
		static Delegate GetSetHighlightedDays_arrayLjava_util_Calendar_Handler ()
		{
			if (cb_setHighlightedDays_arrayLjava_util_Calendar_ == null)
				cb_setHighlightedDays_arrayLjava_util_Calendar_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetHighlightedDays_arrayLjava_util_Calendar_);
			return cb_setHighlightedDays_arrayLjava_util_Calendar_;
		}

		/// <summary>
		/// Same copy-in, call, copy-back sequence as the disabled-days callback, applied to
		/// highlighted days.
		/// </summary>
		static void n_SetHighlightedDays_arrayLjava_util_Calendar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_highlightedDays)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Util.Calendar[]? highlightedDays = (global::Java.Util.Calendar[]?) global::Android.Runtime.JNIEnv.GetArray (native_highlightedDays, JniHandleOwnership.DoNotTransfer, typeof (global::Java.Util.Calendar));
			__this.SetHighlightedDays (highlightedDays!);
			if (highlightedDays != null)
				global::Android.Runtime.JNIEnv.CopyArray (highlightedDays, native_highlightedDays);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='setHighlightedDays' and count(parameter)=1 and parameter[1][@type='java.util.Calendar[]']]"
		[Register ("setHighlightedDays", "([Ljava/util/Calendar;)V", "GetSetHighlightedDays_arrayLjava_util_Calendar_Handler")]
		public virtual unsafe void SetHighlightedDays (global::Java.Util.Calendar[]? highlightedDays)
		{
			// Sends the highlighted days through a temporary Java array, copying element changes
			// back afterwards, in the same way as SetDisabledDays.
			const string __id = "setHighlightedDays.([Ljava/util/Calendar;)V";

			var native_highlightedDays = global::Android.Runtime.JNIEnv.NewArray (highlightedDays);
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_highlightedDays);
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (highlightedDays != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_highlightedDays, highlightedDays);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_highlightedDays);
				}
				GC.KeepAlive (highlightedDays);
			}
		}

		static Delegate? cb_setOkText_I;
#pragma warning disable 0169
		static Delegate GetSetOkText_IHandler ()
		{
			if (cb_setOkText_I == null)
				cb_setOkText_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetOkText_I);
			return cb_setOkText_I;
		}

		/// <summary>
		/// Forwards Java setOkText(int) to the int overload.
		/// </summary>
		static void n_SetOkText_I (IntPtr jnienv, IntPtr native__this, int okResid)
		{
			global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.SetOkText (okResid);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='setOkText' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setOkText", "(I)V", "GetSetOkText_IHandler")]
		public virtual unsafe void SetOkText (int okResid)
		{
			// Passes a resource id for the OK text unchanged to Java.
			const string __id = "setOkText.(I)V";

			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (okResid);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_setOkText_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetOkText_Ljava_lang_String_Handler ()
		{
			if (cb_setOkText_Ljava_lang_String_ == null)
				cb_setOkText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOkText_Ljava_lang_String_);
			return cb_setOkText_Ljava_lang_String_;
		}

		static void n_SetOkText_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_okString)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? okString = global::Android.Runtime.JNIEnv.GetString (native_okString, JniHandleOwnership.DoNotTransfer);
			__this.SetOkText (okString!);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='setOkText' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setOkText", "(Ljava/lang/String;)V", "GetSetOkText_Ljava_lang_String_Handler")]
		public virtual unsafe void SetOkText (string okString)
		{
			// String overload of the OK text; the Java string is created here and freed in the
			// finally even if the call throws.
			const string __id = "setOkText.(Ljava/lang/String;)V";

			var native_okString = global::Android.Runtime.JNIEnv.NewString (okString);
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_okString);
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_okString);
			}
		}

		static Delegate? cb_setOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_;
#pragma warning disable 0169
		static Delegate GetSetOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_Handler ()
		{
			if (cb_setOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_ == null)
				cb_setOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_);
			return cb_setOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_;
		}

		/// <summary>
		/// Resolves an Android IDialogInterfaceOnCancelListener, wrapping a Java-side listener when
		/// needed, and passes it on.
		/// </summary>
		static void n_SetOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_onCancelListener)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.IDialogInterfaceOnCancelListener? onCancelListener = global::Java.Lang.Object.GetObject<global::Android.Content.IDialogInterfaceOnCancelListener> (native_onCancelListener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnCancelListener (onCancelListener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='setOnCancelListener' and count(parameter)=1 and parameter[1][@type='android.content.DialogInterface.OnCancelListener']]"
		[Register ("setOnCancelListener", "(Landroid/content/DialogInterface$OnCancelListener;)V", "GetSetOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_Handler")]
		public virtual unsafe void SetOnCancelListener (global::Android.Content.IDialogInterfaceOnCancelListener? onCancelListener)
		{
			// Hands a cancel listener to this dialog's Java setOnCancelListener; null is passed as
			// a Java null.
			const string __id = "setOnCancelListener.(Landroid/content/DialogInterface$OnCancelListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((onCancelListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) onCancelListener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (onCancelListener);
			}
		}

		static Delegate? cb_setOnDateSetListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateSetListener_;
#pragma warning disable 0169
		static Delegate GetSetOnDateSetListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateSetListener_Handler ()
		{
			if (cb_setOnDateSetListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateSetListener_ == null)
				cb_setOnDateSetListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateSetListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnDateSetListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateSetListener_);
			return cb_setOnDateSetListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateSetListener_;
		}

		/// <summary>
		/// Java-to-managed path for setOnDateSetListener; the DateSet event also reaches Java
		/// through the same managed method.
		/// </summary>
		static void n_SetOnDateSetListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateSetListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateSetListener? listener = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateSetListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnDateSetListener (listener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='setOnDateSetListener' and count(parameter)=1 and parameter[1][@type='com.calrario.materialdatetimepicker.date.DatePickerDialog.OnDateSetListener']]"
		[Register ("setOnDateSetListener", "(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateSetListener;)V", "GetSetOnDateSetListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateSetListener_Handler")]
		public virtual unsafe void SetOnDateSetListener (global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateSetListener? listener)
		{
			// Installs the Java date-set listener; the DateSet event below calls this both with
			// its implementor and with null when its last handler is removed.
			const string __id = "setOnDateSetListener.(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateSetListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (listener);
			}
		}

		static Delegate? cb_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_;
#pragma warning disable 0169
		static Delegate GetSetOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_Handler ()
		{
			if (cb_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_ == null)
				cb_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_);
			return cb_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_;
		}

		/// <summary>
		/// Resolves an Android IDialogInterfaceOnDismissListener, wrapping a Java-side listener
		/// when needed, and passes it on.
		/// </summary>
		static void n_SetOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_onDismissListener)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.IDialogInterfaceOnDismissListener? onDismissListener = global::Java.Lang.Object.GetObject<global::Android.Content.IDialogInterfaceOnDismissListener> (native_onDismissListener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnDismissListener (onDismissListener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='setOnDismissListener' and count(parameter)=1 and parameter[1][@type='android.content.DialogInterface.OnDismissListener']]"
		[Register ("setOnDismissListener", "(Landroid/content/DialogInterface$OnDismissListener;)V", "GetSetOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_Handler")]
		public virtual unsafe void SetOnDismissListener (global::Android.Content.IDialogInterfaceOnDismissListener? onDismissListener)
		{
			// Hands a dismiss listener to this dialog's Java setOnDismissListener; null is passed
			// as a Java null.
			const string __id = "setOnDismissListener.(Landroid/content/DialogInterface$OnDismissListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((onDismissListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) onDismissListener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (onDismissListener);
			}
		}

		static Delegate? cb_setSelectableDays_arrayLjava_util_Calendar_;
#pragma warning disable 0169
		static Delegate GetSetSelectableDays_arrayLjava_util_Calendar_Handler ()
		{
			if (cb_setSelectableDays_arrayLjava_util_Calendar_ == null)
				cb_setSelectableDays_arrayLjava_util_Calendar_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSelectableDays_arrayLjava_util_Calendar_);
			return cb_setSelectableDays_arrayLjava_util_Calendar_;
		}

		/// <summary>
		/// Same copy-in, call, copy-back sequence as the other Calendar-array callbacks, applied to
		/// selectable days.
		/// </summary>
		static void n_SetSelectableDays_arrayLjava_util_Calendar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_selectableDays)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Util.Calendar[]? selectableDays = (global::Java.Util.Calendar[]?) global::Android.Runtime.JNIEnv.GetArray (native_selectableDays, JniHandleOwnership.DoNotTransfer, typeof (global::Java.Util.Calendar));
			__this.SetSelectableDays (selectableDays!);
			if (selectableDays != null)
				global::Android.Runtime.JNIEnv.CopyArray (selectableDays, native_selectableDays);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='setSelectableDays' and count(parameter)=1 and parameter[1][@type='java.util.Calendar[]']]"
		[Register ("setSelectableDays", "([Ljava/util/Calendar;)V", "GetSetSelectableDays_arrayLjava_util_Calendar_Handler")]
		public virtual unsafe void SetSelectableDays (global::Java.Util.Calendar[]? selectableDays)
		{
			// Sends the selectable days through a temporary Java array and copies element changes
			// back into the caller's array afterwards.
			const string __id = "setSelectableDays.([Ljava/util/Calendar;)V";

			var native_selectableDays = global::Android.Runtime.JNIEnv.NewArray (selectableDays);
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_selectableDays);
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (selectableDays != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_selectableDays, selectableDays);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_selectableDays);
				}
				GC.KeepAlive (selectableDays);
			}
		}

		static Delegate? cb_setThemeDark_Z;
#pragma warning disable 0169
		static Delegate GetSetThemeDark_ZHandler ()
		{
			if (cb_setThemeDark_Z == null)
				cb_setThemeDark_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetThemeDark_Z);
			return cb_setThemeDark_Z;
		}

		/// <summary>
		/// Forwards Java setThemeDark to the virtual SetThemeDark.
		/// </summary>
		static void n_SetThemeDark_Z (IntPtr jnienv, IntPtr native__this, bool themeDark)
		{
			global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.SetThemeDark (themeDark);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='setThemeDark' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setThemeDark", "(Z)V", "GetSetThemeDark_ZHandler")]
		public virtual unsafe void SetThemeDark (bool themeDark)
		{
			// Write side of the theme flag whose read side is the IsThemeDark property.
			const string __id = "setThemeDark.(Z)V";

			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (themeDark);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_setTitle_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetTitle_Ljava_lang_String_Handler ()
		{
			if (cb_setTitle_Ljava_lang_String_ == null)
				cb_setTitle_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTitle_Ljava_lang_String_);
			return cb_setTitle_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the incoming Java title string without taking its reference and calls SetTitle.
		/// </summary>
		static void n_SetTitle_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_title)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? title = global::Android.Runtime.JNIEnv.GetString (native_title, JniHandleOwnership.DoNotTransfer);
			__this.SetTitle (title!);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='setTitle' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setTitle", "(Ljava/lang/String;)V", "GetSetTitle_Ljava_lang_String_Handler")]
		public virtual unsafe void SetTitle (string title)
		{
			// Creates a Java string for the title, calls Java setTitle, and always deletes the
			// local string reference afterwards.
			const string __id = "setTitle.(Ljava/lang/String;)V";

			var native_title = global::Android.Runtime.JNIEnv.NewString (title);
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_title);
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_title);
			}
		}

		static Delegate? cb_setYearRange_II;
#pragma warning disable 0169
		static Delegate GetSetYearRange_IIHandler ()
		{
			if (cb_setYearRange_II == null)
				cb_setYearRange_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int>) n_SetYearRange_II);
			return cb_setYearRange_II;
		}

		/// <summary>
		/// Forwards both years to SetYearRange in the order Java sent them.
		/// </summary>
		static void n_SetYearRange_II (IntPtr jnienv, IntPtr native__this, int startYear, int endYear)
		{
			global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.SetYearRange (startYear, endYear);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='setYearRange' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("setYearRange", "(II)V", "GetSetYearRange_IIHandler")]
		public virtual unsafe void SetYearRange (int startYear, int endYear)
		{
			// The first argument is startYear and the second endYear; swapping them at a call site
			// is not caught here.
			const string __id = "setYearRange.(II)V";

			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (startYear);
			__args [1] = new JniArgumentValue (endYear);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_showYearPickerFirst_Z;
#pragma warning disable 0169
		static Delegate GetShowYearPickerFirst_ZHandler ()
		{
			if (cb_showYearPickerFirst_Z == null)
				cb_showYearPickerFirst_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_ShowYearPickerFirst_Z);
			return cb_showYearPickerFirst_Z;
		}

		/// <summary>
		/// Forwards Java showYearPickerFirst to the virtual method.
		/// </summary>
		static void n_ShowYearPickerFirst_Z (IntPtr jnienv, IntPtr native__this, bool yearPicker)
		{
			global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.ShowYearPickerFirst (yearPicker);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='showYearPickerFirst' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("showYearPickerFirst", "(Z)V", "GetShowYearPickerFirst_ZHandler")]
		public virtual unsafe void ShowYearPickerFirst (bool yearPicker)
		{
			// Passes one boolean to Java showYearPickerFirst.
			const string __id = "showYearPickerFirst.(Z)V";

			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (yearPicker);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_tryVibrate;
#pragma warning disable 0169
		static Delegate GetTryVibrateHandler ()
		{
			if (cb_tryVibrate == null)
				cb_tryVibrate = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_TryVibrate);
			return cb_tryVibrate;
		}

		/// <summary>
		/// Java-to-managed path for tryVibrate, which takes no arguments.
		/// </summary>
		static void n_TryVibrate (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.TryVibrate ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='tryVibrate' and count(parameter)=0]"
		[Register ("tryVibrate", "()V", "GetTryVibrateHandler")]
		public virtual unsafe void TryVibrate ()
		{
			// Calls Java tryVibrate with no arguments; whether anything happens is up to the Java
			// method.
			const string __id = "tryVibrate.()V";

			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate? cb_unregisterOnDateChangedListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateChangedListener_;
#pragma warning disable 0169
		static Delegate GetUnregisterOnDateChangedListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateChangedListener_Handler ()
		{
			if (cb_unregisterOnDateChangedListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateChangedListener_ == null)
				cb_unregisterOnDateChangedListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateChangedListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UnregisterOnDateChangedListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateChangedListener_);
			return cb_unregisterOnDateChangedListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateChangedListener_;
		}

		/// <summary>
		/// Resolves the listener in the same way as registration before calling
		/// UnregisterOnDateChangedListener.
		/// </summary>
		static void n_UnregisterOnDateChangedListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateChangedListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateChangedListener? listener = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateChangedListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterOnDateChangedListener (listener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='unregisterOnDateChangedListener' and count(parameter)=1 and parameter[1][@type='com.calrario.materialdatetimepicker.date.DatePickerDialog.OnDateChangedListener']]"
		[Register ("unregisterOnDateChangedListener", "(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateChangedListener;)V", "GetUnregisterOnDateChangedListener_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_OnDateChangedListener_Handler")]
		public virtual unsafe void UnregisterOnDateChangedListener (global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateChangedListener? listener)
		{
			// Sends the listener's handle to Java unregisterOnDateChangedListener; null becomes a
			// Java null, and the wrapper is kept alive until the call returns.
			const string __id = "unregisterOnDateChangedListener.(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateChangedListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (listener);
			}
		}

		static Delegate? cb_vibrate_Z;
#pragma warning disable 0169
		static Delegate GetVibrate_ZHandler ()
		{
			if (cb_vibrate_Z == null)
				cb_vibrate_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_Vibrate_Z);
			return cb_vibrate_Z;
		}

		/// <summary>
		/// Forwards Java vibrate(boolean) to the virtual Vibrate.
		/// </summary>
		static void n_Vibrate_Z (IntPtr jnienv, IntPtr native__this, bool vibrate)
		{
			global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Vibrate (vibrate);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DatePickerDialog']/method[@name='vibrate' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("vibrate", "(Z)V", "GetVibrate_ZHandler")]
		public virtual unsafe void Vibrate (bool vibrate)
		{
			// Passes one boolean to Java vibrate.
			const string __id = "vibrate.(Z)V";

			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (vibrate);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Weak link to the implementor that the DateSet event installed; it lets every handler
		/// share one Java listener without this dialog keeping it alive on the managed side.
		/// </summary>
		private WeakReference? weak_implementor_SetOnDateSetListener;

		/// <summary>
		/// C# event over the Java date-set listener: handlers are added to a single shared
		/// implementor, which is passed to SetOnDateSetListener when it is created.
		/// </summary>
		public event global::System.EventHandler<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.DateSetEventArgs> DateSet {
			add {
				// Reuses the implementor if the weak reference still holds one; otherwise it
				// creates one with this dialog as sender, installs it through
				// SetOnDateSetListener, and then appends the handler.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateSetListener, global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateSetListenerImplementor> (
						ref weak_implementor_SetOnDateSetListener,
						__CreateIOnDateSetListenerImplementor,
						SetOnDateSetListener,
						__h => __h.Handler += value);
			}
			remove {
				// Removes the handler; when __IsEmpty reports no handlers left, it clears the Java
				// listener by calling SetOnDateSetListener(null).
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateSetListener, global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateSetListenerImplementor> (
						ref weak_implementor_SetOnDateSetListener,
						global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateSetListenerImplementor.__IsEmpty,
						(__v) => SetOnDateSetListener (null),
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Factory used by the event helper; passing this makes the dialog the sender of every
		/// DateSet event.
		/// </summary>
		private global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateSetListenerImplementor __CreateIOnDateSetListenerImplementor ()
		{
			return new global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateSetListenerImplementor (this);
		}

		/// <summary>
		/// The third Register argument names the invoker type used when a plain Java object must be
		/// seen as this interface.
		/// </summary>
		[Register ("com/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateChangedListener", "", "Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog/IOnDateChangedListenerInvoker")]
		public interface IOnDateChangedListener : IJavaObject, IDisposable, IJavaPeerable
		{

			/// <summary>
			/// The connector string includes the invoker type and the assembly name, so managed
			/// implementations of OnDateChanged can be called from Java.
			/// </summary>
			[Register ("onDateChanged", "()V", "GetOnDateChangedHandler:Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog/IOnDateChangedListenerInvoker, MaterialDatetimePicker")]
			void OnDateChanged ();

		}

		/// <summary>
		/// Wraps a Java object that implements OnDateChangedListener but has no managed
		/// implementation, so C# can call it through the interface.
		/// </summary>
		[global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateChangedListener", DoNotGenerateAcw=true)]
		internal class IOnDateChangedListenerInvoker : global::Java.Lang.Object, IOnDateChangedListener {

			/// <summary>
			/// Member table for the Java interface type; Validate checks against it.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateChangedListener", typeof (IOnDateChangedListenerInvoker));

			/// <summary>
			/// Global reference to the wrapped object's own class; method IDs are looked up on it,
			/// and Dispose releases it.
			/// </summary>
			nint class_ref;

			/// <summary>
			/// Class handle of the Java interface itself, used for the instance-of check.
			/// </summary>
			static nint java_class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

			/// <summary>
			/// Unlike the outer class, it reports the wrapped object's own class as the threshold
			/// class.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override nint ThresholdClass { get { return class_ref; } }

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override Type ThresholdType => _members.ManagedPeerType;

			/// <summary>
			/// Hides the base GetObject so that callers get the interface type directly; the ! does
			/// not guard against a null result.
			/// </summary>
			public static new IOnDateChangedListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnDateChangedListener> (handle, transfer)!;
			}

			/// <summary>
			/// Runs before the base constructor and throws InvalidCastException, with both class
			/// names, if the handle is not an instance of the Java interface.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.calrario.materialdatetimepicker.date.DatePickerDialog.OnDateChangedListener"));
				return handle;
			}
			/// <summary>
			/// Releases the class global reference before the base disposal and zeroes it, so a
			/// second Dispose does not delete it twice.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validate runs inside the base-constructor argument list, so a wrong-typed handle is
			/// rejected before any wrapper state is set up.
			/// </summary>
			public IOnDateChangedListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference; it is promoted to a global reference
				// so it stays valid beyond this native frame, and then the local one is deleted.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Cached delegate for Java calls into a managed OnDateChanged, built once on first
			/// use.
			/// </summary>
			static Delegate? cb_onDateChanged;
#pragma warning disable 0169
			static Delegate GetOnDateChangedHandler ()
			{
				if (cb_onDateChanged == null)
					cb_onDateChanged = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnDateChanged);
				return cb_onDateChanged;
			}

			/// <summary>
			/// Runs when Java calls onDateChanged on a managed implementation of the interface, and
			/// dispatches to its C# OnDateChanged.
			/// </summary>
			static void n_OnDateChanged (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateChangedListener __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateChangedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				__this.OnDateChanged ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for onDateChanged on this object's class, looked up once per invoker
			/// instance.
			/// </summary>
			IntPtr id_onDateChanged;
			public void OnDateChanged ()
			{
				// A lookup against class_ref finds the method as the concrete class defines it;
				// the lookup is skipped on later calls.
				if (id_onDateChanged == IntPtr.Zero)
					id_onDateChanged = JNIEnv.GetMethodID (class_ref, "onDateChanged", "()V");
				// Calls the Java listener directly; this wrapper adds no error handling around the
				// call.
				JNIEnv.CallVoidMethod (Handle, id_onDateChanged);
			}
		}

		/// <summary>
		/// Registered under its own Java class name so that Java can create and call a Java object
		/// that forwards to this managed instance.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/calrario/materialdatetimepicker/date/DatePickerDialog_OnDateChangedListenerImplementor")]
		internal sealed class IOnDateChangedListenerImplementor : global::Java.Lang.Object, IOnDateChangedListener {
			/// <summary>
			/// Value passed as sender to each handler; it is assigned only after the Java peer
			/// exists.
			/// </summary>
			object? sender;

			/// <summary>
			/// Public multicast delegate; event helpers add and remove handlers on it directly.
			/// </summary>
			public EventHandler? Handler;

			/// <summary>
			/// Creates its own Java peer with the two-step pattern used by the outer constructor,
			/// so that Java has an object it can call.
			/// </summary>
			public unsafe IOnDateChangedListenerImplementor (object? sender) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// If the peer already exists, the constructor returns before sender is assigned.
				if (Handle != IntPtr.Zero)
					return;

				var __r = JniPeerMembers.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				JniPeerMembers.InstanceMethods.FinishCreateInstance ("()V", this, null);
				this.sender = sender;
			}

			/// <summary>
			/// Called from Java through the peer; it raises Handler with an empty EventArgs,
			/// because the Java method carries no data.
			/// </summary>
			public void OnDateChanged ()
			{
				// Copying the delegate to a local first means a handler removed on another thread
				// after the check cannot cause a null call.
				var __h = Handler;
				if (__h != null)
					__h (sender, new EventArgs ());
			}

			/// <summary>
			/// Used by event-removal helpers to decide when the Java listener can be detached,
			/// which is when no handlers remain.
			/// </summary>
			internal static bool __IsEmpty (IOnDateChangedListenerImplementor value)
			{
				return value.Handler == null;
			}
		}

		/// <summary>
		/// C# view of the Java OnDateSetListener; its third Register argument names the invoker
		/// used for Java-only implementations.
		/// </summary>
		[Register ("com/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateSetListener", "", "Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog/IOnDateSetListenerInvoker")]
		public interface IOnDateSetListener : IJavaObject, IDisposable, IJavaPeerable
		{

			/// <summary>
			/// Its single method receives the dialog and three ints; the connector string lets Java
			/// reach managed implementations.
			/// </summary>
			[Register ("onDateSet", "(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog;III)V", "GetOnDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_IIIHandler:Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog/IOnDateSetListenerInvoker, MaterialDatetimePicker")]
			void OnDateSet (global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog p0, int p1, int p2, int p3);

		}

		/// <summary>
		/// Wraps a Java-only OnDateSetListener so C# code, such as Initialize callers or the n_
		/// callbacks, can call it through the interface.
		/// </summary>
		[global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateSetListener", DoNotGenerateAcw=true)]
		internal class IOnDateSetListenerInvoker : global::Java.Lang.Object, IOnDateSetListener {

			/// <summary>
			/// Member table for the Java interface, used for the type check in Validate.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/calrario/materialdatetimepicker/date/DatePickerDialog$OnDateSetListener", typeof (IOnDateSetListenerInvoker));

			/// <summary>
			/// Global reference to the wrapped object's class, released in Dispose.
			/// </summary>
			nint class_ref;

			static nint java_class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override nint ThresholdClass { get { return class_ref; } }

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override Type ThresholdType => _members.ManagedPeerType;

			/// <summary>
			/// Returns the Java object as the interface, reusing an existing wrapper where one
			/// exists.
			/// </summary>
			public static new IOnDateSetListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnDateSetListener> (handle, transfer)!;
			}

			/// <summary>
			/// Rejects handles that are not OnDateSetListener instances by throwing
			/// InvalidCastException, before the base constructor stores them.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.calrario.materialdatetimepicker.date.DatePickerDialog.OnDateSetListener"));
				return handle;
			}
			/// <summary>
			/// Deletes the class global reference exactly once, then defers to the base disposal
			/// for the object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Pins the object's class with a global reference and frees the temporary local
			/// reference straight away.
			/// </summary>
			public IOnDateSetListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Cached delegate used when Java calls onDateSet on a managed implementor.
			/// </summary>
			static Delegate? cb_onDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_III;
#pragma warning disable 0169
			static Delegate GetOnDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_IIIHandler ()
			{
				if (cb_onDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_III == null)
					cb_onDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_III = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, int, int>) n_OnDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_III);
				return cb_onDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_III;
			}

			/// <summary>
			/// Resolves the listener and the dialog argument, then passes the three ints unchanged
			/// to OnDateSet.
			/// </summary>
			static void n_OnDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_III (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2, int p3)
			{
				global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateSetListener __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog.IOnDateSetListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// The dialog argument is borrowed, and the ! does not check it, so a null dialog
				// from Java reaches the listener as null.
				global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog p0 = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				__this.OnDateSet (p0, p1, p2, p3);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for onDateSet, cached per invoker after its first use.
			/// </summary>
			IntPtr id_onDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_III;
			public unsafe void OnDateSet (global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog p0, int p1, int p2, int p3)
			{
				if (id_onDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_III == IntPtr.Zero)
					id_onDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_III = JNIEnv.GetMethodID (class_ref, "onDateSet", "(Lcom/calrario/materialdatetimepicker/date/DatePickerDialog;III)V");
				// Four JValue slots on the stack; the dialog is passed by handle and the ints by
				// value.
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				// Calls the Java listener with the dialog handle and the ints in the order given.
				JNIEnv.CallVoidMethod (Handle, id_onDateSet_Lcom_calrario_materialdatetimepicker_date_DatePickerDialog_III, __args);
			}
		}

		/// <summary>
		/// Event data for DateSet: the dialog and the three ints, kept in the order Java delivered
		/// them.
		/// </summary>
		public class DateSetEventArgs : global::System.EventArgs {
			DatePickerDialog p0;
			int p1;
			int p2;
			int p3;


			/// <summary>
			/// Stores the arguments without changing them; the event data does not keep the dialog
			/// alive on the Java side.
			/// </summary>
			public DateSetEventArgs (DatePickerDialog p0, int p1, int p2, int p3)
			{
				this.p0 = p0;
				this.p1 = p1;
				this.p2 = p2;
				this.p3 = p3;
			}
			/// <summary>
			/// Read-only accessors; the values are fixed at construction, and the names P0 to P3
			/// follow argument position only.
			/// </summary>
			public DatePickerDialog P0 {
				get { return p0; }
			}
			public int P1 {
				get { return p1; }
			}
			public int P2 {
				get { return p2; }
			}
			public int P3 {
				get { return p3; }
			}
		}

		/// <summary>
		/// Java-visible listener that turns onDateSet calls into DateSetEventArgs for C# handlers;
		/// the DateSet event on the dialog creates it.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/calrario/materialdatetimepicker/date/DatePickerDialog_OnDateSetListenerImplementor")]
		internal sealed class IOnDateSetListenerImplementor : global::Java.Lang.Object, IOnDateSetListener {
			/// <summary>
			/// The dialog passed in at creation, reported as sender for every raised event.
			/// </summary>
			object? sender;

			/// <summary>
			/// Handlers added through the DateSet event; when it is null, nothing is raised.
			/// </summary>
			public EventHandler<DateSetEventArgs>? Handler;

			/// <summary>
			/// Creates the Java peer for this implementor first and then records the sender, unless
			/// a peer already exists.
			/// </summary>
			public unsafe IOnDateSetListenerImplementor (object? sender) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				var __r = JniPeerMembers.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				JniPeerMembers.InstanceMethods.FinishCreateInstance ("()V", this, null);
				this.sender = sender;
			}

			/// <summary>
			/// Wraps the four Java arguments in DateSetEventArgs and invokes the handlers with the
			/// stored sender.
			/// </summary>
			public void OnDateSet (global::Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog p0, int p1, int p2, int p3)
			{
				// Taking a local copy guards against Handler becoming null between the check and
				// the call.
				var __h = Handler;
				if (__h != null)
					__h (sender, new DateSetEventArgs (p0, p1, p2, p3));
			}

			/// <summary>
			/// Reports true once every DateSet handler has been removed, which tells the event to
			/// clear the Java listener.
			/// </summary>
			internal static bool __IsEmpty (IOnDateSetListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
	}
}
