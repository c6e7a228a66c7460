/*
 * Makes the abstract Java MonthView view class usable from .NET. Managed subclasses must implement
 * DrawMonthDay, and the other methods forward to the Java implementation unless overridden. Java
 * fields appear as properties that read or write the Java field on every access, so the managed
 * side holds no view state except the DayClick plumbing. Each overridable method pairs a managed
 * forwarder with a static n_ callback: the forwarder calls Java through the shared _members table,
 * and the callback lets Java reach a managed override. The DayClick event sits on top of
 * SetOnDayClickListener: the first handler installs an implementor object as the Java listener,
 * and removing the last handler clears it.
 */
using Android.Runtime;
using AndroidX.CustomView.Widget;
using Java.Interop;
using System;
using System.Collections.Generic;

namespace Com.Calrario.Materialdatetimepicker.Date;

[global::Android.Runtime.Register("com/calrario/materialdatetimepicker/date/MonthView", DoNotGenerateAcw = true)]
public abstract partial class MonthView : global::Android.Views.View
{

	/// <summary>
	/// Compile-time copies of the Java constants. Because they are const, their values are baked
	/// into every assembly that uses them, so a change means rebuilding those callers.
	/// </summary>
	[global::Android.Runtime.Register ("DEFAULT_FOCUS_MONTH")]
	protected const  int DefaultFocusMonth = (int) -1;

	[global::Android.Runtime.Register ("DEFAULT_NUM_DAYS")]
	protected const  int DefaultNumDays = (int) 7;

	[global::Android.Runtime.Register ("DEFAULT_NUM_ROWS")]
	protected const  int DefaultNumRows = (int) 6;

	[global::Android.Runtime.Register ("DEFAULT_SELECTED_DAY")]
	protected const  int DefaultSelectedDay = (int) -1;

	[global::Android.Runtime.Register ("DEFAULT_SHOW_WK_NUM")]
	protected const  int DefaultShowWkNum = (int) 0;

	[global::Android.Runtime.Register ("DEFAULT_WEEK_START")]
	protected const  int DefaultWeekStart = (int) 1;

	[global::Android.Runtime.Register ("MAX_NUM_ROWS")]
	protected const  int MaxNumRows = (int) 6;

	/// <summary>
	/// String constants mirrored from Java. The same const embedding rule applies as for the
	/// numbers above.
	/// </summary>
	[global::Android.Runtime.Register ("VIEW_PARAMS_FOCUS_MONTH")]
	public const string ViewParamsFocusMonth = (string) "focus_month";

	[global::Android.Runtime.Register ("VIEW_PARAMS_HEIGHT")]
	public const string ViewParamsHeight = (string) "height";

	[global::Android.Runtime.Register ("VIEW_PARAMS_MONTH")]
	public const string ViewParamsMonth = (string) "month";

	[global::Android.Runtime.Register ("VIEW_PARAMS_NUM_DAYS")]
	public const string ViewParamsNumDays = (string) "num_days";

	[global::Android.Runtime.Register ("VIEW_PARAMS_SELECTED_DAY")]
	public const string ViewParamsSelectedDay = (string) "selected_day";

	[global::Android.Runtime.Register ("VIEW_PARAMS_SHOW_WK_NUM")]
	public const string ViewParamsShowWkNum = (string) "show_wk_num";

	[global::Android.Runtime.Register ("VIEW_PARAMS_WEEK_START")]
	public const string ViewParamsWeekStart = (string) "week_start";

	[global::Android.Runtime.Register ("VIEW_PARAMS_YEAR")]
	public const string ViewParamsYear = (string) "year";

	/// <summary>
	/// Static Java fields are read and written through JNI on every access, with no managed cache.
	/// Setting one changes the value seen by every MonthView in the process, including Java code.
	/// </summary>
	[global::Android.Runtime.Register ("DAY_SELECTED_CIRCLE_SIZE")]
	protected static  int DaySelectedCircleSize {
		get { return _members.StaticFields.GetInt32Value ("DAY_SELECTED_CIRCLE_SIZE.I"); }
		set { _members.StaticFields.SetValue ("DAY_SELECTED_CIRCLE_SIZE.I", value); }
	}

	[global::Android.Runtime.Register ("DAY_SEPARATOR_WIDTH")]
	protected static  int DaySeparatorWidth {
		get { return _members.StaticFields.GetInt32Value ("DAY_SEPARATOR_WIDTH.I"); }
		set { _members.StaticFields.SetValue ("DAY_SEPARATOR_WIDTH.I", value); }
	}

	[global::Android.Runtime.Register ("DEFAULT_HEIGHT")]
	protected static  int DefaultHeight {
		get { return _members.StaticFields.GetInt32Value ("DEFAULT_HEIGHT.I"); }
		set { _members.StaticFields.SetValue ("DEFAULT_HEIGHT.I", value); }
	}

	/// <summary>
	/// Object fields: the getter wraps the returned local reference with TransferLocalRef, so the
	/// wrapper owns and frees it, and a null field gives null. The setter makes a temporary local
	/// reference to the value and deletes it after storing; the Java field holds its own reference.
	/// </summary>
	[global::Android.Runtime.Register ("mController")]
	protected  global::Com.Calrario.Materialdatetimepicker.Date.IDatePickerController MController {
		get { return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.IDatePickerController> (_members.InstanceFields.GetObjectValue ("mController.Lcom/calrario/materialdatetimepicker/date/DatePickerController;", this).Handle, JniHandleOwnership.TransferLocalRef); }
		set {
			IntPtr local_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
			try {
				_members.InstanceFields.SetValue ("mController.Lcom/calrario/materialdatetimepicker/date/DatePickerController;", this, new JniObjectReference (local_value));
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (local_value);
			}
		}
	}

	[global::Android.Runtime.Register ("mDayLabelCalendar")]
	protected  global::Java.Util.Calendar MDayLabelCalendar {
		get { return global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (_members.InstanceFields.GetObjectValue ("mDayLabelCalendar.Ljava/util/Calendar;", this).Handle, JniHandleOwnership.TransferLocalRef); }
		set {
			IntPtr local_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
			try {
				_members.InstanceFields.SetValue ("mDayLabelCalendar.Ljava/util/Calendar;", this, new JniObjectReference (local_value));
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (local_value);
			}
		}
	}

