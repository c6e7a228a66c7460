using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable CS1591

namespace Com.Calrario.Materialdatetimepicker.Time
{
	/// <summary>
	/// Binds the managed type to an existing Java view class of the same path; DoNotGenerateAcw
	/// tells the build not to emit a Java wrapper class for it, so the Java class must already be
	/// present in the app.
	/// </summary>
	[global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/time/AmPmCirclesView", DoNotGenerateAcw=true)]
	public class AmPmCirclesView : global::Android.Views.View {
		/// <summary>
		/// JNI class handle of the Java class, read from the shared peer-members table rather than
		/// looked up on each access.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1020:Avoid namespaces with few types", Justification="This namespace is used by consumers of this callable type")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Every JNI call in this type resolves its method IDs through this one static table,
			// so subclasses that keep it get the same cached IDs.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// ThresholdClass and ThresholdType let the runtime tell whether an instance is exactly
			// this type or a managed subclass, which decides whether a virtual call goes through
			// Java dispatch or straight to this class's Java method.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists; transfer says whether the
		/// wrapper takes over the given reference or leaves it with the caller.
		/// </summary>
		protected AmPmCirclesView (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Keyed on the Java class path and this managed type; method IDs looked up through it are
		/// cached by their name-plus-signature strings.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/calrario/materialdatetimepicker/time/AmPmCirclesView", typeof (AmPmCirclesView));

		/// <summary>
		/// Cached delegate, created on first request and then reused, that Java calls back into
		/// when a managed subclass overrides getIsTouchingAmOrPm.
		/// </summary>
		static Delegate? cb_getIsTouchingAmOrPm_FF;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on GetIsTouchingAmOrPm; the runtime calls it when
		/// registering native methods for a subclass that overrides the method.
		/// </summary>
		static Delegate GetGetIsTouchingAmOrPm_FFHandler ()
		{
			if (cb_getIsTouchingAmOrPm_FF is null)
				cb_getIsTouchingAmOrPm_FF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFF_I) n_GetIsTouchingAmOrPm_FF);
			return cb_getIsTouchingAmOrPm_FF;
		}

		/// <summary>
		/// Entry point from Java: finds the managed peer for the Java this pointer and calls the
		/// virtual method, so a managed override runs and its int goes back to Java.
		/// </summary>
		static int n_GetIsTouchingAmOrPm_FF (IntPtr jnienv, IntPtr native__this, float xCoord, float yCoord)
		{
			// DoNotTransfer because the incoming reference is owned by the JNI caller; the lookup
			// must not free it.
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.AmPmCirclesView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.GetIsTouchingAmOrPm (xCoord, yCoord);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached connector for initialize, built lazily the same way as the other callback
		/// delegates.
		/// </summary>
		static Delegate? cb_initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerController_I;
#pragma warning disable 0169
		static Delegate GetInitialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerController_IHandler ()
		{
			if (cb_initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerController_I is null)
				cb_initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerController_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLI_V) n_Initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerController_I);
			return cb_initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerController_I;
		}

		/// <summary>
		/// Turns the two incoming JNI references into managed wrappers and forwards them with the
		/// int unchanged to Initialize.
		/// </summary>
		static void n_Initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerController_I (IntPtr jnienv, IntPtr native__this, IntPtr native_context, IntPtr native_controller, int amOrPm)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.AmPmCirclesView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			var context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// The controller is looked up through its interface type, so any Java object
			// implementing TimePickerController can be wrapped here.
			var controller = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.ITimePickerController> (native_controller, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.Initialize (context, controller, amOrPm);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached connector for onDraw, used when a managed subclass overrides drawing.
		/// </summary>
		static Delegate? cb_onDraw_Landroid_graphics_Canvas_;
#pragma warning disable 0169
		static Delegate GetOnDraw_Landroid_graphics_Canvas_Handler ()
		{
			if (cb_onDraw_Landroid_graphics_Canvas_ is null)
				cb_onDraw_Landroid_graphics_Canvas_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnDraw_Landroid_graphics_Canvas_);
			return cb_onDraw_Landroid_graphics_Canvas_;
		}

		static void n_OnDraw_Landroid_graphics_Canvas_ (IntPtr jnienv, IntPtr native__this, IntPtr native_canvas)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.AmPmCirclesView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// Unlike the this pointer, the canvas carries no null-forgiving mark, so a null Java
			// canvas reaches OnDraw as null.
			var canvas = global::Java.Lang.Object.GetObject<global::Android.Graphics.Canvas> (native_canvas, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.OnDraw (canvas);
		}
#pragma warning restore 0169

		static Delegate? cb_setAmOrPm_I;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy create-and-cache pattern; a second call returns the delegate built by the
		/// first.
		/// </summary>
		static Delegate GetSetAmOrPm_IHandler ()
		{
			if (cb_setAmOrPm_I is null)
				cb_setAmOrPm_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetAmOrPm_I);
			return cb_setAmOrPm_I;
		}

		/// <summary>
		/// Forwards the int from Java unchanged to the virtual SetAmOrPm.
		/// </summary>
		static void n_SetAmOrPm_I (IntPtr jnienv, IntPtr native__this, int amOrPm)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.AmPmCirclesView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.SetAmOrPm (amOrPm);
		}
#pragma warning restore 0169

		static Delegate? cb_setAmOrPmPressed_I;
