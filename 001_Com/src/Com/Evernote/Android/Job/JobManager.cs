/*
 * Gives managed code access to a Java job manager object over JNI. Each member builds a method key
 * from the Java method name and its JNI signature and looks it up in the shared static _members
 * table. It then packs any arguments into a stack-allocated JniArgumentValue array and invokes the
 * Java method, on this object or statically for Create and Instance. Returned Java references are
 * wrapped as managed objects that take ownership of the JNI local reference. Managed argument
 * wrappers are held with GC.KeepAlive until the call ends, and strings become Java local
 * references that a finally block deletes. No public constructor exists, so instances come from
 * Create, Instance or the runtime's handle constructor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

using AndroidContext = global::Android.Content.Context;

namespace Com.Evernote.Android.Job {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobManager']"
	[global::Android.Runtime.Register ("com/evernote/android/job/JobManager", DoNotGenerateAcw=true)]
	public sealed class JobManager : global::Java.Lang.Object {
		/// <summary>
		/// Raw JNI handle of the Java class, read from the shared _members table on every access
		/// rather than stored.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the base Java.Lang.Object machinery this class's member table, so inherited
		/// members resolve against the same Java class as the methods below.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The base class compares this handle and ThresholdType below to decide which Java class
		/// and managed type this wrapper stands for.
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
		/// Wraps an existing Java object; transfer says whether this wrapper takes over the given
		/// reference, as the getters below do with TransferLocalRef.
		/// </summary>
		internal JobManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Calls the Java getter on every read and wraps the returned java.util.Set; nothing is
		/// cached on the managed side.
		/// </summary>
		public unsafe global::System.Collections.Generic.ICollection<global::Com.Evernote.Android.Job.JobRequest> AllJobRequests {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobManager']/method[@name='getAllJobRequests' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getAllJobRequests", "()Ljava/util/Set;", "")]
			get {
				// The key must match the Java method exactly: "()Ljava/util/Set;" means no
				// parameters and a Set result, and any mismatch makes the lookup fail at run time.
				const string __id = "getAllJobRequests.()Ljava/util/Set;";
			// The "Abstract" invoke variants dispatch through the Java object's runtime class;
			// passing null means the method takes no arguments.
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// TransferLocalRef gives the returned local reference to the JavaSet wrapper, so the
			// caller must not delete it separately.
			return global::Android.Runtime.JavaSet<global::Com.Evernote.Android.Job.JobRequest>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Returned as an untyped SparseArray wrapper; its elements are not converted to specific
		/// managed types here.
		/// </summary>
		public unsafe global::Android.Util.SparseArray AllJobResults {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobManager']/method[@name='getAllJobResults' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getAllJobResults", "()Landroid/util/SparseArray;", "")]
			get {
				const string __id = "getAllJobResults.()Landroid/util/SparseArray;";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// GetObject yields a managed SparseArray for the handle and takes over the local
			// reference, like the set getters.
			return global::Java.Lang.Object.GetObject<global::Android.Util.SparseArray> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Works like AllJobRequests but wraps the set as Job elements instead of JobRequest.
		/// </summary>
		public unsafe global::System.Collections.Generic.ICollection<global::Com.Evernote.Android.Job.Job> AllJobs {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobManager']/method[@name='getAllJobs' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getAllJobs", "()Ljava/util/Set;", "")]
			get {
				const string __id = "getAllJobs.()Ljava/util/Set;";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			return global::Android.Runtime.JavaSet<global::Com.Evernote.Android.Job.Job>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobManager']/method[@name='addJobCreator' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.JobCreator']]"
		[global::Android.Runtime.Register ("addJobCreator", "(Lcom/evernote/android/job/JobCreator;)V", "")]
		public unsafe void AddJobCreator (global::Com.Evernote.Android.Job.IJobCreator jobCreator)
		{
			// Signature "(Lcom/evernote/android/job/JobCreator;)V" takes one JobCreator object and
			// returns nothing.
			const string __id = "addJobCreator.(Lcom/evernote/android/job/JobCreator;)V";
			try {
				// One slot per Java parameter; the stack memory lives only for this call, which is
				// enough because JNI reads it synchronously.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null creator is sent as IntPtr.Zero, so Java receives null. Otherwise the
				// interface is cast to Java.Lang.Object to reach its handle, so an implementation
				// that does not derive from Java.Lang.Object throws InvalidCastException here.
				__args [0] = new JniArgumentValue ((jobCreator == null) ? IntPtr.Zero : ((global::Java.Lang.Object) jobCreator).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Keeps the managed wrapper, and so its handle, from being collected before the
				// Java call finishes, even if that call throws.
				global::System.GC.KeepAlive (jobCreator);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobManager']/method[@name='cancel' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("cancel", "(I)Z", "")]
		public unsafe bool Cancel (int jobId)
		{
			// "(I)Z" means one Java int parameter and a boolean result.
			const string __id = "cancel.(I)Z";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (jobId);
			// The Java boolean comes back as a C# bool and is returned without change.
			var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobManager']/method[@name='cancelAll' and count(parameter)=0]"
		[global::Android.Runtime.Register ("cancelAll", "()I", "")]
		public unsafe int CancelAll ()
		{
			// "()I" takes nothing and returns a Java int, which is passed straight through.
			const string __id = "cancelAll.()I";
			var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobManager']/method[@name='cancelAllForTag' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("cancelAllForTag", "(Ljava/lang/String;)I", "")]
		public unsafe int CancelAllForTag (string tag)
		{
			const string __id = "cancelAllForTag.(Ljava/lang/String;)I";
			// Creates a Java string local reference from tag before the try, so the finally below
			// always has a reference to release.
			IntPtr native_tag = JNIEnv.NewString (tag);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_tag);
				// The returned count comes straight from the Java method.
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, __args);
				return __rm;
			} finally {
				// Runs whether the call returns or throws, so repeated calls do not pile up local
				// references in the JNI frame.
				JNIEnv.DeleteLocalRef (native_tag);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobManager']/method[@name='create' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[global::Android.Runtime.Register ("create", "(Landroid/content/Context;)Lcom/evernote/android/job/JobManager;", "")]
		public static unsafe global::Com.Evernote.Android.Job.JobManager Create (AndroidContext context)
		{
			// Static method: it goes through StaticMethods, and no Java instance is passed.
			const string __id = "create.(Landroid/content/Context;)Lcom/evernote/android/job/JobManager;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The context is sent by handle, or IntPtr.Zero when null, with the same cast rule
				// as AddJobCreator.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Wraps the returned Java object as a managed JobManager that owns the local
				// reference.
				return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobManager> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Holds the context wrapper alive until the static call completes.
				global::System.GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobManager']/method[@name='getAllJobRequestsForTag' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getAllJobRequestsForTag", "(Ljava/lang/String;)Ljava/util/Set;", "")]
		public unsafe global::System.Collections.Generic.ICollection<global::Com.Evernote.Android.Job.JobRequest> GetAllJobRequestsForTag (string tag)
		{
			// Same string handling as CancelAllForTag, but the result is a java.util.Set of
			// JobRequest objects.
			const string __id = "getAllJobRequestsForTag.(Ljava/lang/String;)Ljava/util/Set;";
			IntPtr native_tag = JNIEnv.NewString (tag);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_tag);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				// The set wrapper takes ownership of the result reference, while the string
				// reference is still freed in finally.
				return global::Android.Runtime.JavaSet<global::Com.Evernote.Android.Job.JobRequest>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_tag);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobManager']/method[@name='getAllJobsForTag' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getAllJobsForTag", "(Ljava/lang/String;)Ljava/util/Set;", "")]
		public unsafe global::System.Collections.Generic.ICollection<global::Com.Evernote.Android.Job.Job> GetAllJobsForTag (string tag)
		{
			// Same as GetAllJobRequestsForTag except that elements are wrapped as Job.
			const string __id = "getAllJobsForTag.(Ljava/lang/String;)Ljava/util/Set;";
			IntPtr native_tag = JNIEnv.NewString (tag);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_tag);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Android.Runtime.JavaSet<global::Com.Evernote.Android.Job.Job>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_tag);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobManager']/method[@name='getJob' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("getJob", "(I)Lcom/evernote/android/job/Job;", "")]
		public unsafe global::Com.Evernote.Android.Job.Job GetJob (int jobId)
		{
			// "(I)Lcom/evernote/android/job/Job;" takes an int id and returns one Job object.
			const string __id = "getJob.(I)Lcom/evernote/android/job/Job;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (jobId);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			// The Job wrapper takes ownership of the returned local reference.
			return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.Job> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobManager']/method[@name='getJobRequest' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("getJobRequest", "(I)Lcom/evernote/android/job/JobRequest;", "")]
		public unsafe global::Com.Evernote.Android.Job.JobRequest GetJobRequest (int jobId)
		{
			// Same marshaling as GetJob, but the result is wrapped as JobRequest.
			const string __id = "getJobRequest.(I)Lcom/evernote/android/job/JobRequest;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (jobId);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobManager']/method[@name='instance' and count(parameter)=0]"
		[global::Android.Runtime.Register ("instance", "()Lcom/evernote/android/job/JobManager;", "")]
		public static unsafe global::Com.Evernote.Android.Job.JobManager Instance ()
		{
			// Static and parameterless, so the argument pointer is null and no object handle is
			// involved.
			const string __id = "instance.()Lcom/evernote/android/job/JobManager;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobManager> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobManager']/method[@name='removeJobCreator' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.JobCreator']]"
		[global::Android.Runtime.Register ("removeJobCreator", "(Lcom/evernote/android/job/JobCreator;)V", "")]
		public unsafe void RemoveJobCreator (global::Com.Evernote.Android.Job.IJobCreator jobCreator)
		{
			// Marshals the creator exactly as AddJobCreator does, with the same null and cast
			// behavior.
			const string __id = "removeJobCreator.(Lcom/evernote/android/job/JobCreator;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((jobCreator == null) ? IntPtr.Zero : ((global::Java.Lang.Object) jobCreator).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (jobCreator);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='JobManager']/method[@name='schedule' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.JobRequest']]"
		[global::Android.Runtime.Register ("schedule", "(Lcom/evernote/android/job/JobRequest;)V", "")]
		public unsafe void Schedule (global::Com.Evernote.Android.Job.JobRequest request)
		{
			// One JobRequest parameter and a void result.
			const string __id = "schedule.(Lcom/evernote/android/job/JobRequest;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// JobRequest is itself a wrapper class, so its Handle is read directly with no
				// cast; null becomes IntPtr.Zero.
				__args [0] = new JniArgumentValue ((request == null) ? IntPtr.Zero : request.Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Keeps the request wrapper alive until the Java call returns.
				global::System.GC.KeepAlive (request);
			}
		}

		/// <summary>
		/// A single static table keyed by the Java class name. Every member above resolves its __id
		/// keys through it, and the properties above read the class handle and managed type from
		/// it, so the name must match the Java class.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/evernote/android/job/JobManager", typeof (JobManager));

	}
}