	/// <summary>
	/// Primitive instance fields are read and written on this object's Java instance each time, so
	/// values set from Java are seen at once.
	/// </summary>
	[global::Android.Runtime.Register ("mDayTextColor")]
	protected  int MDayTextColor {
		get { return _members.InstanceFields.GetInt32Value ("mDayTextColor.I", this); }
		set { _members.InstanceFields.SetValue ("mDayTextColor.I", this, value); }
	}

	[global::Android.Runtime.Register ("mDisabledDayTextColor")]
	protected  int MDisabledDayTextColor {
		get { return _members.InstanceFields.GetInt32Value ("mDisabledDayTextColor.I", this); }
		set { _members.InstanceFields.SetValue ("mDisabledDayTextColor.I", this, value); }
	}

	[global::Android.Runtime.Register ("mEdgePadding")]
	protected  int MEdgePadding {
		get { return _members.InstanceFields.GetInt32Value ("mEdgePadding.I", this); }
		set { _members.InstanceFields.SetValue ("mEdgePadding.I", this, value); }
	}

	[global::Android.Runtime.Register ("mFirstJulianDay")]
	protected  int MFirstJulianDay {
		get { return _members.InstanceFields.GetInt32Value ("mFirstJulianDay.I", this); }
		set { _members.InstanceFields.SetValue ("mFirstJulianDay.I", this, value); }
	}

	[global::Android.Runtime.Register ("mFirstMonth")]
	protected  int MFirstMonth {
		get { return _members.InstanceFields.GetInt32Value ("mFirstMonth.I", this); }
		set { _members.InstanceFields.SetValue ("mFirstMonth.I", this, value); }
	}

	[global::Android.Runtime.Register ("mHasToday")]
	protected  bool MHasToday {
		get { return _members.InstanceFields.GetBooleanValue ("mHasToday.Z", this); }
		set { _members.InstanceFields.SetValue ("mHasToday.Z", this, value); }
	}

	[global::Android.Runtime.Register ("mHighlightedDayTextColor")]
	protected  int MHighlightedDayTextColor {
		get { return _members.InstanceFields.GetInt32Value ("mHighlightedDayTextColor.I", this); }
		set { _members.InstanceFields.SetValue ("mHighlightedDayTextColor.I", this, value); }
	}

	[global::Android.Runtime.Register ("MINI_DAY_NUMBER_TEXT_SIZE")]
	protected static  int MiniDayNumberTextSize {
		get { return _members.StaticFields.GetInt32Value ("MINI_DAY_NUMBER_TEXT_SIZE.I"); }
		set { _members.StaticFields.SetValue ("MINI_DAY_NUMBER_TEXT_SIZE.I", value); }
	}

	[global::Android.Runtime.Register ("MIN_HEIGHT")]
	protected static  int MinHeight {
		get { return _members.StaticFields.GetInt32Value ("MIN_HEIGHT.I"); }
		set { _members.StaticFields.SetValue ("MIN_HEIGHT.I", value); }
	}

	[global::Android.Runtime.Register ("mLastMonth")]
	protected  int MLastMonth {
		get { return _members.InstanceFields.GetInt32Value ("mLastMonth.I", this); }
		set { _members.InstanceFields.SetValue ("mLastMonth.I", this, value); }
	}

	[global::Android.Runtime.Register ("mMonth")]
	protected  int MMonth {
		get { return _members.InstanceFields.GetInt32Value ("mMonth.I", this); }
		set { _members.InstanceFields.SetValue ("mMonth.I", this, value); }
	}

	[global::Android.Runtime.Register ("mMonthDayLabelPaint")]
	protected  global::Android.Graphics.Paint MMonthDayLabelPaint {
		get { return global::Java.Lang.Object.GetObject<global::Android.Graphics.Paint> (_members.InstanceFields.GetObjectValue ("mMonthDayLabelPaint.Landroid/graphics/Paint;", this).Handle, JniHandleOwnership.TransferLocalRef); }
		set {
			IntPtr local_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
			try {
				_members.InstanceFields.SetValue ("mMonthDayLabelPaint.Landroid/graphics/Paint;", this, new JniObjectReference (local_value));
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (local_value);
			}
		}
	}

	[global::Android.Runtime.Register ("mMonthDayTextColor")]
	protected  int MMonthDayTextColor {
		get { return _members.InstanceFields.GetInt32Value ("mMonthDayTextColor.I", this); }
		set { _members.InstanceFields.SetValue ("mMonthDayTextColor.I", this, value); }
	}

	[global::Android.Runtime.Register ("mMonthNumPaint")]
	protected  global::Android.Graphics.Paint MMonthNumPaint {
		get { return global::Java.Lang.Object.GetObject<global::Android.Graphics.Paint> (_members.InstanceFields.GetObjectValue ("mMonthNumPaint.Landroid/graphics/Paint;", this).Handle, JniHandleOwnership.TransferLocalRef); }
		set {
			IntPtr local_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
			try {
				_members.InstanceFields.SetValue ("mMonthNumPaint.Landroid/graphics/Paint;", this, new JniObjectReference (local_value));
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (local_value);
			}
		}
	}

	[global::Android.Runtime.Register ("mMonthTitleColor")]
	protected  int MMonthTitleColor {
		get { return _members.InstanceFields.GetInt32Value ("mMonthTitleColor.I", this); }
		set { _members.InstanceFields.SetValue ("mMonthTitleColor.I", this, value); }
	}

	[global::Android.Runtime.Register ("mMonthTitlePaint")]
	protected  global::Android.Graphics.Paint MMonthTitlePaint {
		get { return global::Java.Lang.Object.GetObject<global::Android.Graphics.Paint> (_members.InstanceFields.GetObjectValue ("mMonthTitlePaint.Landroid/graphics/Paint;", this).Handle, JniHandleOwnership.TransferLocalRef); }
		set {
			IntPtr local_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
			try {
				_members.InstanceFields.SetValue ("mMonthTitlePaint.Landroid/graphics/Paint;", this, new JniObjectReference (local_value));
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (local_value);
			}
		}
	}

	[global::Android.Runtime.Register ("mNumCells")]
	protected  int MNumCells {
		get { return _members.InstanceFields.GetInt32Value ("mNumCells.I", this); }
		set { _members.InstanceFields.SetValue ("mNumCells.I", this, value); }
	}

