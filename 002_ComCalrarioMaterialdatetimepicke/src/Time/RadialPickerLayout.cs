/*
 * Exposes a Java radial time-picker view to .NET: each property and method packs its arguments
 * into a JNI argument array and invokes the Java method named by a name-plus-signature key, using
 * the static _members table that caches class and method lookups. Calls also go the other way:
 * every virtual member has a static n_ entry point, and its delegate is created lazily and cached,
 * so Java can reach overrides in managed subclasses. The value-selected listener is offered as
 * three .NET events that share one implementor object, which is registered through
 * SetOnValueSelectedListener when the first handler is added and cleared with null once all
 * handlers are gone. The nested invoker wraps Java listener objects so managed code can call them
 * through the IOnValueSelectedListener interface.
 */
using System;
using Android.Runtime;
using Android.Views;
using Java.Interop;

namespace Com.Calrario.Materialdatetimepicker.Time;

// Metadata.xml XPath class reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']"
[Register("com/calrario/materialdatetimepicker/time/RadialPickerLayout", DoNotGenerateAcw = true)]
public class RadialPickerLayout : global::Android.Widget.FrameLayout, global::Android.Views.View.IOnTouchListener
{
	// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='getCurrentItemShowing' and count(parameter)=0]"
	public virtual unsafe int CurrentItemShowing
	{
		// Ties this getter to the Java method getCurrentItemShowing with JNI signature ()I; the
		// third argument names the static connector the runtime uses when a managed subclass
		// overrides the property, so Java callers reach that override.
		[Register("getCurrentItemShowing", "()I", "GetGetCurrentItemShowingHandler")]
		get
		{
			// The key combines the Java method name and its JNI signature; _members resolves it to
			// a method ID on first use and reuses that ID on later calls.
			const string __id = "getCurrentItemShowing.()I";
			// Virtual invocation, so an override in a Java subclass is honoured; the argument
			// pointer is null because the Java getter takes no parameters.
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, null);
			return __rm;
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='getHours' and count(parameter)=0]"
	public virtual unsafe int Hours
	{
		// Follows the same getter pattern as CurrentItemShowing, bound to getHours.
		[Register("getHours", "()I", "GetGetHoursHandler")]
		get
		{
			const string __id = "getHours.()I";
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, null);
			return __rm;
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='getIsCurrentlyAmOrPm' and count(parameter)=0]"
	public virtual unsafe int IsCurrentlyAmOrPm
	{
		// Despite the name, the result is the raw int from the Java getter; this wrapper does not
		// map it to a bool or an enum.
		[Register("getIsCurrentlyAmOrPm", "()I", "GetGetIsCurrentlyAmOrPmHandler")]
		get
		{
			const string __id = "getIsCurrentlyAmOrPm.()I";
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, null);
			return __rm;
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='getMinutes' and count(parameter)=0]"
	public virtual unsafe int Minutes
	{
		[Register("getMinutes", "()I", "GetGetMinutesHandler")]
		get
		{
			const string __id = "getMinutes.()I";
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, null);
			return __rm;
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='getSeconds' and count(parameter)=0]"
	public virtual unsafe int Seconds
	{
		[Register("getSeconds", "()I", "GetGetSecondsHandler")]
		get
		{
			const string __id = "getSeconds.()I";
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, null);
			return __rm;
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='getTime' and count(parameter)=0]"
	public virtual unsafe global::Com.Calrario.Materialdatetimepicker.Time.Timepoint Time
	{
		// Unlike the int getters, this one returns a Java object and has a setter, so both
		// accessors are registered separately.
		[Register("getTime", "()Lcom/calrario/materialdatetimepicker/time/Timepoint;", "GetGetTimeHandler")]
		get
		{
			const string __id = "getTime.()Lcom/calrario/materialdatetimepicker/time/Timepoint;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
			// TransferLocalRef hands the local reference returned by the call to the wrapper,
			// which then owns and releases it; an existing managed peer for the same Java object
			// is reused, and a zero handle yields null.
			return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
		// Binds the setter to setTime, so assigning Time calls into Java and reading Time
		// afterwards asks Java again rather than returning a cached value.
		[Register ("setTime", "(Lcom/calrario/materialdatetimepicker/time/Timepoint;)V", "GetSetTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_Handler")]
		set
		{
			const string __id = "setTime.(Lcom/calrario/materialdatetimepicker/time/Timepoint;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null value becomes IntPtr.Zero, which Java receives as a null reference.
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the managed wrapper reachable until the Java call has returned, so its
				// finalizer cannot release the reference that the handle passed above points to
				// while the call is still running.
				GC.KeepAlive (value);
			}
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='initialize' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.calrario.materialdatetimepicker.time.TimePickerDialog'] and parameter[3][@type='com.calrario.materialdatetimepicker.time.Timepoint'] and parameter[4][@type='boolean']]"
	[Register("initialize", "(Landroid/content/Context;Lcom/calrario/materialdatetimepicker/time/TimePickerDialog;Lcom/calrario/materialdatetimepicker/time/Timepoint;Z)V", "GetInitialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_Lcom_calrario_materialdatetimepicker_time_Timepoint_ZHandler")]
	public virtual unsafe void Initialize(global::Android.Content.Context? context, global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog? timePickerDialog, global::Com.Calrario.Materialdatetimepicker.Time.Timepoint? initialTime, bool is24HourMode)
	{
		// The four arguments must be packed in the same order as the parameter types in this
		// signature: Context, TimePickerDialog, Timepoint, then boolean.
		const string __id = "initialize.(Landroid/content/Context;Lcom/calrario/materialdatetimepicker/time/TimePickerDialog;Lcom/calrario/materialdatetimepicker/time/Timepoint;Z)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [4];
			__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			__args [1] = new JniArgumentValue ((timePickerDialog == null) ? IntPtr.Zero : ((global::Java.Lang.Object) timePickerDialog).Handle);
			__args [2] = new JniArgumentValue ((initialTime == null) ? IntPtr.Zero : ((global::Java.Lang.Object) initialTime).Handle);
			// The bool goes through as a JNI primitive, so no reference or keep-alive is needed
			// for it.
			__args [3] = new JniArgumentValue (is24HourMode);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			// Each reference argument is kept alive separately, because any of the three could
			// otherwise be collected while Java still uses its handle.
			GC.KeepAlive (context);
			GC.KeepAlive (timePickerDialog);
			GC.KeepAlive (initialTime);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='onTouch' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='android.view.MotionEvent']]"
	[Register("onTouch", "(Landroid/view/View;Landroid/view/MotionEvent;)Z", "GetOnTouch_Landroid_view_View_Landroid_view_MotionEvent_Handler")]
	public virtual unsafe bool OnTouch(global::Android.Views.View? v, global::Android.Views.MotionEvent? e)
	{
		// Implements View.IOnTouchListener by forwarding the view and motion event to the Java
		// onTouch; the returned bool is the Java result, which Android treats as whether the touch
		// was consumed.
		const string __id = "onTouch.(Landroid/view/View;Landroid/view/MotionEvent;)Z";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((v == null) ? IntPtr.Zero : ((global::Java.Lang.Object) v).Handle);
			__args [1] = new JniArgumentValue ((e == null) ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			return __rm;
		} finally {
			GC.KeepAlive (v);
			GC.KeepAlive (e);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='setAmOrPm' and count(parameter)=1 and parameter[1][@type='int']]"
	[Register("setAmOrPm", "(I)V", "GetSetAmOrPm_IHandler")]
	public virtual unsafe void SetAmOrPm(int amOrPm)
	{
		const string __id = "setAmOrPm.(I)V";
		// Only a primitive int is passed, so no try/finally or GC.KeepAlive is needed here.
		JniArgumentValue* __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue (amOrPm);
		_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='setCurrentItemShowing' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='boolean']]"
	[Register("setCurrentItemShowing", "(IZ)V", "GetSetCurrentItemShowing_IZHandler")]
	public virtual unsafe void SetCurrentItemShowing(int index, bool animate)
	{
		// The index and animate flag are passed straight through; this wrapper applies no range
		// check to the index.
		const string __id = "setCurrentItemShowing.(IZ)V";
		JniArgumentValue* __args = stackalloc JniArgumentValue [2];
		__args [0] = new JniArgumentValue (index);
		__args [1] = new JniArgumentValue (animate);
		_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
	}

	/// <summary>
	/// Cached connector delegate for setOnValueSelectedListener; static, so once it exists every
	/// instance shares it.
	/// </summary>
	static Delegate? cb_setOnValueSelectedListener_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_OnValueSelectedListener_;
#pragma warning disable 0169
	/// <summary>
	/// The runtime asks for this handler when it registers native methods for a managed subclass
	/// that overrides SetOnValueSelectedListener.
	/// </summary>
	static Delegate? GetSetOnValueSelectedListener_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_OnValueSelectedListener_Handler ()
	{
		// Created on first request and reused afterwards; there is no lock, so concurrent first
		// calls may each build a delegate before one is stored.
		if (cb_setOnValueSelectedListener_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_OnValueSelectedListener_ == null)
			cb_setOnValueSelectedListener_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_OnValueSelectedListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnValueSelectedListener_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_OnValueSelectedListener_);
		return cb_setOnValueSelectedListener_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_OnValueSelectedListener_;
	}

