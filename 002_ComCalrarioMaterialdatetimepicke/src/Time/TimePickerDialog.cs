/*
 * Lets .NET code drive the Java time picker dialog fragment and lets Java call back into managed
 * subclasses of it. Each Java method has a virtual managed wrapper that packs its arguments into a
 * stack buffer and invokes it through the shared peer members, named by a name-and-signature
 * string. For overridable methods, a handler named in the Register attribute builds a cached
 * delegate that points Java at a static n_ entry point; that entry point finds the managed peer
 * and calls the override. The TimeSet event sits on SetOnTimeSetListener through one lazily
 * created listener implementor.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace Com.Calrario.Materialdatetimepicker.Time {
	[global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/time/TimePickerDialog", DoNotGenerateAcw=true)]
	public partial class TimePickerDialog : global::AndroidX.Fragment.App.DialogFragment, global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout.IOnValueSelectedListener, global::Com.Calrario.Materialdatetimepicker.Time.ITimePickerController {
		/// <summary>
		/// Each constant copies, at compile time, the Java static field named in its Register
		/// attribute, so a change here does not reach the Java side. Am and Pm reuse the values 0
		/// and 1 that HourIndex and MinuteIndex also hold, so the two sets cannot be told apart by
		/// value alone.
		/// </summary>
		[Register ("AM")]
		public const int Am = 0;

		[Register ("HOUR_INDEX")]
		public const int HourIndex = 0;

		[Register ("MINUTE_INDEX")]
		public const int MinuteIndex = 1;

		[Register ("PM")]
		public const int Pm = 1;

		/// <summary>
		/// Together with HourIndex 0 and MinuteIndex 1, this makes the three index constants
		/// consecutive in hour, minute, second order.
		/// </summary>
		[Register ("SECOND_INDEX")]
		public const int SecondIndex = 2;

		/// <summary>
		/// Binds the Java class name to this managed type and caches JNI method lookups. Every
		/// Invoke call below names its Java method with a string of the form name.signature, and a
		/// string that matches no Java declaration fails only at run time, when the call is made.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calrario/materialdatetimepicker/time/TimePickerDialog", typeof (TimePickerDialog));

		/// <summary>
		/// Read through the peer members on each access rather than stored in a field, so it always
		/// reflects the class handle they hold.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report the Java class and the managed type this binding
		/// was declared for, both taken from the same peer members as JniPeerMembers above.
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
		/// Called when the runtime wraps a Java object that already exists; the handle and its
		/// ownership rule pass straight to the base with no Java call.
		/// </summary>
		protected TimePickerDialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "()V", "")]
		public unsafe TimePickerDialog () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";

			// A non-zero handle here means the Java object was created first and this managed peer
			// is being attached to it, so a second Java object must not be created.
			if (Handle != IntPtr.Zero)
				return;

			// GetType() is passed rather than the declared type, so a managed subclass gets an
			// instance of its own Java class; that is what lets Java reach its overrides.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			// TransferLocalRef hands the local reference from StartCreateInstance over to this
			// object, so nothing else deletes it. Only then does FinishCreateInstance run the Java
			// no-argument constructor.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Starts null and is filled once by GetGetAccentColorHandler; each cb_ field below plays
		/// the same role for its own Java method and signature.
		/// </summary>
		static Delegate? cb_getAccentColor;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on the AccentColor getter, this is consulted only when a
		/// managed subclass overrides the member. It returns a delegate wrapping n_GetAccentColor
		/// for registration with Java, and the null check makes repeated calls reuse one delegate.
		/// </summary>
		static Delegate GetGetAccentColorHandler ()
		{
			if (cb_getAccentColor == null)
				cb_getAccentColor = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetAccentColor);
			return cb_getAccentColor;
		}

		/// <summary>
		/// Java calls to getAccentColor on a managed subclass land here. The receiver's managed
		/// peer is looked up with DoNotTransfer because the reference belongs to the caller, and
		/// the virtual property read dispatches to the override.
		/// </summary>
		static int n_GetAccentColor (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.AccentColor;
		}
#pragma warning restore 0169

		static Delegate? cb_setAccentColor_I;
#pragma warning disable 0169
		static Delegate GetSetAccentColor_IHandler ()
		{
			if (cb_setAccentColor_I == null)
				cb_setAccentColor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetAccentColor_I);
			return cb_setAccentColor_I;
		}

		/// <summary>
		/// Setter entry point: the int from Java is assigned to AccentColor, which reaches a
		/// managed override of the setter.
		/// </summary>
		static void n_SetAccentColor_I (IntPtr jnienv, IntPtr native__this, int color)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.AccentColor = color;
		}
#pragma warning restore 0169

		/// <summary>
		/// Both accessors call the Java getAccentColor and setAccentColor with the int passed
		/// unchanged. setAccentColor also has a string overload, exposed as SetAccentColor further
		/// down; the two are told apart only by their signature strings (I)V and
		/// (Ljava/lang/String;)V.
		/// </summary>
		public virtual unsafe int AccentColor {
			[Register ("getAccentColor", "()I", "GetGetAccentColorHandler")] get { return _members.InstanceMethods.InvokeVirtualInt32Method ("getAccentColor.()I", this, null); }
			[Register ("setAccentColor", "(I)V", "GetSetAccentColor_IHandler")] set {
			// One JniArgumentValue slot per Java parameter, allocated on the stack and valid only
			// for this call.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (value);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setAccentColor.(I)V", this, __args);
					}
		}

		static Delegate? cb_isAmDisabled;
#pragma warning disable 0169
		static Delegate GetIsAmDisabledHandler ()
		{
			if (cb_isAmDisabled == null)
				cb_isAmDisabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsAmDisabled);
			return cb_isAmDisabled;
		}

		/// <summary>
		/// Returns the managed IsAmDisabled value to Java, so an override decides what Java code
		/// sees from isAmDisabled.
		/// </summary>
		static bool n_IsAmDisabled (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsAmDisabled;
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only: only a Java getter is bound, so there is no set accessor and no setter entry
		/// point. IsPmDisabled and IsThemeDark below follow the same single-getter pattern.
		/// </summary>
		public virtual unsafe bool IsAmDisabled {
			[Register ("isAmDisabled", "()Z", "GetIsAmDisabledHandler")] get {
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isAmDisabled.()Z", this, null);
			}
		}

		static Delegate? cb_isPmDisabled;
#pragma warning disable 0169
		static Delegate GetIsPmDisabledHandler ()
		{
			if (cb_isPmDisabled == null)
				cb_isPmDisabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsPmDisabled);
			return cb_isPmDisabled;
		}

		static bool n_IsPmDisabled (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsPmDisabled;
		}
#pragma warning restore 0169

		public virtual unsafe bool IsPmDisabled {
			[Register ("isPmDisabled", "()Z", "GetIsPmDisabledHandler")] get {
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isPmDisabled.()Z", this, null);
			}
		}

		static Delegate? cb_isThemeDark;
#pragma warning disable 0169
		static Delegate GetIsThemeDarkHandler ()
		{
			if (cb_isThemeDark == null)
				cb_isThemeDark = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsThemeDark);
			return cb_isThemeDark;
		}

		static bool n_IsThemeDark (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsThemeDark;
		}
#pragma warning restore 0169

		public virtual unsafe bool IsThemeDark {
			[Register ("isThemeDark", "()Z", "GetIsThemeDarkHandler")] get {
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isThemeDark.()Z", this, null);
			}
		}

		static Delegate? cb_getTitle;
#pragma warning disable 0169
		static Delegate GetGetTitleHandler ()
		{
			if (cb_getTitle == null)
				cb_getTitle = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTitle);
			return cb_getTitle;
		}

		/// <summary>
		/// Java expects a jstring back, so the managed Title is converted into a new Java string
		/// whose reference is returned to the Java caller.
		/// </summary>
		static IntPtr n_GetTitle (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Title);
		}
#pragma warning restore 0169

		static Delegate? cb_setTitle_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetTitle_Ljava_lang_String_Handler ()
		{
			if (cb_setTitle_Ljava_lang_String_ == null)
				cb_setTitle_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTitle_Ljava_lang_String_);
			return cb_setTitle_Ljava_lang_String_;
		}

		/// <summary>
		/// The argument reference belongs to the Java caller, so it is read with DoNotTransfer and
		/// left for Java to free. The null-forgiving operator affects only nullability analysis, so
		/// a null Java string still reaches the Title setter as null.
		/// </summary>
		static void n_SetTitle_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_title)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var title = JNIEnv.GetString (native_title, JniHandleOwnership.DoNotTransfer);
			__this.Title = title!;
		}
#pragma warning restore 0169

		public virtual unsafe string Title {
			[Register ("getTitle", "()Ljava/lang/String;", "GetGetTitleHandler")] get {
				const string __id = "getTitle.()Ljava/lang/String;";
				// InvokeVirtualObjectMethod returns a local reference. TransferLocalRef lets
				// GetString delete it after copying the characters, so each read of Title leaves
				// no reference behind.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
			[Register ("setTitle", "(Ljava/lang/String;)V", "GetSetTitle_Ljava_lang_String_Handler")] set {
				// The Java string is a local reference made here. Deleting it in finally releases
				// it even when the Java call throws, which keeps repeated assignments from filling
				// the JNI local reference table.
				IntPtr native_title = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_title);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setTitle.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_title);
				}
			}
		}

		static Delegate? cb_advancePicker_I;
#pragma warning disable 0169
		static Delegate GetAdvancePicker_IHandler ()
		{
			if (cb_advancePicker_I == null)
				cb_advancePicker_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_AdvancePicker_I);
			return cb_advancePicker_I;
		}

		/// <summary>
		/// Forwards index from Java to the managed AdvancePicker, so a subclass override receives
		/// Java-side calls as well as managed ones.
		/// </summary>
		static void n_AdvancePicker_I (IntPtr jnienv, IntPtr native__this, int index)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.AdvancePicker (index);
		}
#pragma warning restore 0169

		/// <summary>
		/// The index is passed to Java as is; no range check happens on the managed side, so any
		/// limits on it are applied, if at all, by the Java method.
		/// </summary>
		[Register ("advancePicker", "(I)V", "GetAdvancePicker_IHandler")]
		public virtual unsafe void AdvancePicker (int index)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (index);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("advancePicker.(I)V", this, __args);
		}

		static Delegate? cb_dismissOnPause_Z;
#pragma warning disable 0169
		static Delegate GetDismissOnPause_ZHandler ()
		{
			if (cb_dismissOnPause_Z == null)
				cb_dismissOnPause_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_DismissOnPause_Z);
			return cb_dismissOnPause_Z;
		}

		/// <summary>
		/// The Java boolean arrives already converted to bool, so the flag is forwarded unchanged.
		/// </summary>
		static void n_DismissOnPause_Z (IntPtr jnienv, IntPtr native__this, bool dismissOnPause)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.DismissOnPause (dismissOnPause);
		}
#pragma warning restore 0169

		/// <summary>
		/// The bool is packed into the argument buffer as a JNI boolean and sent to dismissOnPause;
		/// the managed side keeps no copy of it.
		/// </summary>
		[Register ("dismissOnPause", "(Z)V", "GetDismissOnPause_ZHandler")]
		public virtual unsafe void DismissOnPause (bool dismissOnPause)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (dismissOnPause);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("dismissOnPause.(Z)V", this, __args);
		}

		static Delegate? cb_enableMinutes_Z;
#pragma warning disable 0169
		static Delegate GetEnableMinutes_ZHandler ()
		{
			if (cb_enableMinutes_Z == null)
				cb_enableMinutes_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_EnableMinutes_Z);
			return cb_enableMinutes_Z;
		}

		static void n_EnableMinutes_Z (IntPtr jnienv, IntPtr native__this, bool enableMinutes)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EnableMinutes (enableMinutes);
		}
#pragma warning restore 0169

		/// <summary>
		/// EnableMinutes, EnablePicker and EnableSeconds each make one Java call with at most one
		/// boolean argument and return nothing, so the managed side holds no state about them.
		/// </summary>
		[Register ("enableMinutes", "(Z)V", "GetEnableMinutes_ZHandler")]
		public virtual unsafe void EnableMinutes (bool enableMinutes)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (enableMinutes);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("enableMinutes.(Z)V", this, __args);
		}

		static Delegate? cb_enablePicker;
#pragma warning disable 0169
		static Delegate GetEnablePickerHandler ()
		{
			if (cb_enablePicker == null)
				cb_enablePicker = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_EnablePicker);
			return cb_enablePicker;
		}

		static void n_EnablePicker (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EnablePicker ();
		}
#pragma warning restore 0169

		/// <summary>
		/// With no arguments, null is passed in place of an argument buffer, so nothing is
		/// allocated on the stack.
		/// </summary>
		[Register ("enablePicker", "()V", "GetEnablePickerHandler")]
		public virtual unsafe void EnablePicker ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("enablePicker.()V", this, null);
		}

		static Delegate? cb_enableSeconds_Z;
#pragma warning disable 0169
		static Delegate GetEnableSeconds_ZHandler ()
		{
			if (cb_enableSeconds_Z == null)
				cb_enableSeconds_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_EnableSeconds_Z);
			return cb_enableSeconds_Z;
		}

		static void n_EnableSeconds_Z (IntPtr jnienv, IntPtr native__this, bool enableSeconds)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EnableSeconds (enableSeconds);
		}
#pragma warning restore 0169

		[Register ("enableSeconds", "(Z)V", "GetEnableSeconds_ZHandler")]
		public virtual unsafe void EnableSeconds (bool enableSeconds)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (enableSeconds);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("enableSeconds.(Z)V", this, __args);
		}

		static Delegate? cb_initialize_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_OnTimeSetListener_IIIZ;
#pragma warning disable 0169
		static Delegate GetInitialize_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_OnTimeSetListener_IIIZHandler ()
		{
			if (cb_initialize_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_OnTimeSetListener_IIIZ == null)
				cb_initialize_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_OnTimeSetListener_IIIZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIIIZ_V) n_Initialize_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_OnTimeSetListener_IIIZ);
			return cb_initialize_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_OnTimeSetListener_IIIZ;
		}

		/// <summary>
		/// The callback reference may be a Java null, so it is looked up without the null-forgiving
		/// operator and handed on to Initialize as null.
		/// </summary>
		static void n_Initialize_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_OnTimeSetListener_IIIZ (IntPtr jnienv, IntPtr native__this, IntPtr native__callback, int hourOfDay, int minute, int second, bool is24HourMode)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var callback = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog.IOnTimeSetListener> (native__callback, JniHandleOwnership.DoNotTransfer);
			__this.Initialize (callback, hourOfDay, minute, second, is24HourMode);
		}
#pragma warning restore 0169

		/// <summary>
		/// Takes the listener, three time values and the 24-hour flag in that order, matching the
		/// JNI signature (listener, int, int, int, boolean).
		/// </summary>
		[Register ("initialize", "(Lcom/calrario/materialdatetimepicker/time/TimePickerDialog$OnTimeSetListener;IIIZ)V", "GetInitialize_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_OnTimeSetListener_IIIZHandler")]
		public virtual unsafe void Initialize (Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog.IOnTimeSetListener? callback, int hourOfDay, int minute, int second, bool is24HourMode)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				// A null callback becomes a zero handle, which Java receives as null. A non-null
				// one must be a Java.Lang.Object, or the cast throws InvalidCastException before
				// any Java call.
				__args [0] = new JniArgumentValue (callback == null ? IntPtr.Zero : ((Java.Lang.Object) callback).Handle);
				__args [1] = new JniArgumentValue (hourOfDay);
				__args [2] = new JniArgumentValue (minute);
				__args [3] = new JniArgumentValue (second);
				__args [4] = new JniArgumentValue (is24HourMode);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("initialize.(Lcom/calrario/materialdatetimepicker/time/TimePickerDialog$OnTimeSetListener;IIIZ)V", this, __args);
			} finally {
				// Keeps the managed wrapper reachable until the Java call returns, so its handle,
				// already copied into the buffer, cannot be released by a finalizer mid-call.
				GC.KeepAlive (callback);
			}
		}

		static Delegate? cb_is24HourMode;
#pragma warning disable 0169
		static Delegate GetIs24HourModeHandler ()
		{
			if (cb_is24HourMode == null)
				cb_is24HourMode = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_Is24HourMode);
			return cb_is24HourMode;
		}

		/// <summary>
		/// Returns the managed Is24HourMode result to Java, so a subclass override also answers
		/// Java-side queries.
		/// </summary>
		static bool n_Is24HourMode (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Is24HourMode ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Exposed as a method rather than a property. It stays virtual and is reachable from Java
		/// through n_Is24HourMode, so an override changes what Java reads.
		/// </summary>
		[Register ("is24HourMode", "()Z", "GetIs24HourModeHandler")]
		public virtual unsafe bool Is24HourMode ()
		{
			return _members.InstanceMethods.InvokeVirtualBooleanMethod ("is24HourMode.()Z", this, null);
		}

		static Delegate? cb_isOutOfRange_Lcom_calrario_materialdatetimepicker_time_Timepoint_;
#pragma warning disable 0169
		static Delegate GetIsOutOfRange_Lcom_calrario_materialdatetimepicker_time_Timepoint_Handler ()
		{
			if (cb_isOutOfRange_Lcom_calrario_materialdatetimepicker_time_Timepoint_ == null)
				cb_isOutOfRange_Lcom_calrario_materialdatetimepicker_time_Timepoint_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_IsOutOfRange_Lcom_calrario_materialdatetimepicker_time_Timepoint_);
			return cb_isOutOfRange_Lcom_calrario_materialdatetimepicker_time_Timepoint_;
		}

		static bool n_IsOutOfRange_Lcom_calrario_materialdatetimepicker_time_Timepoint_ (IntPtr jnienv, IntPtr native__this, IntPtr native_current)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Timepoint argument may be null, so no null-forgiving operator is applied, and a
			// managed override must handle a null current.
			var current = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (native_current, JniHandleOwnership.DoNotTransfer);
			return __this.IsOutOfRange (current);
		}
#pragma warning restore 0169

		/// <summary>
		/// A null current is sent to Java as a zero handle, and the boolean result comes back
		/// unchanged.
		/// </summary>
		[Register ("isOutOfRange", "(Lcom/calrario/materialdatetimepicker/time/Timepoint;)Z", "GetIsOutOfRange_Lcom_calrario_materialdatetimepicker_time_Timepoint_Handler")]
		public virtual unsafe bool IsOutOfRange (Com.Calrario.Materialdatetimepicker.Time.Timepoint? current)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (current == null ? IntPtr.Zero : ((Java.Lang.Object) current).Handle);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isOutOfRange.(Lcom/calrario/materialdatetimepicker/time/Timepoint;)Z", this, __args);
			} finally {
				GC.KeepAlive (current);
			}
		}

		static Delegate? cb_isOutOfRange_Lcom_calrario_materialdatetimepicker_time_Timepoint_I;
#pragma warning disable 0169
		static Delegate GetIsOutOfRange_Lcom_calrario_materialdatetimepicker_time_Timepoint_IHandler ()
		{
			if (cb_isOutOfRange_Lcom_calrario_materialdatetimepicker_time_Timepoint_I == null)
				cb_isOutOfRange_Lcom_calrario_materialdatetimepicker_time_Timepoint_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_Z) n_IsOutOfRange_Lcom_calrario_materialdatetimepicker_time_Timepoint_I);
			return cb_isOutOfRange_Lcom_calrario_materialdatetimepicker_time_Timepoint_I;
		}

		static bool n_IsOutOfRange_Lcom_calrario_materialdatetimepicker_time_Timepoint_I (IntPtr jnienv, IntPtr native__this, IntPtr native_current, int index)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var current = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (native_current, JniHandleOwnership.DoNotTransfer);
			return __this.IsOutOfRange (current, index);
		}
#pragma warning restore 0169

		/// <summary>
		/// Overload with an index. The Java overloads share a name, so this one has its own
		/// signature string, cached delegate and entry point, and overriding one overload does not
		/// affect the other.
		/// </summary>
		[Register ("isOutOfRange", "(Lcom/calrario/materialdatetimepicker/time/Timepoint;I)Z", "GetIsOutOfRange_Lcom_calrario_materialdatetimepicker_time_Timepoint_IHandler")]
		public virtual unsafe bool IsOutOfRange (Com.Calrario.Materialdatetimepicker.Time.Timepoint? current, int index)
		{
			try {
				// Two slots in declaration order: the Timepoint handle, then the index.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (current == null ? IntPtr.Zero : ((Java.Lang.Object) current).Handle);
				__args [1] = new JniArgumentValue (index);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isOutOfRange.(Lcom/calrario/materialdatetimepicker/time/Timepoint;I)Z", this, __args);
			} finally {
				GC.KeepAlive (current);
			}
		}

		/// <summary>
		/// Static factory: it goes through StaticMethods and has an empty connector, since Java
		/// cannot dispatch a static method to a managed override. The callback is declared
		/// non-nullable, but a null one is still sent as a zero handle.
		/// </summary>
		[Register ("newInstance", "(Lcom/calrario/materialdatetimepicker/time/TimePickerDialog$OnTimeSetListener;IIZ)Lcom/calrario/materialdatetimepicker/time/TimePickerDialog;", "")]
		public static unsafe global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog? NewInstance (Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog.IOnTimeSetListener callback, int hourOfDay, int minute, bool is24HourMode)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (callback == null ? IntPtr.Zero : ((Java.Lang.Object) callback).Handle);
				__args [1] = new JniArgumentValue (hourOfDay);
				__args [2] = new JniArgumentValue (minute);
				__args [3] = new JniArgumentValue (is24HourMode);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("newInstance.(Lcom/calrario/materialdatetimepicker/time/TimePickerDialog$OnTimeSetListener;IIZ)Lcom/calrario/materialdatetimepicker/time/TimePickerDialog;", __args);
				// TransferLocalRef lets GetObject take over the returned local reference, reusing
				// an existing managed peer or creating a new TimePickerDialog wrapper; a Java null
				// result gives null.
				return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (callback);
			}
		}

		/// <summary>
		/// Same as the four-argument factory with a second value placed before the mode flag. The
		/// five slots must follow the signature order (listener, int, int, int, boolean).
		/// </summary>
		[Register ("newInstance", "(Lcom/calrario/materialdatetimepicker/time/TimePickerDialog$OnTimeSetListener;IIIZ)Lcom/calrario/materialdatetimepicker/time/TimePickerDialog;", "")]
		public static unsafe global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog? NewInstance (Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog.IOnTimeSetListener callback, int hourOfDay, int minute, int second, bool is24HourMode)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (callback == null ? IntPtr.Zero : ((Java.Lang.Object) callback).Handle);
				__args [1] = new JniArgumentValue (hourOfDay);
				__args [2] = new JniArgumentValue (minute);
				__args [3] = new JniArgumentValue (second);
				__args [4] = new JniArgumentValue (is24HourMode);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("newInstance.(Lcom/calrario/materialdatetimepicker/time/TimePickerDialog$OnTimeSetListener;IIIZ)Lcom/calrario/materialdatetimepicker/time/TimePickerDialog;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (callback);
			}
		}

		static Delegate? cb_notifyOnDateListener;
#pragma warning disable 0169
		static Delegate GetNotifyOnDateListenerHandler ()
		{
			if (cb_notifyOnDateListener == null)
				cb_notifyOnDateListener = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_NotifyOnDateListener);
			return cb_notifyOnDateListener;
		}

		/// <summary>
		/// Entry point for Java calls to notifyOnDateListener on a managed subclass, which reach
		/// the managed override.
		/// </summary>
		static void n_NotifyOnDateListener (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.NotifyOnDateListener ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Takes no arguments and returns nothing; the managed side only forwards the call to Java.
		/// </summary>
		[Register ("notifyOnDateListener", "()V", "GetNotifyOnDateListenerHandler")]
		public virtual unsafe void NotifyOnDateListener ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("notifyOnDateListener.()V", this, null);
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
		/// Wraps the incoming Timepoint without taking ownership and calls the managed
		/// OnValueSelected; newValue may be null.
		/// </summary>
		static void n_OnValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_ (IntPtr jnienv, IntPtr native__this, IntPtr native_newValue)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var newValue = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (native_newValue, JniHandleOwnership.DoNotTransfer);
			__this.OnValueSelected (newValue);
		}
#pragma warning restore 0169

		/// <summary>
		/// This method satisfies RadialPickerLayout.IOnValueSelectedListener, which the class
		/// declares it implements. The call goes to the Java onValueSelected, with a null newValue
		/// sent as a zero handle.
		/// </summary>
		[Register ("onValueSelected", "(Lcom/calrario/materialdatetimepicker/time/Timepoint;)V", "GetOnValueSelected_Lcom_calrario_materialdatetimepicker_time_Timepoint_Handler")]
		public virtual unsafe void OnValueSelected (Com.Calrario.Materialdatetimepicker.Time.Timepoint? newValue)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (newValue == null ? IntPtr.Zero : ((Java.Lang.Object) newValue).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onValueSelected.(Lcom/calrario/materialdatetimepicker/time/Timepoint;)V", this, __args);
			} finally {
				GC.KeepAlive (newValue);
			}
		}

		static Delegate? cb_roundToNearest_Lcom_calrario_materialdatetimepicker_time_Timepoint_Lcom_calrario_materialdatetimepicker_time_Timepoint_TYPE_;
#pragma warning disable 0169
		static Delegate GetRoundToNearest_Lcom_calrario_materialdatetimepicker_time_Timepoint_Lcom_calrario_materialdatetimepicker_time_Timepoint_TYPE_Handler ()
		{
			if (cb_roundToNearest_Lcom_calrario_materialdatetimepicker_time_Timepoint_Lcom_calrario_materialdatetimepicker_time_Timepoint_TYPE_ == null)
				cb_roundToNearest_Lcom_calrario_materialdatetimepicker_time_Timepoint_Lcom_calrario_materialdatetimepicker_time_Timepoint_TYPE_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_RoundToNearest_Lcom_calrario_materialdatetimepicker_time_Timepoint_Lcom_calrario_materialdatetimepicker_time_Timepoint_TYPE_);
			return cb_roundToNearest_Lcom_calrario_materialdatetimepicker_time_Timepoint_Lcom_calrario_materialdatetimepicker_time_Timepoint_TYPE_;
		}

		/// <summary>
		/// Both arguments are wrapped as managed peers without taking ownership. The managed result
		/// is turned into a new local reference for the Java caller, or zero when the result is
		/// null.
		/// </summary>
		static IntPtr n_RoundToNearest_Lcom_calrario_materialdatetimepicker_time_Timepoint_Lcom_calrario_materialdatetimepicker_time_Timepoint_TYPE_ (IntPtr jnienv, IntPtr native__this, IntPtr native_time, IntPtr native_type)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var time = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (native_time, JniHandleOwnership.DoNotTransfer);
			var type = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint.TYPE> (native_type, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.RoundToNearest (time, type));
		}
#pragma warning restore 0169

		/// <summary>
		/// The time and the TYPE value are both kept alive until Java returns. The returned
		/// Timepoint is a local reference whose ownership passes to the wrapper, so no separate
		/// delete is needed.
		/// </summary>
		[Register ("roundToNearest", "(Lcom/calrario/materialdatetimepicker/time/Timepoint;Lcom/calrario/materialdatetimepicker/time/Timepoint$TYPE;)Lcom/calrario/materialdatetimepicker/time/Timepoint;", "GetRoundToNearest_Lcom_calrario_materialdatetimepicker_time_Timepoint_Lcom_calrario_materialdatetimepicker_time_Timepoint_TYPE_Handler")]
		public virtual unsafe global::Com.Calrario.Materialdatetimepicker.Time.Timepoint? RoundToNearest (global::Com.Calrario.Materialdatetimepicker.Time.Timepoint? time, global::Com.Calrario.Materialdatetimepicker.Time.Timepoint.TYPE? type)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (time == null ? IntPtr.Zero : ((Java.Lang.Object) time).Handle);
				__args [1] = new JniArgumentValue (type == null ? IntPtr.Zero : ((Java.Lang.Object) type).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("roundToNearest.(Lcom/calrario/materialdatetimepicker/time/Timepoint;Lcom/calrario/materialdatetimepicker/time/Timepoint$TYPE;)Lcom/calrario/materialdatetimepicker/time/Timepoint;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (time);
				GC.KeepAlive (type);
			}
		}

		static Delegate? cb_setAccentColor_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetAccentColor_Ljava_lang_String_Handler ()
		{
			if (cb_setAccentColor_Ljava_lang_String_ == null)
				cb_setAccentColor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetAccentColor_Ljava_lang_String_);
			return cb_setAccentColor_Ljava_lang_String_;
		}

		/// <summary>
		/// String form of setAccentColor from Java. The string is copied without taking the
		/// caller's reference and passed to the managed SetAccentColor.
		/// </summary>
		static void n_SetAccentColor_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_color)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var color = JNIEnv.GetString (native_color, JniHandleOwnership.DoNotTransfer);
			__this.SetAccentColor (color!);
		}
#pragma warning restore 0169

		/// <summary>
		/// Sits beside the int AccentColor setter as the string overload of setAccentColor. The
		/// temporary Java string is deleted in finally, so the managed caller never has to release
		/// anything.
		/// </summary>
		[Register ("setAccentColor", "(Ljava/lang/String;)V", "GetSetAccentColor_Ljava_lang_String_Handler")]
		public virtual unsafe void SetAccentColor (string color)
		{
			IntPtr native_color = JNIEnv.NewString (color);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_color);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setAccentColor.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_color);
			}
		}

		static Delegate? cb_setCancelText_I;
#pragma warning disable 0169
		static Delegate GetSetCancelText_IHandler ()
		{
			if (cb_setCancelText_I == null)
				cb_setCancelText_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetCancelText_I);
			return cb_setCancelText_I;
		}

		static void n_SetCancelText_I (IntPtr jnienv, IntPtr native__this, int cancelResid)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetCancelText (cancelResid);
		}
#pragma warning restore 0169

		/// <summary>
		/// cancelResid is passed to Java unchanged as an int. SetCancelText(string) below covers
		/// the text form, and the two SetOkText overloads follow the same int and string split.
		/// </summary>
		[Register ("setCancelText", "(I)V", "GetSetCancelText_IHandler")]
		public virtual unsafe void SetCancelText (int cancelResid)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (cancelResid);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setCancelText.(I)V", this, __args);
		}

		static Delegate? cb_setCancelText_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetCancelText_Ljava_lang_String_Handler ()
		{
			if (cb_setCancelText_Ljava_lang_String_ == null)
				cb_setCancelText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetCancelText_Ljava_lang_String_);
			return cb_setCancelText_Ljava_lang_String_;
		}

		static void n_SetCancelText_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cancelString)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var cancelString = JNIEnv.GetString (native_cancelString, JniHandleOwnership.DoNotTransfer);
			__this.SetCancelText (cancelString!);
		}
#pragma warning restore 0169

		/// <summary>
		/// Converts the text into a local Java string for the call and deletes it afterwards, even
		/// if Java throws.
		/// </summary>
		[Register ("setCancelText", "(Ljava/lang/String;)V", "GetSetCancelText_Ljava_lang_String_Handler")]
		public virtual unsafe void SetCancelText (string cancelString)
		{
			IntPtr native_cancelString = JNIEnv.NewString (cancelString);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_cancelString);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setCancelText.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_cancelString);
			}
		}

		static Delegate? cb_setMaxTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_;
#pragma warning disable 0169
		static Delegate GetSetMaxTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_Handler ()
		{
			if (cb_setMaxTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_ == null)
				cb_setMaxTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetMaxTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_);
			return cb_setMaxTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_;
		}

		static void n_SetMaxTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_ (IntPtr jnienv, IntPtr native__this, IntPtr native_maxTime)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var maxTime = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (native_maxTime, JniHandleOwnership.DoNotTransfer);
			__this.SetMaxTime (maxTime);
		}
#pragma warning restore 0169

		/// <summary>
		/// Takes a Timepoint object; a null maxTime is sent to Java as null, and the wrapper is
		/// kept alive until the call returns.
		/// </summary>
		[Register ("setMaxTime", "(Lcom/calrario/materialdatetimepicker/time/Timepoint;)V", "GetSetMaxTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_Handler")]
		public virtual unsafe void SetMaxTime (Com.Calrario.Materialdatetimepicker.Time.Timepoint? maxTime)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (maxTime == null ? IntPtr.Zero : ((Java.Lang.Object) maxTime).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setMaxTime.(Lcom/calrario/materialdatetimepicker/time/Timepoint;)V", this, __args);
			} finally {
				GC.KeepAlive (maxTime);
			}
		}

		static Delegate? cb_setMaxTime_III;
#pragma warning disable 0169
		static Delegate GetSetMaxTime_IIIHandler ()
		{
			if (cb_setMaxTime_III == null)
				cb_setMaxTime_III = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIII_V) n_SetMaxTime_III);
			return cb_setMaxTime_III;
		}

		/// <summary>
		/// Forwards the three ints from Java in the order they arrived.
		/// </summary>
		static void n_SetMaxTime_III (IntPtr jnienv, IntPtr native__this, int hour, int minute, int second)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetMaxTime (hour, minute, second);
		}
#pragma warning restore 0169

		/// <summary>
		/// Integer form of setMaxTime: hour, minute and second fill slots 0, 1 and 2. For example,
		/// 17, 30, 0 sends those three values in that order. No range check is made here.
		/// </summary>
		[Register ("setMaxTime", "(III)V", "GetSetMaxTime_IIIHandler")]
		public virtual unsafe void SetMaxTime (int hour, int minute, int second)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (hour);
			__args [1] = new JniArgumentValue (minute);
			__args [2] = new JniArgumentValue (second);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setMaxTime.(III)V", this, __args);
		}

		static Delegate? cb_setMinTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_;
#pragma warning disable 0169
		static Delegate GetSetMinTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_Handler ()
		{
			if (cb_setMinTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_ == null)
				cb_setMinTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetMinTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_);
			return cb_setMinTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_;
		}

		static void n_SetMinTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_ (IntPtr jnienv, IntPtr native__this, IntPtr native_minTime)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var minTime = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.Timepoint> (native_minTime, JniHandleOwnership.DoNotTransfer);
			__this.SetMinTime (minTime);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same shape as SetMaxTime(Timepoint) but calls setMinTime; the argument is kept alive
		/// until Java returns.
		/// </summary>
		[Register ("setMinTime", "(Lcom/calrario/materialdatetimepicker/time/Timepoint;)V", "GetSetMinTime_Lcom_calrario_materialdatetimepicker_time_Timepoint_Handler")]
		public virtual unsafe void SetMinTime (Com.Calrario.Materialdatetimepicker.Time.Timepoint? minTime)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (minTime == null ? IntPtr.Zero : ((Java.Lang.Object) minTime).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setMinTime.(Lcom/calrario/materialdatetimepicker/time/Timepoint;)V", this, __args);
			} finally {
				GC.KeepAlive (minTime);
			}
		}

		static Delegate? cb_setMinTime_III;
#pragma warning disable 0169
		static Delegate GetSetMinTime_IIIHandler ()
		{
			if (cb_setMinTime_III == null)
				cb_setMinTime_III = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIII_V) n_SetMinTime_III);
			return cb_setMinTime_III;
		}

		static void n_SetMinTime_III (IntPtr jnienv, IntPtr native__this, int hour, int minute, int second)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetMinTime (hour, minute, second);
		}
#pragma warning restore 0169

		/// <summary>
		/// Three ints in hour, minute, second order. The minimum and maximum are set by separate
		/// Java calls, and the managed side does not compare them.
		/// </summary>
		[Register ("setMinTime", "(III)V", "GetSetMinTime_IIIHandler")]
		public virtual unsafe void SetMinTime (int hour, int minute, int second)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (hour);
			__args [1] = new JniArgumentValue (minute);
			__args [2] = new JniArgumentValue (second);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setMinTime.(III)V", this, __args);
		}

		static Delegate? cb_setOkText_I;
#pragma warning disable 0169
		static Delegate GetSetOkText_IHandler ()
		{
			if (cb_setOkText_I == null)
				cb_setOkText_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetOkText_I);
			return cb_setOkText_I;
		}

		static void n_SetOkText_I (IntPtr jnienv, IntPtr native__this, int okResid)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetOkText (okResid);
		}
#pragma warning restore 0169

		/// <summary>
		/// okResid is sent to Java as a plain int.
		/// </summary>
		[Register ("setOkText", "(I)V", "GetSetOkText_IHandler")]
		public virtual unsafe void SetOkText (int okResid)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (okResid);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setOkText.(I)V", this, __args);
		}

		static Delegate? cb_setOkText_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetOkText_Ljava_lang_String_Handler ()
		{
			if (cb_setOkText_Ljava_lang_String_ == null)
				cb_setOkText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOkText_Ljava_lang_String_);
			return cb_setOkText_Ljava_lang_String_;
		}

		static void n_SetOkText_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_okString)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var okString = JNIEnv.GetString (native_okString, JniHandleOwnership.DoNotTransfer);
			__this.SetOkText (okString!);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same string handling as SetCancelText(string): a local Java string is made, used and
		/// deleted in finally.
		/// </summary>
		[Register ("setOkText", "(Ljava/lang/String;)V", "GetSetOkText_Ljava_lang_String_Handler")]
		public virtual unsafe void SetOkText (string okString)
		{
			IntPtr native_okString = JNIEnv.NewString (okString);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_okString);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setOkText.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_okString);
			}
		}

		static Delegate? cb_setOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_;
#pragma warning disable 0169
		static Delegate GetSetOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_Handler ()
		{
			if (cb_setOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_ == null)
				cb_setOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_);
			return cb_setOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_;
		}

		static void n_SetOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_onCancelListener)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var onCancelListener = global::Java.Lang.Object.GetObject<global::Android.Content.IDialogInterfaceOnCancelListener> (native_onCancelListener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnCancelListener (onCancelListener);
		}
#pragma warning restore 0169

		/// <summary>
		/// The listener must be a Java.Lang.Object, because it is cast to one to read its handle;
		/// any other implementation of the interface throws InvalidCastException. Null is sent as a
		/// zero handle.
		/// </summary>
		[Register ("setOnCancelListener", "(Landroid/content/DialogInterface$OnCancelListener;)V", "GetSetOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_Handler")]
		public virtual unsafe void SetOnCancelListener (Android.Content.IDialogInterfaceOnCancelListener? onCancelListener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (onCancelListener == null ? IntPtr.Zero : ((Java.Lang.Object) onCancelListener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setOnCancelListener.(Landroid/content/DialogInterface$OnCancelListener;)V", this, __args);
			} finally {
				GC.KeepAlive (onCancelListener);
			}
		}

		static Delegate? cb_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_;
#pragma warning disable 0169
		static Delegate GetSetOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_Handler ()
		{
			if (cb_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_ == null)
				cb_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_);
			return cb_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_;
		}

		static void n_SetOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_onDismissListener)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var onDismissListener = global::Java.Lang.Object.GetObject<global::Android.Content.IDialogInterfaceOnDismissListener> (native_onDismissListener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnDismissListener (onDismissListener);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same handling as SetOnCancelListener, applied to the dismiss listener interface.
		/// </summary>
		[Register ("setOnDismissListener", "(Landroid/content/DialogInterface$OnDismissListener;)V", "GetSetOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_Handler")]
		public virtual unsafe void SetOnDismissListener (Android.Content.IDialogInterfaceOnDismissListener? onDismissListener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (onDismissListener == null ? IntPtr.Zero : ((Java.Lang.Object) onDismissListener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setOnDismissListener.(Landroid/content/DialogInterface$OnDismissListener;)V", this, __args);
			} finally {
				GC.KeepAlive (onDismissListener);
			}
		}

		static Delegate? cb_setOnTimeSetListener_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_OnTimeSetListener_;
#pragma warning disable 0169
		static Delegate GetSetOnTimeSetListener_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_OnTimeSetListener_Handler ()
		{
			if (cb_setOnTimeSetListener_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_OnTimeSetListener_ == null)
				cb_setOnTimeSetListener_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_OnTimeSetListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnTimeSetListener_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_OnTimeSetListener_);
			return cb_setOnTimeSetListener_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_OnTimeSetListener_;
		}

		/// <summary>
		/// A Java null listener arrives as null and is passed on, so a managed override must accept
		/// null.
		/// </summary>
		static void n_SetOnTimeSetListener_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_OnTimeSetListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native__callback)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var callback = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog.IOnTimeSetListener> (native__callback, JniHandleOwnership.DoNotTransfer);
			__this.SetOnTimeSetListener (callback);
		}
#pragma warning restore 0169

		/// <summary>
		/// The TimeSet event also calls this, passing its implementor on the first add and null
		/// after the last remove, so direct calls and the event go through this one setter.
		/// </summary>
		[Register ("setOnTimeSetListener", "(Lcom/calrario/materialdatetimepicker/time/TimePickerDialog$OnTimeSetListener;)V", "GetSetOnTimeSetListener_Lcom_calrario_materialdatetimepicker_time_TimePickerDialog_OnTimeSetListener_Handler")]
		public virtual unsafe void SetOnTimeSetListener (Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog.IOnTimeSetListener? callback)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (callback == null ? IntPtr.Zero : ((Java.Lang.Object) callback).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setOnTimeSetListener.(Lcom/calrario/materialdatetimepicker/time/TimePickerDialog$OnTimeSetListener;)V", this, __args);
			} finally {
				GC.KeepAlive (callback);
			}
		}

		static Delegate? cb_setSelectableTimes_arrayLcom_calrario_materialdatetimepicker_time_Timepoint_;
#pragma warning disable 0169
		static Delegate GetSetSelectableTimes_arrayLcom_calrario_materialdatetimepicker_time_Timepoint_Handler ()
		{
			if (cb_setSelectableTimes_arrayLcom_calrario_materialdatetimepicker_time_Timepoint_ == null)
				cb_setSelectableTimes_arrayLcom_calrario_materialdatetimepicker_time_Timepoint_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetSelectableTimes_arrayLcom_calrario_materialdatetimepicker_time_Timepoint_);
			return cb_setSelectableTimes_arrayLcom_calrario_materialdatetimepicker_time_Timepoint_;
		}

		/// <summary>
		/// GetArray copies the Java array into a new managed array. After the managed call,
		/// CopyArray writes the elements back, so changes an override makes are seen by the Java
		/// caller; a Java null array skips the copy-back.
		/// </summary>
		static void n_SetSelectableTimes_arrayLcom_calrario_materialdatetimepicker_time_Timepoint_ (IntPtr jnienv, IntPtr native__this, IntPtr native_selectableTimes)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var selectableTimes = (global::Com.Calrario.Materialdatetimepicker.Time.Timepoint[]?) JNIEnv.GetArray (native_selectableTimes, JniHandleOwnership.DoNotTransfer, typeof (global::Com.Calrario.Materialdatetimepicker.Time.Timepoint));
			__this.SetSelectableTimes (selectableTimes);
			if (selectableTimes != null)
				JNIEnv.CopyArray (selectableTimes, native_selectableTimes);
		}
#pragma warning restore 0169

		[Register ("setSelectableTimes", "([Lcom/calrario/materialdatetimepicker/time/Timepoint;)V", "GetSetSelectableTimes_arrayLcom_calrario_materialdatetimepicker_time_Timepoint_Handler")]
		public virtual unsafe void SetSelectableTimes (global::Com.Calrario.Materialdatetimepicker.Time.Timepoint[]? selectableTimes)
		{
			// NewArray copies the managed elements into a new Java array, so Java works on a copy
			// rather than on the managed array itself.
			IntPtr native_selectableTimes = JNIEnv.NewArray (selectableTimes);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_selectableTimes);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setSelectableTimes.([Lcom/calrario/materialdatetimepicker/time/Timepoint;)V", this, __args);
			} finally {
				// For a non-null array, the Java elements are copied back into the managed array,
				// so changes Java made during the call reach the caller, and the local reference
				// is deleted. For example, three Timepoints go out as a three-element Java array,
				// and the same three slots are refreshed afterwards.
				if (selectableTimes != null) {
					JNIEnv.CopyArray (native_selectableTimes, selectableTimes);
					JNIEnv.DeleteLocalRef (native_selectableTimes);
				}
				GC.KeepAlive (selectableTimes);
			}
		}

		static Delegate? cb_setStartTime_II;
#pragma warning disable 0169
		static Delegate GetSetStartTime_IIHandler ()
		{
			if (cb_setStartTime_II == null)
				cb_setStartTime_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPII_V) n_SetStartTime_II);
			return cb_setStartTime_II;
		}

		/// <summary>
		/// Java calls to the two-argument setStartTime arrive here and go to the matching managed
		/// overload.
		/// </summary>
		static void n_SetStartTime_II (IntPtr jnienv, IntPtr native__this, int hourOfDay, int minute)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetStartTime (hourOfDay, minute);
		}
#pragma warning restore 0169

		/// <summary>
		/// Hour and minute only; the three-argument overload adds a second. Each has its own
		/// signature string, so they are separate Java methods.
		/// </summary>
		[Register ("setStartTime", "(II)V", "GetSetStartTime_IIHandler")]
		public virtual unsafe void SetStartTime (int hourOfDay, int minute)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (hourOfDay);
			__args [1] = new JniArgumentValue (minute);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setStartTime.(II)V", this, __args);
		}

		static Delegate? cb_setStartTime_III;
#pragma warning disable 0169
		static Delegate GetSetStartTime_IIIHandler ()
		{
			if (cb_setStartTime_III == null)
				cb_setStartTime_III = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIII_V) n_SetStartTime_III);
			return cb_setStartTime_III;
		}

		static void n_SetStartTime_III (IntPtr jnienv, IntPtr native__this, int hourOfDay, int minute, int second)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetStartTime (hourOfDay, minute, second);
		}
#pragma warning restore 0169

		[Register ("setStartTime", "(III)V", "GetSetStartTime_IIIHandler")]
		public virtual unsafe void SetStartTime (int hourOfDay, int minute, int second)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (hourOfDay);
			__args [1] = new JniArgumentValue (minute);
			__args [2] = new JniArgumentValue (second);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setStartTime.(III)V", this, __args);
		}

		static Delegate? cb_setThemeDark_Z;
#pragma warning disable 0169
		static Delegate GetSetThemeDark_ZHandler ()
		{
			if (cb_setThemeDark_Z == null)
				cb_setThemeDark_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetThemeDark_Z);
			return cb_setThemeDark_Z;
		}

		static void n_SetThemeDark_Z (IntPtr jnienv, IntPtr native__this, bool dark)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetThemeDark (dark);
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards the flag to setThemeDark. IsThemeDark is a separate Java getter, and no managed
		/// copy of the flag is kept.
		/// </summary>
		[Register ("setThemeDark", "(Z)V", "GetSetThemeDark_ZHandler")]
		public virtual unsafe void SetThemeDark (bool dark)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (dark);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setThemeDark.(Z)V", this, __args);
		}

		static Delegate? cb_setTimeInterval_I;
#pragma warning disable 0169
		static Delegate GetSetTimeInterval_IHandler ()
		{
			if (cb_setTimeInterval_I == null)
				cb_setTimeInterval_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetTimeInterval_I);
			return cb_setTimeInterval_I;
		}

		static void n_SetTimeInterval_I (IntPtr jnienv, IntPtr native__this, int hourInterval)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetTimeInterval (hourInterval);
		}
#pragma warning restore 0169

		/// <summary>
		/// SetTimeInterval has one-, two- and three-argument overloads with signatures (I)V, (II)V
		/// and (III)V. Each passes its intervals in parameter order; for example, (1, 15) fills
		/// hourInterval then minuteInterval. No checking is done here.
		/// </summary>
		[Register ("setTimeInterval", "(I)V", "GetSetTimeInterval_IHandler")]
		public virtual unsafe void SetTimeInterval (int hourInterval)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (hourInterval);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setTimeInterval.(I)V", this, __args);
		}

		static Delegate? cb_setTimeInterval_II;
#pragma warning disable 0169
		static Delegate GetSetTimeInterval_IIHandler ()
		{
			if (cb_setTimeInterval_II == null)
				cb_setTimeInterval_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPII_V) n_SetTimeInterval_II);
			return cb_setTimeInterval_II;
		}

		static void n_SetTimeInterval_II (IntPtr jnienv, IntPtr native__this, int hourInterval, int minuteInterval)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetTimeInterval (hourInterval, minuteInterval);
		}
#pragma warning restore 0169

		[Register ("setTimeInterval", "(II)V", "GetSetTimeInterval_IIHandler")]
		public virtual unsafe void SetTimeInterval (int hourInterval, int minuteInterval)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (hourInterval);
			__args [1] = new JniArgumentValue (minuteInterval);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setTimeInterval.(II)V", this, __args);
		}

		static Delegate? cb_setTimeInterval_III;
#pragma warning disable 0169
		static Delegate GetSetTimeInterval_IIIHandler ()
		{
			if (cb_setTimeInterval_III == null)
				cb_setTimeInterval_III = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIII_V) n_SetTimeInterval_III);
			return cb_setTimeInterval_III;
		}

		static void n_SetTimeInterval_III (IntPtr jnienv, IntPtr native__this, int hourInterval, int minuteInterval, int secondInterval)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetTimeInterval (hourInterval, minuteInterval, secondInterval);
		}
#pragma warning restore 0169

		[Register ("setTimeInterval", "(III)V", "GetSetTimeInterval_IIIHandler")]
		public virtual unsafe void SetTimeInterval (int hourInterval, int minuteInterval, int secondInterval)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (hourInterval);
			__args [1] = new JniArgumentValue (minuteInterval);
			__args [2] = new JniArgumentValue (secondInterval);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setTimeInterval.(III)V", this, __args);
		}

		static Delegate? cb_tryVibrate;
#pragma warning disable 0169
		static Delegate GetTryVibrateHandler ()
		{
			if (cb_tryVibrate == null)
				cb_tryVibrate = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_TryVibrate);
			return cb_tryVibrate;
		}

		static void n_TryVibrate (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.TryVibrate ();
		}
#pragma warning restore 0169

		/// <summary>
		/// TryVibrate takes no arguments, while Vibrate below takes a flag; both only forward to
		/// Java.
		/// </summary>
		[Register ("tryVibrate", "()V", "GetTryVibrateHandler")]
		public virtual unsafe void TryVibrate ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("tryVibrate.()V", this, null);
		}

		static Delegate? cb_vibrate_Z;
#pragma warning disable 0169
		static Delegate GetVibrate_ZHandler ()
		{
			if (cb_vibrate_Z == null)
				cb_vibrate_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_Vibrate_Z);
			return cb_vibrate_Z;
		}

		static void n_Vibrate_Z (IntPtr jnienv, IntPtr native__this, bool vibrate)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Vibrate (vibrate);
		}
#pragma warning restore 0169

		[Register ("vibrate", "(Z)V", "GetVibrate_ZHandler")]
		public virtual unsafe void Vibrate (bool vibrate)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (vibrate);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("vibrate.(Z)V", this, __args);
		}

		/// <summary>
		/// Subscribing looks up the implementor held by the weak reference. If none is alive,
		/// __CreateIOnTimeSetListenerImplementor makes one and SetOnTimeSetListener registers it.
		/// The handler is then added to the implementor's Handler chain, so any number of
		/// subscribers share one Java listener.
		/// </summary>
		public event EventHandler<TimeSetEventArgs> TimeSet {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog.IOnTimeSetListener, Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog.IOnTimeSetListenerImplementor> (
						ref weak_implementor_SetOnTimeSetListener,
						__CreateIOnTimeSetListenerImplementor,
						SetOnTimeSetListener,
						__h => __h.Handler += value);
			}
			// The handler is taken off the chain. Once __IsEmpty reports no handlers left,
			// SetOnTimeSetListener(null) clears the listener on the Java side.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog.IOnTimeSetListener, Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog.IOnTimeSetListenerImplementor> (
						ref weak_implementor_SetOnTimeSetListener,
						Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog.IOnTimeSetListenerImplementor.__IsEmpty,
						__v => SetOnTimeSetListener (null),
						__h => __h.Handler -= value);
			}
		}
		/// <summary>
		/// Weak, so the dialog wrapper does not by itself keep the implementor alive; if it has
		/// been collected, the next subscription creates and registers a new one.
		/// </summary>
		private WeakReference? weak_implementor_SetOnTimeSetListener;

		/// <summary>
		/// Passes this dialog as the sender, so every TimeSet handler receives the dialog as its
		/// first argument.
		/// </summary>
		Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog.IOnTimeSetListenerImplementor __CreateIOnTimeSetListenerImplementor ()
		{
			return new Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog.IOnTimeSetListenerImplementor (this);
		}

	}
}