	[global::Android.Runtime.Register ("mNumDays")]
	protected  int MNumDays {
		get { return _members.InstanceFields.GetInt32Value ("mNumDays.I", this); }
		set { _members.InstanceFields.SetValue ("mNumDays.I", this, value); }
	}

	[global::Android.Runtime.Register ("mNumRows")]
	protected  int MNumRows {
		get { return _members.InstanceFields.GetInt32Value ("mNumRows.I", this); }
		set { _members.InstanceFields.SetValue ("mNumRows.I", this, value); }
	}

	[global::Android.Runtime.Register ("mOnDayClickListener")]
	protected  global::Com.Calrario.Materialdatetimepicker.Date.MonthView.IOnDayClickListener MOnDayClickListener {
		get { return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthView.IOnDayClickListener> (_members.InstanceFields.GetObjectValue ("mOnDayClickListener.Lcom/calrario/materialdatetimepicker/date/MonthView$OnDayClickListener;", this).Handle, JniHandleOwnership.TransferLocalRef); }
		set {
			IntPtr local_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
			try {
				_members.InstanceFields.SetValue ("mOnDayClickListener.Lcom/calrario/materialdatetimepicker/date/MonthView$OnDayClickListener;", this, new JniObjectReference (local_value));
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (local_value);
			}
		}
	}

	[global::Android.Runtime.Register ("MONTH_DAY_LABEL_TEXT_SIZE")]
	protected static  int MonthDayLabelTextSize {
		get { return _members.StaticFields.GetInt32Value ("MONTH_DAY_LABEL_TEXT_SIZE.I"); }
		set { _members.StaticFields.SetValue ("MONTH_DAY_LABEL_TEXT_SIZE.I", value); }
	}

	[global::Android.Runtime.Register ("MONTH_HEADER_SIZE")]
	protected static  int MonthHeaderSize {
		get { return _members.StaticFields.GetInt32Value ("MONTH_HEADER_SIZE.I"); }
		set { _members.StaticFields.SetValue ("MONTH_HEADER_SIZE.I", value); }
	}

	[global::Android.Runtime.Register ("MONTH_LABEL_TEXT_SIZE")]
	protected static  int MonthLabelTextSize {
		get { return _members.StaticFields.GetInt32Value ("MONTH_LABEL_TEXT_SIZE.I"); }
		set { _members.StaticFields.SetValue ("MONTH_LABEL_TEXT_SIZE.I", value); }
	}

	[global::Android.Runtime.Register ("mRowHeight")]
	protected  int MRowHeight {
		get { return _members.InstanceFields.GetInt32Value ("mRowHeight.I", this); }
		set { _members.InstanceFields.SetValue ("mRowHeight.I", this, value); }
	}

	/// <summary>
	/// Unlike the m-prefixed fields around it, mScale is static in Java, so all instances share it
	/// and a set affects all of them.
	/// </summary>
	[global::Android.Runtime.Register ("mScale")]
	protected static  float MScale {
		get { return _members.StaticFields.GetSingleValue ("mScale.F"); }
		set { _members.StaticFields.SetValue ("mScale.F", value); }
	}

	[global::Android.Runtime.Register ("mSelectedCirclePaint")]
	protected  global::Android.Graphics.Paint MSelectedCirclePaint {
		get { return global::Java.Lang.Object.GetObject<global::Android.Graphics.Paint> (_members.InstanceFields.GetObjectValue ("mSelectedCirclePaint.Landroid/graphics/Paint;", this).Handle, JniHandleOwnership.TransferLocalRef); }
		set {
			IntPtr local_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
			try {
				_members.InstanceFields.SetValue ("mSelectedCirclePaint.Landroid/graphics/Paint;", this, new JniObjectReference (local_value));
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (local_value);
			}
		}
	}

	[global::Android.Runtime.Register ("mSelectedDay")]
	protected  int MSelectedDay {
		get { return _members.InstanceFields.GetInt32Value ("mSelectedDay.I", this); }
		set { _members.InstanceFields.SetValue ("mSelectedDay.I", this, value); }
	}

	[global::Android.Runtime.Register ("mSelectedDayTextColor")]
	protected  int MSelectedDayTextColor {
		get { return _members.InstanceFields.GetInt32Value ("mSelectedDayTextColor.I", this); }
		set { _members.InstanceFields.SetValue ("mSelectedDayTextColor.I", this, value); }
	}

	[global::Android.Runtime.Register ("mSelectedLeft")]
	protected  int MSelectedLeft {
		get { return _members.InstanceFields.GetInt32Value ("mSelectedLeft.I", this); }
		set { _members.InstanceFields.SetValue ("mSelectedLeft.I", this, value); }
	}

	[global::Android.Runtime.Register ("mSelectedRight")]
	protected  int MSelectedRight {
		get { return _members.InstanceFields.GetInt32Value ("mSelectedRight.I", this); }
		set { _members.InstanceFields.SetValue ("mSelectedRight.I", this, value); }
	}

	[global::Android.Runtime.Register ("mToday")]
	protected  int MToday {
		get { return _members.InstanceFields.GetInt32Value ("mToday.I", this); }
		set { _members.InstanceFields.SetValue ("mToday.I", this, value); }
	}

	[global::Android.Runtime.Register ("mTodayNumberColor")]
	protected  int MTodayNumberColor {
		get { return _members.InstanceFields.GetInt32Value ("mTodayNumberColor.I", this); }
		set { _members.InstanceFields.SetValue ("mTodayNumberColor.I", this, value); }
	}

	[global::Android.Runtime.Register ("mWeekStart")]
	protected  int MWeekStart {
		get { return _members.InstanceFields.GetInt32Value ("mWeekStart.I", this); }
		set { _members.InstanceFields.SetValue ("mWeekStart.I", this, value); }
	}

	[global::Android.Runtime.Register ("mWidth")]
	protected  int MWidth {
		get { return _members.InstanceFields.GetInt32Value ("mWidth.I", this); }
		set { _members.InstanceFields.SetValue ("mWidth.I", this, value); }
	}

	[global::Android.Runtime.Register ("mYear")]
	protected  int MYear {
		get { return _members.InstanceFields.GetInt32Value ("mYear.I", this); }
		set { _members.InstanceFields.SetValue ("mYear.I", this, value); }
	}