	/// <summary>
	/// Entry point Java calls: it turns the raw JNI handles into managed objects and then calls the
	/// virtual managed method, so the subclass override runs.
	/// </summary>
	static void n_SetOnValueSelectedListener_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_OnValueSelectedListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
	{
		// DoNotTransfer because the handle belongs to the current JNI call frame and must not be
		// deleted by the wrapper; the receiver of a Java instance call is never null, which the
		// null-forgiving operator reflects.
		global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// The listener handle may be zero, which becomes a null listener and is passed on
		// unchanged.
		global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener? listener = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener> (native_listener, JniHandleOwnership.DoNotTransfer);
		__this.SetOnValueSelectedListener (listener);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='setOnValueSelectedListener' and count(parameter)=1 and parameter[1][@type='com.calrario.materialdatetimepicker.time.RadialPickerLayout.OnValueSelectedListener']]"
	[Register("setOnValueSelectedListener", "(Lcom/calrario/materialdatetimepicker/time/RadialPickerLayout$OnValueSelectedListener;)V", "GetSetOnValueSelectedListener_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_OnValueSelectedListener_Handler")]
	public virtual unsafe void SetOnValueSelectedListener(global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener? listener)
	{
		const string __id = "setOnValueSelectedListener.(Lcom/calrario/materialdatetimepicker/time/RadialPickerLayout$OnValueSelectedListener;)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// Casting the interface to Java.Lang.Object to reach its handle throws
			// InvalidCastException if the implementer does not derive from Java.Lang.Object.
			__args [0] = new JniArgumentValue (listener == null ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			GC.KeepAlive (listener);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/method[@name='trySettingInputEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
	[Register("trySettingInputEnabled", "(Z)Z", "GetTrySettingInputEnabled_ZHandler")]
	public virtual unsafe bool TrySettingInputEnabled(bool inputEnabled)
	{
		// The returned bool is whatever the Java trySettingInputEnabled reports; only the
		// argument's primitive value crosses over, so there is nothing to keep alive.
		const string __id = "trySettingInputEnabled.(Z)Z";
		JniArgumentValue* __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue (inputEnabled);
		var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
		return __rm;
	}

	/// <summary>
	/// Factory passed to EventHelper; it hands this layout to the implementor as sender, so event
	/// handlers receive the layout as their sender argument.
	/// </summary>
	global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListenerImplementor __CreateIOnValueSelectedListenerImplementor ()
	{
		return new global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListenerImplementor (this);
	}

	/// <summary>
	/// Holds the one implementor shared by the AdvancePicker, EnablePicker and ValueSelected
	/// events; because it is weak, this field alone does not keep the implementor alive.
	/// </summary>
	System.WeakReference? weak_implementor_SetOnValueSelectedListener;

	/// <summary>
	/// Maps the Java class name to this managed type and caches the class and method IDs behind
	/// every __id lookup in this class.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/calrario/materialdatetimepicker/time/RadialPickerLayout", typeof (RadialPickerLayout));

	/// <summary>
	/// Gives other code in the assembly the JNI handle of the Java class without exposing _members.
	/// </summary>
	internal static IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	/// <summary>
	/// Connector cache for the CurrentItemShowing getter, following the same lazy pattern as the
	/// listener setter above.
	/// </summary>
	static Delegate? cb_getCurrentItemShowing;
#pragma warning disable 0169
	static Delegate GetGetCurrentItemShowingHandler ()
	{
		if (cb_getCurrentItemShowing == null)
			cb_getCurrentItemShowing = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetCurrentItemShowing);
		return cb_getCurrentItemShowing;
	}

	/// <summary>
	/// Reads the virtual property, so a managed override answers when Java calls
	/// getCurrentItemShowing.
	/// </summary>
	static int n_GetCurrentItemShowing (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.CurrentItemShowing;
	}
#pragma warning restore 0169

	/// <summary>
	/// Hands the base Java.Lang.Object machinery this class's member table, so inherited members
	/// resolve against this Java class.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	/// <summary>
	/// ThresholdClass and ThresholdType mark this class as the boundary between the bound Java
	/// class and managed subclasses when the runtime chooses how to dispatch calls.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Used by the runtime to wrap a Java instance that already exists; transfer says whether the
	/// wrapper takes over the given reference.
	/// </summary>
	protected RadialPickerLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	static Delegate? cb_getHours;
#pragma warning disable 0169
	static Delegate GetGetHoursHandler ()
	{
		if (cb_getHours == null)
			cb_getHours = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetHours);
		return cb_getHours;
	}

	/// <summary>
	/// Reads the virtual Hours property, so a managed override answers Java's getHours call.
	/// </summary>
	static int n_GetHours (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.Hours;
	}
#pragma warning restore 0169

	static Delegate? cb_getIsCurrentlyAmOrPm;
#pragma warning disable 0169
	static Delegate GetGetIsCurrentlyAmOrPmHandler ()
	{
		if (cb_getIsCurrentlyAmOrPm == null)
			cb_getIsCurrentlyAmOrPm = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetIsCurrentlyAmOrPm);
		return cb_getIsCurrentlyAmOrPm;
	}

