/*
 * Lets MonthView's day-click callback interface cross between Java and .NET in both directions.
 * When Java hands over a listener that is not a managed object, IOnDayClickListenerInvoker wraps
 * it and forwards OnDayClick through JNI. In the other direction, IOnDayClickListenerImplementor
 * is a Java-callable object: it turns each OnDayClick coming from Java into a call of its .NET
 * Handler with a DayClickEventArgs. MonthView's DayClick event creates one of these and installs
 * it as the view's listener.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Calrario.Materialdatetimepicker.Date
{
	public abstract partial class MonthView
	{

		/// <summary>
		/// A callback that notifies clients when the day has been clicked
		/// </summary>
		[Register("com/calrario/materialdatetimepicker/date/MonthView$OnDayClickListener", "", "Com.Calrario.Materialdatetimepicker.Date.MonthView/IOnDayClickListenerInvoker")]
		public partial interface IOnDayClickListener : IJavaObject
		{
			/// <summary>
			/// called when the day has been clicked
			/// </summary>
			[Register("onDayClick", "(Lcom/calrario/materialdatetimepicker/date/MonthView;Lcom/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay;)V", "GetOnDayClick_Lcom_calrario_materialdatetimepicker_date_MonthView_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_Handler:Com.Calrario.Materialdatetimepicker.Date.MonthView/IOnDayClickListenerInvoker, MaterialDatetimePicker")]
			void OnDayClick(global::Com.Calrario.Materialdatetimepicker.Date.MonthView p0, global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay p1);

		}

		/// <summary>
		/// Wraps a Java object that implements OnDayClickListener. It holds a global reference to
		/// the object's runtime class for as long as it lives and releases it on dispose.
		/// </summary>
		[global::Android.Runtime.Register("com/calrario/materialdatetimepicker/date/MonthView$OnDayClickListener", DoNotGenerateAcw=true)]
		internal class IOnDayClickListenerInvoker : global::Java.Lang.Object, IOnDayClickListener
		{

			/// <summary>
			/// Keyed to the interface name, so java_class_ref is the interface class that Validate
			/// checks instances against.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/calrario/materialdatetimepicker/date/MonthView$OnDayClickListener", typeof (IOnDayClickListenerInvoker));

			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Global reference to the wrapped object's actual Java class. Method IDs are looked up
			/// against it, so they resolve on the concrete implementation.
			/// </summary>
			IntPtr class_ref;

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Reports the runtime class captured in the constructor. After Dispose it is
			/// IntPtr.Zero.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Hides the inherited GetObject with one typed to the interface. Ownership of handle
			/// follows transfer as given.
			/// </summary>
			public static new IOnDayClickListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnDayClickListener> (handle, transfer);
			}

			/// <summary>
			/// Runs as the base constructor argument, so a handle to an object that does not
			/// implement the interface is rejected with InvalidCastException before any wrapper
			/// state exists.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Concat ("Unable to convert instance of type '", JNIEnv.GetClassNameFromInstance (handle), "' to type '", "com.calrario.materialdatetimepicker.date.MonthView.OnDayClickListener", "'."));
				return handle;
			}

			/// <summary>
			/// Frees the class global reference only while it is nonzero and then zeroes it, so a
			/// second Dispose does not delete it again. The base then releases the object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IOnDayClickListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference. It is promoted to a global one so it
				// outlives the current JNI frame, and the local one is deleted straight after.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate cb_onDayClick_Lcom_calrario_materialdatetimepicker_date_MonthView_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_;
#pragma warning disable 0169
			static Delegate GetOnDayClick_Lcom_calrario_materialdatetimepicker_date_MonthView_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_Handler ()
			{
				if (cb_onDayClick_Lcom_calrario_materialdatetimepicker_date_MonthView_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_ == null)
					cb_onDayClick_Lcom_calrario_materialdatetimepicker_date_MonthView_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnDayClick_Lcom_calrario_materialdatetimepicker_date_MonthView_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_);
				return cb_onDayClick_Lcom_calrario_materialdatetimepicker_date_MonthView_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_;
			}

			/// <summary>
			/// Java calls this when a managed IOnDayClickListener is passed through an
			/// interface-typed reference. Both arguments are wrapped without ownership and handed
			/// on in order.
			/// </summary>
			static void n_OnDayClick_Lcom_calrario_materialdatetimepicker_date_MonthView_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthView.IOnDayClickListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var p0 = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthView> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				var p1 = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay> (native_p1, JniHandleOwnership.DoNotTransfer)!;
				__this.OnDayClick (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID cached per instance on the first call; zero means it is not resolved yet.
			/// </summary>
			IntPtr id_onDayClick_Lcom_calrario_materialdatetimepicker_date_MonthView_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_;
			public unsafe void OnDayClick (global::Com.Calrario.Materialdatetimepicker.Date.MonthView p0, global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay p1)
			{
				// The ID is resolved against class_ref, the object's own class, using the exact
				// Java signature. A signature mismatch fails here on first use.
				if (id_onDayClick_Lcom_calrario_materialdatetimepicker_date_MonthView_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_ == IntPtr.Zero)
					id_onDayClick_Lcom_calrario_materialdatetimepicker_date_MonthView_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_ = JNIEnv.GetMethodID (class_ref, "onDayClick", "(Lcom/calrario/materialdatetimepicker/date/MonthView;Lcom/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay;)V");
				JValue* __args = stackalloc JValue [2];
				// A null argument goes to Java as a null reference.
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onDayClick_Lcom_calrario_materialdatetimepicker_date_MonthView_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_, __args);
			}
		}

		public partial class DayClickEventArgs : global::System.EventArgs {
			/// <summary>
			/// Carries the two callback arguments, unchanged, to .NET handlers of MonthView's
			/// DayClick event.
			/// </summary>
			public DayClickEventArgs (global::Com.Calrario.Materialdatetimepicker.Date.MonthView p0, global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay p1)
			{
				this.p0 = p0;
				this.p1 = p1;
			}
			
			global::Com.Calrario.Materialdatetimepicker.Date.MonthView p0;
			public global::Com.Calrario.Materialdatetimepicker.Date.MonthView P0 {
				get { return this.p0; }
			}
			
			global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay p1;
			public global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay P1 {
				get { return this.p1; }
			}
		}
		
		[global::Android.Runtime.Register ("mono/com/calrario/materialdatetimepicker/date/MonthView_OnDayClickListenerImplementor")]
		internal sealed partial class IOnDayClickListenerImplementor : global::Java.Lang.Object, IOnDayClickListener {
			/// <summary>
			/// The object passed as sender to every handler. MonthView's factory passes the view
			/// itself.
			/// </summary>
			object sender;
			
			/// <summary>
			/// Creates the Java-side object for this type with its no-argument constructor, unless
			/// activation from Java already gave it a handle, and records the sender.
			/// </summary>
			public unsafe IOnDayClickListenerImplementor (object sender) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;
				var __r = JniPeerMembers.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				JniPeerMembers.InstanceMethods.FinishCreateInstance ("()V", this, null);
				this.sender = sender;
			}
			
			/// <summary>
			/// Multicast delegate of subscribed handlers, changed by DayClick add and remove.
			/// </summary>
			public EventHandler<DayClickEventArgs> Handler;
			public void OnDayClick (global::Com.Calrario.Materialdatetimepicker.Date.MonthView p0, global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay p1)
			{
				// Copying into a local before the null check means a handler removed on another
				// thread cannot make the invoked delegate null between the check and the call.
				var __h = Handler;
				if (__h != null)
					__h (sender, new DayClickEventArgs (p0, p1));
			}
			
			/// <summary>
			/// Tells the event removal logic when the last handler is gone, so the Java listener
			/// can be cleared.
			/// </summary>
			internal static bool __IsEmpty (IOnDayClickListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
	}
}