	/// <summary>
	/// Java class handle for MonthView, owned by _members. Callers use it without freeing it.
	/// </summary>
	internal static IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	/// <summary>
	/// Gives the runtime the member table that every JNI lookup on this type goes through.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	/// <summary>
	/// ThresholdClass and ThresholdType name the Java class and the managed type this wrapper
	/// binds, for the runtime to compare with an instance's actual type.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Used by the runtime to wrap an existing Java MonthView. transfer says whether this wrapper
	/// takes over the given reference.
	/// </summary>
	protected MonthView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	/// <summary>
	/// Maps this type to its Java class name. Every field accessor, forwarder and constructor in
	/// this class resolves its JNI IDs through it.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/calrario/materialdatetimepicker/date/MonthView", typeof (MonthView));

	/// <summary>
	/// Creates the Java view with only a Context. A null context is passed on as a null reference.
	/// </summary>
	[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;)V", "")]
	public unsafe MonthView (global::Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// Skips creation when a Java instance already exists, as when Java constructed the object
		// and the runtime is attaching this managed peer.
		if (Handle != IntPtr.Zero)
			return;

		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			// Allocation, handle adoption and constructor completion must run in this order with
			// the same signature string, or the Java constructor is not found or the handle is
			// lost.
			var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
		} finally {
			// Keeps the context wrapper alive until the JNI calls that use its handle have
			// returned.
			global::System.GC.KeepAlive (context);
		}
	}

	/// <summary>
	/// Creates the Java view with a Context, an attribute set and a date picker controller. Any of
	/// them may be null and is then passed as a null reference.
	/// </summary>
	[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;Lcom/calrario/materialdatetimepicker/date/DatePickerController;)V", "")]
	public unsafe MonthView (global::Android.Content.Context context, global::Android.Util.IAttributeSet attr, global::Com.Calrario.Materialdatetimepicker.Date.IDatePickerController controller) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// Held in one constant so StartCreateInstance and FinishCreateInstance use the identical
		// constructor signature.
		const string __signature = "(Landroid/content/Context;Landroid/util/AttributeSet;Lcom/calrario/materialdatetimepicker/date/DatePickerController;)V";
		if (Handle != IntPtr.Zero)
			return;

		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			__args [1] = new JniArgumentValue ((attr == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attr).Handle);
			__args [2] = new JniArgumentValue ((controller == null) ? IntPtr.Zero : ((global::Java.Lang.Object) controller).Handle);
			var __r = _members.InstanceMethods.StartCreateInstance (__signature, GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__signature, this, __args);
		} finally {
			// All three wrappers stay reachable until Java has finished with their handles, even
			// if an exception is thrown.
			global::System.GC.KeepAlive (context);
			global::System.GC.KeepAlive (attr);
			global::System.GC.KeepAlive (controller);
		}
	}

	/// <summary>
	/// The callbacks below follow one pattern: a cache field that is null until first use, a getter
	/// named by a Register attribute that builds the delegate, and a static n_ method that Java
	/// invokes.
	/// </summary>
	static Delegate? cb_getAccessibilityFocus;
#pragma warning disable 0169
	static Delegate GetGetAccessibilityFocusHandler ()
	{
		if (cb_getAccessibilityFocus == null)
			cb_getAccessibilityFocus = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAccessibilityFocus);
		return cb_getAccessibilityFocus;
	}

	/// <summary>
	/// Returns the managed property's value to Java as a new local reference, or a null reference
	/// when the value is null.
	/// </summary>
	static IntPtr n_GetAccessibilityFocus (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.ToLocalJniHandle( __this.AccessibilityFocus);
	}
#pragma warning restore 0169

	static Delegate? cb_getMonth;
#pragma warning disable 0169
	static Delegate GetGetMonthHandler ()
	{
		if (cb_getMonth == null)
			cb_getMonth = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetMonth);
		return cb_getMonth;
	}

	/// <summary>
	/// Java reads the month through this callback, so a managed override of Month is used.
	/// </summary>
	static int n_GetMonth (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.Month;
	}
#pragma warning restore 0169

	static Delegate? cb_getYear;
#pragma warning disable 0169
	static Delegate GetGetYearHandler ()
	{
		if (cb_getYear == null)
			cb_getYear = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetYear);
		return cb_getYear;
	}

	static int n_GetYear (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.Year;
	}
#pragma warning restore 0169

	/// <summary>
	/// Reads from Java the day that holds accessibility focus. TransferLocalRef lets the wrapper
	/// own the returned reference, and the result is null when Java returns null.
	/// </summary>
	public virtual unsafe global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay? AccessibilityFocus {
		[Register ("getAccessibilityFocus", "()Lcom/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay;", "GetGetAccessibilityFocusHandler")]
		get {
			const string __id = "getAccessibilityFocus.()Lcom/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}
	}

	/// <summary>
	/// Every read calls Java getMonth, so nothing is cached and the value follows the current Java
	/// state.
	/// </summary>
	public virtual unsafe int Month {
		[Register ("getMonth", "()I", "GetGetMonthHandler")]
		get {
			const string __id = "getMonth.()I";
			try {
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			} finally {
			}
		}
	}

	/// <summary>
	/// Every read calls Java getYear. Like Month, it can be overridden, and Java then reaches the
	/// override through n_GetYear.
	/// </summary>
	public virtual unsafe int Year {
		[Register ("getYear", "()I", "GetGetYearHandler")]
		get {
			const string __id = "getYear.()I";
			try {
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			} finally {
			}
		}
	}

	static Delegate? cb_clearAccessibilityFocus;
#pragma warning disable 0169
	static Delegate GetClearAccessibilityFocusHandler ()
	{
		if (cb_clearAccessibilityFocus == null)
			cb_clearAccessibilityFocus = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ClearAccessibilityFocus);
		return cb_clearAccessibilityFocus;
	}

	static void n_ClearAccessibilityFocus (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.ClearAccessibilityFocus ();
	}
#pragma warning restore 0169

	/// <summary>
	/// Clears accessibility focus on the Java side. AccessibilityFocus reads that focus and
	/// RestoreAccessibilityFocus sets it again.
	/// </summary>
	[global::Android.Runtime.Register ("clearAccessibilityFocus", "()V", "GetClearAccessibilityFocusHandler")]
	public virtual unsafe void ClearAccessibilityFocus ()
	{
		const string __id = "clearAccessibilityFocus.()V";
		try {
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		} finally {
		}
	}

	static Delegate? cb_dispatchHoverEvent_Landroid_view_MotionEvent_;
