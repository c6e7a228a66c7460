/*
 * Gives the abstract DailyJob a concrete type the runtime can instantiate when it must wrap a Java
 * object that has no managed subclass. Its OnRunDailyJob runs in the opposite direction to
 * DailyJob's native callback: it makes a virtual Java call so the Java object's own implementation
 * runs, then wraps the returned enum constant.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Android.Runtime;
using Java.Interop;

namespace Com.Evernote.Android.Job {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evernote.android.job']/class[@name='DailyJob']"
	[global::Android.Runtime.Register ("com/evernote/android/job/DailyJob", DoNotGenerateAcw=true)]
	internal class DailyJobInvoker : global::Com.Evernote.Android.Job.DailyJob {

		/// <summary>
		/// Only wraps existing Java objects, so it offers no constructor that creates one.
		/// </summary>
		public DailyJobInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute ("Trimming", "IL2057", Justification = "https://github.com/xamarin/xamarin-android/issues/6418")]
		protected override System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Uses the same Java class name as DailyJob but binds it to this type, so ThresholdType
		/// reports DailyJobInvoker.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evernote/android/job/DailyJob", typeof (DailyJobInvoker));

		[Register ("onRunDailyJob", "(Lcom/evernote/android/job/Job$Params;)Lcom/evernote/android/job/DailyJob$DailyJobResult;", "GetOnRunDailyJob_Lcom_evernote_android_job_Job_Params_Handler")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute ("Trimming", "IL2057", Justification = "https://github.com/xamarin/xamarin-android/issues/6418")]
		protected override unsafe global::Com.Evernote.Android.Job.DailyJob.DailyJobResult OnRunDailyJob (global::Com.Evernote.Android.Job.Job.Params? p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Com.Evernote.Android.Job.Job.Params)p0).Handle);
				// InvokeAbstractObjectMethod dispatches virtually on the Java side, reaching
				// whatever onRunDailyJob the Java object implements.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("onRunDailyJob.(Lcom/evernote/android/job/Job$Params;)Lcom/evernote/android/job/DailyJob$DailyJobResult;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.DailyJob.DailyJobResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Keeps the Params wrapper alive until Java has finished with its handle.
				global::System.GC.KeepAlive (p0);
			}
		}

	}
}
