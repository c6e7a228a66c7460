/*
 * Exposes a Java abstract daily-job class to .NET through JNI, in both directions. Outbound calls
 * (OnRunJob, Schedule, ScheduleAsync, StartNowOnce) pack arguments into stack-allocated
 * JniArgumentValue arrays. They then invoke the Java method named by a "name.signature" key
 * through the shared _members table. Inbound, Java's onRunDailyJob reaches n_OnRunDailyJob, which
 * finds the managed peer and dispatches to the abstract OnRunDailyJob that subclasses implement.
 * Object arguments are held with GC.KeepAlive in a finally block, so their JNI handles stay valid
 * until Java returns. The nested DailyJobResult wraps the Java enum, reading its constants as Java
 * static fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Android.Runtime;
using Java.Interop;

namespace Com.Evernote.Android.Job {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evernote.android.job']/class[@name='DailyJob']"
	[global::Android.Runtime.Register ("com/evernote/android/job/DailyJob", DoNotGenerateAcw=true)]
	public abstract class DailyJob : global::Com.Evernote.Android.Job.Job {
		/// <summary>
		/// Holds the marshalling delegate once it has been built, so later handler lookups reuse it
		/// instead of wrapping n_OnRunDailyJob again.
		/// </summary>
		static Delegate? cb_onRunDailyJob_Lcom_evernote_android_job_Job_Params_;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this method through the third argument of OnRunDailyJob's Register
		/// attribute, and uses the delegate it returns as the native target for Java's
		/// onRunDailyJob.
		/// </summary>
		static Delegate GetOnRunDailyJob_Lcom_evernote_android_job_Job_Params_Handler ()
		{
			if (cb_onRunDailyJob_Lcom_evernote_android_job_Job_Params_ == null)
				cb_onRunDailyJob_Lcom_evernote_android_job_Job_Params_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_OnRunDailyJob_Lcom_evernote_android_job_Job_Params_);
			return cb_onRunDailyJob_Lcom_evernote_android_job_Job_Params_;
		}

		/// <summary>
		/// Java-to-.NET entry point. Both incoming handles stay owned by Java (DoNotTransfer): the
		/// receiver is resolved to its managed peer and the argument to a Params wrapper. The
		/// managed result is then handed back as a JNI handle.
		/// </summary>
		static IntPtr n_OnRunDailyJob_Lcom_evernote_android_job_Job_Params_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evernote.Android.Job.DailyJob __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.DailyJob> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Evernote.Android.Job.Job.Params? p0 = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.Job.Params> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// Virtual dispatch reaches the subclass's override, or DailyJobInvoker's override when
			// the Java object has no managed subclass of its own.
			var __ret = __this.OnRunDailyJob (p0);
			// Java receives a new local reference to the result, independent of the managed
			// wrapper's own reference.
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Hides the inherited class_ref and returns the JNI class handle that _members resolved
		/// for this Java class.
		/// </summary>
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute ("Trimming", "IL2057", Justification = "https://github.com/xamarin/xamarin-android/issues/6418")]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute ("Trimming", "IL2057", Justification = "https://github.com/xamarin/xamarin-android/issues/6418")]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer tells the base whether this wrapper now owns the
		/// reference it is given.
		/// </summary>
		protected DailyJob (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Binds the JNI class name to this managed type; every field and method lookup in this
		/// class goes through it by name-and-signature key.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evernote/android/job/DailyJob", typeof (DailyJob));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Keeps DailyJobInvoker's public constructors and methods through trimming, so the
			// runtime can still create it to wrap Java instances of this abstract class.
			[global::System.Diagnostics.CodeAnalysis.DynamicDependency (global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicParameterlessConstructor | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicMethods, typeof (global::Com.Evernote.Android.Job.DailyJobInvoker))]
			get { return _members; }
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evernote.android.job']/class[@name='DailyJob']/constructor[@name='DailyJob' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe DailyJob () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the peer is already bound to a Java object, for example when
			// Java created the object first. Returning here avoids creating a second Java
			// instance.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Passing GetType() lets a managed subclass get a Java instance of its own registered
			// class rather than of this base.
			var __jobj = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			// The wrapper takes ownership of the new local reference before FinishCreateInstance
			// completes construction against this peer.
			SetHandle (__jobj.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='DailyJob']/method[@name='onRunDailyJob' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.Job.Params']]"
		[Register ("onRunDailyJob", "(Lcom/evernote/android/job/Job$Params;)Lcom/evernote/android/job/DailyJob$DailyJobResult;", "GetOnRunDailyJob_Lcom_evernote_android_job_Job_Params_Handler")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute ("Trimming", "IL2057", Justification = "https://github.com/xamarin/xamarin-android/issues/6418")]
		protected abstract global::Com.Evernote.Android.Job.DailyJob.DailyJobResult OnRunDailyJob (global::Com.Evernote.Android.Job.Job.Params? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='DailyJob']/method[@name='onRunJob' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.Job.Params']]"
		[Register ("onRunJob", "(Lcom/evernote/android/job/Job$Params;)Lcom/evernote/android/job/Job$Result;", "")]
		protected sealed override unsafe global::Com.Evernote.Android.Job.Job.Result OnRunJob (global::Com.Evernote.Android.Job.Job.Params? @params)
		{
			// Being sealed, this lets subclasses supply only OnRunDailyJob. It always runs the
			// Java class's own onRunJob through a non-virtual call.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null Params is passed to Java as a null reference (IntPtr.Zero).
				__args [0] = new JniArgumentValue (((object?) @params) != null ? ((global::Com.Evernote.Android.Job.Job.Params)@params).Handle : IntPtr.Zero);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("onRunJob.(Lcom/evernote/android/job/Job$Params;)Lcom/evernote/android/job/Job$Result;", this, __args);
				// TransferLocalRef lets the Result wrapper take over the local reference returned
				// by the call.
				return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.Job.Result> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Keeps the Params wrapper, and so its handle, from being collected while Java may
				// still be reading it.
				global::System.GC.KeepAlive (@params);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='DailyJob']/method[@name='schedule' and count(parameter)=3 and parameter[1][@type='com.evernote.android.job.JobRequest.Builder'] and parameter[2][@type='long'] and parameter[3][@type='long']]"
		[Register ("schedule", "(Lcom/evernote/android/job/JobRequest$Builder;JJ)I", "")]
		public static unsafe int Schedule (global::Com.Evernote.Android.Job.JobRequest.Builder baseBuilder, long startMs, long endMs)
		{
			// Hands the builder's handle and both longs to Java's static schedule and returns its
			// int unchanged.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null builder reaches Java as a null reference; whether that is accepted is
				// decided on the Java side.
				__args [0] = new JniArgumentValue (baseBuilder == null ? IntPtr.Zero : ((global::Com.Evernote.Android.Job.JobRequest.Builder)baseBuilder).Handle);
				__args [1] = new JniArgumentValue (startMs);
				__args [2] = new JniArgumentValue (endMs);
				// The key reads as method name, then JNI signature. For example, "(…Builder;JJ)I"
				// means a builder, two longs (J), and an int (I) return, which must match the
				// arguments packed above.
				var __rm = _members.StaticMethods.InvokeInt32Method ("schedule.(Lcom/evernote/android/job/JobRequest$Builder;JJ)I", __args);
				return __rm;
			} finally {
				global::System.GC.KeepAlive (baseBuilder);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='DailyJob']/method[@name='scheduleAsync' and count(parameter)=3 and parameter[1][@type='com.evernote.android.job.JobRequest.Builder'] and parameter[2][@type='long'] and parameter[3][@type='long']]"
		[Register ("scheduleAsync", "(Lcom/evernote/android/job/JobRequest$Builder;JJ)V", "")]
		public static unsafe void ScheduleAsync (global::Com.Evernote.Android.Job.JobRequest.Builder baseBuilder, long startMs, long endMs)
		{
			// Takes the same arguments as Schedule, but the Java method returns void, so nothing
			// comes back.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (baseBuilder == null ? IntPtr.Zero : ((global::Com.Evernote.Android.Job.JobRequest.Builder)baseBuilder).Handle);
				__args [1] = new JniArgumentValue (startMs);
				__args [2] = new JniArgumentValue (endMs);
				_members.StaticMethods.InvokeVoidMethod ("scheduleAsync.(Lcom/evernote/android/job/JobRequest$Builder;JJ)V", __args);
			} finally {
				global::System.GC.KeepAlive (baseBuilder);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='DailyJob']/method[@name='scheduleAsync' and count(parameter)=4 and parameter[1][@type='com.evernote.android.job.JobRequest.Builder'] and parameter[2][@type='long'] and parameter[3][@type='long'] and parameter[4][@type='com.evernote.android.job.JobRequest.JobScheduledCallback']]"
		[Register ("scheduleAsync", "(Lcom/evernote/android/job/JobRequest$Builder;JJLcom/evernote/android/job/JobRequest$JobScheduledCallback;)V", "")]
		public static unsafe void ScheduleAsync (global::Com.Evernote.Android.Job.JobRequest.Builder baseBuilder, long startMs, long endMs, global::Com.Evernote.Android.Job.JobRequest.IJobScheduledCallback? callback)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (baseBuilder == null ? IntPtr.Zero : ((global::Com.Evernote.Android.Job.JobRequest.Builder)baseBuilder).Handle);
				__args [1] = new JniArgumentValue (startMs);
				__args [2] = new JniArgumentValue (endMs);
				// The inner null test repeats the outer one. A non-null callback must be a
				// Java.Lang.Object, or the cast throws InvalidCastException before any Java call.
				__args [3] = new JniArgumentValue (callback == null ? IntPtr.Zero : ((callback != null) ? ((global::Java.Lang.Object) callback).Handle : IntPtr.Zero));
				_members.StaticMethods.InvokeVoidMethod ("scheduleAsync.(Lcom/evernote/android/job/JobRequest$Builder;JJLcom/evernote/android/job/JobRequest$JobScheduledCallback;)V", __args);
			} finally {
				// Both the builder and the callback are kept alive, since Java holds both handles
				// during the call.
				global::System.GC.KeepAlive (baseBuilder);
				global::System.GC.KeepAlive (callback);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='DailyJob']/method[@name='startNowOnce' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.JobRequest.Builder']]"
		[Register ("startNowOnce", "(Lcom/evernote/android/job/JobRequest$Builder;)I", "")]
		public static unsafe int StartNowOnce (global::Com.Evernote.Android.Job.JobRequest.Builder baseBuilder)
		{
			// Sends only the builder's handle to Java's static startNowOnce and returns its int
			// result.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (baseBuilder == null ? IntPtr.Zero : ((global::Com.Evernote.Android.Job.JobRequest.Builder)baseBuilder).Handle);
				var __rm = _members.StaticMethods.InvokeInt32Method ("startNowOnce.(Lcom/evernote/android/job/JobRequest$Builder;)I", __args);
				return __rm;
			} finally {
				global::System.GC.KeepAlive (baseBuilder);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.evernote.android.job']/class[@name='DailyJob.DailyJobResult']"
		[global::Android.Runtime.Register ("com/evernote/android/job/DailyJob$DailyJobResult", DoNotGenerateAcw = true)]
		public sealed class DailyJobResult : global::Java.Lang.Enum {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evernote.android.job']/class[@name='DailyJob.DailyJobResult']/field[@name='CANCEL']"
			[Register ("CANCEL")]
			public static global::Com.Evernote.Android.Job.DailyJob.DailyJobResult Cancel {
				// Reads the Java enum constant on each access instead of caching it here, and
				// wraps the returned local reference.
				get {
					const string __id = "CANCEL.Lcom/evernote/android/job/DailyJob$DailyJobResult;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.DailyJob.DailyJobResult> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.evernote.android.job']/class[@name='DailyJob.DailyJobResult']/field[@name='SUCCESS']"
			[Register ("SUCCESS")]
			public static global::Com.Evernote.Android.Job.DailyJob.DailyJobResult Success {
				// Fetches SUCCESS the same way as Cancel, by static field key.
				get {
					const string __id = "SUCCESS.Lcom/evernote/android/job/DailyJob$DailyJobResult;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.DailyJob.DailyJobResult> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			internal static new IntPtr class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute ("Trimming", "IL2057", Justification = "https://github.com/xamarin/xamarin-android/issues/6418")]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute ("Trimming", "IL2057", Justification = "https://github.com/xamarin/xamarin-android/issues/6418")]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			internal DailyJobResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Has its own member table, separate from the outer class's; the '$' in the JNI name
			/// marks a nested Java class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/evernote/android/job/DailyJob$DailyJobResult", typeof (DailyJobResult));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				[global::System.Diagnostics.CodeAnalysis.DynamicDependency (global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicParameterlessConstructor | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicMethods, typeof (global::Com.Evernote.Android.Job.DailyJob.DailyJobResult))]
				get { return _members; }
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='DailyJob.DailyJobResult']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/evernote/android/job/DailyJob$DailyJobResult;", "")]
			public static unsafe global::Com.Evernote.Android.Job.DailyJob.DailyJobResult ValueOf (string name)
			{
				// NewString creates a local reference, which the finally block deletes even if
				// valueOf throws, as Java's Enum.valueOf does for an unknown name.
				var native_name = JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/evernote/android/job/DailyJob$DailyJobResult;", __args);
					return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.DailyJob.DailyJobResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}


			// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/class[@name='DailyJob.DailyJobResult']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/evernote/android/job/DailyJob$DailyJobResult;", "")]
			public static unsafe global::Com.Evernote.Android.Job.DailyJob.DailyJobResult[] Values ()
			{
				const string __id = "values.()[Lcom/evernote/android/job/DailyJob$DailyJobResult;";
				// Java's values() takes no arguments, so null is passed in place of an argument
				// array.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// Copies the Java array into a managed array of enum wrappers; TransferLocalRef
				// lets GetArray release the array reference.
				return (global::Com.Evernote.Android.Job.DailyJob.DailyJobResult[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Evernote.Android.Job.DailyJob.DailyJobResult));
			}

		}

	}
}