#pragma warning disable 0169
	static Delegate GetDispatchHoverEvent_Landroid_view_MotionEvent_Handler ()
	{
		if (cb_dispatchHoverEvent_Landroid_view_MotionEvent_ == null)
			cb_dispatchHoverEvent_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_DispatchHoverEvent_Landroid_view_MotionEvent_);
		return cb_dispatchHoverEvent_Landroid_view_MotionEvent_;
	}

	/// <summary>
	/// The hover event from Java is wrapped without ownership, and the boolean goes back unchanged
	/// as Java's handled flag.
	/// </summary>
	static bool n_DispatchHoverEvent_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var e = global::Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_e, JniHandleOwnership.DoNotTransfer)!;
		bool __ret = __this.DispatchHoverEvent (e);
		return __ret;
	}
#pragma warning restore 0169

	/// <summary>
	/// Forwards to the Java dispatchHoverEvent and returns whether Java handled the event. e is
	/// kept alive across the call.
	/// </summary>
	[Register ("dispatchHoverEvent", "(Landroid/view/MotionEvent;)Z", "GetDispatchHoverEvent_Landroid_view_MotionEvent_Handler")]
	protected override unsafe bool DispatchHoverEvent (global::Android.Views.MotionEvent? e)
	{
		const string __id = "dispatchHoverEvent.(Landroid/view/MotionEvent;)Z";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((e == null) ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			return __rm;
		} finally {
			global::System.GC.KeepAlive (e);
		}
	}

	static Delegate? cb_drawMonthDay_Landroid_graphics_Canvas_IIIIIIIII;
#pragma warning disable 0169
	static Delegate GetDrawMonthDay_Landroid_graphics_Canvas_IIIIIIIIIHandler ()
	{
		if (cb_drawMonthDay_Landroid_graphics_Canvas_IIIIIIIII == null)
			cb_drawMonthDay_Landroid_graphics_Canvas_IIIIIIIII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIIIIIIIII_V) n_DrawMonthDay_Landroid_graphics_Canvas_IIIIIIIII);
		return cb_drawMonthDay_Landroid_graphics_Canvas_IIIIIIIII;
	}

	/// <summary>
	/// Java calls this while drawing. The canvas is wrapped without ownership, and the nine ints
	/// are passed on in the order received.
	/// </summary>
	static void n_DrawMonthDay_Landroid_graphics_Canvas_IIIIIIIII (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8, int p9)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Canvas> (native_p0, JniHandleOwnership.DoNotTransfer)!;
		__this.DrawMonthDay (p0, p1, p2, p3, p4, p5, p6, p7, p8, p9);
	}
#pragma warning restore 0169

	/// <summary>
	/// Abstract on the managed side, so every concrete managed subclass must implement it. Java
	/// reaches that implementation through the callback above.
	/// </summary>
	[global::Android.Runtime.Register ("drawMonthDay", "(Landroid/graphics/Canvas;IIIIIIIII)V", "GetDrawMonthDay_Landroid_graphics_Canvas_IIIIIIIIIHandler")]
	public abstract void DrawMonthDay (global::Android.Graphics.Canvas? p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8, int p9);

	static Delegate? cb_drawMonthDayLabels_Landroid_graphics_Canvas_;
#pragma warning disable 0169
	static Delegate GetDrawMonthDayLabels_Landroid_graphics_Canvas_Handler ()
	{
		if (cb_drawMonthDayLabels_Landroid_graphics_Canvas_ == null)
			cb_drawMonthDayLabels_Landroid_graphics_Canvas_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_DrawMonthDayLabels_Landroid_graphics_Canvas_);
		return cb_drawMonthDayLabels_Landroid_graphics_Canvas_;
	}

	static void n_DrawMonthDayLabels_Landroid_graphics_Canvas_ (IntPtr jnienv, IntPtr native__this, IntPtr native_canvas)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var canvas = global::Java.Lang.Object.GetObject<global::Android.Graphics.Canvas> (native_canvas, JniHandleOwnership.DoNotTransfer)!;
		__this.DrawMonthDayLabels (canvas);
	}
#pragma warning restore 0169

	/// <summary>
	/// Forwards to the Java drawMonthDayLabels with the canvas to draw on. canvas is kept alive
	/// until Java returns.
	/// </summary>
	[global::Android.Runtime.Register ("drawMonthDayLabels", "(Landroid/graphics/Canvas;)V", "GetDrawMonthDayLabels_Landroid_graphics_Canvas_Handler")]
	protected virtual unsafe void DrawMonthDayLabels (global::Android.Graphics.Canvas? canvas)
	{
		const string __id = "drawMonthDayLabels.(Landroid/graphics/Canvas;)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((canvas == null) ? IntPtr.Zero : ((global::Java.Lang.Object) canvas).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			global::System.GC.KeepAlive (canvas);
		}
	}

	static Delegate? cb_drawMonthNums_Landroid_graphics_Canvas_;
#pragma warning disable 0169
	static Delegate GetDrawMonthNums_Landroid_graphics_Canvas_Handler ()
	{
		if (cb_drawMonthNums_Landroid_graphics_Canvas_ == null)
			cb_drawMonthNums_Landroid_graphics_Canvas_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_DrawMonthNums_Landroid_graphics_Canvas_);
		return cb_drawMonthNums_Landroid_graphics_Canvas_;
	}

	static void n_DrawMonthNums_Landroid_graphics_Canvas_ (IntPtr jnienv, IntPtr native__this, IntPtr native_canvas)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var canvas = global::Java.Lang.Object.GetObject<global::Android.Graphics.Canvas> (native_canvas, JniHandleOwnership.DoNotTransfer)!;
		__this.DrawMonthNums (canvas);
	}
#pragma warning restore 0169

	/// <summary>
	/// Forwards to the Java drawMonthNums. Java reaches a managed override through n_DrawMonthNums.
	/// </summary>
	[global::Android.Runtime.Register ("drawMonthNums", "(Landroid/graphics/Canvas;)V", "GetDrawMonthNums_Landroid_graphics_Canvas_Handler")]
	protected virtual unsafe void DrawMonthNums (global::Android.Graphics.Canvas? canvas)
	{
		const string __id = "drawMonthNums.(Landroid/graphics/Canvas;)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((canvas == null) ? IntPtr.Zero : ((global::Java.Lang.Object) canvas).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			global::System.GC.KeepAlive (canvas);
		}
	}

	static Delegate? cb_drawMonthTitle_Landroid_graphics_Canvas_;
