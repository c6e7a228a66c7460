/*
 * Lets managed code subclass and call the Java Job class, and read its nested Params and Result
 * types, through JNI. A managed subclass overrides OnRunJob. When Java invokes onRunJob, the
 * runtime reaches n_OnRunJob through the delegate that the connector method hands out. That
 * callback wraps the Java arguments as managed peers, runs the override and returns the Result to
 * Java as a JNI handle. Job is abstract, so a Java job with no managed type is wrapped in
 * JobInvoker, whose OnRunJob calls the Java method instead. Each class keeps one static
 * XAPeerMembers that caches its JNI class and the member IDs looked up by "name.signature"
 * strings.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evernote.Android.Job {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.evernote.android.job']/class[@name='Job']"
	[global::Android.Runtime.Register ("com/evernote/android/job/Job", DoNotGenerateAcw=true)]
	public abstract partial class Job : global::Java.Lang.Object {

		// Metadata.xml XPath class reference: path="/api/package[@name='com.evernote.android.job']/class[@name='Job.Params']"
		[global::Android.Runtime.Register ("com/evernote/android/job/Job$Params", DoNotGenerateAcw=true)]
		public sealed partial class Params : global::Java.Lang.Object {
			/// <summary>
			/// Shared JNI lookup table for Params: the Java class name ties it to the Java type,
			/// and each id string is resolved on first use and reused afterwards.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/evernote/android/job/Job$Params", typeof (Params));

			/// <summary>
			/// Raw JNI handle of the Java class, read through _members each time rather than stored
			/// in this class.
			/// </summary>
			internal static IntPtr class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// The runtime compares a peer's type with ThresholdType to decide whether a call can
			/// go straight to this class's Java method or must dispatch virtually to an override.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Used by the runtime to wrap an existing Java Params object; transfer says whether
			/// this wrapper takes over the given reference. Being internal, Params reaches managed
			/// code only from Java, for example as the argument to OnRunJob.
			/// </summary>
			internal Params (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			public unsafe global::Com.Evernote.Android.Job.Util.Support.PersistableBundleCompat Extras {
				// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='Job.Params']/method[@name='getExtras' and count(parameter)=0]"
				[Register ("getExtras", "()Lcom/evernote/android/job/util/support/PersistableBundleCompat;", "")]
				get {
					const string __id = "getExtras.()Lcom/evernote/android/job/util/support/PersistableBundleCompat;";
					// Virtual call, so a Java subclass's getExtras runs if it has one; the bundle
					// comes back as a local reference.
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
					// TransferLocalRef hands that local reference to the wrapper to release; the
					// trailing ! only silences the nullable warning and adds no check.
					return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.Util.Support.PersistableBundleCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.evernote.android.job']/class[@name='Job.Result']"
		[global::Android.Runtime.Register ("com/evernote/android/job/Job$Result", DoNotGenerateAcw=true)]
		public sealed partial class Result : global::Java.Lang.Enum {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evernote.android.job']/class[@name='Job.Result']/field[@name='FAILURE']"
			[Register ("FAILURE")]
			public static global::Com.Evernote.Android.Job.Job.Result Failure {
				get {
					// Each access reads the static FAILURE field of the Java enum anew; nothing is
					// cached on the managed side.
					const string __id = "FAILURE.Lcom/evernote/android/job/Job$Result;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.Job.Result> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evernote.android.job']/class[@name='Job.Result']/field[@name='RESCHEDULE']"
			[Register ("RESCHEDULE")]
			public static global::Com.Evernote.Android.Job.Job.Result Reschedule {
				get {
					// Same pattern as Failure, reading the RESCHEDULE constant.
					const string __id = "RESCHEDULE.Lcom/evernote/android/job/Job$Result;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.Job.Result> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evernote.android.job']/class[@name='Job.Result']/field[@name='SUCCESS']"
			[Register ("SUCCESS")]
			public static global::Com.Evernote.Android.Job.Job.Result Success {
				get {
					// Same pattern again, reading the SUCCESS constant.
					const string __id = "SUCCESS.Lcom/evernote/android/job/Job$Result;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.Job.Result> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			/// <summary>
			/// Static initializers complete before any static member is used, so the getters above
			/// can rely on _members even though it is declared after them.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/evernote/android/job/Job$Result", typeof (Result));

			internal static IntPtr class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Internal: managed code cannot create Result values and can only take the Java
			/// constants above or values returned from OnRunJob.
			/// </summary>
			internal Result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

		}

		/// <summary>
		/// Job's own lookup table, separate from the nested types', keyed to the outer Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evernote/android/job/Job", typeof (Job));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Protected, so managed subclasses and JobInvoker can wrap an existing Java job; the
		/// parameterless constructor below creates a new one instead.
		/// </summary>
		protected Job (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evernote.android.job']/class[@name='Job']/constructor[@name='Job' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Job () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";

			// A non-zero handle means the Java object already exists and only its managed peer is
			// being built, so no second Java object may be made.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Creates the Java instance for the runtime type of this, so a managed subclass gets
			// its own Java class whose onRunJob calls back into managed code.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// Start and Finish run in this order with the same constructor signature; SetHandle
			// between them binds this wrapper to the new Java object and takes over its local
			// reference.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		public unsafe global::Android.Content.Context? Context {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='Job']/method[@name='getContext' and count(parameter)=0]"
			[Register ("getContext", "()Landroid/content/Context;", "")]
			get {
				const string __id = "getContext.()Landroid/content/Context;";
				// A nonvirtual call always runs the Job class's own getContext, even when a Java
				// subclass overrides it. There is no ! here, so a null Context reaches the caller
				// as null.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.Content.Context> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Marshalling delegate for onRunJob, built once by the handler below and reused on every
		/// later request.
		/// </summary>
		static Delegate? cb_onRunJob_Lcom_evernote_android_job_Job_Params_;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in OnRunJob's Register attribute, which the runtime calls when
		/// registering onRunJob for a managed subclass. The _JniMarshal_PPL_L cast matches JNIEnv,
		/// this and one object argument, returning a handle.
		/// </summary>
		static Delegate GetOnRunJob_Lcom_evernote_android_job_Job_Params_Handler ()
		{
			// The first call builds the delegate and later calls return that same instance.
			if (cb_onRunJob_Lcom_evernote_android_job_Job_Params_ == null)
				cb_onRunJob_Lcom_evernote_android_job_Job_Params_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_OnRunJob_Lcom_evernote_android_job_Job_Params_);
			return cb_onRunJob_Lcom_evernote_android_job_Job_Params_;
		}

		/// <summary>
		/// Entry point Java reaches when onRunJob runs on an object backed by a managed subclass.
		/// </summary>
		static IntPtr n_OnRunJob_Lcom_evernote_android_job_Job_Params_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// DoNotTransfer because the JNI argument references are only borrowed for this call;
			// the ! assumes a managed peer exists for native__this.
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.Job> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.Job.Params> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Turns the managed Result into a new local reference for Java; a null Result from the
			// override reaches Java as null.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.OnRunJob (p0));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='Job']/method[@name='onRunJob' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.Job.Params']]"
		[Register ("onRunJob", "(Lcom/evernote/android/job/Job$Params;)Lcom/evernote/android/job/Job$Result;", "GetOnRunJob_Lcom_evernote_android_job_Job_Params_Handler")]
		protected abstract global::Com.Evernote.Android.Job.Job.Result OnRunJob (global::Com.Evernote.Android.Job.Job.Params? p0);

	}

	[global::Android.Runtime.Register ("com/evernote/android/job/Job", DoNotGenerateAcw=true)]
	internal partial class JobInvoker : Job {

		/// <summary>
		/// Used by the runtime to wrap a Java Job whose class has no managed subclass, since Job
		/// itself is abstract.
		/// </summary>
		public JobInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Keyed to JobInvoker's own type but to the same Java class, so calls reach the wrapped
		/// Java object's methods.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evernote/android/job/Job", typeof (JobInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='Job']/method[@name='onRunJob' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.Job.Params']]"
		[Register ("onRunJob", "(Lcom/evernote/android/job/Job$Params;)Lcom/evernote/android/job/Job$Result;", "GetOnRunJob_Lcom_evernote_android_job_Job_Params_Handler")]
		protected override unsafe global::Com.Evernote.Android.Job.Job.Result OnRunJob (global::Com.Evernote.Android.Job.Job.Params? p0)
		{
			const string __id = "onRunJob.(Lcom/evernote/android/job/Job$Params;)Lcom/evernote/android/job/Job$Result;";
			try {
				// One argument slot for the Params handle, allocated on the stack so that no heap
				// allocation happens per call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null Params is passed to Java as a null JNI reference.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Virtual call, so the Java object's own onRunJob implementation runs.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.Job.Result> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Keeps p0's wrapper alive until the Java call returns, so its handle is not
				// released while Java is still using it.
				global::System.GC.KeepAlive (p0);
			}
		}

	}
}