	/// <summary>
	/// Reads the virtual property and passes the int back unchanged.
	/// </summary>
	static int n_GetIsCurrentlyAmOrPm (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.IsCurrentlyAmOrPm;
	}
#pragma warning restore 0169

	static Delegate? cb_getMinutes;
#pragma warning disable 0169
	static Delegate GetGetMinutesHandler ()
	{
		if (cb_getMinutes == null)
			cb_getMinutes = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetMinutes);
		return cb_getMinutes;
	}

	/// <summary>
	/// Reads the virtual Minutes property, so a managed override answers Java's getMinutes call.
	/// </summary>
	static int n_GetMinutes (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.Minutes;
	}
#pragma warning restore 0169

	static Delegate? cb_getSeconds;
#pragma warning disable 0169
	static Delegate GetGetSecondsHandler ()
	{
		if (cb_getSeconds == null)
			cb_getSeconds = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetSeconds);
		return cb_getSeconds;
	}

	/// <summary>
	/// Reads the virtual Seconds property, so a managed override answers Java's getSeconds call.
	/// </summary>
	static int n_GetSeconds (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.Seconds;
	}
#pragma warning restore 0169

	static Delegate? cb_getTime;
#pragma warning disable 0169
	static Delegate GetGetTimeHandler ()
	{
		if (cb_getTime == null)
			cb_getTime = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTime);
		return cb_getTime;
	}

	static IntPtr n_GetTime (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Returns a new local reference for the Java caller to own; a null Time becomes
		// IntPtr.Zero.
		return JNIEnv.ToLocalJniHandle (__this.Time);
	}
