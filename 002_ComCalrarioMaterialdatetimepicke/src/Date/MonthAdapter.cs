/*
 * Binds an abstract Android adapter class and its nested CalendarDay type to managed code.
 * CalendarDay exposes the Java object's day, month and year fields as int properties. Every get or
 * set goes straight to the Java field through JNI, so no value is held on the managed side. Both
 * classes offer only the handle constructor, so managed instances always wrap objects that exist
 * in Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Calrario.Materialdatetimepicker.Date {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='MonthAdapter']"
	[global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/date/MonthAdapter", DoNotGenerateAcw=true)]
	public abstract partial class MonthAdapter : global::Android.Widget.BaseAdapter {

		// Metadata.xml XPath class reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='MonthAdapter.CalendarDay']"
		[global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay", DoNotGenerateAcw=true)]
		public partial class CalendarDay : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='MonthAdapter.CalendarDay']/field[@name='day']"
			[Register ("day")]
			public int Day {
				get {
					const string __id = "day.I";

					// Each read fetches the Java field through JNI; no value is cached.
					var __v = _members.InstanceFields.GetInt32Value (__id, this);
					return __v;
				}
				set {
					const string __id = "day.I";

					// This setter checks no range, so whatever int is given, say 0 or 32, is
					// stored in the Java field as it is.
					_members.InstanceFields.SetValue (__id, this, value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='MonthAdapter.CalendarDay']/field[@name='month']"
			[Register ("month")]
			public int Month {
				get {
					const string __id = "month.I";

					// Reading and then writing, as in Month = Month + 1, makes two separate JNI
					// calls, so another writer can change the field in between.
					var __v = _members.InstanceFields.GetInt32Value (__id, this);
					return __v;
				}
				set {
					const string __id = "month.I";

					_members.InstanceFields.SetValue (__id, this, value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='MonthAdapter.CalendarDay']/field[@name='year']"
			[Register ("year")]
			public int Year {
				get {
					const string __id = "year.I";

					// Same field access as Day and Month, against the Java field year.
					var __v = _members.InstanceFields.GetInt32Value (__id, this);
					return __v;
				}
				set {
					const string __id = "year.I";

					_members.InstanceFields.SetValue (__id, this, value);
				}
			}

			/// <summary>
			/// Declared after the properties but initialized before any of them runs, since static
			/// initializers complete before the first instance exists.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay", typeof (CalendarDay));

			/// <summary>
			/// These attributes hide the plumbing from the debugger's variable view and from editor
			/// completion; they change nothing at run time.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				// Class handle the runtime uses, with ThresholdType, to choose between a direct
				// call and virtual dispatch.
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Protected: subclasses or the runtime wrap an existing Java CalendarDay, and there is
			/// no public constructor that makes one.
			/// </summary>
			protected CalendarDay (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

		}

		/// <summary>
		/// The outer adapter's own lookup table, separate from CalendarDay's, keyed to the outer
		/// Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calrario/materialdatetimepicker/date/MonthAdapter", typeof (MonthAdapter));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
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
		/// Protected, because MonthAdapter is abstract and is only built around an existing Java
		/// adapter, by a subclass or by the runtime.
		/// </summary>
		protected MonthAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

	}
}
