/*
 * Wraps a Java bundle object so that managed code can read and write boolean values by string key
 * through JNI. Each call turns the key into a temporary Java string and packs it with the value
 * into a stack array, in the order the Java signature gives. It then calls the Java method
 * virtually and frees the string in a finally block. Instances come either from the public
 * constructor, which makes a new Java object, or from Java, as Job.Params.Extras returns them.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evernote.Android.Job.Util.Support {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.evernote.android.job.util.support']/class[@name='PersistableBundleCompat']"
	[global::Android.Runtime.Register ("com/evernote/android/job/util/support/PersistableBundleCompat", DoNotGenerateAcw=true)]
	public sealed partial class PersistableBundleCompat : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evernote/android/job/util/support/PersistableBundleCompat", typeof (PersistableBundleCompat));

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
		/// Lets the runtime wrap bundles handed back by Java, such as the one Job.Params.Extras
		/// returns.
		/// </summary>
		internal PersistableBundleCompat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evernote.android.job.util.support']/class[@name='PersistableBundleCompat']/constructor[@name='PersistableBundleCompat' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe PersistableBundleCompat () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";

			// A non-zero handle means the Java object exists already and only the managed peer is
			// being built.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job.util.support']/class[@name='PersistableBundleCompat']/method[@name='getBoolean' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='boolean']]"
		[Register ("getBoolean", "(Ljava/lang/String;Z)Z", "")]
		public unsafe bool GetBoolean (string? key, bool defaultValue)
		{
			const string __id = "getBoolean.(Ljava/lang/String;Z)Z";
			// Creates a local reference to a new Java string; a null key is passed on as a null
			// reference.
			IntPtr native_key = JNIEnv.NewString (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// The order must match (String, boolean): the key comes first, then the fallback
				// value that is handed to the Java method.
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (defaultValue);
				var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Freed in finally so that the local reference does not leak when the Java call
				// throws.
				JNIEnv.DeleteLocalRef (native_key);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job.util.support']/class[@name='PersistableBundleCompat']/method[@name='putBoolean' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='boolean']]"
		[Register ("putBoolean", "(Ljava/lang/String;Z)V", "")]
		public unsafe void PutBoolean (string? key, bool value)
		{
			const string __id = "putBoolean.(Ljava/lang/String;Z)V";
			IntPtr native_key = JNIEnv.NewString (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// Same packing as GetBoolean: slot 0 holds the key and slot 1 the value, matching
				// (Ljava/lang/String;Z)V.
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
			}
		}

	}
}