#pragma warning restore 0169

	static Delegate? cb_setTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_;
#pragma warning disable 0169
	static Delegate GetSetTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_Handler ()
	{
		if (cb_setTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_ == null)
			cb_setTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_);
		return cb_setTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_;
	}

	static void n_SetTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_ (IntPtr jnienv, IntPtr native__this, IntPtr native_time)
	{
		global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// The incoming Timepoint may be null; it is passed to the setter as is.
		global::Com.Calrario.Materialdatetimepicker.Time.Timepoint? time = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (native_time, JniHandleOwnership.DoNotTransfer);
		__this.Time = time;
	}
#pragma warning restore 0169

	static Delegate? cb_initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_Lcom_calrario_materialdatetimepicker_time_Timepoint_Z;
#pragma warning disable 0169
	static Delegate GetInitialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_Lcom_calrario_materialdatetimepicker_time_Timepoint_ZHandler ()
	{
		if (cb_initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_Lcom_calrario_materialdatetimepicker_time_Timepoint_Z == null)
			cb_initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_Lcom_calrario_materialdatetimepicker_time_Timepoint_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLZ_V) n_Initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_Lcom_calrario_materialdatetimepicker_time_Timepoint_Z);
		return cb_initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_Lcom_calrario_materialdatetimepicker_time_Timepoint_Z;
	}

	/// <summary>
	/// Each of the three reference arguments is converted separately and may be null; the boolean
	/// arrives already unmarshalled.
	/// </summary>
	static void n_Initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_Lcom_calrario_materialdatetimepicker_time_Timepoint_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_context, IntPtr native_timePickerDialog, IntPtr native_initialTime, bool is24HourMode)
	{
		global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		global::Android.Content.Context? context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
		global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog? timePickerDialog = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (native_timePickerDialog, JniHandleOwnership.DoNotTransfer);
		global::Com.Calrario.Materialdatetimepicker.Time.Timepoint? initialTime = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (native_initialTime, JniHandleOwnership.DoNotTransfer);
		__this.Initialize (context, timePickerDialog, initialTime, is24HourMode);
	}
