/*
 * Wraps a Java job-request class, its builder, a scheduling callback interface and two Java enums
 * so managed code can drive them through JNI. Apart from the C# constants, every property and
 * method of JobRequest, Builder and the two enum classes calls its Java counterpart through a
 * per-class JniPeerMembers table keyed by "name.signature" strings. Each Java object result
 * arrives as a local reference, and the managed wrapper returned for it takes ownership. The usual
 * path is to create a Builder with a tag, chain its setters, call Build, then call Schedule or
 * ScheduleAsync on the resulting JobRequest. The callback interface can be implemented in managed
 * code or wrapped from Java by the invoker class, which carries calls in both directions.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evernote.Android.Job {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']"
	[global::Android.Runtime.Register ("com/evernote/android/job/JobRequest", DoNotGenerateAcw=true)]
	public sealed class JobRequest : global::Java.Lang.Object
	{

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/interface[@name='JobScheduledCallback']"
		[global::Android.Runtime.Register ("com/evernote/android/job/JobRequest$JobScheduledCallback", "", "Com.Evernote.Android.Job.JobRequest/IJobScheduledCallbackInvoker")]
		public interface IJobScheduledCallback : global::Android.Runtime.IJavaObject
		{

			/// <summary>
			/// Held as a C# constant, so its value is copied into calling code when that code is
			/// built and is not read from Java at run time; it has to agree with the Java field
			/// named in the Register attribute.
			/// </summary>
			[Register ("JOB_ID_ERROR")]
			public const int JobIdError = -1;

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/interface[@name='JobScheduledCallback']/method[@name='onJobScheduled' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Exception']]"
			[global::Android.Runtime.Register ("onJobScheduled", "(ILjava/lang/String;Ljava/lang/Exception;)V", "GetOnJobScheduled_ILjava_lang_String_Ljava_lang_Exception_Handler:Com.Evernote.Android.Job.JobRequest/IJobScheduledCallbackInvoker, Android-Job")]
			void OnJobScheduled (int p0, string p1, global::Java.Lang.Exception p2);

		}

		/// <summary>
		/// Wraps a Java object that implements the callback so managed code can call it through
		/// IJobScheduledCallback. It also holds the static entry point that the interface's
		/// Register attribute names, which Java uses to reach managed implementations.
		/// </summary>
		[global::Android.Runtime.Register ("com/evernote/android/job/JobRequest$JobScheduledCallback", DoNotGenerateAcw=true)]
		internal class IJobScheduledCallbackInvoker : global::Java.Lang.Object, IJobScheduledCallback {

			/// <summary>
			/// Describes the interface type itself and serves java_class_ref and JniPeerMembers;
			/// the outgoing call in OnJobScheduled goes straight through JNIEnv and class_ref
			/// rather than through this table.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/evernote/android/job/JobRequest$JobScheduledCallback", typeof (IJobScheduledCallbackInvoker));

			/// <summary>
			/// Class handle of the interface type. Validate checks incoming handles against it
			/// before the base constructor takes ownership of them.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Hands the runtime the member table above for this wrapper type.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Returns the concrete runtime class of the wrapped object, captured in the
			/// constructor, rather than the interface's class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// The managed type the runtime pairs with this wrapper.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global reference to the runtime class of the wrapped Java object. The constructor
			/// creates it, OnJobScheduled resolves its method ID against it, and Dispose releases
			/// it.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the managed object for a Java handle as the interface type, reusing or
			/// creating a wrapper as the runtime decides; transfer says whether the caller's
			/// reference is handed over.
			/// </summary>
			public static IJobScheduledCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IJobScheduledCallback> (handle, transfer);
			}

			/// <summary>
			/// Runs inside the base constructor call, so a wrong handle is rejected before any
			/// wrapper holds it. The exception message names the object's actual Java class, for
			/// example a plain java.lang.Object would be reported by that name.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.evernote.android.job.JobRequest.JobScheduledCallback"));
				return handle;
			}

			/// <summary>
			/// Deletes the class global reference only if one is held, and zeroes the field so a
			/// second Dispose does not delete it again; the base call then releases the object
			/// handle itself.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validate runs first through the base call. The constructor then takes the object's
			/// class as a local reference, promotes it to a global one so it stays valid beyond the
			/// current JNI frame, and frees the local reference at once.
			/// </summary>
			public IJobScheduledCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Delegate created on first request and kept for the life of the process, so the
			/// marshalling wrapper is built only once.
			/// </summary>
			static Delegate cb_onJobScheduled_ILjava_lang_String_Ljava_lang_Exception_;
			#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this method by the name given in the interface's Register
			/// attribute and registers the returned delegate as the native implementation of
			/// onJobScheduled.
			/// </summary>
			static Delegate GetOnJobScheduled_ILjava_lang_String_Ljava_lang_Exception_Handler ()
			{
				// Created lazily on the first call; later calls return the same delegate.
				if (cb_onJobScheduled_ILjava_lang_String_Ljava_lang_Exception_ == null)
					cb_onJobScheduled_ILjava_lang_String_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPILL_V) n_OnJobScheduled_ILjava_lang_String_Ljava_lang_Exception_);
				return cb_onJobScheduled_ILjava_lang_String_Ljava_lang_Exception_;
			}

			/// <summary>
			/// Entry point when Java calls onJobScheduled on a managed implementation. The
			/// references it receives belong to the JNI call, so every conversion uses
			/// DoNotTransfer and none of them is freed here; the int passes through unchanged.
			/// </summary>
			static void n_OnJobScheduled_ILjava_lang_String_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1, IntPtr native_p2)
			{
				// Finds the managed object behind the Java this reference so the call reaches the
				// user's implementation.
				global::Com.Evernote.Android.Job.JobRequest.IJobScheduledCallback __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.IJobScheduledCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer)!;
				// The exception argument may be absent; a zero handle comes through as a null
				// Exception.
				global::Java.Lang.Exception p2 = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_p2, JniHandleOwnership.DoNotTransfer);
				__this.OnJobScheduled (p0, p1, p2);
			}
			#pragma warning restore 0169

			/// <summary>
			/// Method ID cached per invoker after the first call; it is looked up against
			/// class_ref, the wrapped object's own class.
			/// </summary>
			IntPtr id_onJobScheduled_ILjava_lang_String_Ljava_lang_Exception_;
			/// <summary>
			/// Calls onJobScheduled on the wrapped Java object. The three arguments are packed in a
			/// stack buffer in Java parameter order: the int, a new Java string made from p1, and
			/// the exception handle or zero when p2 is null.
			/// </summary>
			public unsafe void OnJobScheduled (int p0, string p1, global::Java.Lang.Exception p2)
			{
				// Looked up once per instance; later calls reuse the stored ID.
				if (id_onJobScheduled_ILjava_lang_String_Ljava_lang_Exception_ == IntPtr.Zero)
					id_onJobScheduled_ILjava_lang_String_Ljava_lang_Exception_ = JNIEnv.GetMethodID (class_ref, "onJobScheduled", "(ILjava/lang/String;Ljava/lang/Exception;)V");
				// Creates a new local Java string that this method owns and must delete after the
				// call.
				IntPtr native_p1 = JNIEnv.NewString (p1);
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				// A null exception is passed to Java as a zero handle, which Java sees as null.
				__args [2] = new JValue (p2 == null ? IntPtr.Zero : p2.Handle);
				JNIEnv.CallVoidMethod (/* this */ Handle, id_onJobScheduled_ILjava_lang_String_Ljava_lang_Exception_, __args);
				// Frees the string created above, so repeated callbacks from one native frame do
				// not fill the local reference table.
				JNIEnv.DeleteLocalRef (native_p1);
			}

		}

		/// <summary>
		/// Member table for the Java JobRequest class, shared by all of its static and instance
		/// members below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evernote/android/job/JobRequest", typeof (JobRequest));

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/field[@name='MIN_INTERVAL']"
		[Register ("MIN_INTERVAL")]
		public static long MinInterval {
			// Read from the Java static field on each access, with J the JNI type code for long;
			// nothing is cached on the managed side.
			get { return _members.StaticFields.GetInt64Value ("MIN_INTERVAL.J"); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/field[@name='MIN_FLEX']"
		[Register ("MIN_FLEX")]
		public static long MinFlex {
			// Another long static field, fetched anew on every read just like MinInterval.
			get { return _members.StaticFields.GetInt64Value ("MIN_FLEX.J"); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/field[@name='DEFAULT_BACKOFF_POLICY']"
		[Register ("DEFAULT_BACKOFF_POLICY")]
		public static global::Com.Evernote.Android.Job.JobRequest.BackoffPolicy DefaultBackoffPolicy {
			// The field read yields a local reference, and the enum wrapper takes ownership of it
			// through TransferLocalRef.
			get { return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.BackoffPolicy> (_members.StaticFields.GetObjectValue ("DEFAULT_BACKOFF_POLICY.Lcom/evernote/android/job/JobRequest$BackoffPolicy;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/field[@name='DEFAULT_JOB_SCHEDULED_CALLBACK']"
		[Register ("DEFAULT_JOB_SCHEDULED_CALLBACK")]
		public static global::Com.Evernote.Android.Job.JobRequest.IJobScheduledCallback DefaultJobScheduledCallback {
			// Returns the Java default callback as the interface type; if the runtime makes a
			// wrapper for it, that wrapper is an IJobScheduledCallbackInvoker.
			get { return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.IJobScheduledCallback> (_members.StaticFields.GetObjectValue ("DEFAULT_JOB_SCHEDULED_CALLBACK.Lcom/evernote/android/job/JobRequest$JobScheduledCallback;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/field[@name='DEFAULT_NETWORK_TYPE']"
		[Register ("DEFAULT_NETWORK_TYPE")]
		public static global::Com.Evernote.Android.Job.JobRequest.NetworkType DefaultNetworkType {
			// Read from the Java static field on each access and wrapped as a NetworkType.
			get { return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.NetworkType> (_members.StaticFields.GetObjectValue ("DEFAULT_NETWORK_TYPE.Lcom/evernote/android/job/JobRequest$NetworkType;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		/// <summary>
		/// C# constant of 30000 milliseconds, which is 30 seconds; like JobIdError it is copied
		/// into calling code and not read from Java.
		/// </summary>
		[Register ("DEFAULT_BACKOFF_MS")]
		public const long DefaultBackoffMs = (long) 30000L;

		/// <summary>
		/// Java class handle for JobRequest, taken from the shared member table.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Tells the runtime which member table to use for this type's JNI calls.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// Returns the JobRequest class handle itself; unlike the invoker, no per-instance class is
		/// captured.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed type paired with the Java JobRequest class.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The only constructor, and internal: it wraps an existing Java object, so instances come
		/// from Builder.Build or other Java results.
		/// </summary>
		internal JobRequest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='cancelAndEdit' and count(parameter)=0]"
		[global::Android.Runtime.Register ("cancelAndEdit", "()Lcom/evernote/android/job/JobRequest$Builder;", "")]
		public unsafe global::Com.Evernote.Android.Job.JobRequest.Builder CancelAndEdit ()
		{
			// Calls the Java cancelAndEdit and returns its Builder result as a wrapper that owns
			// the returned reference.
			return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.Builder> (_members.InstanceMethods.InvokeAbstractObjectMethod ("cancelAndEdit.()Lcom/evernote/android/job/JobRequest$Builder;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Each read of this and the other getter-backed properties below crosses into Java again;
		/// none of them caches a value.
		/// </summary>
		public unsafe long BackoffMs {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='getBackoffMs' and count(parameter)=0]"
			[Register ("getBackoffMs", "()J", "")]
			get {
				return _members.InstanceMethods.InvokeAbstractInt64Method ("getBackoffMs.()J", this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='getBackoffPolicy' and count(parameter)=0]"
		[global::Android.Runtime.Register ("getBackoffPolicy", "()Lcom/evernote/android/job/JobRequest$BackoffPolicy;", "")]
		public unsafe global::Com.Evernote.Android.Job.JobRequest.BackoffPolicy GetBackoffPolicy ()
		{
			// Returns the request's policy as a BackoffPolicy wrapper, which can be compared with
			// Exponential or Linear.
			return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.BackoffPolicy> (_members.InstanceMethods.InvokeAbstractObjectMethod ("getBackoffPolicy.()Lcom/evernote/android/job/JobRequest$BackoffPolicy;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		public unsafe long EndMs {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='getEndMs' and count(parameter)=0]"
			[Register ("getEndMs", "()J", "")]
			get {
				// Long value from the Java getEndMs, read afresh on each access.
				return _members.InstanceMethods.InvokeAbstractInt64Method ("getEndMs.()J", this, null);
			}
		}

		public unsafe global::Com.Evernote.Android.Job.Util.Support.PersistableBundleCompat Extras {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='getExtras' and count(parameter)=0]"
			[Register ("getExtras", "()Lcom/evernote/android/job/util/support/PersistableBundleCompat;", "")]
			get {
				// The Java getExtras result is wrapped as a PersistableBundleCompat that owns the
				// returned reference.
				return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.Util.Support.PersistableBundleCompat> (_members.InstanceMethods.InvokeAbstractObjectMethod ("getExtras.()Lcom/evernote/android/job/util/support/PersistableBundleCompat;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe int FailureCount {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='getFailureCount' and count(parameter)=0]"
			[Register ("getFailureCount", "()I", "")]
			get {
				// An int from the Java getter; managed code only reads it here and cannot set it.
				return _members.InstanceMethods.InvokeAbstractInt32Method ("getFailureCount.()I", this, null);
			}
		}

		public unsafe long FlexMs {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='getFlexMs' and count(parameter)=0]"
			[Register ("getFlexMs", "()J", "")]
			get {
				// Long value from the Java getFlexMs.
				return _members.InstanceMethods.InvokeAbstractInt64Method ("getFlexMs.()J", this, null);
			}
		}

		public unsafe bool HasRequirements {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='hasRequirements' and count(parameter)=0]"
			[Register ("hasRequirements", "()Z", "")]
			get {
				// Boolean from the Java hasRequirements, evaluated on the Java side at each read.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("hasRequirements.()Z", this, null);
			}
		}

		public unsafe long IntervalMs {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='getIntervalMs' and count(parameter)=0]"
			[Register ("getIntervalMs", "()J", "")]
			get {
				// Long value from the Java getIntervalMs.
				return _members.InstanceMethods.InvokeAbstractInt64Method ("getIntervalMs.()J", this, null);
			}
		}

		public unsafe bool IsExact {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='isExact' and count(parameter)=0]"
			[Register ("isExact", "()Z", "")]
			get {
				// Boolean from the Java isExact.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("isExact.()Z", this, null);
			}
		}

		public unsafe bool IsPeriodic {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='isPeriodic' and count(parameter)=0]"
			[Register ("isPeriodic", "()Z", "")]
			get {
				// Boolean from the Java isPeriodic.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("isPeriodic.()Z", this, null);
			}
		}

		public unsafe bool IsTransient {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='isTransient' and count(parameter)=0]"
			[Register ("isTransient", "()Z", "")]
			get {
				// Boolean from the Java isTransient.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("isTransient.()Z", this, null);
			}
		}

		public unsafe bool IsUpdateCurrent {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='isUpdateCurrent' and count(parameter)=0]"
			[Register ("isUpdateCurrent", "()Z", "")]
			get {
				// Boolean from the Java isUpdateCurrent.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("isUpdateCurrent.()Z", this, null);
			}
		}

		public unsafe int JobId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='getJobId' and count(parameter)=0]"
			[Register ("getJobId", "()I", "")]
			get {
				// Int id from the Java getJobId.
				return _members.InstanceMethods.InvokeAbstractInt32Method ("getJobId.()I", this, null);
			}
		}

		public unsafe long LastRun {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='getLastRun' and count(parameter)=0]"
			[Register ("getLastRun", "()J", "")]
			get {
				// Long value from the Java getLastRun.
				return _members.InstanceMethods.InvokeAbstractInt64Method ("getLastRun.()J", this, null);
			}
		}

		public unsafe long ScheduledAt {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='getScheduledAt' and count(parameter)=0]"
			[Register ("getScheduledAt", "()J", "")]
			get {
				// Long value from the Java getScheduledAt.
				return _members.InstanceMethods.InvokeAbstractInt64Method ("getScheduledAt.()J", this, null);
			}
		}

		public unsafe long StartMs {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='getStartMs' and count(parameter)=0]"
			[Register ("getStartMs", "()J", "")]
			get {
				// Long value from the Java getStartMs.
				return _members.InstanceMethods.InvokeAbstractInt64Method ("getStartMs.()J", this, null);
			}
		}

		public unsafe string Tag {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='getTag' and count(parameter)=0]"
			[Register ("getTag", "()Ljava/lang/String;", "")]
			get {
				// GetString copies the Java string into a managed string and takes ownership of
				// the local reference, so nothing is left to free here.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getTag.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe global::Android.OS.Bundle TransientExtras {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='getTransientExtras' and count(parameter)=0]"
			[Register ("getTransientExtras", "()Landroid/os/Bundle;", "")]
			get {
				// Returns the platform Bundle from the Java getTransientExtras, wrapped with
				// ownership of its reference.
				return global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (_members.InstanceMethods.InvokeAbstractObjectMethod ("getTransientExtras.()Landroid/os/Bundle;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='requiredNetworkType' and count(parameter)=0]"
		[global::Android.Runtime.Register ("requiredNetworkType", "()Lcom/evernote/android/job/JobRequest$NetworkType;", "")]
		public unsafe global::Com.Evernote.Android.Job.JobRequest.NetworkType RequiredNetworkType ()
		{
			// A method rather than a property, following the Java name; it returns the NetworkType
			// wrapper for the Java result.
			return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.NetworkType> (_members.InstanceMethods.InvokeAbstractObjectMethod ("requiredNetworkType.()Lcom/evernote/android/job/JobRequest$NetworkType;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='requirementsEnforced' and count(parameter)=0]"
		[global::Android.Runtime.Register ("requirementsEnforced", "()Z", "")]
		public unsafe bool RequirementsEnforced ()
		{
			// Boolean from the Java requirementsEnforced, read on each call.
			return _members.InstanceMethods.InvokeAbstractBooleanMethod ("requirementsEnforced.()Z", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='requiresBatteryNotLow' and count(parameter)=0]"
		[global::Android.Runtime.Register ("requiresBatteryNotLow", "()Z", "")]
		public unsafe bool RequiresBatteryNotLow ()
		{
			// Boolean from the Java requiresBatteryNotLow.
			return _members.InstanceMethods.InvokeAbstractBooleanMethod ("requiresBatteryNotLow.()Z", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='requiresCharging' and count(parameter)=0]"
		[global::Android.Runtime.Register ("requiresCharging", "()Z", "")]
		public unsafe bool RequiresCharging ()
		{
			// Boolean from the Java requiresCharging.
			return _members.InstanceMethods.InvokeAbstractBooleanMethod ("requiresCharging.()Z", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='requiresDeviceIdle' and count(parameter)=0]"
		[global::Android.Runtime.Register ("requiresDeviceIdle", "()Z", "")]
		public unsafe bool RequiresDeviceIdle ()
		{
			// Boolean from the Java requiresDeviceIdle.
			return _members.InstanceMethods.InvokeAbstractBooleanMethod ("requiresDeviceIdle.()Z", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='requiresStorageNotLow' and count(parameter)=0]"
		[global::Android.Runtime.Register ("requiresStorageNotLow", "()Z", "")]
		public unsafe bool RequiresStorageNotLow ()
		{
			// Boolean from the Java requiresStorageNotLow.
			return _members.InstanceMethods.InvokeAbstractBooleanMethod ("requiresStorageNotLow.()Z", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='schedule' and count(parameter)=0]"
		[global::Android.Runtime.Register ("schedule", "()I", "")]
		public unsafe int Schedule ()
		{
			// Runs the Java schedule on the calling thread and returns its int result unchanged.
			return _members.InstanceMethods.InvokeAbstractInt32Method ("schedule.()I", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='scheduleAsync' and count(parameter)=0]"
		[global::Android.Runtime.Register ("scheduleAsync", "()V", "")]
		public unsafe void ScheduleAsync ()
		{
			// Calls the Java scheduleAsync overload without a callback.
			_members.InstanceMethods.InvokeAbstractVoidMethod ("scheduleAsync.()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/method[@name='scheduleAsync' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.JobRequest.JobScheduledCallback']]"
		[global::Android.Runtime.Register ("scheduleAsync", "(Lcom/evernote/android/job/JobRequest$JobScheduledCallback;)V", "")]
		public unsafe void ScheduleAsync (global::Com.Evernote.Android.Job.JobRequest.IJobScheduledCallback callback)
		{
			// A null callback becomes a zero handle. Any other callback is cast to
			// Java.Lang.Object to reach its handle, so an implementation not derived from it
			// throws InvalidCastException. KeepAlive stops the callback being collected while Java
			// still uses its handle during the call.
			const string __id = "scheduleAsync.(Lcom/evernote/android/job/JobRequest$JobScheduledCallback;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (callback);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='BackoffPolicy']"
		[global::Android.Runtime.Register ("com/evernote/android/job/JobRequest$BackoffPolicy", DoNotGenerateAcw=true)]
		public sealed class BackoffPolicy : global::Java.Lang.Enum {


			/// <summary>
			/// Member table for the Java BackoffPolicy enum, used by its constants, valueOf and
			/// values.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/evernote/android/job/JobRequest$BackoffPolicy", typeof (BackoffPolicy));

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='BackoffPolicy']/field[@name='EXPONENTIAL']"
			[Register ("EXPONENTIAL")]
			public static global::Com.Evernote.Android.Job.JobRequest.BackoffPolicy Exponential {
				// Each read fetches the Java static field and wraps the returned reference.
				get { return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.BackoffPolicy> (_members.StaticFields.GetObjectValue ("EXPONENTIAL.Lcom/evernote/android/job/JobRequest$BackoffPolicy;").Handle, JniHandleOwnership.TransferLocalRef); }
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='BackoffPolicy']/field[@name='LINEAR']"
			[Register ("LINEAR")]
			public static global::Com.Evernote.Android.Job.JobRequest.BackoffPolicy Linear {
				// Each read fetches the Java static field and wraps the returned reference.
				get { return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.BackoffPolicy> (_members.StaticFields.GetObjectValue ("LINEAR.Lcom/evernote/android/job/JobRequest$BackoffPolicy;").Handle, JniHandleOwnership.TransferLocalRef); }
			}

			/// <summary>
			/// Java class handle for BackoffPolicy.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Supplies the BackoffPolicy member table to the runtime.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get {
					return _members;
				}
			}

			/// <summary>
			/// Returns the BackoffPolicy class handle.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// The managed type paired with the Java BackoffPolicy enum.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Internal: values come only from the static properties, ValueOf or Values.
			/// </summary>
			internal BackoffPolicy (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='BackoffPolicy']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/evernote/android/job/JobRequest$BackoffPolicy;", "")]
			public static unsafe global::Com.Evernote.Android.Job.JobRequest.BackoffPolicy ValueOf (string name)
			{
				// The name goes to Java as a new local string, freed in the finally block even
				// when the Java valueOf throws for a name that matches no constant.
				const string __id = "valueOf.(Ljava/lang/String;)Lcom/evernote/android/job/JobRequest$BackoffPolicy;";
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.BackoffPolicy> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='BackoffPolicy']/method[@name='values' and count(parameter)=0]"
			[global::Android.Runtime.Register ("values", "()[Lcom/evernote/android/job/JobRequest$BackoffPolicy;", "")]
			public static unsafe global::Com.Evernote.Android.Job.JobRequest.BackoffPolicy[] Values ()
			{
				// Java returns a new array, and GetArray copies its elements into a managed array
				// of BackoffPolicy wrappers, taking ownership of the array reference.
				const string __id = "values.()[Lcom/evernote/android/job/JobRequest$BackoffPolicy;";
				return (global::Com.Evernote.Android.Job.JobRequest.BackoffPolicy[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod (__id, null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Evernote.Android.Job.JobRequest.BackoffPolicy));
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='Builder']"
		[global::Android.Runtime.Register ("com/evernote/android/job/JobRequest$Builder", DoNotGenerateAcw=true)]
		public sealed class Builder : global::Java.Lang.Object {

			/// <summary>
			/// Member table for the Java Builder class, used by its constructor and every setter.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/evernote/android/job/JobRequest$Builder", typeof (Builder));

			/// <summary>
			/// Java class handle for Builder.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Supplies the Builder member table to the runtime.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get {
					return _members;
				}
			}

			/// <summary>
			/// Returns the Builder class handle.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// The managed type paired with the Java Builder class.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps an existing Java builder, as the setters do when they wrap their return
			/// values.
			/// </summary>
			internal Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='Builder']/constructor[@name='JobRequest.Builder' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;)V", "")]
			public unsafe Builder (string tag) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// When a Java object is already attached, construction stops here so a second Java
				// builder is not created.
				if (Handle != IntPtr.Zero)
					return;

				// Only the JNI signature is needed here, because the constructor is looked up by
				// signature alone.
				const string __id = "(Ljava/lang/String;)V";
				IntPtr native_tag = JNIEnv.NewString (tag);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_tag);
					// Creates the Java object and attaches its handle to this wrapper between
					// StartCreateInstance and FinishCreateInstance, so the managed peer already
					// owns the reference when construction is completed.
					var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
				} finally {
					// Frees the tag string in every case, including when the Java constructor
					// throws.
					JNIEnv.DeleteLocalRef (native_tag);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='Builder']/method[@name='addExtras' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.util.support.PersistableBundleCompat']]"
			[global::Android.Runtime.Register ("addExtras", "(Lcom/evernote/android/job/util/support/PersistableBundleCompat;)Lcom/evernote/android/job/JobRequest$Builder;", "")]
			public unsafe global::Com.Evernote.Android.Job.JobRequest.Builder AddExtras (global::Com.Evernote.Android.Job.Util.Support.PersistableBundleCompat extras)
			{
				// Passes the PersistableBundleCompat through as a handle; a null bundle becomes a
				// zero handle.
				const string __id = "addExtras.(Lcom/evernote/android/job/util/support/PersistableBundleCompat;)Lcom/evernote/android/job/JobRequest$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((extras == null) ? IntPtr.Zero : ((global::Java.Lang.Object) extras).Handle);
					// Every setter returns the Java method's Builder result as a new or reused
					// wrapper, which is what lets calls be chained.
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Keeps the bundle's wrapper alive until the Java call has finished using its
					// handle.
					global::System.GC.KeepAlive (extras);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='Builder']/method[@name='build' and count(parameter)=0]"
			[global::Android.Runtime.Register ("build", "()Lcom/evernote/android/job/JobRequest;", "")]
			public unsafe global::Com.Evernote.Android.Job.JobRequest Build ()
			{
				// Returns the JobRequest that the Java build produces. Its getters then read the
				// values set through this builder, though any checks on those values happen in
				// Java.
				return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest> (_members.InstanceMethods.InvokeAbstractObjectMethod ("build.()Lcom/evernote/android/job/JobRequest;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='Builder']/method[@name='setBackoffCriteria' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='com.evernote.android.job.JobRequest.BackoffPolicy']]"
			[global::Android.Runtime.Register ("setBackoffCriteria", "(JLcom/evernote/android/job/JobRequest$BackoffPolicy;)Lcom/evernote/android/job/JobRequest$Builder;", "")]
			public unsafe global::Com.Evernote.Android.Job.JobRequest.Builder SetBackoffCriteria (long backoffMs, global::Com.Evernote.Android.Job.JobRequest.BackoffPolicy backoffPolicy)
			{
				// Arguments are packed in Java parameter order, the long first and the policy
				// handle second; a null policy reaches Java as null.
				const string __id = "setBackoffCriteria.(JLcom/evernote/android/job/JobRequest$BackoffPolicy;)Lcom/evernote/android/job/JobRequest$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					__args [0] = new JniArgumentValue (backoffMs);
					__args [1] = new JniArgumentValue ((backoffPolicy == null) ? IntPtr.Zero : ((global::Java.Lang.Object) backoffPolicy).Handle);
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Keeps the policy wrapper alive for the length of the Java call.
					global::System.GC.KeepAlive (backoffPolicy);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='Builder']/method[@name='setExact' and count(parameter)=1 and parameter[1][@type='long']]"
			[global::Android.Runtime.Register ("setExact", "(J)Lcom/evernote/android/job/JobRequest$Builder;", "")]
			public unsafe global::Com.Evernote.Android.Job.JobRequest.Builder SetExact (long exactInMs)
			{
				// Primitive arguments hold no managed references, so this setter needs no try
				// block and no KeepAlive.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (exactInMs);
				return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.Builder> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setExact.(J)Lcom/evernote/android/job/JobRequest$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='Builder']/method[@name='setExecutionWindow' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='long']]"
			[global::Android.Runtime.Register ("setExecutionWindow", "(JJ)Lcom/evernote/android/job/JobRequest$Builder;", "")]
			public unsafe global::Com.Evernote.Android.Job.JobRequest.Builder SetExecutionWindow (long startInMs, long endInMs)
			{
				// Both longs go in declared order, startInMs then endInMs; swapping them here
				// would swap the window in Java.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (startInMs);
				__args [1] = new JniArgumentValue (endInMs);
				return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.Builder> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setExecutionWindow.(JJ)Lcom/evernote/android/job/JobRequest$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='Builder']/method[@name='setExtras' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.util.support.PersistableBundleCompat']]"
			[global::Android.Runtime.Register ("setExtras", "(Lcom/evernote/android/job/util/support/PersistableBundleCompat;)Lcom/evernote/android/job/JobRequest$Builder;", "")]
			public unsafe global::Com.Evernote.Android.Job.JobRequest.Builder SetExtras (global::Com.Evernote.Android.Job.Util.Support.PersistableBundleCompat extras)
			{
				// Same shape as AddExtras but calls the Java setExtras; the two are distinct Java
				// methods with the same parameter type.
				const string __id = "setExtras.(Lcom/evernote/android/job/util/support/PersistableBundleCompat;)Lcom/evernote/android/job/JobRequest$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((extras == null) ? IntPtr.Zero : ((global::Java.Lang.Object) extras).Handle);
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					global::System.GC.KeepAlive (extras);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='Builder']/method[@name='setPeriodic' and count(parameter)=1 and parameter[1][@type='long']]"
			[global::Android.Runtime.Register ("setPeriodic", "(J)Lcom/evernote/android/job/JobRequest$Builder;", "")]
			public unsafe global::Com.Evernote.Android.Job.JobRequest.Builder SetPeriodic (long intervalMs)
			{
				// The one-argument overload maps to the (J) signature; the two-argument overload
				// below maps to (JJ).
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (intervalMs);
				return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.Builder> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setPeriodic.(J)Lcom/evernote/android/job/JobRequest$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='Builder']/method[@name='setPeriodic' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='long']]"
			[global::Android.Runtime.Register ("setPeriodic", "(JJ)Lcom/evernote/android/job/JobRequest$Builder;", "")]
			public unsafe global::Com.Evernote.Android.Job.JobRequest.Builder SetPeriodic (long intervalMs, long flexMs)
			{
				// intervalMs is packed first and flexMs second, matching the Java parameter order.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (intervalMs);
				__args [1] = new JniArgumentValue (flexMs);
				return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.Builder> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setPeriodic.(JJ)Lcom/evernote/android/job/JobRequest$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='Builder']/method[@name='setRequiredNetworkType' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.JobRequest.NetworkType']]"
			[global::Android.Runtime.Register ("setRequiredNetworkType", "(Lcom/evernote/android/job/JobRequest$NetworkType;)Lcom/evernote/android/job/JobRequest$Builder;", "")]
			public unsafe global::Com.Evernote.Android.Job.JobRequest.Builder SetRequiredNetworkType (global::Com.Evernote.Android.Job.JobRequest.NetworkType networkType)
			{
				// A null network type is passed as a zero handle, and KeepAlive protects the
				// wrapper until the call returns.
				const string __id = "setRequiredNetworkType.(Lcom/evernote/android/job/JobRequest$NetworkType;)Lcom/evernote/android/job/JobRequest$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((networkType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) networkType).Handle);
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					global::System.GC.KeepAlive (networkType);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='Builder']/method[@name='setRequirementsEnforced' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setRequirementsEnforced", "(Z)Lcom/evernote/android/job/JobRequest$Builder;", "")]
			public unsafe global::Com.Evernote.Android.Job.JobRequest.Builder SetRequirementsEnforced (bool enforced)
			{
				// The bool is carried as a JNI boolean argument.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (enforced);
				return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.Builder> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setRequirementsEnforced.(Z)Lcom/evernote/android/job/JobRequest$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='Builder']/method[@name='setRequiresBatteryNotLow' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setRequiresBatteryNotLow", "(Z)Lcom/evernote/android/job/JobRequest$Builder;", "")]
			public unsafe global::Com.Evernote.Android.Job.JobRequest.Builder SetRequiresBatteryNotLow (bool requiresBatteryNotLow)
			{
				// Calls the Java setRequiresBatteryNotLow with the given flag.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (requiresBatteryNotLow);
				return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.Builder> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setRequiresBatteryNotLow.(Z)Lcom/evernote/android/job/JobRequest$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='Builder']/method[@name='setRequiresCharging' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setRequiresCharging", "(Z)Lcom/evernote/android/job/JobRequest$Builder;", "")]
			public unsafe global::Com.Evernote.Android.Job.JobRequest.Builder SetRequiresCharging (bool requiresCharging)
			{
				// Calls the Java setRequiresCharging with the given flag.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (requiresCharging);
				return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.Builder> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setRequiresCharging.(Z)Lcom/evernote/android/job/JobRequest$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='Builder']/method[@name='setRequiresDeviceIdle' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setRequiresDeviceIdle", "(Z)Lcom/evernote/android/job/JobRequest$Builder;", "")]
			public unsafe global::Com.Evernote.Android.Job.JobRequest.Builder SetRequiresDeviceIdle (bool requiresDeviceIdle)
			{
				// Calls the Java setRequiresDeviceIdle with the given flag.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (requiresDeviceIdle);
				return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.Builder> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setRequiresDeviceIdle.(Z)Lcom/evernote/android/job/JobRequest$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='Builder']/method[@name='setRequiresStorageNotLow' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setRequiresStorageNotLow", "(Z)Lcom/evernote/android/job/JobRequest$Builder;", "")]
			public unsafe global::Com.Evernote.Android.Job.JobRequest.Builder SetRequiresStorageNotLow (bool requiresStorageNotLow)
			{
				// Calls the Java setRequiresStorageNotLow with the given flag.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (requiresStorageNotLow);
				return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.Builder> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setRequiresStorageNotLow.(Z)Lcom/evernote/android/job/JobRequest$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='Builder']/method[@name='setTransientExtras' and count(parameter)=1 and parameter[1][@type='android.os.Bundle']]"
			[global::Android.Runtime.Register ("setTransientExtras", "(Landroid/os/Bundle;)Lcom/evernote/android/job/JobRequest$Builder;", "")]
			public unsafe global::Com.Evernote.Android.Job.JobRequest.Builder SetTransientExtras (global::Android.OS.Bundle extras)
			{
				// Takes a platform Bundle, unlike the PersistableBundleCompat used by the other
				// extras setters, and passes its handle or zero.
				const string __id = "setTransientExtras.(Landroid/os/Bundle;)Lcom/evernote/android/job/JobRequest$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((extras == null) ? IntPtr.Zero : ((global::Java.Lang.Object) extras).Handle);
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					global::System.GC.KeepAlive (extras);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='Builder']/method[@name='setUpdateCurrent' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setUpdateCurrent", "(Z)Lcom/evernote/android/job/JobRequest$Builder;", "")]
			public unsafe global::Com.Evernote.Android.Job.JobRequest.Builder SetUpdateCurrent (bool updateCurrent)
			{
				// Calls the Java setUpdateCurrent; JobRequest.IsUpdateCurrent reads the setting
				// back.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (updateCurrent);
				return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.Builder> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setUpdateCurrent.(Z)Lcom/evernote/android/job/JobRequest$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='Builder']/method[@name='startNow' and count(parameter)=0]"
			[global::Android.Runtime.Register ("startNow", "()Lcom/evernote/android/job/JobRequest$Builder;", "")]
			public unsafe global::Com.Evernote.Android.Job.JobRequest.Builder StartNow ()
			{
				// Takes no arguments and returns the Java result as a Builder wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.Builder> (_members.InstanceMethods.InvokeAbstractObjectMethod ("startNow.()Lcom/evernote/android/job/JobRequest$Builder;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}

		}

		/// <summary>
		/// Registered to the same Java type as IJobScheduledCallback but has no methods. Its
		/// constructor is internal, so code outside this assembly cannot subclass it, and it only
		/// carries the constant below.
		/// </summary>
		[global::Android.Runtime.Register ("com/evernote/android/job/JobRequest$JobScheduledCallback", DoNotGenerateAcw=true)]
		[global::System.Obsolete ("Use the 'Com.Evernote.Android.Job.JobRequest.IJobScheduledCallback' type. This class will be removed in a future release.")]
		public abstract class JobScheduledCallback : global::Java.Lang.Object
		{
			/// <summary>
			/// Same value as IJobScheduledCallback.JobIdError, which the obsolete message names as
			/// its replacement.
			/// </summary>
			[Register ("JOB_ID_ERROR")]
			[global::System.Obsolete ("Use 'Com.Evernote.Android.Job.JobRequest.IJobScheduledCallback.JobIdError'. This class will be removed in a future release.")]
			public const int JobIdError = -1;

			internal JobScheduledCallback ()
			{
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='NetworkType']"
		[global::Android.Runtime.Register ("com/evernote/android/job/JobRequest$NetworkType", DoNotGenerateAcw=true)]
		public sealed class NetworkType : global::Java.Lang.Enum {


			/// <summary>
			/// Member table for the Java NetworkType enum, used by its constants, valueOf and
			/// values.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/evernote/android/job/JobRequest$NetworkType", typeof (NetworkType));

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='NetworkType']/field[@name='ANY']"
			[Register ("ANY")]
			public static global::Com.Evernote.Android.Job.JobRequest.NetworkType Any {
				// Each constant is fetched from the Java static field on every read and wrapped
				// anew or reused by the runtime.
				get { return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.NetworkType> (_members.StaticFields.GetObjectValue ("ANY.Lcom/evernote/android/job/JobRequest$NetworkType;").Handle, JniHandleOwnership.TransferLocalRef); }
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='NetworkType']/field[@name='CONNECTED']"
			[Register ("CONNECTED")]
			public static global::Com.Evernote.Android.Job.JobRequest.NetworkType Connected {
				// Read from the Java CONNECTED static field on each access.
				get { return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.NetworkType> (_members.StaticFields.GetObjectValue ("CONNECTED.Lcom/evernote/android/job/JobRequest$NetworkType;").Handle, JniHandleOwnership.TransferLocalRef); }
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='NetworkType']/field[@name='METERED']"
			[Register ("METERED")]
			public static global::Com.Evernote.Android.Job.JobRequest.NetworkType Metered {
				// Read from the Java METERED static field on each access.
				get { return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.NetworkType> (_members.StaticFields.GetObjectValue ("METERED.Lcom/evernote/android/job/JobRequest$NetworkType;").Handle, JniHandleOwnership.TransferLocalRef); }
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='NetworkType']/field[@name='NOT_ROAMING']"
			[Register ("NOT_ROAMING")]
			public static global::Com.Evernote.Android.Job.JobRequest.NetworkType NotRoaming {
				// Read from the Java NOT_ROAMING static field on each access.
				get { return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.NetworkType> (_members.StaticFields.GetObjectValue ("NOT_ROAMING.Lcom/evernote/android/job/JobRequest$NetworkType;").Handle, JniHandleOwnership.TransferLocalRef); }
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='NetworkType']/field[@name='UNMETERED']"
			[Register ("UNMETERED")]
			public static global::Com.Evernote.Android.Job.JobRequest.NetworkType Unmetered {
				// Read from the Java UNMETERED static field on each access.
				get { return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.NetworkType> (_members.StaticFields.GetObjectValue ("UNMETERED.Lcom/evernote/android/job/JobRequest$NetworkType;").Handle, JniHandleOwnership.TransferLocalRef); }
			}

			/// <summary>
			/// Java class handle for NetworkType.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Supplies the NetworkType member table to the runtime.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get {
					return _members;
				}
			}

			/// <summary>
			/// Returns the NetworkType class handle.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// The managed type paired with the Java NetworkType enum.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Internal: values come only from the static properties, ValueOf or Values.
			/// </summary>
			internal NetworkType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='NetworkType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/evernote/android/job/JobRequest$NetworkType;", "")]
			public static unsafe global::Com.Evernote.Android.Job.JobRequest.NetworkType ValueOf (string name)
			{
				// The name goes to Java as a new local string, freed in the finally block even if
				// the Java valueOf throws for an unknown name.
				const string __id = "valueOf.(Ljava/lang/String;)Lcom/evernote/android/job/JobRequest$NetworkType;";
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.NetworkType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobRequest']/class[@name='NetworkType']/method[@name='values' and count(parameter)=0]"
			[global::Android.Runtime.Register ("values", "()[Lcom/evernote/android/job/JobRequest$NetworkType;", "")]
			public static unsafe global::Com.Evernote.Android.Job.JobRequest.NetworkType[] Values ()
			{
				// GetArray copies the returned Java array into a managed NetworkType array and
				// takes ownership of the array reference.
				const string __id = "values.()[Lcom/evernote/android/job/JobRequest$NetworkType;";
				return (global::Com.Evernote.Android.Job.JobRequest.NetworkType[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod (__id, null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Evernote.Android.Job.JobRequest.NetworkType));
			}

		}
	}
}