#pragma warning disable 0169
		static Delegate GetSetAmOrPmPressed_IHandler ()
		{
			if (cb_setAmOrPmPressed_I is null)
				cb_setAmOrPmPressed_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetAmOrPmPressed_I);
			return cb_setAmOrPmPressed_I;
		}

		/// <summary>
		/// Forwards the pressed-state int from Java to the virtual SetAmOrPmPressed.
		/// </summary>
		static void n_SetAmOrPmPressed_I (IntPtr jnienv, IntPtr native__this, int amOrPmPressed)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.AmPmCirclesView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.SetAmOrPmPressed (amOrPmPressed);
		}
#pragma warning restore 0169

		// Metadata.xml XPath constructor reference: path="/package[@name='com.calrario.materialdatetimepicker']/class[@name='AmPmCirclesView']/constructor[@name='AmPmCirclesView' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;)V", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1020:Avoid namespaces with few types", Justification="This namespace is used by consumers of this callable type")]
		public unsafe AmPmCirclesView (global::Android.Content.Context? context)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the Java object was already created and attached, for
			// example when Java activates a managed subclass, so building a second one is skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Arguments live on the stack, one slot per Java parameter, with no heap
				// allocation for the call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is passed to Java as a null reference.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// Passing GetType() lets a managed subclass get an instance of its own Java class
				// rather than the base class; this step only allocates the object.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
				// Attaches the new object to this wrapper before the Java constructor runs, so
				// callbacks made from inside that constructor can already find the managed peer.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor matching the signature on the object that is already
				// attached.
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
			} finally {
				// Keeps the context wrapper reachable until the JNI call returns, so its handle
				// cannot be released while Java is still using it.
				GC.KeepAlive (context);
			}
		}
		// Metadata.xml XPath method reference: path="/package[@name='com.calrario.materialdatetimepicker']/class[@name='AmPmCirclesView']/method[@name='getIsTouchingAmOrPm' and count(parameter)=2 and parameter[1][@type='float'] and parameter[2][@type='float']]"
		[global::Android.Runtime.Register ("getIsTouchingAmOrPm", "(FF)I", "GetGetIsTouchingAmOrPm_FFHandler")]
		public virtual unsafe int GetIsTouchingAmOrPm (float xCoord, float yCoord)
		{
			// Method name plus JNI signature: two floats in, int out; this exact string is the
			// lookup key for the cached method ID.
			const string __id = "getIsTouchingAmOrPm.(FF)I";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (xCoord);
				__args [1] = new JniArgumentValue (yCoord);
				// The runtime uses a virtual call when this instance is exactly this type and a
				// nonvirtual call to the Java method otherwise, so a managed override that calls
				// base does not loop back into itself.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.calrario.materialdatetimepicker']/class[@name='AmPmCirclesView']/method[@name='initialize' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.calrario.materialdatetimepicker.time.TimePickerController'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register ("initialize", "(Landroid/content/Context;Lcom/calrario/materialdatetimepicker/time/TimePickerController;I)V", "GetInitialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerController_IHandler")]
		public virtual unsafe void Initialize (global::Android.Content.Context? context, global::Com.Calrario.Materialdatetimepicker.Time.ITimePickerController? controller, int amOrPm)
		{
			// The key must match the Java signature exactly, including the TimePickerController
			// parameter type, or the method lookup fails.
			const string __id = "initialize.(Landroid/content/Context;Lcom/calrario/materialdatetimepicker/time/TimePickerController;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// The controller is cast to Java.Lang.Object to reach its handle; a null
				// controller is sent to Java as null.
				__args [1] = new JniArgumentValue ((controller == null) ? IntPtr.Zero : ((global::Java.Lang.Object) controller).Handle);
				__args [2] = new JniArgumentValue (amOrPm);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Both reference arguments are kept alive through the call; the int needs no such
				// guard.
				GC.KeepAlive (context);
				GC.KeepAlive (controller);
			}
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.calrario.materialdatetimepicker']/class[@name='AmPmCirclesView']/method[@name='onDraw' and count(parameter)=1 and parameter[1][@type='android.graphics.Canvas']]"
		[global::Android.Runtime.Register ("onDraw", "(Landroid/graphics/Canvas;)V", "GetOnDraw_Landroid_graphics_Canvas_Handler")]
		protected override unsafe void OnDraw (global::Android.Graphics.Canvas? canvas)
		{
			// The method ID for onDraw is found under this key in the shared table.
			const string __id = "onDraw.(Landroid/graphics/Canvas;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((canvas == null) ? IntPtr.Zero : ((global::Java.Lang.Object) canvas).Handle);
				// Calls the Java drawing code, which renders onto the canvas handle passed in the
				// argument slot.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (canvas);
			}
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.calrario.materialdatetimepicker']/class[@name='AmPmCirclesView']/method[@name='setAmOrPm' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("setAmOrPm", "(I)V", "GetSetAmOrPm_IHandler")]
		public virtual unsafe void SetAmOrPm (int amOrPm)
		{
			// Only a primitive int crosses the boundary, so the finally block below has no
			// references to keep alive.
			const string __id = "setAmOrPm.(I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (amOrPm);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.calrario.materialdatetimepicker']/class[@name='AmPmCirclesView']/method[@name='setAmOrPmPressed' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("setAmOrPmPressed", "(I)V", "GetSetAmOrPmPressed_IHandler")]
		public virtual unsafe void SetAmOrPmPressed (int amOrPmPressed)
		{
			// The key for the pressed-state setter; like SetAmOrPm, it passes a single int
			// argument.
			const string __id = "setAmOrPmPressed.(I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (amOrPmPressed);
				// Dispatch follows the same virtual-or-nonvirtual rule as the other calls, based
				// on this instance's runtime type.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

	}
}
#pragma warning restore 0169
