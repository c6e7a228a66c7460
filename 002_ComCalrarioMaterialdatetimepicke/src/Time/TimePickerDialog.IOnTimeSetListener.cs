/*
 * Lets Java and .NET code exchange the picker dialog's time-set callback in both directions.
 * IOnTimeSetListener mirrors the Java listener interface. IOnTimeSetListenerInvoker wraps a Java
 * object that implements it, so managed code can call its onTimeSet through JNI.
 * IOnTimeSetListenerImplementor is a Java-visible object whose onTimeSet raises a .NET
 * EventHandler with a TimeSetEventArgs carrying the four arguments. Java reaches a managed
 * implementation through the handler method named in the Register attribute, which builds and
 * caches the delegate to the static n_ entry point.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Calrario.Materialdatetimepicker.Time {
	partial class TimePickerDialog {
		/// <summary>
		/// Ties this interface to the Java nested interface and names the invoker type the runtime
		/// uses when a Java object implementing it must be presented as IOnTimeSetListener.
		/// </summary>
		[Register ("com/calrario/materialdatetimepicker/time/TimePickerDialog$OnTimeSetListener", "", "Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog/IOnTimeSetListenerInvoker")]
		public interface IOnTimeSetListener : Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable {
			[Register ("onTimeSet", "(Lcom/calrario/materialdatetimepicker/time/RadialPickerLayout;III)V", "GetOnTimeSet_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_IIIHandler:Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog/IOnTimeSetListenerInvoker, MaterialDatetimePicker")]
			void OnTimeSet (global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout p0, int p1, int p2, int p3);
		}

		[global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/time/TimePickerDialog$OnTimeSetListener", DoNotGenerateAcw=true)]
		internal class IOnTimeSetListenerInvoker : global::Java.Lang.Object, IOnTimeSetListener {
			/// <summary>
			/// Holds the JNI class and member lookups for the Java interface; java_class_ref below
			/// reads its class handle for the type check in Validate.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/calrario/materialdatetimepicker/time/TimePickerDialog$OnTimeSetListener", typeof (IOnTimeSetListenerInvoker));

			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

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
			/// Global reference to the wrapped object's runtime class. It is taken in the
			/// constructor, released in Dispose, and used by OnTimeSet to look up the method ID.
			/// </summary>
			IntPtr class_ref;

			public static new IOnTimeSetListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnTimeSetListener> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor takes the handle, so a Java object that does not
			/// implement the listener is rejected with InvalidCastException and never wrapped.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.calrario.materialdatetimepicker.time.TimePickerDialog.OnTimeSetListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference and zeroes it, so a second Dispose does not
			/// delete it again; the base then releases the object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// GetObjectClass returns a local reference that is only valid in the current JNI
			/// frame, so it is promoted to a global one and the local one is deleted at once.
			/// </summary>
			public IOnTimeSetListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref  = JNIEnv.GetObjectClass (Handle);
				this.class_ref    = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate cb_onTimeSet_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_III;
#pragma warning disable 0169
			/// <summary>
			/// Builds the delegate on first call and caches it in the static field, so later
			/// registrations reuse one wrapper around n_OnTimeSet.
			/// </summary>
			static Delegate GetOnTimeSet_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_IIIHandler ()
			{
				if (cb_onTimeSet_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_III == null)
					cb_onTimeSet_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_III = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIII_V) n_OnTimeSet_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_III);
				return cb_onTimeSet_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_III;
			}

			/// <summary>
			/// Entry point Java calls. It resolves the managed peers of the receiver and the layout
			/// with DoNotTransfer, because both references belong to the caller, then dispatches to
			/// the managed OnTimeSet.
			/// </summary>
			static void n_OnTimeSet_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_III (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2, int p3)
			{
				global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog.IOnTimeSetListener __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.TimePickerDialog.IOnTimeSetListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout p0 = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				__this.OnTimeSet (p0, p1, p2, p3);
			}
#pragma warning restore 0169

			IntPtr id_onTimeSet_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_III;
			public unsafe void OnTimeSet (global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout p0, int p1, int p2, int p3)
			{
				// The method ID is looked up on first use and cached per invoker, because
				// class_ref is only known once this instance exists.
				if (id_onTimeSet_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_III == IntPtr.Zero)
					id_onTimeSet_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_III = JNIEnv.GetMethodID (class_ref, "onTimeSet", "(Lcom/calrario/materialdatetimepicker/time/RadialPickerLayout;III)V");
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				JNIEnv.CallVoidMethod  (Handle, id_onTimeSet_Lcom_calrario_materialdatetimepicker_time_RadialPickerLayout_III, __args);
			}
		}

		/// <summary>
		/// Carries the four onTimeSet arguments unchanged to TimeSet handlers; P0 to P3 follow the
		/// argument order of the Java callback.
		/// </summary>
		public class TimeSetEventArgs : global::System.EventArgs {

			public TimeSetEventArgs (global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout p0, int p1, int p2, int p3)
			{
				this.p0 = p0;
				this.p1 = p1;
				this.p2 = p2;
				this.p3 = p3;
			}

			global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout p0;
			public global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout P0 {
				get { return p0; }
			}

			int p1;
			public int P1 {
				get { return p1; }
			}

			int p2;
			public int P2 {
				get { return p2; }
			}

			int p3;
			public int P3 {
				get { return p3; }
			}
		}

		/// <summary>
		/// Registered under its own Java class name, so Java has a concrete class whose onTimeSet
		/// calls back into this managed object.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/calrario/materialdatetimepicker/time/TimePickerDialog_OnTimeSetListenerImplementor")]
		internal sealed class IOnTimeSetListenerImplementor : global::Java.Lang.Object, IOnTimeSetListener {
			object sender;

			public EventHandler<TimePickerDialog.TimeSetEventArgs>? Handler;

			/// <summary>
			/// The base gets a null handle. If a handle already exists, the Java object was created
			/// first, so no second one is made, and on that early return sender stays unset.
			/// Otherwise the Java no-argument constructor runs, and the returned local reference is
			/// taken over.
			/// </summary>
			public unsafe IOnTimeSetListenerImplementor (object sender) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				var __r = JniPeerMembers.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				JniPeerMembers.InstanceMethods.FinishCreateInstance ("()V", this, null);
				this.sender = sender;
			}

			public void OnTimeSet (global::Com.Calrario.Materialdatetimepicker.Time.RadialPickerLayout p0, int p1, int p2, int p3)
			{
				// Handler is copied to a local first, so a removal on another thread between the
				// check and the call cannot invoke null; with no handlers the callback does
				// nothing.
				EventHandler<TimePickerDialog.TimeSetEventArgs>? __h = Handler;
				if (__h != null)
					__h (sender, new TimePickerDialog.TimeSetEventArgs (p0, p1, p2, p3));
			}

			/// <summary>
			/// Used by the dialog's TimeSet remove accessor to decide when the listener can be
			/// unregistered from Java.
			/// </summary>
			internal static bool __IsEmpty (IOnTimeSetListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
	}
}
