/*
 * Exposes the Java class JobProxy21 to managed code through JNI, so that C# can create instances,
 * call its scheduling methods and override them. Calls from C# go through the static _members
 * table, which finds each Java method by its name-and-signature string and invokes it on the Java
 * peer. Calls from Java to a managed override come in through the static n_* callbacks. Each
 * Get*Handler method creates its n_* callback once and caches it in a cb_* field, and the third
 * argument of each Register attribute names that handler. The protected MCat and MContext
 * properties read and write the Java instance fields directly on every access, with no managed
 * copy.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Com.Evernote.Android.Job.V21 {
	/// <summary>
	/// Implements IJobProxy by forwarding every call to the Java object behind Handle. Most methods
	/// are virtual, so a managed subclass can replace them and Java will call the replacement
	/// through the matching n_* callback.
	/// </summary>
	[System.Obsolete ("While this type is 'public', Google considers it internal API and reserves the right to modify or delete it in the future. Use at your own risk.", DiagnosticId="XAOBS001")]
	[Register ("com/evernote/android/job/v21/JobProxy21", DoNotGenerateAcw=true)]
	public class JobProxy21 : global::Java.Lang.Object, global::Com.Evernote.Android.Job.IJobProxy {

		/// <summary>
		/// Each cb_* field caches the JNI-callable delegate for one overridable method. It stays
		/// null until the matching Get*Handler method is first asked for it.
		/// </summary>
		static Delegate? cb_cancel_I;
		static Delegate? cb_convertNetworkType_Lcom_evernote_android_job_JobRequest_NetworkType_;
		static Delegate? cb_createBaseBuilder_Lcom_evernote_android_job_JobRequest_Z;
		static Delegate? cb_createBuilderOneOff_Landroid_app_job_JobInfo_Builder_JJ;
		static Delegate? cb_createBuilderPeriodic_Landroid_app_job_JobInfo_Builder_JJ;
		static Delegate? cb_isJobInfoScheduled_Landroid_app_job_JobInfo_Lcom_evernote_android_job_JobRequest_;
		static Delegate? cb_isPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_;
		static Delegate? cb_plantOneOff_Lcom_evernote_android_job_JobRequest_;
		static Delegate? cb_plantPeriodic_Lcom_evernote_android_job_JobRequest_;
		static Delegate? cb_plantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_;
		static Delegate? cb_setTransientBundle_Lcom_evernote_android_job_JobRequest_Landroid_app_job_JobInfo_Builder_;
	#pragma warning disable 0169
		/// <summary>
		/// Builds the callback on first use and returns the same delegate object on every later
		/// call. JNINativeWrapper.CreateDelegate wraps n_Cancel_I so that a managed exception is
		/// handled before control returns across the JNI boundary.
		/// </summary>
		static Delegate? GetCancel_IHandler ()
		{
			if (cb_cancel_I is null)
				cb_cancel_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_Cancel_I);
			return cb_cancel_I;
		}

		/// <summary>
		/// Java enters here when cancel(int) runs on an object whose managed type overrides Cancel.
		/// The peer is looked up with DoNotTransfer because the JNI reference belongs to the Java
		/// caller, and the call is virtual so the override runs.
		/// </summary>
		static void n_Cancel_I (IntPtr jnienv, IntPtr native__this, int jobId)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Evernote.Android.Job.V21.JobProxy21> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Cancel (jobId);
		}

		static Delegate? GetConvertNetworkType_Lcom_evernote_android_job_JobRequest_NetworkType_Handler ()
		{
			if (cb_convertNetworkType_Lcom_evernote_android_job_JobRequest_NetworkType_ is null)
				cb_convertNetworkType_Lcom_evernote_android_job_JobRequest_NetworkType_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_ConvertNetworkType_Lcom_evernote_android_job_JobRequest_NetworkType_);
			return cb_convertNetworkType_Lcom_evernote_android_job_JobRequest_NetworkType_;
		}

		/// <summary>
		/// Resolves both the receiver and the NetworkType argument to managed peers, then hands the
		/// int result straight back to Java. The null-forgiving operator assumes Java passes a
		/// non-null networkType.
		/// </summary>
		static int n_ConvertNetworkType_Lcom_evernote_android_job_JobRequest_NetworkType_ (IntPtr jnienv, IntPtr native__this, IntPtr native_networkType)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Evernote.Android.Job.V21.JobProxy21> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var networkType = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest.NetworkType> (native_networkType, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.ConvertNetworkType (networkType);
			return __ret;
		}

		static Delegate? GetCreateBaseBuilder_Lcom_evernote_android_job_JobRequest_ZHandler ()
		{
			if (cb_createBaseBuilder_Lcom_evernote_android_job_JobRequest_Z is null)
				cb_createBaseBuilder_Lcom_evernote_android_job_JobRequest_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZ_L) n_CreateBaseBuilder_Lcom_evernote_android_job_JobRequest_Z);
			return cb_createBaseBuilder_Lcom_evernote_android_job_JobRequest_Z;
		}

		/// <summary>
		/// The managed result is turned into a fresh JNI local reference for Java to own. If the
		/// override returns null, ToLocalJniHandle yields IntPtr.Zero and Java sees null.
		/// </summary>
		static IntPtr n_CreateBaseBuilder_Lcom_evernote_android_job_JobRequest_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_request, bool allowPersisting)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Evernote.Android.Job.V21.JobProxy21> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var request = global::Java.Lang.Object.GetObject<Com.Evernote.Android.Job.JobRequest> (native_request, JniHandleOwnership.DoNotTransfer)!;
			global::Android.App.Job.JobInfo.Builder __ret = __this.CreateBaseBuilder (request, allowPersisting);
			return JNIEnv.ToLocalJniHandle (__ret);
		}

		static Delegate? GetCreateBuilderOneOff_Landroid_app_job_JobInfo_Builder_JJHandler ()
		{
			if (cb_createBuilderOneOff_Landroid_app_job_JobInfo_Builder_JJ is null)
				cb_createBuilderOneOff_Landroid_app_job_JobInfo_Builder_JJ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLJJ_L) n_CreateBuilderOneOff_Landroid_app_job_JobInfo_Builder_JJ);
			return cb_createBuilderOneOff_Landroid_app_job_JobInfo_Builder_JJ;
		}

		/// <summary>
		/// startMs and endMs arrive as Java longs and reach the override unchanged. For example,
		/// 1000 and 5000 stay 1000 and 5000.
		/// </summary>
		static IntPtr n_CreateBuilderOneOff_Landroid_app_job_JobInfo_Builder_JJ (IntPtr jnienv, IntPtr native__this, IntPtr native_builder, long startMs, long endMs)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Evernote.Android.Job.V21.JobProxy21> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var builder = global::Java.Lang.Object.GetObject<global::Android.App.Job.JobInfo.Builder> (native_builder, JniHandleOwnership.DoNotTransfer)!;
			global::Android.App.Job.JobInfo.Builder __ret = __this.CreateBuilderOneOff (builder, startMs, endMs);
			return JNIEnv.ToLocalJniHandle (__ret);
		}

		static Delegate? GetCreateBuilderPeriodic_Landroid_app_job_JobInfo_Builder_JJHandler ()
		{
			if (cb_createBuilderPeriodic_Landroid_app_job_JobInfo_Builder_JJ is null)
				cb_createBuilderPeriodic_Landroid_app_job_JobInfo_Builder_JJ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLJJ_L) n_CreateBuilderPeriodic_Landroid_app_job_JobInfo_Builder_JJ);
			return cb_createBuilderPeriodic_Landroid_app_job_JobInfo_Builder_JJ;
		}

		/// <summary>
		/// Same flow as the one-off callback, with intervalMs and flexMs passed through. The
		/// returned builder goes back to Java as a new local reference.
		/// </summary>
		static IntPtr n_CreateBuilderPeriodic_Landroid_app_job_JobInfo_Builder_JJ (IntPtr jnienv, IntPtr native__this, IntPtr native_builder, long intervalMs, long flexMs)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Evernote.Android.Job.V21.JobProxy21> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var builder = global::Java.Lang.Object.GetObject<global::Android.App.Job.JobInfo.Builder> (native_builder, JniHandleOwnership.DoNotTransfer)!;
			global::Android.App.Job.JobInfo.Builder __ret = __this.CreateBuilderPeriodic (builder, intervalMs, flexMs);
			return JNIEnv.ToLocalJniHandle (__ret);
		}

		static Delegate? GetIsJobInfoScheduled_Landroid_app_job_JobInfo_Lcom_evernote_android_job_JobRequest_Handler ()
		{
			if (cb_isJobInfoScheduled_Landroid_app_job_JobInfo_Lcom_evernote_android_job_JobRequest_ is null)
				cb_isJobInfoScheduled_Landroid_app_job_JobInfo_Lcom_evernote_android_job_JobRequest_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_Z) n_IsJobInfoScheduled_Landroid_app_job_JobInfo_Lcom_evernote_android_job_JobRequest_);
			return cb_isJobInfoScheduled_Landroid_app_job_JobInfo_Lcom_evernote_android_job_JobRequest_;
		}

		/// <summary>
		/// Two object arguments are resolved to managed peers, and the bool result is returned to
		/// Java unchanged.
		/// </summary>
		static bool n_IsJobInfoScheduled_Landroid_app_job_JobInfo_Lcom_evernote_android_job_JobRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_info, IntPtr native_request)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Evernote.Android.Job.V21.JobProxy21> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var info = global::Java.Lang.Object.GetObject<global::Android.App.Job.JobInfo> (native_info, JniHandleOwnership.DoNotTransfer)!;
			var request = global::Java.Lang.Object.GetObject<Com.Evernote.Android.Job.JobRequest> (native_request, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.IsJobInfoScheduled (info, request);
			return __ret;
		}

		static Delegate? GetIsPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_Handler ()
		{
			if (cb_isPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_ is null)
				cb_isPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_IsPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_);
			return cb_isPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_;
		}

		/// <summary>
		/// Lets a managed override answer Java's isPlatformJobScheduled query for one request.
		/// </summary>
		static bool n_IsPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_request)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Evernote.Android.Job.V21.JobProxy21> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var request = global::Java.Lang.Object.GetObject<Com.Evernote.Android.Job.JobRequest> (native_request, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.IsPlatformJobScheduled (request);
			return __ret;
		}

		static Delegate? GetPlantOneOff_Lcom_evernote_android_job_JobRequest_Handler ()
		{
			if (cb_plantOneOff_Lcom_evernote_android_job_JobRequest_ is null)
				cb_plantOneOff_Lcom_evernote_android_job_JobRequest_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_PlantOneOff_Lcom_evernote_android_job_JobRequest_);
			return cb_plantOneOff_Lcom_evernote_android_job_JobRequest_;
		}

		/// <summary>
		/// Void callback: the override's side effects are the only result, and nothing is returned
		/// across JNI.
		/// </summary>
		static void n_PlantOneOff_Lcom_evernote_android_job_JobRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_request)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Evernote.Android.Job.V21.JobProxy21> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var request = global::Java.Lang.Object.GetObject<Com.Evernote.Android.Job.JobRequest> (native_request, JniHandleOwnership.DoNotTransfer)!;
			__this.PlantOneOff (request);
		}

		static Delegate? GetPlantPeriodic_Lcom_evernote_android_job_JobRequest_Handler ()
		{
			if (cb_plantPeriodic_Lcom_evernote_android_job_JobRequest_ is null)
				cb_plantPeriodic_Lcom_evernote_android_job_JobRequest_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_PlantPeriodic_Lcom_evernote_android_job_JobRequest_);
			return cb_plantPeriodic_Lcom_evernote_android_job_JobRequest_;
		}

		/// <summary>
		/// Same dispatch pattern as PlantOneOff, routed to PlantPeriodic.
		/// </summary>
		static void n_PlantPeriodic_Lcom_evernote_android_job_JobRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_request)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Evernote.Android.Job.V21.JobProxy21> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var request = global::Java.Lang.Object.GetObject<Com.Evernote.Android.Job.JobRequest> (native_request, JniHandleOwnership.DoNotTransfer)!;
			__this.PlantPeriodic (request);
		}

		static Delegate? GetPlantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_Handler ()
		{
			if (cb_plantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_ is null)
				cb_plantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_PlantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_);
			return cb_plantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_;
		}

		/// <summary>
		/// Same dispatch pattern, routed to PlantPeriodicFlexSupport.
		/// </summary>
		static void n_PlantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_request)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Evernote.Android.Job.V21.JobProxy21> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var request = global::Java.Lang.Object.GetObject<Com.Evernote.Android.Job.JobRequest> (native_request, JniHandleOwnership.DoNotTransfer)!;
			__this.PlantPeriodicFlexSupport (request);
		}

		static Delegate? GetSetTransientBundle_Lcom_evernote_android_job_JobRequest_Landroid_app_job_JobInfo_Builder_Handler ()
		{
			if (cb_setTransientBundle_Lcom_evernote_android_job_JobRequest_Landroid_app_job_JobInfo_Builder_ is null)
				cb_setTransientBundle_Lcom_evernote_android_job_JobRequest_Landroid_app_job_JobInfo_Builder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_SetTransientBundle_Lcom_evernote_android_job_JobRequest_Landroid_app_job_JobInfo_Builder_);
			return cb_setTransientBundle_Lcom_evernote_android_job_JobRequest_Landroid_app_job_JobInfo_Builder_;
		}

		/// <summary>
		/// Argument order matches the Java signature, request first and builder second. Swapping
		/// them would make GetObject wrap the wrong Java objects.
		/// </summary>
		static IntPtr n_SetTransientBundle_Lcom_evernote_android_job_JobRequest_Landroid_app_job_JobInfo_Builder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_request, IntPtr native_builder)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Evernote.Android.Job.V21.JobProxy21> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var request = global::Java.Lang.Object.GetObject<Com.Evernote.Android.Job.JobRequest> (native_request, JniHandleOwnership.DoNotTransfer)!;
			var builder = global::Java.Lang.Object.GetObject<global::Android.App.Job.JobInfo.Builder> (native_builder, JniHandleOwnership.DoNotTransfer)!;
			global::Android.App.Job.JobInfo.Builder __ret = __this.SetTransientBundle (request, builder);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169
#pragma warning disable 0149

		/// <summary>
		/// Reads the Java field mCat on every access, so a value set from the Java side is seen at
		/// once. The getter takes ownership of the local reference that the field read returns.
		/// </summary>
		[Register ("mCat")]
		protected global::Com.Evernote.Android.Job.Util.JobCat? MCat {
			get  {
				return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.Util.JobCat> (_members.InstanceFields.GetObjectValue ("mCat.Lcom/evernote/android/job/util/JobCat;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Makes a temporary local reference for value and stores it in the field. Deleting
			// that local reference afterwards is safe, because the Java field keeps its own
			// reference to the object.
			set  {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("mCat.Lcom/evernote/android/job/util/JobCat;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Same direct field access as MCat, for the Java field mContext. A null value reads back
		/// as null.
		/// </summary>
		[Register ("mContext")]
		protected global::Android.Content.Context? MContext {
			get  {
				return global::Java.Lang.Object.GetObject<global::Android.Content.Context> (_members.InstanceFields.GetObjectValue ("mContext.Landroid/content/Context;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			// The finally block releases the temporary reference even if SetValue throws, so no
			// local references build up on this thread.
			set  {
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("mContext.Landroid/content/Context;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

#pragma warning restore 0149

		/// <summary>
		/// Handle of the Java class object held by _members, for code in this assembly that needs
		/// the class reference itself.
		/// </summary>
		internal static new IntPtr class_ref {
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
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists rather than creating one. transfer decides
		/// whether the wrapper takes over the given reference or makes its own.
		/// </summary>
		protected JobProxy21 (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// One table per type, keyed by the JNI class name. Every member lookup in this class goes
		/// through it, and results are cached by signature string.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evernote/android/job/v21/JobProxy21", typeof (JobProxy21));

		/// <summary>
		/// Creates the Java object by calling its (Context) constructor.
		/// </summary>
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe JobProxy21 (global::Android.Content.Context? context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the Java object already exists and this managed peer is
			// being bound to it, so a second Java object must not be created.
			if (Handle != IntPtr.Zero)
				return;

			// StartCreateInstance allocates the Java object, SetHandle binds it to this peer, and
			// FinishCreateInstance runs the Java constructor. If the binding step ran after the
			// constructor, Java callbacks made during construction would find no managed peer.
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (context);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
			} finally {
				// Keeps the managed context wrapper reachable until the JNI calls have finished
				// using its handle.
				GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Same creation sequence as the one-argument constructor, with a second String argument
		/// for logTag.
		/// </summary>
		[Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		protected unsafe JobProxy21 (global::Android.Content.Context? context, string? logTag) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Converts logTag into a Java string local reference. A null logTag becomes a null
			// Java reference.
			IntPtr native_logTag = JNIEnv.NewString (logTag);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (context);
				__args [1] = new JniArgumentValue (native_logTag);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Ljava/lang/String;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Ljava/lang/String;)V", this, __args);
			} finally {
				// The Java object keeps its own reference if it needs the string, so the temporary
				// local reference can be released here.
				JNIEnv.DeleteLocalRef (native_logTag);
				GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Calls getJobScheduler nonvirtually, so the Java implementation always runs, whatever
		/// subclass this is.
		/// </summary>
		protected unsafe global::Android.App.Job.JobScheduler? JobScheduler {
			[Register ("getJobScheduler", "()Landroid/app/job/JobScheduler;", "")]
			get {
				const string __id = "getJobScheduler.()Landroid/app/job/JobScheduler;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.App.Job.JobScheduler> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Forwards to Java cancel(int). For example, Cancel(42) packs 42 as the single JNI
		/// argument.
		/// </summary>
		[Register ("cancel", "(I)V", "GetCancel_IHandler")]
		public unsafe virtual void Cancel (int jobId)
		{
			const string __id = "cancel.(I)V";

			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (jobId);
			// The virtual invoke uses a normal virtual call when the runtime type is JobProxy21.
			// For a managed subclass it makes a nonvirtual call to the Java implementation, so
			// base.Cancel from an override does not loop back into the override.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Converts a NetworkType into the int that Java's convertNetworkType returns.
		/// </summary>
		[Register ("convertNetworkType", "(Lcom/evernote/android/job/JobRequest$NetworkType;)I", "GetConvertNetworkType_Lcom_evernote_android_job_JobRequest_NetworkType_Handler")]
		protected unsafe virtual int ConvertNetworkType (global::Com.Evernote.Android.Job.JobRequest.NetworkType? networkType)
		{
			const string __id = "convertNetworkType.(Lcom/evernote/android/job/JobRequest$NetworkType;)I";

			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (networkType);
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			} finally {
				// Keeps networkType reachable while Java runs, so its handle is not released
				// during the call.
				GC.KeepAlive (networkType);
			}
		}

		/// <summary>
		/// Asks Java for a JobInfo.Builder based on request. allowPersisting is passed through as a
		/// Java boolean.
		/// </summary>
		[Register ("createBaseBuilder", "(Lcom/evernote/android/job/JobRequest;Z)Landroid/app/job/JobInfo$Builder;", "GetCreateBaseBuilder_Lcom_evernote_android_job_JobRequest_ZHandler")]
		protected unsafe virtual global::Android.App.Job.JobInfo.Builder? CreateBaseBuilder (global::Com.Evernote.Android.Job.JobRequest? request, bool allowPersisting)
		{
			const string __id = "createBaseBuilder.(Lcom/evernote/android/job/JobRequest;Z)Landroid/app/job/JobInfo$Builder;";

			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (request);
				__args [1] = new JniArgumentValue (allowPersisting);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The returned local reference is owned by the new wrapper. A null Java result
				// gives a null builder.
				return global::Java.Lang.Object.GetObject<global::Android.App.Job.JobInfo.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (request);
			}
		}

		/// <summary>
		/// Passes the builder and two millisecond values to Java createBuilderOneOff and wraps the
		/// builder it returns.
		/// </summary>
		[Register ("createBuilderOneOff", "(Landroid/app/job/JobInfo$Builder;JJ)Landroid/app/job/JobInfo$Builder;", "GetCreateBuilderOneOff_Landroid_app_job_JobInfo_Builder_JJHandler")]
		protected unsafe virtual global::Android.App.Job.JobInfo.Builder? CreateBuilderOneOff (global::Android.App.Job.JobInfo.Builder? builder, long startMs, long endMs)
		{
			const string __id = "createBuilderOneOff.(Landroid/app/job/JobInfo$Builder;JJ)Landroid/app/job/JobInfo$Builder;";

			try {
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (builder);
				__args [1] = new JniArgumentValue (startMs);
				__args [2] = new JniArgumentValue (endMs);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.App.Job.JobInfo.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (builder);
			}
		}

		/// <summary>
		/// Same marshalling as CreateBuilderOneOff, with intervalMs and flexMs as the two longs.
		/// </summary>
		[Register ("createBuilderPeriodic", "(Landroid/app/job/JobInfo$Builder;JJ)Landroid/app/job/JobInfo$Builder;", "GetCreateBuilderPeriodic_Landroid_app_job_JobInfo_Builder_JJHandler")]
		protected unsafe virtual global::Android.App.Job.JobInfo.Builder? CreateBuilderPeriodic (global::Android.App.Job.JobInfo.Builder? builder, long intervalMs, long flexMs)
		{
			const string __id = "createBuilderPeriodic.(Landroid/app/job/JobInfo$Builder;JJ)Landroid/app/job/JobInfo$Builder;";

			try {
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (builder);
				__args [1] = new JniArgumentValue (intervalMs);
				__args [2] = new JniArgumentValue (flexMs);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.App.Job.JobInfo.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (builder);
			}
		}

		/// <summary>
		/// Asks Java whether info corresponds to request. Both arguments are kept alive until the
		/// call returns.
		/// </summary>
		[Register ("isJobInfoScheduled", "(Landroid/app/job/JobInfo;Lcom/evernote/android/job/JobRequest;)Z", "GetIsJobInfoScheduled_Landroid_app_job_JobInfo_Lcom_evernote_android_job_JobRequest_Handler")]
		protected unsafe virtual bool IsJobInfoScheduled (global::Android.App.Job.JobInfo? info, global::Com.Evernote.Android.Job.JobRequest? request)
		{
			const string __id = "isJobInfoScheduled.(Landroid/app/job/JobInfo;Lcom/evernote/android/job/JobRequest;)Z";

			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (info);
				__args [1] = new JniArgumentValue (request);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (info);
				GC.KeepAlive (request);
			}
		}

		/// <summary>
		/// Public query that forwards request to Java isPlatformJobScheduled and returns its
		/// boolean.
		/// </summary>
		[Register ("isPlatformJobScheduled", "(Lcom/evernote/android/job/JobRequest;)Z", "GetIsPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_Handler")]
		public unsafe virtual bool IsPlatformJobScheduled (global::Com.Evernote.Android.Job.JobRequest? request)
		{
			const string __id = "isPlatformJobScheduled.(Lcom/evernote/android/job/JobRequest;)Z";

			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (request);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (request);
			}
		}

		/// <summary>
		/// Forwards request to Java plantOneOff. Any failure on the Java side comes back as an
		/// exception raised by the invoke call.
		/// </summary>
		[Register ("plantOneOff", "(Lcom/evernote/android/job/JobRequest;)V", "GetPlantOneOff_Lcom_evernote_android_job_JobRequest_Handler")]
		public unsafe virtual void PlantOneOff (global::Com.Evernote.Android.Job.JobRequest? request)
		{
			const string __id = "plantOneOff.(Lcom/evernote/android/job/JobRequest;)V";

			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (request);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (request);
			}
		}

		/// <summary>
		/// Same forwarding as PlantOneOff, to plantPeriodic.
		/// </summary>
		[Register ("plantPeriodic", "(Lcom/evernote/android/job/JobRequest;)V", "GetPlantPeriodic_Lcom_evernote_android_job_JobRequest_Handler")]
		public unsafe virtual void PlantPeriodic (global::Com.Evernote.Android.Job.JobRequest? request)
		{
			const string __id = "plantPeriodic.(Lcom/evernote/android/job/JobRequest;)V";

			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (request);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (request);
			}
		}

		/// <summary>
		/// Same forwarding, to plantPeriodicFlexSupport.
		/// </summary>
		[Register ("plantPeriodicFlexSupport", "(Lcom/evernote/android/job/JobRequest;)V", "GetPlantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_Handler")]
		public unsafe virtual void PlantPeriodicFlexSupport (global::Com.Evernote.Android.Job.JobRequest? request)
		{
			const string __id = "plantPeriodicFlexSupport.(Lcom/evernote/android/job/JobRequest;)V";

			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (request);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (request);
			}
		}

		/// <summary>
		/// Not virtual and registered with no handler, so managed code cannot override it. It
		/// always calls Java schedule nonvirtually and returns its int result.
		/// </summary>
		[Register ("schedule", "(Landroid/app/job/JobInfo;)I", "")]
		protected unsafe int Schedule (global::Android.App.Job.JobInfo? jobInfo)
		{
			const string __id = "schedule.(Landroid/app/job/JobInfo;)I";

			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (jobInfo);
				return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, __args);
			} finally {
				GC.KeepAlive (jobInfo);
			}
		}

		/// <summary>
		/// Static call, so no instance is needed. The Java String result is turned into a managed
		/// string and its local reference is released.
		/// </summary>
		[Register ("scheduleResultToString", "(I)Ljava/lang/String;", "")]
		protected static unsafe string? ScheduleResultToString (int scheduleResult)
		{
			const string __id = "scheduleResultToString.(I)Ljava/lang/String;";

			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (scheduleResult);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Passes request and builder to Java setTransientBundle and wraps the builder it returns.
		/// That builder may or may not be the same Java object as the one passed in.
		/// </summary>
		[Register ("setTransientBundle", "(Lcom/evernote/android/job/JobRequest;Landroid/app/job/JobInfo$Builder;)Landroid/app/job/JobInfo$Builder;", "GetSetTransientBundle_Lcom_evernote_android_job_JobRequest_Landroid_app_job_JobInfo_Builder_Handler")]
		protected unsafe virtual global::Android.App.Job.JobInfo.Builder? SetTransientBundle (global::Com.Evernote.Android.Job.JobRequest? request, global::Android.App.Job.JobInfo.Builder? builder)
		{
			const string __id = "setTransientBundle.(Lcom/evernote/android/job/JobRequest;Landroid/app/job/JobInfo$Builder;)Landroid/app/job/JobInfo$Builder;";

			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (request);
				__args [1] = new JniArgumentValue (builder);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.App.Job.JobInfo.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both arguments stay reachable until Java returns, because their handles are used
				// during the call.
				GC.KeepAlive (request);
				GC.KeepAlive (builder);
			}
		}

	}
}
