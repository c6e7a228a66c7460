/*
 * Binds a Java interface that declares no methods, so managed code can hold and pass Java objects
 * that implement it. The invoker wraps such an object. Its constructor first checks that the
 * handle is an instance of the interface, then keeps a global reference to the object's own
 * concrete class. ThresholdClass returns that class and Dispose releases it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Calrario.Materialdatetimepicker.Time {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/interface[@name='TimePickerController']"
	[Register ("com/calrario/materialdatetimepicker/time/TimePickerController", "", "Com.Calrario.Materialdatetimepicker.Time.ITimePickerControllerInvoker")]
	public partial interface ITimePickerController : IJavaObject, IJavaPeerable {
	}

	[global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/time/TimePickerController", DoNotGenerateAcw=true)]
	internal partial class ITimePickerControllerInvoker : global::Java.Lang.Object, ITimePickerController {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calrario/materialdatetimepicker/time/TimePickerController", typeof (ITimePickerControllerInvoker));

		/// <summary>
		/// Class handle of the interface itself, used by Validate; it is distinct from the
		/// per-instance class_ref field.
		/// </summary>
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
			// Returns the concrete class held in class_ref, not the interface's class.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		/// <summary>
		/// Returns an existing managed peer or a new wrapper for the handle, with transfer deciding
		/// who releases the reference.
		/// </summary>
		public static ITimePickerController? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<ITimePickerController> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs inside the base-constructor argument, so a wrong handle throws
			// InvalidCastException, naming the Java class, before any wrapper takes it.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException ($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance (handle)}' to type 'com.calrario.materialdatetimepicker.time.TimePickerController'.");
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deleted once and then zeroed, so a second Dispose does not delete the same global
			// reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ITimePickerControllerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// A local reference would become invalid once the current JNI frame returns, so it is
			// promoted to a global one and the local reference is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

	}
}