#pragma warning disable 0169
	static Delegate GetDrawMonthTitle_Landroid_graphics_Canvas_Handler ()
	{
		if (cb_drawMonthTitle_Landroid_graphics_Canvas_ == null)
			cb_drawMonthTitle_Landroid_graphics_Canvas_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_DrawMonthTitle_Landroid_graphics_Canvas_);
		return cb_drawMonthTitle_Landroid_graphics_Canvas_;
	}

	static void n_DrawMonthTitle_Landroid_graphics_Canvas_ (IntPtr jnienv, IntPtr native__this, IntPtr native_canvas)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var canvas = global::Java.Lang.Object.GetObject<global::Android.Graphics.Canvas> (native_canvas, JniHandleOwnership.DoNotTransfer)!;
		__this.DrawMonthTitle (canvas);
	}
#pragma warning restore 0169

	/// <summary>
	/// Forwards to the Java drawMonthTitle. canvas is kept alive until Java returns.
	/// </summary>
	[global::Android.Runtime.Register ("drawMonthTitle", "(Landroid/graphics/Canvas;)V", "GetDrawMonthTitle_Landroid_graphics_Canvas_Handler")]
	protected virtual unsafe void DrawMonthTitle (global::Android.Graphics.Canvas? canvas)
	{
		const string __id = "drawMonthTitle.(Landroid/graphics/Canvas;)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((canvas == null) ? IntPtr.Zero : ((global::Java.Lang.Object) canvas).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			global::System.GC.KeepAlive (canvas);
		}
	}

	static Delegate? cb_findDayOffset;
#pragma warning disable 0169
	static Delegate GetFindDayOffsetHandler ()
	{
		if (cb_findDayOffset == null)
			cb_findDayOffset = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_FindDayOffset);
		return cb_findDayOffset;
	}

	static int n_FindDayOffset (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.FindDayOffset ();
	}
#pragma warning restore 0169

	/// <summary>
	/// Returns the Java findDayOffset result unchanged; the managed side does no range check.
	/// </summary>
	[global::Android.Runtime.Register ("findDayOffset", "()I", "GetFindDayOffsetHandler")]
	protected virtual unsafe int FindDayOffset ()
	{
		const string __id = "findDayOffset.()I";
		try {
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		} finally {
		}
	}

	static Delegate? cb_getDayFromLocation_FF;
#pragma warning disable 0169
	static Delegate GetGetDayFromLocation_FFHandler ()
	{
		if (cb_getDayFromLocation_FF == null)
			cb_getDayFromLocation_FF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFF_I) n_GetDayFromLocation_FF);
		return cb_getDayFromLocation_FF;
	}

	static int n_GetDayFromLocation_FF (IntPtr jnienv, IntPtr native__this, float x, float y)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.GetDayFromLocation (x, y);
	}
#pragma warning restore 0169

	/// <summary>
	/// Public hit test that passes view coordinates to the Java getDayFromLocation and returns its
	/// int unchanged.
	/// </summary>
	[global::Android.Runtime.Register ("getDayFromLocation", "(FF)I", "GetGetDayFromLocation_FFHandler")]
	public virtual unsafe int GetDayFromLocation (float x, float y)
	{
		const string __id = "getDayFromLocation.(FF)I";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (x);
			__args [1] = new JniArgumentValue (y);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		} finally {
		}
	}

	static Delegate? cb_getInternalDayFromLocation_FF;
#pragma warning disable 0169
	static Delegate GetGetInternalDayFromLocation_FFHandler ()
	{
		if (cb_getInternalDayFromLocation_FF == null)
			cb_getInternalDayFromLocation_FF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFF_I) n_GetInternalDayFromLocation_FF);
		return cb_getInternalDayFromLocation_FF;
	}

	static int n_GetInternalDayFromLocation_FF (IntPtr jnienv, IntPtr native__this, float x, float y)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.GetInternalDayFromLocation (x, y);
	}
#pragma warning restore 0169

	/// <summary>
	/// Protected counterpart of GetDayFromLocation, backed by a separate Java method. Both take
	/// float view coordinates and return an int from Java.
	/// </summary>
	[global::Android.Runtime.Register ("getInternalDayFromLocation", "(FF)I", "GetGetInternalDayFromLocation_FFHandler")]
	protected virtual unsafe int GetInternalDayFromLocation (float x, float y)
	{
		const string __id = "getInternalDayFromLocation.(FF)I";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (x);
			__args [1] = new JniArgumentValue (y);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		} finally {
		}
	}

	static Delegate? cb_getMonthViewTouchHelper;
#pragma warning disable 0169
	static Delegate GetGetMonthViewTouchHelperHandler ()
	{
		if (cb_getMonthViewTouchHelper == null)
			cb_getMonthViewTouchHelper = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMonthViewTouchHelper);
		return cb_getMonthViewTouchHelper;
	}

	/// <summary>
	/// Hands the managed helper back to Java as a new local reference, or a null reference if the
	/// method returns null.
	/// </summary>
	static IntPtr n_GetMonthViewTouchHelper (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.ToLocalJniHandle( __this.GetMonthViewTouchHelper ());
	}
#pragma warning restore 0169

	/// <summary>
	/// Returns the Java helper object wrapped as MonthViewTouchHelper. If Java returns null, the
	/// result is null.
	/// </summary>
	[global::Android.Runtime.Register ("getMonthViewTouchHelper", "()Lcom/calrario/materialdatetimepicker/date/MonthView$MonthViewTouchHelper;", "GetGetMonthViewTouchHelperHandler")]
	protected virtual unsafe global::Com.Calrario.Materialdatetimepicker.Date.MonthView.MonthViewTouchHelper GetMonthViewTouchHelper ()
	{
		const string __id = "getMonthViewTouchHelper.()Lcom/calrario/materialdatetimepicker/date/MonthView$MonthViewTouchHelper;";
		try {
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthView.MonthViewTouchHelper> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
		}
	}

	static Delegate? cb_initView;
