/*
 * Wraps a Java object that implements the JobProxy interface so managed code can call cancel,
 * isPlatformJobScheduled and the three plant methods on it through JNI. The static n_ callbacks
 * run the other way: they turn the raw JNI this and any JobRequest handle into managed peers and
 * forward the call to a managed implementation. The constructor checks the handle against the
 * interface class, then keeps a global reference to the object's concrete class. Each wrapper
 * method looks up its method ID on that class the first time it runs. Dispose releases that class
 * reference before the base disposal.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evernote.Android.Job
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evernote.android.job']/interface[@name='JobProxy']"
	[global::Android.Runtime.RegisterAttribute ("com/evernote/android/job/JobProxy", DoNotGenerateAcw=true)]
	internal class IJobProxyInvoker : global::Java.Lang.Object, IJobProxy {
		/// <summary>
		/// Peer-member table bound to the interface's Java name; java_class_ref and JniPeerMembers
		/// both read from it, so the interface class reference is shared by every instance rather
		/// than held per object.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evernote/android/job/JobProxy", typeof (IJobProxyInvoker));

		/// <summary>
		/// The interface class, used by Validate for the instance check; unlike class_ref, it is
		/// not the wrapped object's own runtime class.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Returns the per-instance concrete class, not the interface class from _members.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference owned by this instance. It is set in the constructor, released in
		/// Dispose, and every method-ID lookup below is made against it.
		/// </summary>
		IntPtr class_ref;

		public static new IJobProxy GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IJobProxy> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base-constructor argument, so a handle whose object does not implement
		/// JobProxy throws InvalidCastException, naming its runtime class, before any wrapper state
		/// is set up.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				            JNIEnv.GetClassNameFromInstance (handle), "com.evernote.android.job.JobProxy"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check plus the reset below mean a second Dispose call does not delete the
			// same global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IJobProxyInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference that is valid only in the current JNI frame.
			// It is promoted to a global reference so later calls can use it, and the local one is
			// deleted so it does not hold a local-table slot.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Caches the callback delegate after its first creation, so later requests return the same
		/// delegate and the static field keeps a reference to it.
		/// </summary>
		static Delegate cb_cancel_I;
#pragma warning disable 0169
		static Delegate GetCancel_IHandler ()
		{
			if (cb_cancel_I == null)
				cb_cancel_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_Cancel_I);
			return cb_cancel_I;
		}

		/// <summary>
		/// Entry point when Java calls cancel on a managed implementation. DoNotTransfer is used
		/// because the JNI this reference is borrowed, not owned, and the int is forwarded
		/// unchanged.
		/// </summary>
		static void n_Cancel_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Evernote.Android.Job.IJobProxy __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.IJobProxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Cancel (p0);
		}
#pragma warning restore 0169

		IntPtr id_cancel_I;
		public unsafe void Cancel (int p0)
		{
			// A zero ID means it has not been looked up yet. The "(I)V" signature selects the
			// overload taking one int and returning void, and the ID is then kept per instance.
			if (id_cancel_I == IntPtr.Zero)
				id_cancel_I = JNIEnv.GetMethodID (class_ref, "cancel", "(I)V");
			// One stack-allocated JValue holds the single argument. It needs no heap allocation
			// and goes away when the method returns.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_cancel_I, __args);
		}

		static Delegate cb_isPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_;
#pragma warning disable 0169
		static Delegate GetIsPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_Handler ()
		{
			if (cb_isPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_ == null)
				cb_isPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_IsPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_);
			return cb_isPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_;
		}

		/// <summary>
		/// Returns the managed implementation's bool straight back to Java as the boolean result.
		/// </summary>
		static bool n_IsPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evernote.Android.Job.IJobProxy __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.IJobProxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The JobRequest argument is wrapped with DoNotTransfer, so the managed peer does not
			// take ownership of the caller's reference.
			global::Com.Evernote.Android.Job.JobRequest p0 = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.IsPlatformJobScheduled (p0);
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_isPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_;
		public unsafe bool IsPlatformJobScheduled (global::Com.Evernote.Android.Job.JobRequest p0)
		{
			if (id_isPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_ == IntPtr.Zero)
				id_isPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_ = JNIEnv.GetMethodID (class_ref, "isPlatformJobScheduled", "(Lcom/evernote/android/job/JobRequest;)Z");
			JValue* __args = stackalloc JValue [1];
			// A null JobRequest is passed as a zero handle, which JNI treats as Java null;
			// otherwise the peer's existing handle is passed.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// CallBooleanMethod invokes the method on the wrapped object and returns its boolean
			// result to the caller.
			bool __ret = JNIEnv.CallBooleanMethod (Handle, id_isPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_, __args);
			return __ret;
		}

		static Delegate cb_plantOneOff_Lcom_evernote_android_job_JobRequest_;
#pragma warning disable 0169
		static Delegate GetPlantOneOff_Lcom_evernote_android_job_JobRequest_Handler ()
		{
			if (cb_plantOneOff_Lcom_evernote_android_job_JobRequest_ == null)
				cb_plantOneOff_Lcom_evernote_android_job_JobRequest_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_PlantOneOff_Lcom_evernote_android_job_JobRequest_);
			return cb_plantOneOff_Lcom_evernote_android_job_JobRequest_;
		}

		/// <summary>
		/// Java-to-managed path for plantOneOff. It forwards the wrapped JobRequest to the managed
		/// implementation and returns nothing.
		/// </summary>
		static void n_PlantOneOff_Lcom_evernote_android_job_JobRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evernote.Android.Job.IJobProxy __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.IJobProxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Evernote.Android.Job.JobRequest p0 = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.PlantOneOff (p0);
		}
#pragma warning restore 0169

		IntPtr id_plantOneOff_Lcom_evernote_android_job_JobRequest_;
		public unsafe void PlantOneOff (global::Com.Evernote.Android.Job.JobRequest p0)
		{
			// The method ID is resolved by name plantOneOff with a signature taking a JobRequest
			// and returning void, and it is cached after the first call.
			if (id_plantOneOff_Lcom_evernote_android_job_JobRequest_ == IntPtr.Zero)
				id_plantOneOff_Lcom_evernote_android_job_JobRequest_ = JNIEnv.GetMethodID (class_ref, "plantOneOff", "(Lcom/evernote/android/job/JobRequest;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_plantOneOff_Lcom_evernote_android_job_JobRequest_, __args);
		}

		static Delegate cb_plantPeriodic_Lcom_evernote_android_job_JobRequest_;
#pragma warning disable 0169
		static Delegate GetPlantPeriodic_Lcom_evernote_android_job_JobRequest_Handler ()
		{
			if (cb_plantPeriodic_Lcom_evernote_android_job_JobRequest_ == null)
				cb_plantPeriodic_Lcom_evernote_android_job_JobRequest_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_PlantPeriodic_Lcom_evernote_android_job_JobRequest_);
			return cb_plantPeriodic_Lcom_evernote_android_job_JobRequest_;
		}

		/// <summary>
		/// Java-to-managed path for plantPeriodic, following the same pattern as plantOneOff.
		/// </summary>
		static void n_PlantPeriodic_Lcom_evernote_android_job_JobRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evernote.Android.Job.IJobProxy __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.IJobProxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Evernote.Android.Job.JobRequest p0 = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.PlantPeriodic (p0);
		}
#pragma warning restore 0169

		IntPtr id_plantPeriodic_Lcom_evernote_android_job_JobRequest_;
		public unsafe void PlantPeriodic (global::Com.Evernote.Android.Job.JobRequest p0)
		{
			// Looks up plantPeriodic on the concrete class once, then reuses the cached ID on
			// later calls.
			if (id_plantPeriodic_Lcom_evernote_android_job_JobRequest_ == IntPtr.Zero)
				id_plantPeriodic_Lcom_evernote_android_job_JobRequest_ = JNIEnv.GetMethodID (class_ref, "plantPeriodic", "(Lcom/evernote/android/job/JobRequest;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_plantPeriodic_Lcom_evernote_android_job_JobRequest_, __args);
		}

		static Delegate cb_plantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_;
#pragma warning disable 0169
		static Delegate GetPlantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_Handler ()
		{
			if (cb_plantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_ == null)
				cb_plantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_PlantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_);
			return cb_plantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_;
		}

		/// <summary>
		/// Java-to-managed path for plantPeriodicFlexSupport. It resolves both peers with
		/// DoNotTransfer before forwarding.
		/// </summary>
		static void n_PlantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evernote.Android.Job.IJobProxy __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.IJobProxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Evernote.Android.Job.JobRequest p0 = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.PlantPeriodicFlexSupport (p0);
		}
#pragma warning restore 0169

		IntPtr id_plantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_;
		public unsafe void PlantPeriodicFlexSupport (global::Com.Evernote.Android.Job.JobRequest p0)
		{
			// Same lazy lookup as the other plant methods, here for plantPeriodicFlexSupport. Each
			// of the three keeps its own ID field, so one cached ID never stands in for another.
			if (id_plantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_ == IntPtr.Zero)
				id_plantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_ = JNIEnv.GetMethodID (class_ref, "plantPeriodicFlexSupport", "(Lcom/evernote/android/job/JobRequest;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_plantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_, __args);
		}

	}
}
