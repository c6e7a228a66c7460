/*
 * Wraps the Java JobCat class for JNI use and adds nothing beyond the peer plumbing shared by the
 * other wrappers.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evernote.Android.Job.Util {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.evernote.android.job.util']/class[@name='JobCat']"
	[global::Android.Runtime.Register ("com/evernote/android/job/util/JobCat", DoNotGenerateAcw=true)]
	public partial class JobCat : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evernote/android/job/util/JobCat", typeof (JobCat));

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
		/// Protected, so only subclasses or the runtime wrap an existing Java JobCat; no public way
		/// to create one is offered.
		/// </summary>
		protected JobCat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

	}
}
