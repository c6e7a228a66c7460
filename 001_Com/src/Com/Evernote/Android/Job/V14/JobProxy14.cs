/*
 * Exposes the Java class JobProxy14 to managed code as a peer object. Calls flow in two
 * directions. Managed methods pack their arguments into a JNI argument array and invoke the Java
 * method of the same name through the shared static _members table. Java calls to overridable
 * methods enter through a static n_ method, which finds the managed peer and calls the matching
 * virtual member, so a managed subclass override runs. Each Register attribute links a member to
 * its JNI name, signature and a handler factory; that factory builds and caches the callback
 * delegate in a cb_ field. Object arguments cross as raw handles, so every call keeps its managed
 * arguments alive until Java returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evernote.Android.Job.V14
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evernote.android.job.v14']/class[@name='JobProxy14']"
	[global::Android.Runtime.Register ("com/evernote/android/job/v14/JobProxy14", DoNotGenerateAcw=true)]
	[global::System.Obsolete ("While this type is 'public', Google considers it internal API and reserves the right to modify or delete it in the future. Use at your own risk.", DiagnosticId = "XAOBS001")]
	public class JobProxy14 : global::Java.Lang.Object, global::Com.Evernote.Android.Job.IJobProxy {
		/// <summary>
		/// Handle of the Java class object, read from the same _members table that every call in
		/// this class uses, so it always matches ThresholdClass.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		/// <summary>
		/// Gives the base Java.Lang.Object the member table for this Java class, so inherited
		/// members resolve method and field IDs against this class rather than java.lang.Object;
		/// hidden from the debugger and editor because it is plumbing only.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report the Java class and managed type this binding was
		/// declared for; both come from _members, so changing the class name string there changes
		/// both.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java instance that already exists; transfer states whether this wrapper takes
		/// over the given reference or must leave it to its owner.
		/// </summary>
		protected JobProxy14 (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Binds the Java constructor that takes a Context, given by its JNI signature: one Context
		/// argument, void result.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe JobProxy14 (global::Android.Content.Context? context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means the base constructor already attached a Java instance, as
			// when Java code created the object and the runtime is building its managed peer, so
			// creating a second Java object is skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// One argument slot on the stack; a null context is sent as a null Java reference
				// (IntPtr.Zero) rather than failing here.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// Passing the runtime type lets a managed subclass be created as its own Java type
				// instead of a plain JobProxy14.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
				// The handle is registered before FinishCreateInstance because, for a subclass,
				// the Java constructor may only run in that step, and any callbacks it makes into
				// managed code need to find this peer already bound.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this,  __args);
			} finally {
				// The context's handle was copied into the argument array as a raw pointer, so the
				// managed wrapper must stay reachable until the Java constructor has returned,
				// including when it throws.
				GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Same construction path as the Context-only constructor, with a second argument: the
		/// logTag string, converted to a Java string.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		protected unsafe JobProxy14 (global::Android.Content.Context? context, string? logTag) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The Java string is a local reference owned by this method, made before the try so
			// the finally block can always release it.
			IntPtr native_logTag = JNIEnv.NewString (logTag);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_logTag);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Ljava/lang/String;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Ljava/lang/String;)V", this,  __args);
			} finally {
				// The Java constructor has finished with the string at this point, so the local
				// reference is deleted whether creation succeeded or threw, keeping the thread's
				// local reference table from growing.
				JNIEnv.DeleteLocalRef (native_logTag);
				GC.KeepAlive (context);
			}
		}

#pragma warning disable 0612, 0618
		/// <summary>
		/// Cached callback delegate for getAlarmManager; stays null until the runtime first asks
		/// GetGetAlarmManagerHandler for it.
		/// </summary>
		static Delegate? cb_getAlarmManager;
#pragma warning restore 0612, 0618
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job.v14']/class[@name='JobProxy14']/method[@name='getAlarmManager' and count(parameter)=0]"
		protected virtual unsafe global::Android.App.AlarmManager? AlarmManager {
			// Only the getter is registered, so Java calls to getAlarmManager reach this property,
			// and a managed override of it.
			[global::Android.Runtime.Register ("getAlarmManager", "()Landroid/app/AlarmManager;", "GetGetAlarmManagerHandler")]
			get {
				// The result arrives as a local reference that the wrapper takes over; a null Java
				// result gives null here.
				return global::Java.Lang.Object.GetObject<global::Android.App.AlarmManager> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getAlarmManager.()Landroid/app/AlarmManager;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0612, 0618
		/// <summary>
		/// Cached callback delegate for cancel(int), filled on first use by GetCancel_IHandler.
		/// </summary>
		static Delegate? cb_cancel_I;
#pragma warning restore 0612, 0618
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job.v14']/class[@name='JobProxy14']/method[@name='cancel' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("cancel", "(I)V", "GetCancel_IHandler")]
		public virtual unsafe void Cancel (int jobId)
		{
			// The job id is a plain int passed by value, so no finally block or KeepAlive is
			// needed here, unlike the methods that pass objects.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (jobId);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("cancel.(I)V", this, __args);
		}

#pragma warning disable 0612, 0618
		/// <summary>
		/// Cached callback delegate for createPendingIntentFlags, built by
		/// GetCreatePendingIntentFlags_ZHandler.
		/// </summary>
		static Delegate? cb_createPendingIntentFlags_Z;
#pragma warning restore 0612, 0618
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job.v14']/class[@name='JobProxy14']/method[@name='createPendingIntentFlags' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("createPendingIntentFlags", "(Z)I", "GetCreatePendingIntentFlags_ZHandler")]
		protected virtual unsafe int CreatePendingIntentFlags (bool repeating)
		{
			// The Java boolean is passed by value; the int flags come straight back from the Java
			// method with no conversion.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (repeating);
			return _members.InstanceMethods.InvokeVirtualInt32Method ("createPendingIntentFlags.(Z)I", this, __args);
		}

#pragma warning disable 0612, 0618
		/// <summary>
		/// Cached callback delegate for the getPendingIntent overload that takes a request and a
		/// boolean.
		/// </summary>
		static Delegate? cb_getPendingIntent_Lcom_evernote_android_job_JobRequest_Z;
#pragma warning restore 0612, 0618
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job.v14']/class[@name='JobProxy14']/method[@name='getPendingIntent' and count(parameter)=2 and parameter[1][@type='com.evernote.android.job.JobRequest'] and parameter[2][@type='boolean']]"
		[global::Android.Runtime.Register ("getPendingIntent", "(Lcom/evernote/android/job/JobRequest;Z)Landroid/app/PendingIntent;", "GetGetPendingIntent_Lcom_evernote_android_job_JobRequest_ZHandler")]
		protected virtual unsafe global::Android.App.PendingIntent? GetPendingIntent (global::Com.Evernote.Android.Job.JobRequest? request, bool repeating)
		{
			// Only request is an object, so it alone is kept alive; repeating is copied by value
			// into the argument slot.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((request == null) ? IntPtr.Zero : ((global::Java.Lang.Object) request).Handle);
				__args [1] = new JniArgumentValue (repeating);
				// The name.signature string picks this overload among the three Java
				// getPendingIntent methods; the JNI signature, not the C# parameter list, decides
				// which Java method runs.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getPendingIntent.(Lcom/evernote/android/job/JobRequest;Z)Landroid/app/PendingIntent;", this, __args);
				// The returned PendingIntent local reference is taken over by the wrapper; a null
				// Java result becomes null.
				return global::Java.Lang.Object.GetObject<global::Android.App.PendingIntent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (request);
			}
		}

#pragma warning disable 0612, 0618
		/// <summary>
		/// Cached callback delegate for the getPendingIntent overload that takes a request and int
		/// flags.
		/// </summary>
		static Delegate? cb_getPendingIntent_Lcom_evernote_android_job_JobRequest_I;
#pragma warning restore 0612, 0618
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job.v14']/class[@name='JobProxy14']/method[@name='getPendingIntent' and count(parameter)=2 and parameter[1][@type='com.evernote.android.job.JobRequest'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("getPendingIntent", "(Lcom/evernote/android/job/JobRequest;I)Landroid/app/PendingIntent;", "GetGetPendingIntent_Lcom_evernote_android_job_JobRequest_IHandler")]
		protected virtual unsafe global::Android.App.PendingIntent? GetPendingIntent (global::Com.Evernote.Android.Job.JobRequest? request, int flags)
		{
			// Same marshalling as the boolean overload; the int flags are passed through
			// unchanged, so the Java method decides how they are used.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((request == null) ? IntPtr.Zero : ((global::Java.Lang.Object) request).Handle);
				__args [1] = new JniArgumentValue (flags);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getPendingIntent.(Lcom/evernote/android/job/JobRequest;I)Landroid/app/PendingIntent;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.App.PendingIntent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (request);
			}
		}

#pragma warning disable 0612, 0618
		/// <summary>
		/// Cached callback delegate for the four-argument getPendingIntent overload that takes a
		/// job id rather than a request.
		/// </summary>
		static Delegate? cb_getPendingIntent_IZLandroid_os_Bundle_I;
#pragma warning restore 0612, 0618
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job.v14']/class[@name='JobProxy14']/method[@name='getPendingIntent' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='boolean'] and parameter[3][@type='android.os.Bundle'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("getPendingIntent", "(IZLandroid/os/Bundle;I)Landroid/app/PendingIntent;", "GetGetPendingIntent_IZLandroid_os_Bundle_IHandler")]
		protected virtual unsafe global::Android.App.PendingIntent? GetPendingIntent (int jobId, bool exact, global::Android.OS.Bundle? transientExtras, int flags)
		{
			// Three of the four arguments are primitives; only transientExtras is an object
			// handle, and it may be null.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (jobId);
				__args [1] = new JniArgumentValue (exact);
				__args [2] = new JniArgumentValue ((transientExtras == null) ? IntPtr.Zero : ((global::Java.Lang.Object) transientExtras).Handle);
				__args [3] = new JniArgumentValue (flags);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getPendingIntent.(IZLandroid/os/Bundle;I)Landroid/app/PendingIntent;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.App.PendingIntent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// transientExtras is the only managed object whose raw handle was placed in the
				// argument array, so it is the only one kept alive.
				GC.KeepAlive (transientExtras);
			}
		}

#pragma warning disable 0612, 0618
		/// <summary>
		/// Cached callback delegate for getTriggerAtMillis.
		/// </summary>
		static Delegate? cb_getTriggerAtMillis_Lcom_evernote_android_job_JobRequest_;
#pragma warning restore 0612, 0618
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job.v14']/class[@name='JobProxy14']/method[@name='getTriggerAtMillis' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.JobRequest']]"
		[global::Android.Runtime.Register ("getTriggerAtMillis", "(Lcom/evernote/android/job/JobRequest;)J", "GetGetTriggerAtMillis_Lcom_evernote_android_job_JobRequest_Handler")]
		protected virtual unsafe long GetTriggerAtMillis (global::Com.Evernote.Android.Job.JobRequest? request)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((request == null) ? IntPtr.Zero : ((global::Java.Lang.Object) request).Handle);
				// The J in the signature is a Java long, read back through the Int64 invoke as a
				// C# long with no narrowing.
				return _members.InstanceMethods.InvokeVirtualInt64Method ("getTriggerAtMillis.(Lcom/evernote/android/job/JobRequest;)J", this, __args);
			} finally {
				GC.KeepAlive (request);
			}
		}

#pragma warning disable 0612, 0618
		/// <summary>
		/// Cached callback delegate for getType(boolean).
		/// </summary>
		static Delegate? cb_getType_Z;
#pragma warning restore 0612, 0618
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job.v14']/class[@name='JobProxy14']/method[@name='getType' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("getType", "(Z)I", "GetGetType_ZHandler")]
		protected virtual unsafe int GetType (bool wakeup)
		{
			// This GetType takes a bool and so sits beside object.GetType(); the constructors call
			// GetType() with no argument, which still resolves to the System.Type method.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (wakeup);
			return _members.InstanceMethods.InvokeVirtualInt32Method ("getType.(Z)I", this, __args);
		}

#pragma warning disable 0612, 0618
		/// <summary>
		/// Cached callback delegate for isPlatformJobScheduled.
		/// </summary>
		static Delegate? cb_isPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_;
#pragma warning restore 0612, 0618
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job.v14']/class[@name='JobProxy14']/method[@name='isPlatformJobScheduled' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.JobRequest']]"
		[global::Android.Runtime.Register ("isPlatformJobScheduled", "(Lcom/evernote/android/job/JobRequest;)Z", "GetIsPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_Handler")]
		public virtual unsafe bool IsPlatformJobScheduled (global::Com.Evernote.Android.Job.JobRequest? request)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((request == null) ? IntPtr.Zero : ((global::Java.Lang.Object) request).Handle);
				// The Java boolean result is returned directly, so the answer comes from the Java
				// method or a managed override reached through it.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isPlatformJobScheduled.(Lcom/evernote/android/job/JobRequest;)Z", this, __args);
			} finally {
				GC.KeepAlive (request);
			}
		}

#pragma warning disable 0612, 0618
		/// <summary>
		/// Cached callback delegate for plantOneOff.
		/// </summary>
		static Delegate? cb_plantOneOff_Lcom_evernote_android_job_JobRequest_;
#pragma warning restore 0612, 0618
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job.v14']/class[@name='JobProxy14']/method[@name='plantOneOff' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.JobRequest']]"
		[global::Android.Runtime.Register ("plantOneOff", "(Lcom/evernote/android/job/JobRequest;)V", "GetPlantOneOff_Lcom_evernote_android_job_JobRequest_Handler")]
		public virtual unsafe void PlantOneOff (global::Com.Evernote.Android.Job.JobRequest? request)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((request == null) ? IntPtr.Zero : ((global::Java.Lang.Object) request).Handle);
				// The Java side does the scheduling; this wrapper adds no checks, so a null
				// request is passed to Java as a null reference.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("plantOneOff.(Lcom/evernote/android/job/JobRequest;)V", this, __args);
			} finally {
				GC.KeepAlive (request);
			}
		}

#pragma warning disable 0612, 0618
		/// <summary>
		/// Cached callback delegate for plantOneOffExact, which takes the request, an AlarmManager
		/// and a PendingIntent.
		/// </summary>
		static Delegate? cb_plantOneOffExact_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_;
#pragma warning restore 0612, 0618
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job.v14']/class[@name='JobProxy14']/method[@name='plantOneOffExact' and count(parameter)=3 and parameter[1][@type='com.evernote.android.job.JobRequest'] and parameter[2][@type='android.app.AlarmManager'] and parameter[3][@type='android.app.PendingIntent']]"
		[global::Android.Runtime.Register ("plantOneOffExact", "(Lcom/evernote/android/job/JobRequest;Landroid/app/AlarmManager;Landroid/app/PendingIntent;)V", "GetPlantOneOffExact_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_Handler")]
		protected virtual unsafe void PlantOneOffExact (global::Com.Evernote.Android.Job.JobRequest? request, global::Android.App.AlarmManager? alarmManager, global::Android.App.PendingIntent? pendingIntent)
		{
			// All three arguments are object handles, and each may be null; each is released to
			// the collector only in the finally block.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((request == null) ? IntPtr.Zero : ((global::Java.Lang.Object) request).Handle);
				__args [1] = new JniArgumentValue ((alarmManager == null) ? IntPtr.Zero : ((global::Java.Lang.Object) alarmManager).Handle);
				__args [2] = new JniArgumentValue ((pendingIntent == null) ? IntPtr.Zero : ((global::Java.Lang.Object) pendingIntent).Handle);
				// Dispatched virtually, so a Java subclass override of plantOneOffExact runs
				// instead of the base method.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("plantOneOffExact.(Lcom/evernote/android/job/JobRequest;Landroid/app/AlarmManager;Landroid/app/PendingIntent;)V", this, __args);
			} finally {
				// All three wrappers are kept alive until after the call, because the argument
				// array holds only their raw handles.
				GC.KeepAlive (request);
				GC.KeepAlive (alarmManager);
				GC.KeepAlive (pendingIntent);
			}
		}

#pragma warning disable 0612, 0618
		/// <summary>
		/// Cached callback delegate for plantOneOffFlexSupport, with the same three arguments as
		/// plantOneOffExact.
		/// </summary>
		static Delegate? cb_plantOneOffFlexSupport_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_;
#pragma warning restore 0612, 0618
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job.v14']/class[@name='JobProxy14']/method[@name='plantOneOffFlexSupport' and count(parameter)=3 and parameter[1][@type='com.evernote.android.job.JobRequest'] and parameter[2][@type='android.app.AlarmManager'] and parameter[3][@type='android.app.PendingIntent']]"
		[global::Android.Runtime.Register ("plantOneOffFlexSupport", "(Lcom/evernote/android/job/JobRequest;Landroid/app/AlarmManager;Landroid/app/PendingIntent;)V", "GetPlantOneOffFlexSupport_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_Handler")]
		protected virtual unsafe void PlantOneOffFlexSupport (global::Com.Evernote.Android.Job.JobRequest? request, global::Android.App.AlarmManager? alarmManager, global::Android.App.PendingIntent? pendingIntent)
		{
			// Marshalled exactly like plantOneOffExact; only the Java method name in the lookup
			// string differs.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((request == null) ? IntPtr.Zero : ((global::Java.Lang.Object) request).Handle);
				__args [1] = new JniArgumentValue ((alarmManager == null) ? IntPtr.Zero : ((global::Java.Lang.Object) alarmManager).Handle);
				__args [2] = new JniArgumentValue ((pendingIntent == null) ? IntPtr.Zero : ((global::Java.Lang.Object) pendingIntent).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("plantOneOffFlexSupport.(Lcom/evernote/android/job/JobRequest;Landroid/app/AlarmManager;Landroid/app/PendingIntent;)V", this, __args);
			} finally {
				GC.KeepAlive (request);
				GC.KeepAlive (alarmManager);
				GC.KeepAlive (pendingIntent);
			}
		}

#pragma warning disable 0612, 0618
		/// <summary>
		/// Cached callback delegate for plantOneOffInexact, the third method with the request,
		/// AlarmManager and PendingIntent shape.
		/// </summary>
		static Delegate? cb_plantOneOffInexact_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_;
#pragma warning restore 0612, 0618
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job.v14']/class[@name='JobProxy14']/method[@name='plantOneOffInexact' and count(parameter)=3 and parameter[1][@type='com.evernote.android.job.JobRequest'] and parameter[2][@type='android.app.AlarmManager'] and parameter[3][@type='android.app.PendingIntent']]"
		[global::Android.Runtime.Register ("plantOneOffInexact", "(Lcom/evernote/android/job/JobRequest;Landroid/app/AlarmManager;Landroid/app/PendingIntent;)V", "GetPlantOneOffInexact_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_Handler")]
		protected virtual unsafe void PlantOneOffInexact (global::Com.Evernote.Android.Job.JobRequest? request, global::Android.App.AlarmManager? alarmManager, global::Android.App.PendingIntent? pendingIntent)
		{
			// Same three-handle marshalling and KeepAlive pattern as the exact and flex-support
			// variants.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((request == null) ? IntPtr.Zero : ((global::Java.Lang.Object) request).Handle);
				__args [1] = new JniArgumentValue ((alarmManager == null) ? IntPtr.Zero : ((global::Java.Lang.Object) alarmManager).Handle);
				__args [2] = new JniArgumentValue ((pendingIntent == null) ? IntPtr.Zero : ((global::Java.Lang.Object) pendingIntent).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("plantOneOffInexact.(Lcom/evernote/android/job/JobRequest;Landroid/app/AlarmManager;Landroid/app/PendingIntent;)V", this, __args);
			} finally {
				GC.KeepAlive (request);
				GC.KeepAlive (alarmManager);
				GC.KeepAlive (pendingIntent);
			}
		}

#pragma warning disable 0612, 0618
		/// <summary>
		/// Cached callback delegate for plantPeriodic.
		/// </summary>
		static Delegate? cb_plantPeriodic_Lcom_evernote_android_job_JobRequest_;
#pragma warning restore 0612, 0618
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job.v14']/class[@name='JobProxy14']/method[@name='plantPeriodic' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.JobRequest']]"
		[global::Android.Runtime.Register ("plantPeriodic", "(Lcom/evernote/android/job/JobRequest;)V", "GetPlantPeriodic_Lcom_evernote_android_job_JobRequest_Handler")]
		public virtual unsafe void PlantPeriodic (global::Com.Evernote.Android.Job.JobRequest? request)
		{
			// Only the request crosses to Java; any AlarmManager or PendingIntent the periodic
			// path uses is chosen on the Java side.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((request == null) ? IntPtr.Zero : ((global::Java.Lang.Object) request).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("plantPeriodic.(Lcom/evernote/android/job/JobRequest;)V", this, __args);
			} finally {
				GC.KeepAlive (request);
			}
		}

#pragma warning disable 0612, 0618
		/// <summary>
		/// Cached callback delegate for plantPeriodicFlexSupport.
		/// </summary>
		static Delegate? cb_plantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_;
#pragma warning restore 0612, 0618
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job.v14']/class[@name='JobProxy14']/method[@name='plantPeriodicFlexSupport' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.JobRequest']]"
		[global::Android.Runtime.Register ("plantPeriodicFlexSupport", "(Lcom/evernote/android/job/JobRequest;)V", "GetPlantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_Handler")]
		public virtual unsafe void PlantPeriodicFlexSupport (global::Com.Evernote.Android.Job.JobRequest? request)
		{
			// Same single-request marshalling as plantPeriodic, aimed at the flex-support Java
			// method.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((request == null) ? IntPtr.Zero : ((global::Java.Lang.Object) request).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("plantPeriodicFlexSupport.(Lcom/evernote/android/job/JobRequest;)V", this, __args);
			} finally {
				GC.KeepAlive (request);
			}
		}

		/// <summary>
		/// Named in the Register attribute on the AlarmManager getter; the runtime calls it when
		/// binding a subclass override to Java.
		/// </summary>
		private static  Delegate? GetGetAlarmManagerHandler ()
		{
			// Builds the delegate on first request and returns the same instance afterward;
			// JNINativeWrapper.CreateDelegate wraps the static method so that managed exceptions
			// are handled before they reach Java.
			if (cb_getAlarmManager == null)
				cb_getAlarmManager = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAlarmManager);
			return cb_getAlarmManager;
		}

		/// <summary>
		/// Entry point for Java calls to getAlarmManager: finds the managed peer, reads the
		/// property (which a subclass may override) and hands the result back as a JNI handle.
		/// </summary>
		static IntPtr n_GetAlarmManager (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the this reference belongs to the JNI caller; the
			// null-forgiving operator assumes a peer exists for every object that reaches this
			// callback.
			global::Com.Evernote.Android.Job.V14.JobProxy14 __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.V14.JobProxy14> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Java receives a new local reference that it owns; a null property value becomes a
			// null Java reference.
			return JNIEnv.ToLocalJniHandle (__this.AlarmManager);
		}

		/// <summary>
		/// Handler factory for cancel(int), cached in cb_cancel_I.
		/// </summary>
		private static  Delegate? GetCancel_IHandler ()
		{
			if (cb_cancel_I == null)
				cb_cancel_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_Cancel_I);
			return cb_cancel_I;
		}

		/// <summary>
		/// Java's int job id arrives unchanged and goes straight to the virtual Cancel, so a
		/// managed override handles it.
		/// </summary>
		static void n_Cancel_I (IntPtr jnienv, IntPtr native__this, int jobId)
		{
			global::Com.Evernote.Android.Job.V14.JobProxy14 __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.V14.JobProxy14> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Cancel (jobId);
		}

		/// <summary>
		/// Handler factory for createPendingIntentFlags, cached in cb_createPendingIntentFlags_Z.
		/// </summary>
		private static  Delegate? GetCreatePendingIntentFlags_ZHandler ()
		{
			if (cb_createPendingIntentFlags_Z == null)
				cb_createPendingIntentFlags_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_I) n_CreatePendingIntentFlags_Z);
			return cb_createPendingIntentFlags_Z;
		}

		/// <summary>
		/// Returns the managed override's int to Java as it is.
		/// </summary>
		static int n_CreatePendingIntentFlags_Z (IntPtr jnienv, IntPtr native__this, bool repeating)
		{
			global::Com.Evernote.Android.Job.V14.JobProxy14 __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.V14.JobProxy14> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.CreatePendingIntentFlags (repeating);
		}

		/// <summary>
		/// Handler factory for the request-and-boolean getPendingIntent overload.
		/// </summary>
		private static  Delegate? GetGetPendingIntent_Lcom_evernote_android_job_JobRequest_ZHandler ()
		{
			if (cb_getPendingIntent_Lcom_evernote_android_job_JobRequest_Z == null)
				cb_getPendingIntent_Lcom_evernote_android_job_JobRequest_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZ_L) n_GetPendingIntent_Lcom_evernote_android_job_JobRequest_Z);
			return cb_getPendingIntent_Lcom_evernote_android_job_JobRequest_Z;
		}

		/// <summary>
		/// Entry point for Java calls to the request-and-boolean overload; picks the matching C#
		/// overload by argument types.
		/// </summary>
		static IntPtr n_GetPendingIntent_Lcom_evernote_android_job_JobRequest_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_request, bool repeating)
		{
			global::Com.Evernote.Android.Job.V14.JobProxy14 __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.V14.JobProxy14> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The request handle is borrowed from the caller, not owned; a null Java request gives
			// a null managed request.
			global::Com.Evernote.Android.Job.JobRequest? request = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest> (native_request, JniHandleOwnership.DoNotTransfer);
			// The PendingIntent comes back to Java as a new local reference; null becomes a null
			// reference.
			return JNIEnv.ToLocalJniHandle (__this.GetPendingIntent (request, repeating));
		}

		/// <summary>
		/// Handler factory for the request-and-int-flags getPendingIntent overload.
		/// </summary>
		private static  Delegate? GetGetPendingIntent_Lcom_evernote_android_job_JobRequest_IHandler ()
		{
			if (cb_getPendingIntent_Lcom_evernote_android_job_JobRequest_I == null)
				cb_getPendingIntent_Lcom_evernote_android_job_JobRequest_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_L) n_GetPendingIntent_Lcom_evernote_android_job_JobRequest_I);
			return cb_getPendingIntent_Lcom_evernote_android_job_JobRequest_I;
		}

		/// <summary>
		/// Entry point for the request-and-flags overload; the int selects the C# overload with an
		/// int second parameter.
		/// </summary>
		static IntPtr n_GetPendingIntent_Lcom_evernote_android_job_JobRequest_I (IntPtr jnienv, IntPtr native__this, IntPtr native_request, int flags)
		{
			global::Com.Evernote.Android.Job.V14.JobProxy14 __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.V14.JobProxy14> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Evernote.Android.Job.JobRequest? request = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest> (native_request, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetPendingIntent (request, flags));
		}

		/// <summary>
		/// Handler factory for the four-argument getPendingIntent overload.
		/// </summary>
		private static  Delegate? GetGetPendingIntent_IZLandroid_os_Bundle_IHandler ()
		{
			if (cb_getPendingIntent_IZLandroid_os_Bundle_I == null)
				cb_getPendingIntent_IZLandroid_os_Bundle_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIZLI_L) n_GetPendingIntent_IZLandroid_os_Bundle_I);
			return cb_getPendingIntent_IZLandroid_os_Bundle_I;
		}

		/// <summary>
		/// Entry point for the four-argument overload; only transientExtras needs wrapping, the
		/// other three are primitives.
		/// </summary>
		static IntPtr n_GetPendingIntent_IZLandroid_os_Bundle_I (IntPtr jnienv, IntPtr native__this, int jobId, bool exact, IntPtr native_transientExtras, int flags)
		{
			global::Com.Evernote.Android.Job.V14.JobProxy14 __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.V14.JobProxy14> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// transientExtras is borrowed from the Java caller and may be null.
			global::Android.OS.Bundle? transientExtras = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_transientExtras, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetPendingIntent (jobId, exact, transientExtras, flags));
		}

		/// <summary>
		/// Handler factory for getTriggerAtMillis.
		/// </summary>
		private static  Delegate? GetGetTriggerAtMillis_Lcom_evernote_android_job_JobRequest_Handler ()
		{
			if (cb_getTriggerAtMillis_Lcom_evernote_android_job_JobRequest_ == null)
				cb_getTriggerAtMillis_Lcom_evernote_android_job_JobRequest_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_J) n_GetTriggerAtMillis_Lcom_evernote_android_job_JobRequest_);
			return cb_getTriggerAtMillis_Lcom_evernote_android_job_JobRequest_;
		}

		/// <summary>
		/// Returns the managed override's long to Java unchanged.
		/// </summary>
		static long n_GetTriggerAtMillis_Lcom_evernote_android_job_JobRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_request)
		{
			global::Com.Evernote.Android.Job.V14.JobProxy14 __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.V14.JobProxy14> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Evernote.Android.Job.JobRequest? request = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest> (native_request, JniHandleOwnership.DoNotTransfer);
			return __this.GetTriggerAtMillis (request);
		}

		/// <summary>
		/// Handler factory for getType(boolean).
		/// </summary>
		private static  Delegate? GetGetType_ZHandler ()
		{
			if (cb_getType_Z == null)
				cb_getType_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_I) n_GetType_Z);
			return cb_getType_Z;
		}

		/// <summary>
		/// Calls the bool overload of GetType, never object.GetType(), because an argument is
		/// passed.
		/// </summary>
		static int n_GetType_Z (IntPtr jnienv, IntPtr native__this, bool wakeup)
		{
			global::Com.Evernote.Android.Job.V14.JobProxy14 __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.V14.JobProxy14> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.GetType (wakeup);
		}

		/// <summary>
		/// Handler factory for isPlatformJobScheduled.
		/// </summary>
		private static  Delegate? GetIsPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_Handler ()
		{
			if (cb_isPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_ == null)
				cb_isPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_IsPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_);
			return cb_isPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_;
		}

		/// <summary>
		/// Entry point that wraps the borrowed request and returns the managed override's boolean
		/// to Java.
		/// </summary>
		static bool n_IsPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_request)
		{
			global::Com.Evernote.Android.Job.V14.JobProxy14 __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.V14.JobProxy14> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Evernote.Android.Job.JobRequest? request = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest> (native_request, JniHandleOwnership.DoNotTransfer);
			return __this.IsPlatformJobScheduled (request);
		}

		/// <summary>
		/// Handler factory for plantOneOff.
		/// </summary>
		private static  Delegate? GetPlantOneOff_Lcom_evernote_android_job_JobRequest_Handler ()
		{
			if (cb_plantOneOff_Lcom_evernote_android_job_JobRequest_ == null)
				cb_plantOneOff_Lcom_evernote_android_job_JobRequest_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_PlantOneOff_Lcom_evernote_android_job_JobRequest_);
			return cb_plantOneOff_Lcom_evernote_android_job_JobRequest_;
		}

		/// <summary>
		/// Entry point for plantOneOff; wraps the borrowed request and returns nothing to Java.
		/// </summary>
		static void n_PlantOneOff_Lcom_evernote_android_job_JobRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_request)
		{
			global::Com.Evernote.Android.Job.V14.JobProxy14 __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.V14.JobProxy14> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Evernote.Android.Job.JobRequest? request = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest> (native_request, JniHandleOwnership.DoNotTransfer);
			__this.PlantOneOff (request);
		}

		/// <summary>
		/// Handler factory for plantOneOffExact; all three object arguments share one marshalling
		/// delegate type.
		/// </summary>
		private static  Delegate? GetPlantOneOffExact_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_Handler ()
		{
			if (cb_plantOneOffExact_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_ == null)
				cb_plantOneOffExact_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_PlantOneOffExact_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_);
			return cb_plantOneOffExact_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_;
		}

		/// <summary>
		/// Entry point for plantOneOffExact; each of the three handles is borrowed from the caller
		/// and wrapped separately.
		/// </summary>
		static void n_PlantOneOffExact_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_request, IntPtr native_alarmManager, IntPtr native_pendingIntent)
		{
			global::Com.Evernote.Android.Job.V14.JobProxy14 __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.V14.JobProxy14> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Each wrapper may be null when Java passed a null argument; the managed method
			// receives them as they are.
			global::Com.Evernote.Android.Job.JobRequest? request = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest> (native_request, JniHandleOwnership.DoNotTransfer);
			global::Android.App.AlarmManager? alarmManager = global::Java.Lang.Object.GetObject<global::Android.App.AlarmManager> (native_alarmManager, JniHandleOwnership.DoNotTransfer);
			global::Android.App.PendingIntent? pendingIntent = global::Java.Lang.Object.GetObject<global::Android.App.PendingIntent> (native_pendingIntent, JniHandleOwnership.DoNotTransfer);
			__this.PlantOneOffExact (request, alarmManager, pendingIntent);
		}

		/// <summary>
		/// Handler factory for plantOneOffFlexSupport.
		/// </summary>
		private static  Delegate? GetPlantOneOffFlexSupport_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_Handler ()
		{
			if (cb_plantOneOffFlexSupport_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_ == null)
				cb_plantOneOffFlexSupport_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_PlantOneOffFlexSupport_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_);
			return cb_plantOneOffFlexSupport_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_;
		}

		/// <summary>
		/// Entry point for plantOneOffFlexSupport; same three borrowed wrappers as the exact
		/// variant.
		/// </summary>
		static void n_PlantOneOffFlexSupport_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_request, IntPtr native_alarmManager, IntPtr native_pendingIntent)
		{
			global::Com.Evernote.Android.Job.V14.JobProxy14 __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.V14.JobProxy14> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Evernote.Android.Job.JobRequest? request = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest> (native_request, JniHandleOwnership.DoNotTransfer);
			global::Android.App.AlarmManager? alarmManager = global::Java.Lang.Object.GetObject<global::Android.App.AlarmManager> (native_alarmManager, JniHandleOwnership.DoNotTransfer);
			global::Android.App.PendingIntent? pendingIntent = global::Java.Lang.Object.GetObject<global::Android.App.PendingIntent> (native_pendingIntent, JniHandleOwnership.DoNotTransfer);
			__this.PlantOneOffFlexSupport (request, alarmManager, pendingIntent);
		}

		/// <summary>
		/// Handler factory for plantOneOffInexact.
		/// </summary>
		private static  Delegate? GetPlantOneOffInexact_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_Handler ()
		{
			if (cb_plantOneOffInexact_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_ == null)
				cb_plantOneOffInexact_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_PlantOneOffInexact_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_);
			return cb_plantOneOffInexact_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_;
		}

		/// <summary>
		/// Entry point for plantOneOffInexact; same three borrowed wrappers as the exact variant.
		/// </summary>
		static void n_PlantOneOffInexact_Lcom_evernote_android_job_JobRequest_Landroid_app_AlarmManager_Landroid_app_PendingIntent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_request, IntPtr native_alarmManager, IntPtr native_pendingIntent)
		{
			global::Com.Evernote.Android.Job.V14.JobProxy14 __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.V14.JobProxy14> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Evernote.Android.Job.JobRequest? request = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest> (native_request, JniHandleOwnership.DoNotTransfer);
			global::Android.App.AlarmManager? alarmManager = global::Java.Lang.Object.GetObject<global::Android.App.AlarmManager> (native_alarmManager, JniHandleOwnership.DoNotTransfer);
			global::Android.App.PendingIntent? pendingIntent = global::Java.Lang.Object.GetObject<global::Android.App.PendingIntent> (native_pendingIntent, JniHandleOwnership.DoNotTransfer);
			__this.PlantOneOffInexact (request, alarmManager, pendingIntent);
		}

		/// <summary>
		/// Handler factory for plantPeriodic.
		/// </summary>
		private static  Delegate? GetPlantPeriodic_Lcom_evernote_android_job_JobRequest_Handler ()
		{
			if (cb_plantPeriodic_Lcom_evernote_android_job_JobRequest_ == null)
				cb_plantPeriodic_Lcom_evernote_android_job_JobRequest_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_PlantPeriodic_Lcom_evernote_android_job_JobRequest_);
			return cb_plantPeriodic_Lcom_evernote_android_job_JobRequest_;
		}

		/// <summary>
		/// Entry point for plantPeriodic; wraps the borrowed request and calls the managed
		/// override.
		/// </summary>
		static void n_PlantPeriodic_Lcom_evernote_android_job_JobRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_request)
		{
			global::Com.Evernote.Android.Job.V14.JobProxy14 __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.V14.JobProxy14> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Evernote.Android.Job.JobRequest? request = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest> (native_request, JniHandleOwnership.DoNotTransfer);
			__this.PlantPeriodic (request);
		}

		/// <summary>
		/// Handler factory for plantPeriodicFlexSupport.
		/// </summary>
		private static  Delegate? GetPlantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_Handler ()
		{
			if (cb_plantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_ == null)
				cb_plantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_PlantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_);
			return cb_plantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_;
		}

		/// <summary>
		/// Entry point for plantPeriodicFlexSupport; wraps the borrowed request and calls the
		/// managed override.
		/// </summary>
		static void n_PlantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_request)
		{
			global::Com.Evernote.Android.Job.V14.JobProxy14 __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.V14.JobProxy14> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Evernote.Android.Job.JobRequest? request = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.JobRequest> (native_request, JniHandleOwnership.DoNotTransfer);
			__this.PlantPeriodicFlexSupport (request);
		}

		/// <summary>
		/// Reads and writes the Java field mCat directly; no Java getter or setter runs, so
		/// subclasses see the raw field.
		/// </summary>
		[global::Android.Runtime.Register ("mCat")]
		protected unsafe global::Com.Evernote.Android.Job.Util.JobCat MCat {
			get {
				// The field is identified by name and JNI type joined with a dot, the same key
				// format the method lookups use.
				const string __id = "mCat.Lcom/evernote/android/job/util/JobCat;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// The field value arrives as a local reference that the wrapper takes over; the
				// property is not marked nullable, but this call returns null when the field is
				// null.
				return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.Util.JobCat> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "mCat.Lcom/evernote/android/job/util/JobCat;";
				// A fresh local reference is made so the value has a JNI handle for the setter;
				// null becomes a null reference.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					// The Java field keeps its own reference after SetValue, so this temporary
					// local one is freed even when setting fails.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Reads and writes the Java field mContext directly, in the same way as MCat.
		/// </summary>
		[global::Android.Runtime.Register ("mContext")]
		protected unsafe global::Android.Content.Context? MContext {
			get {
				const string __id = "mContext.Landroid/content/Context;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Android.Content.Context> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Same temporary local reference pattern as the MCat setter, released in the finally
			// block.
			set {
				const string __id = "mContext.Landroid/content/Context;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Shared by every instance: it maps this managed type to the Java class by name and looks
		/// up, then caches, the method and field IDs keyed by the name.signature strings used
		/// above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evernote/android/job/v14/JobProxy14", typeof (JobProxy14));
	}
}
