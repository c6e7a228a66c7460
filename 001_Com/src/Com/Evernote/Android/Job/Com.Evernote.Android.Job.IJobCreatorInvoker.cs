/*
 * Wraps a Java object that implements the JobCreator interface, so managed code can call it as
 * IJobCreator. It also routes Java calls to create on managed implementations back into .NET. The
 * constructor first checks the handle's class with Validate, then keeps a global reference to the
 * object's runtime class. Create resolves its method ID against that class once and caches it, and
 * Dispose releases the global reference. n_Create is the reverse path: it turns the Java string
 * into a .NET string and the managed Job into a local JNI handle.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Android.Runtime;
using Java.Interop;

namespace Com.Evernote.Android.Job {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evernote.android.job']/interface[@name='JobCreator']"
	[global::Android.Runtime.Register ("com/evernote/android/job/JobCreator", DoNotGenerateAcw=true)]
	internal class IJobCreatorInvoker : global::Java.Lang.Object, global::Com.Evernote.Android.Job.IJobCreator {
		/// <summary>
		/// Global reference to the wrapped object's concrete Java class, not the interface. It is
		/// per instance, backs ThresholdClass and method lookup, and is zero after Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Class handle of the JobCreator interface itself; Validate tests incoming handles against
		/// it.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evernote/android/job/JobCreator", typeof (IJobCreatorInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute ("Trimming", "IL2057", Justification = "https://github.com/xamarin/xamarin-android/issues/6418")]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute ("Trimming", "IL2057", Justification = "https://github.com/xamarin/xamarin-android/issues/6418")]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute ("Trimming", "IL2057", Justification = "https://github.com/xamarin/xamarin-android/issues/6418")]
		public static new global::Com.Evernote.Android.Job.IJobCreator? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.IJobCreator> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor binds the handle, so an object that does not implement
		/// JobCreator fails with InvalidCastException. The message names the object's actual Java
		/// class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.evernote.android.job.JobCreator"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deleting the global reference and then zeroing the field makes a second Dispose skip
			// the delete.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IJobCreatorInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which is promoted to a global one so it
			// outlives the current JNI frame. The local copy is then deleted at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_create_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetCreate_Ljava_lang_String_Handler ()
		{
			if (cb_create_Ljava_lang_String_ == null)
				cb_create_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Create_Ljava_lang_String_);
			return cb_create_Ljava_lang_String_;
		}

		static IntPtr n_Create_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evernote.Android.Job.IJobCreator __this = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.IJobCreator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the Java string without taking ownership of its handle, which stays Java's.
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			var __ret = __this.Create (p0);
			// Java receives a new local reference to the managed Job's Java object.
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for create, cached per instance because it is resolved against this instance's
		/// class_ref; it stays zero until the first call.
		/// </summary>
		IntPtr id_create_Ljava_lang_String_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/interface[@name='JobCreator']/method[@name='create' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute ("Trimming", "IL2057", Justification = "https://github.com/xamarin/xamarin-android/issues/6418")]
		public unsafe global::Com.Evernote.Android.Job.Job? Create (string? p0)
		{
			if (id_create_Ljava_lang_String_ == IntPtr.Zero)
				id_create_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "create", "(Ljava/lang/String;)Lcom/evernote/android/job/Job;");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			// CallObjectMethod dispatches on the Java object. The Job wrapper takes over the
			// returned local reference.
			global::Com.Evernote.Android.Job.Job __ret = global::Java.Lang.Object.GetObject<global::Com.Evernote.Android.Job.Job> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_create_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef)!;
			// The argument string's local reference is released after the call; the returned Job
			// does not depend on it.
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

	}
}