#pragma warning restore 0169

	static Delegate? cb_onTouch_Landroid_view_View_Landroid_view_MotionEvent_;
#pragma warning disable 0169
	static Delegate GetOnTouch_Landroid_view_View_Landroid_view_MotionEvent_Handler ()
	{
		if (cb_onTouch_Landroid_view_View_Landroid_view_MotionEvent_ == null)
			cb_onTouch_Landroid_view_View_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_Z) n_OnTouch_Landroid_view_View_Landroid_view_MotionEvent_);
		return cb_onTouch_Landroid_view_View_Landroid_view_MotionEvent_;
	}

	static bool n_OnTouch_Landroid_view_View_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_v, IntPtr native_e)
	{
		global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		global::Android.Views.View? v = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_v, JniHandleOwnership.DoNotTransfer);
		global::Android.Views.MotionEvent? e = global::Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_e, JniHandleOwnership.DoNotTransfer);
		// The managed override's result is returned to Java as the jboolean of onTouch.
		bool __ret = __this.OnTouch (v, e);
		return __ret;
	}
#pragma warning restore 0169

	static Delegate? cb_setAmOrPm_I;
#pragma warning disable 0169
	static Delegate GetSetAmOrPm_IHandler ()
	{
		if (cb_setAmOrPm_I == null)
			cb_setAmOrPm_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetAmOrPm_I);
		return cb_setAmOrPm_I;
	}

	/// <summary>
	/// Forwards the int unchanged to the virtual SetAmOrPm.
	/// </summary>
	static void n_SetAmOrPm_I (IntPtr jnienv, IntPtr native__this, int amOrPm)
	{
		global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.SetAmOrPm (amOrPm);
	}
#pragma warning restore 0169

	static Delegate? cb_setCurrentItemShowing_IZ;
#pragma warning disable 0169
	static Delegate GetSetCurrentItemShowing_IZHandler ()
	{
		if (cb_setCurrentItemShowing_IZ == null)
			cb_setCurrentItemShowing_IZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIZ_V) n_SetCurrentItemShowing_IZ);
		return cb_setCurrentItemShowing_IZ;
	}

	/// <summary>
	/// Forwards both primitives unchanged to the virtual SetCurrentItemShowing.
	/// </summary>
	static void n_SetCurrentItemShowing_IZ (IntPtr jnienv, IntPtr native__this, int index, bool animate)
	{
		global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.SetCurrentItemShowing (index, animate);
	}
#pragma warning restore 0169

	static Delegate? cb_trySettingInputEnabled_Z;
#pragma warning disable 0169
	static Delegate GetTrySettingInputEnabled_ZHandler ()
	{
		if (cb_trySettingInputEnabled_Z == null)
			cb_trySettingInputEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_Z) n_TrySettingInputEnabled_Z);
		return cb_trySettingInputEnabled_Z;
	}

	/// <summary>
	/// Returns the managed override's result to the Java caller.
	/// </summary>
	static bool n_TrySettingInputEnabled_Z (IntPtr jnienv, IntPtr native__this, bool inputEnabled)
	{
		global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		bool __ret = __this.TrySettingInputEnabled (inputEnabled);
		return __ret;
	}