#pragma warning disable 0169
	static Delegate GetInitViewHandler ()
	{
		if (cb_initView == null)
			cb_initView = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_InitView);
		return cb_initView;
	}

	static void n_InitView (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.InitView ();
	}
#pragma warning restore 0169

	/// <summary>
	/// Runs the Java initView on this instance. Java reaches a managed override through n_InitView.
	/// </summary>
	[global::Android.Runtime.Register ("initView", "()V", "GetInitViewHandler")]
	protected virtual unsafe void InitView ()
	{
		const string __id = "initView.()V";
		try {
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		} finally {
		}
	}

	static Delegate? cb_isHighlighted_III;
#pragma warning disable 0169
	static Delegate GetIsHighlighted_IIIHandler ()
	{
		if (cb_isHighlighted_III == null)
			cb_isHighlighted_III = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIII_Z) n_IsHighlighted_III);
		return cb_isHighlighted_III;
	}

	static bool n_IsHighlighted_III (IntPtr jnienv, IntPtr native__this, int year, int month, int day)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.IsHighlighted (year, month, day);
	}
#pragma warning restore 0169

	/// <summary>
	/// Asks Java whether a date is highlighted. The three ints go across in year, month, day order,
	/// matching the (III)Z signature.
	/// </summary>
	[global::Android.Runtime.Register ("isHighlighted", "(III)Z", "GetIsHighlighted_IIIHandler")]
	protected virtual unsafe bool IsHighlighted (int year, int month, int day)
	{
		const string __id = "isHighlighted.(III)Z";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (year);
			__args [1] = new JniArgumentValue (month);
			__args [2] = new JniArgumentValue (day);
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			return __rm;
		} finally {
		}
	}

	static Delegate? cb_restoreAccessibilityFocus_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_;
#pragma warning disable 0169
	static Delegate GetRestoreAccessibilityFocus_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_Handler ()
	{
		if (cb_restoreAccessibilityFocus_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_ == null)
			cb_restoreAccessibilityFocus_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_RestoreAccessibilityFocus_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_);
		return cb_restoreAccessibilityFocus_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_;
	}

	static bool n_RestoreAccessibilityFocus_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_ (IntPtr jnienv, IntPtr native__this, IntPtr native_day)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var day = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay> (native_day, JniHandleOwnership.DoNotTransfer)!;
		bool __ret = __this.RestoreAccessibilityFocus (day);
		return __ret;
	}
#pragma warning restore 0169

	/// <summary>
	/// Asks Java to put accessibility focus back on a given day and returns Java's boolean.
	/// </summary>
	[Register ("restoreAccessibilityFocus", "(Lcom/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay;)Z", "GetRestoreAccessibilityFocus_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_Handler")]
	public virtual unsafe bool RestoreAccessibilityFocus (global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay? day)
	{
		const string __id = "restoreAccessibilityFocus.(Lcom/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay;)Z";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// day.Handle is used directly, and a null day is sent as a null reference.
			__args [0] = new JniArgumentValue ((day == null) ? IntPtr.Zero : day.Handle);
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			return __rm;
		} finally {
			global::System.GC.KeepAlive (day);
		}
	}

	static Delegate? cb_reuse;
#pragma warning disable 0169
	static Delegate GetReuseHandler ()
	{
		if (cb_reuse == null)
			cb_reuse = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Reuse);
		return cb_reuse;
	}

	static void n_Reuse (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.Reuse ();
	}
#pragma warning restore 0169

	/// <summary>
	/// Calls the Java reuse on this view. Java reaches a managed override through n_Reuse.
	/// </summary>
	[global::Android.Runtime.Register ("reuse", "()V", "GetReuseHandler")]
	public virtual unsafe void Reuse ()
	{
		const string __id = "reuse.()V";
		try {
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		} finally {
		}
	}

	static Delegate? cb_setDatePickerController_Lcom_calrario_materialdatetimepicker_date_DatePickerController_;
#pragma warning disable 0169
	static Delegate GetSetDatePickerController_Lcom_calrario_materialdatetimepicker_date_DatePickerController_Handler ()
	{
		if (cb_setDatePickerController_Lcom_calrario_materialdatetimepicker_date_DatePickerController_ == null)
			cb_setDatePickerController_Lcom_calrario_materialdatetimepicker_date_DatePickerController_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetDatePickerController_Lcom_calrario_materialdatetimepicker_date_DatePickerController_);
		return cb_setDatePickerController_Lcom_calrario_materialdatetimepicker_date_DatePickerController_;
	}

	static void n_SetDatePickerController_Lcom_calrario_materialdatetimepicker_date_DatePickerController_ (IntPtr jnienv, IntPtr native__this, IntPtr native_controller)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var controller = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.IDatePickerController> (native_controller, JniHandleOwnership.DoNotTransfer)!;
		__this.SetDatePickerController (controller);
	}
#pragma warning restore 0169

	/// <summary>
	/// Passes the controller to the Java setDatePickerController. The managed wrapper is kept alive
	/// until the call returns.
	/// </summary>
	[global::Android.Runtime.Register ("setDatePickerController", "(Lcom/calrario/materialdatetimepicker/date/DatePickerController;)V", "GetSetDatePickerController_Lcom_calrario_materialdatetimepicker_date_DatePickerController_Handler")]
	public virtual unsafe void SetDatePickerController (global::Com.Calrario.Materialdatetimepicker.Date.IDatePickerController? controller)
	{
		const string __id = "setDatePickerController.(Lcom/calrario/materialdatetimepicker/date/DatePickerController;)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((controller == null) ? IntPtr.Zero : ((global::Java.Lang.Object) controller).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			global::System.GC.KeepAlive (controller);
		}
	}

	static Delegate? cb_setMonthParams_Ljava_util_HashMap_;
#pragma warning disable 0169
	static Delegate GetSetMonthParams_Ljava_util_HashMap_Handler ()
	{
		if (cb_setMonthParams_Ljava_util_HashMap_ == null)
			cb_setMonthParams_Ljava_util_HashMap_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetMonthParams_Ljava_util_HashMap_);
		return cb_setMonthParams_Ljava_util_HashMap_;
	}

	static void n_SetMonthParams_Ljava_util_HashMap_ (IntPtr jnienv, IntPtr native__this, IntPtr native__params)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// The Java HashMap is wrapped as a dictionary of string to Integer without taking
		// ownership, so a managed override sees Java's own entries.
		var @params = global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Integer>.FromJniHandle (native__params, JniHandleOwnership.DoNotTransfer)!;
		__this.SetMonthParams (@params);
	}
