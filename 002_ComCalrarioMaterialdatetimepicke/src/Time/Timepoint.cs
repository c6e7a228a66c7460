/*
 * Binds a Java time class and its nested Java enum TYPE to managed code, exposing no fields or
 * methods of either beyond the peer plumbing. Each class has its own static XAPeerMembers, keyed
 * to its Java class name. The runtime uses it to find the class handle and to compare types when
 * it chooses how to dispatch calls.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Calrario.Materialdatetimepicker.Time {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='Timepoint']"
	[global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/time/Timepoint", DoNotGenerateAcw=true)]
	public partial class Timepoint : global::Java.Lang.Object {

		// Metadata.xml XPath class reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='Timepoint.TYPE']"
		[global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/time/Timepoint$TYPE", DoNotGenerateAcw=true)]
		public sealed partial class TYPE : global::Java.Lang.Enum {

			/// <summary>
			/// Keyed to the nested Java class, whose JNI name joins the outer and inner names with
			/// $.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/calrario/materialdatetimepicker/time/Timepoint$TYPE", typeof (TYPE));

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				// Class handle that, with ThresholdType, lets the runtime decide whether a call
				// can skip virtual dispatch.
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Internal: managed code cannot create TYPE values, which only come from Java.
			/// </summary>
			internal TYPE (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

		}

		/// <summary>
		/// Timepoint's own lookup table, kept apart from TYPE's because the nested and outer
		/// classes each resolve their own JNI class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calrario/materialdatetimepicker/time/Timepoint", typeof (Timepoint));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Same threshold pair as TYPE's, but pointing at the outer Java class.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Protected, so Timepoint objects come only from Java or from a managed subclass wrapping
		/// an existing handle.
		/// </summary>
		protected Timepoint (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

	}
}