#pragma warning restore 0169

	// Metadata.xml XPath constructor reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout']/constructor[@name='RadialPickerLayout' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
	[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
	public unsafe RadialPickerLayout (global::Android.Content.Context? context, global::Android.Util.IAttributeSet? attrs) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// The handle is already set when Java created the object first, for example by inflating a
		// layout, and the runtime is now running this constructor on it; creating a second Java
		// instance here would detach the two.
		if (Handle != IntPtr.Zero)
			return;

		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			__args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
			// Passing the runtime type makes a managed subclass create its own Java counterpart
			// class instead of the base Java class; the result is a local reference.
			var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", ((object) this).GetType (), __args);
			// The handle is attached before the Java constructor runs, so callbacks made from that
			// constructor can already find this managed peer.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java constructor with the same context and attribute arguments.
			_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", this, __args);
		} finally {
			// Keeps both arguments alive until the Java constructor has finished with their
			// handles.
			GC.KeepAlive (context);
			GC.KeepAlive (attrs);
		}
	}

	#region "Event implementation for Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.OnValueSelectedListener"

	/// <summary>
	/// Adding a handler to any of the three events reuses the implementor in
	/// weak_implementor_SetOnValueSelectedListener, or creates one and registers it with
	/// SetOnValueSelectedListener if none is available.
	/// </summary>
	public event EventHandler<AdvancePickerEventArgs> AdvancePicker {
		add { global::Java.Interop.EventHelper.AddEventHandler<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener, global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListenerImplementor>(ref weak_implementor_SetOnValueSelectedListener, __CreateIOnValueSelectedListenerImplementor, SetOnValueSelectedListener, __h => __h.AdvancePickerHandler += value); }
		// After a handler is removed, __IsEmpty checks all three handler fields; only when every
		// one is null is the Java listener cleared with SetOnValueSelectedListener(null).
		remove { global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener, global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListenerImplementor>(ref weak_implementor_SetOnValueSelectedListener, global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListenerImplementor.__IsEmpty, __v => SetOnValueSelectedListener (null), __h => __h.AdvancePickerHandler -= value); }
	}

	/// <summary>
	/// Uses plain EventHandler because the Java enablePicker callback carries no arguments.
	/// </summary>
	public event EventHandler EnablePicker {
		add { global::Java.Interop.EventHelper.AddEventHandler<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener, global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListenerImplementor>(ref weak_implementor_SetOnValueSelectedListener, __CreateIOnValueSelectedListenerImplementor, SetOnValueSelectedListener, __h => __h.EnablePickerHandler += value); }
		remove { global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener, global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListenerImplementor>(ref weak_implementor_SetOnValueSelectedListener, global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListenerImplementor.__IsEmpty, __v => SetOnValueSelectedListener (null), __h => __h.EnablePickerHandler -= value); }
	}

	/// <summary>
	/// Raised when Java calls onValueSelected; the Timepoint reaches handlers through
	/// ValueSelectedEventArgs.P0.
	/// </summary>
	public event EventHandler<ValueSelectedEventArgs> ValueSelected {
		add { global::Java.Interop.EventHelper.AddEventHandler<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener, global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListenerImplementor>(ref weak_implementor_SetOnValueSelectedListener, __CreateIOnValueSelectedListenerImplementor, SetOnValueSelectedListener, __h => __h.OnValueSelectedHandler += value); }
		remove { global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener, global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListenerImplementor>(ref weak_implementor_SetOnValueSelectedListener, global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListenerImplementor.__IsEmpty, __v => SetOnValueSelectedListener (null), __h => __h.OnValueSelectedHandler -= value); }
	}
	#endregion

	/// <summary>
	/// Carries the single int argument of advancePicker; P0 is named after its parameter position.
	/// </summary>
	public class AdvancePickerEventArgs : global::System.EventArgs
	{
		public AdvancePickerEventArgs (int p0)
		{
			this.p0 = p0;
		}

		int p0;
		public int P0 {
			get { return p0; }
		}
	}

	/// <summary>
	/// Carries the Timepoint from onValueSelected; P0 can be null, since OnValueSelected forwards
	/// its nullable argument unchanged.
	/// </summary>
	public class ValueSelectedEventArgs : global::System.EventArgs
	{
		public ValueSelectedEventArgs (global::Com.Calrario.Materialdatetimepicker.Time.Timepoint p0)
		{
			this.p0 = p0;
		}

		global::Com.Calrario.Materialdatetimepicker.Time.Timepoint p0;
		public global::Com.Calrario.Materialdatetimepicker.Time.Timepoint P0 {
			get { return p0; }
		}
	}

	/// <summary>
	/// Wraps a Java object that implements the listener but has no managed peer, so managed code
	/// can call it through IOnValueSelectedListener.
	/// </summary>
	[global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/time/RadialPickerLayout$OnValueSelectedListener", DoNotGenerateAcw=true)]
	internal class IOnValueSelectedListenerInvoker : global::Java.Lang.Object, IOnValueSelectedListener {

		/// <summary>
		/// This table is keyed to the listener interface, not to the layout class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calrario/materialdatetimepicker/time/RadialPickerLayout$OnValueSelectedListener", typeof (IOnValueSelectedListenerInvoker));

		/// <summary>
		/// Global reference to the wrapped object's actual class; method IDs below are looked up on
		/// it, and Dispose releases it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// The listener interface class itself, used by Validate for the instance-of check.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Returns the per-instance class, not the interface class.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
		public static IOnValueSelectedListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IOnValueSelectedListener> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor takes the handle, so an object that does not implement
		/// the listener fails at once with InvalidCastException naming both types.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				            JNIEnv.GetClassNameFromInstance (handle), "com.calrario.materialdatetimepicker.time.RadialPickerLayout.OnValueSelectedListener"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference only if one is held, then zeroes it, so a second
		/// Dispose does not delete it twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IOnValueSelectedListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference valid only in the current JNI frame; it is
			// promoted to a global reference and the local one freed straight away.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_advancePicker_I;
#pragma warning disable 0169
		/// <summary>
		/// Connector used when a managed class implements the interface and Java calls its
		/// advancePicker.
		/// </summary>
		static Delegate GetAdvancePicker_IHandler ()
		{
			if (cb_advancePicker_I == null)
				cb_advancePicker_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_AdvancePicker_I);
			return cb_advancePicker_I;
		}

		/// <summary>
		/// Resolves the managed implementer and forwards the int to its AdvancePicker.
		/// </summary>
		static void n_AdvancePicker_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			IOnValueSelectedListener __this = global::Java.Lang.Object.GetObject<IOnValueSelectedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.AdvancePicker (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cached per invoker instance and looked up once, on first call, against that
		/// instance's class.
		/// </summary>
		IntPtr id_advancePicker_I;
		public unsafe void AdvancePicker (int p0)
		{
			if (id_advancePicker_I == IntPtr.Zero)
				id_advancePicker_I = JNIEnv.GetMethodID (class_ref, "advancePicker", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// CallVoidMethod dispatches virtually, so the Java object's own advancePicker runs.
			JNIEnv.CallVoidMethod (Handle, id_advancePicker_I, __args);
		}

		static Delegate? cb_enablePicker;
#pragma warning disable 0169
		static Delegate GetEnablePickerHandler ()
		{
			if (cb_enablePicker == null)
				cb_enablePicker = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_EnablePicker);
			return cb_enablePicker;
		}

		/// <summary>
		/// Resolves the managed implementer and calls its EnablePicker.
		/// </summary>
		static void n_EnablePicker (IntPtr jnienv, IntPtr native__this)
		{
			IOnValueSelectedListener __this = global::Java.Lang.Object.GetObject<IOnValueSelectedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EnablePicker ();
		}
#pragma warning restore 0169

		IntPtr id_enablePicker;
		public void EnablePicker ()
		{
			if (id_enablePicker == IntPtr.Zero)
				id_enablePicker = JNIEnv.GetMethodID (class_ref, "enablePicker", "()V");
			// No argument array is needed because enablePicker takes no parameters.
			JNIEnv.CallVoidMethod (Handle, id_enablePicker);
		}

		static Delegate? cb_onValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_;
#pragma warning disable 0169
		static Delegate GetOnValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_Handler ()
		{
			if (cb_onValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_ == null)
				cb_onValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_);
			return cb_onValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_;
		}

		/// <summary>
		/// The Timepoint handle may be zero, which becomes null before reaching OnValueSelected.
		/// </summary>
		static void n_OnValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			IOnValueSelectedListener __this = global::Java.Lang.Object.GetObject<IOnValueSelectedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calrario.Materialdatetimepicker.Time.Timepoint? p0 = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnValueSelected (p0);
		}