#pragma warning restore 0169

	/// <summary>
	/// Sends month parameters to Java as a map from string keys to Integer values.
	/// </summary>
	[global::Android.Runtime.Register ("setMonthParams", "(Ljava/util/HashMap;)V", "GetSetMonthParams_Ljava_util_HashMap_Handler")]
	public virtual unsafe void SetMonthParams (System.Collections.Generic.IDictionary<string, global::Java.Lang.Integer>? @params)
	{
		const string __id = "setMonthParams.(Ljava/util/HashMap;)V";
		// Converts the dictionary to a local reference to a Java map before the call.
		IntPtr native_params = global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Integer>.ToLocalJniHandle (@params);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_params);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			// The local reference is deleted whether or not the call throws.
			global::Android.Runtime.JNIEnv.DeleteLocalRef (native_params);
			global::System.GC.KeepAlive (@params);
		}
	}

	static Delegate? cb_setOnDayClickListener_Lcom_calrario_materialdatetimepicker_date_MonthView_OnDayClickListener_;
#pragma warning disable 0169
	static Delegate GetSetOnDayClickListener_Lcom_calrario_materialdatetimepicker_date_MonthView_OnDayClickListener_Handler ()
	{
		if (cb_setOnDayClickListener_Lcom_calrario_materialdatetimepicker_date_MonthView_OnDayClickListener_ == null)
			cb_setOnDayClickListener_Lcom_calrario_materialdatetimepicker_date_MonthView_OnDayClickListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnDayClickListener_Lcom_calrario_materialdatetimepicker_date_MonthView_OnDayClickListener_);
		return cb_setOnDayClickListener_Lcom_calrario_materialdatetimepicker_date_MonthView_OnDayClickListener_;
	}

	static void n_SetOnDayClickListener_Lcom_calrario_materialdatetimepicker_date_MonthView_OnDayClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// The listener is wrapped for a managed override. A listener implemented in Java comes
		// back through IOnDayClickListenerInvoker, the invoker named in the interface's Register
		// attribute.
		var listener = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthView.IOnDayClickListener> (native_listener, JniHandleOwnership.DoNotTransfer)!;
		__this.SetOnDayClickListener (listener);
	}
#pragma warning restore 0169

	/// <summary>
	/// Stores one listener on the Java view. DayClick installs its implementor through this same
	/// method, so a direct call replaces the event's listener and the event can replace a direct
	/// one.
	/// </summary>
	[global::Android.Runtime.Register ("setOnDayClickListener", "(Lcom/calrario/materialdatetimepicker/date/MonthView$OnDayClickListener;)V", "GetSetOnDayClickListener_Lcom_calrario_materialdatetimepicker_date_MonthView_OnDayClickListener_Handler")]
	public virtual unsafe void SetOnDayClickListener (global::Com.Calrario.Materialdatetimepicker.Date.MonthView.IOnDayClickListener? listener)
	{
		const string __id = "setOnDayClickListener.(Lcom/calrario/materialdatetimepicker/date/MonthView$OnDayClickListener;)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			global::System.GC.KeepAlive (listener);
		}
	}

	static Delegate? cb_setSelectedDay_I;
#pragma warning disable 0169
	static Delegate GetSetSelectedDay_IHandler ()
	{
		if (cb_setSelectedDay_I == null)
			cb_setSelectedDay_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetSelectedDay_I);
		return cb_setSelectedDay_I;
	}

	static void n_SetSelectedDay_I (IntPtr jnienv, IntPtr native__this, int day)
	{
		var __this = global::Java.Lang.Object.GetObject<MonthView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.SetSelectedDay (day);
	}
#pragma warning restore 0169

	/// <summary>
	/// Sends the selected day number to Java; its range is not checked here.
	/// </summary>
	[global::Android.Runtime.Register ("setSelectedDay", "(I)V", "GetSetSelectedDay_IHandler")]
	public virtual unsafe void SetSelectedDay (int day)
	{
		const string __id = "setSelectedDay.(I)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (day);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
		}
	}

	/// <summary>
	/// Weak reference to the implementor created for DayClick, so later add and remove calls can
	/// find it again without this field keeping it alive.
	/// </summary>
	WeakReference? weak_implementor_SetOnDayClickListener;

	/// <summary>
	/// Managed event built on the single Java listener slot.
	/// </summary>
	public event EventHandler<DayClickEventArgs> DayClick {
		add {
			// If a live implementor exists, its Handler gains value. Otherwise
			// __CreateIOnDayClickListenerImplementor builds a new one, SetOnDayClickListener
			// installs it, and the weak reference remembers it.
			global::Java.Interop.EventHelper.AddEventHandler<global::Com.Calrario.Materialdatetimepicker.Date.MonthView.IOnDayClickListener, global::Com.Calrario.Materialdatetimepicker.Date.MonthView.IOnDayClickListenerImplementor> (
					ref weak_implementor_SetOnDayClickListener,
					__CreateIOnDayClickListenerImplementor,
					SetOnDayClickListener,
					(global::Com.Calrario.Materialdatetimepicker.Date.MonthView.IOnDayClickListenerImplementor __h) => __h.Handler += value);
		}
		remove {
			// Removes value from the implementor's Handler. Once __IsEmpty reports no handlers
			// left, the Java listener is cleared with SetOnDayClickListener(null).
			global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Calrario.Materialdatetimepicker.Date.MonthView.IOnDayClickListener, global::Com.Calrario.Materialdatetimepicker.Date.MonthView.IOnDayClickListenerImplementor> (
					ref weak_implementor_SetOnDayClickListener,
					global::Com.Calrario.Materialdatetimepicker.Date.MonthView.IOnDayClickListenerImplementor.__IsEmpty,
					__v => SetOnDayClickListener (null),
					(global::Com.Calrario.Materialdatetimepicker.Date.MonthView.IOnDayClickListenerImplementor __h) => __h.Handler -= value);
		}
	}

	/// <summary>
	/// Factory used by DayClick add. It passes this view as the sender that handlers receive.
	/// </summary>
	IOnDayClickListenerImplementor __CreateIOnDayClickListenerImplementor ()
	{
		return new IOnDayClickListenerImplementor (this);
	}
}