#pragma warning restore 0169

		IntPtr id_onValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_;
		public unsafe void OnValueSelected (global::Com.Calrario.Materialdatetimepicker.Time.Timepoint? p0)
		{
			// Looked up lazily like the other two method IDs in this invoker.
			if (id_onValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_ == IntPtr.Zero)
				id_onValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_ = JNIEnv.GetMethodID (class_ref, "onValueSelected", "(Lcom/calrario/materialdatetimepicker/time/Timepoint;)V");
			JValue* __args = stackalloc JValue [1];
			// A null Timepoint is passed to Java as a null reference.
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_onValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_, __args);
		}

	}

	/// <summary>
	/// The third argument names the invoker type the runtime uses when a Java listener without a
	/// managed peer must be presented as this interface.
	/// </summary>
	[global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/time/RadialPickerLayout$OnValueSelectedListener", "", "Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout/IOnValueSelectedListenerInvoker")]
	public interface IOnValueSelectedListener : IJavaObject, IDisposable, IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout.OnValueSelectedListener']/method[@name='advancePicker' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("advancePicker", "(I)V", "GetAdvancePicker_IHandler:Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout/IOnValueSelectedListenerInvoker, MaterialDatetimePicker")]
		void AdvancePicker (int p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout.OnValueSelectedListener']/method[@name='enablePicker' and count(parameter)=0]"
		[Register ("enablePicker", "()V", "GetEnablePickerHandler:Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout/IOnValueSelectedListenerInvoker, MaterialDatetimePicker")]
		void EnablePicker ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialPickerLayout.OnValueSelectedListener']/method[@name='onValueSelected' and count(parameter)=1 and parameter[1][@type='com.calrario.materialdatetimepicker.time.Timepoint']]"
		[Register ("onValueSelected", "(Lcom/calrario/materialdatetimepicker/time/Timepoint;)V", "GetOnValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_Handler:Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout/IOnValueSelectedListenerInvoker, MaterialDatetimePicker")]
		void OnValueSelected (global::Com.Calrario.Materialdatetimepicker.Time.Timepoint? p0);

	}

	/// <summary>
	/// A Java.Lang.Object subclass with its own Java class name, so Java can hold it as the
	/// layout's listener; each callback is forwarded to the matching handler field.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("mono/com/calrario/materialdatetimepicker/time/RadialPickerLayout_OnValueSelectedListenerImplementor")]
	internal sealed class IOnValueSelectedListenerImplementor : global::Java.Lang.Object, IOnValueSelectedListener {
		public unsafe IOnValueSelectedListenerImplementor (object sender)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard as the layout constructor: skip creating a Java object when one is
			// already attached.
			if (Handle != IntPtr.Zero)
				return;

			// Uses the no-argument Java constructor of this class's Java counterpart.
			var __r = JniPeerMembers.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			JniPeerMembers.InstanceMethods.FinishCreateInstance ("()V", this, null);
			// Set after creation; it is the layout passed in by
			// __CreateIOnValueSelectedListenerImplementor and becomes the sender of every event
			// raised here.
			this.sender = sender;
		}

		object sender;

		#pragma warning disable 0649
		/// <summary>
		/// Public so the EventHelper lambdas in the layout's events can add and remove handlers
		/// directly.
		/// </summary>
		public EventHandler<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.AdvancePickerEventArgs>? AdvancePickerHandler;
		public EventHandler? EnablePickerHandler;
		public EventHandler<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.ValueSelectedEventArgs>? OnValueSelectedHandler;
		#pragma warning restore 0649

		public void AdvancePicker (int p0)
		{
			// Copies the field to a local before the null check, so a handler removed between the
			// check and the call cannot leave a null delegate to invoke.
			var __h = AdvancePickerHandler;
			if (__h != null)
				__h (sender, new global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.AdvancePickerEventArgs (p0));
		}

		public void EnablePicker ()
		{
			// Raises with a fresh empty EventArgs, since Java supplies no data.
			var __h = EnablePickerHandler;
			if (__h != null)
				__h (sender, new EventArgs ());
		}

		public void OnValueSelected (global::Com.Calrario.Materialdatetimepicker.Time.Timepoint? p0)
		{
			// Wraps the possibly-null Timepoint in new event args for each call.
			var __h = OnValueSelectedHandler;
			if (__h != null)
				__h (sender, new global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.ValueSelectedEventArgs (p0));
		}

		/// <summary>
		/// Returns true only when all three handler fields are null; the events' remove accessors
		/// use it to decide when to clear the Java listener.
		/// </summary>
		internal static bool __IsEmpty (IOnValueSelectedListenerImplementor value)
		{
			return value.AdvancePickerHandler == null && value.EnablePickerHandler == null && value.OnValueSelectedHandler == null;
		}
	}
}
