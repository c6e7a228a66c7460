/*
 * Makes the Java accessibility helper nested in MonthView usable from .NET, so managed code can
 * call its methods and Java can call managed overrides of them. Each Java method has two halves. A
 * managed method forwards the call over JNI through the shared _members table. A static n_
 * callback is what Java invokes; it finds the managed peer for the Java object and calls the
 * virtual managed method, so an override in a subclass runs. The Register attribute on each method
 * names a handler getter that builds the callback delegate on first use and caches it. A
 * forwarding method needs a live Java handle, which the constructors set up.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Calrario.Materialdatetimepicker.Date {
	public abstract partial class MonthView {

		[Register ("com/calrario/materialdatetimepicker/date/MonthView$MonthViewTouchHelper", DoNotGenerateAcw=true)]
		protected internal partial class MonthViewTouchHelper : global::AndroidX.CustomView.Widget.ExploreByTouchHelper {

			/// <summary>
			/// Fulfils the abstract ExploreByTouchHelper member by passing the caller's id list to
			/// GetVisibleVirtualViewsGen, so overriding that method, in managed code or in Java,
			/// decides what ends up in the list.
			/// </summary>
			protected override void GetVisibleVirtualViews (global::System.Collections.Generic.IList<global::Java.Lang.Integer> p0)
			{
				GetVisibleVirtualViewsGen (p0);
			}

			/// <summary>
			/// Handle of the Java class object for this nested type. It is owned by _members, so
			/// callers use it without freeing it.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Gives the runtime the member table that every JNI lookup on this type goes through.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// ThresholdClass and ThresholdType name the Java class and the managed type this
			/// wrapper binds, for the runtime to compare with an instance's actual type.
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
			/// Used by the runtime to wrap a Java helper that already exists. transfer says whether
			/// this wrapper takes over the given reference.
			/// </summary>
			protected MonthViewTouchHelper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// One table per managed type maps the Java class name to JNI method and field lookups.
			/// Each forwarding call passes its name-and-signature key to it, and the resolved IDs
			/// are cached there.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/calrario/materialdatetimepicker/date/MonthView$MonthViewTouchHelper", typeof (MonthViewTouchHelper));

			/// <summary>
			/// Creates a new Java helper bound to the given month view and host view, then ties
			/// this managed object to it.
			/// </summary>
			[Register (".ctor", "(Lcom/calrario/materialdatetimepicker/date/MonthView;Landroid/view/View;)V", "")]
			public unsafe MonthViewTouchHelper (global::Com.Calrario.Materialdatetimepicker.Date.MonthView __self, global::Android.Views.View host) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// The JNI signature is built at run time from the JNI name of the enclosing
				// MonthView type. It selects the Java constructor that takes the outer instance
				// followed by a View. If it does not match the Java class, StartCreateInstance
				// cannot find the constructor.
				var __id = "(L" + global::Android.Runtime.JNIEnv.GetJniName (typeof (MonthViewTouchHelper).DeclaringType) + ";Landroid/view/View;)V";
				// A nonzero Handle means the Java object already exists, as when Java created it
				// and the runtime is attaching this managed peer, so a second Java instance must
				// not be made.
				if (Handle != IntPtr.Zero)
					return;

				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					// A null argument is sent as a null JNI reference instead of being
					// dereferenced.
					__args [0] = new JniArgumentValue ((__self == null) ? IntPtr.Zero : ((global::Java.Lang.Object) __self).Handle);
					__args [1] = new JniArgumentValue ((host == null) ? IntPtr.Zero : ((global::Java.Lang.Object) host).Handle);
					// StartCreateInstance creates or allocates the Java object for GetType(),
					// SetHandle takes over the returned local reference, and FinishCreateInstance
					// completes construction with the same signature and arguments. These three
					// calls must stay in this order.
					var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
				} finally {
					// KeepAlive keeps the argument wrappers reachable until the JNI calls that use
					// their raw handles have finished, so a collection cannot release them
					// mid-call.
					global::System.GC.KeepAlive (__self);
					global::System.GC.KeepAlive (host);
				}
			}

			/// <summary>
			/// Cached delegate for the Java-to-managed callback. It stays null until the handler
			/// getter below first runs.
			/// </summary>
			static Delegate? cb_clearFocusedVirtualView;
#pragma warning disable 0169
			/// <summary>
			/// Named in the Register attribute of ClearFocusedVirtualView. The runtime uses it when
			/// wiring native methods for a managed subclass; it builds the wrapper delegate once
			/// and then reuses it.
			/// </summary>
			static Delegate GetClearFocusedVirtualViewHandler ()
			{
				if (cb_clearFocusedVirtualView == null)
					cb_clearFocusedVirtualView = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ClearFocusedVirtualView);
				return cb_clearFocusedVirtualView;
			}

			/// <summary>
			/// Entry point that Java calls. It resolves the managed peer for the Java this
			/// reference without taking ownership of it, then dispatches through the virtual method
			/// so a managed override runs.
			/// </summary>
			static void n_ClearFocusedVirtualView (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthView.MonthViewTouchHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				__this.ClearFocusedVirtualView ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Calls the Java clearFocusedVirtualView on this helper. It takes no arguments, so
			/// nothing needs keeping alive.
			/// </summary>
			[Register ("clearFocusedVirtualView", "()V", "GetClearFocusedVirtualViewHandler")]
			public virtual unsafe void ClearFocusedVirtualView ()
			{
				// The id joins the Java method name and its JNI signature with a dot; _members
				// uses this key to find the method ID and cache it.
				const string __id = "clearFocusedVirtualView.()V";
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
				} finally {
				}
			}

			static Delegate? cb_getItemBounds_ILandroid_graphics_Rect_;
#pragma warning disable 0169
			static Delegate GetGetItemBounds_ILandroid_graphics_Rect_Handler ()
			{
				if (cb_getItemBounds_ILandroid_graphics_Rect_ == null)
					cb_getItemBounds_ILandroid_graphics_Rect_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIL_V) n_GetItemBounds_ILandroid_graphics_Rect_);
				return cb_getItemBounds_ILandroid_graphics_Rect_;
			}

			/// <summary>
			/// The rect wrapper refers to the same Java Rect the caller passed, so bounds written
			/// by a managed override reach Java directly.
			/// </summary>
			static void n_GetItemBounds_ILandroid_graphics_Rect_ (IntPtr jnienv, IntPtr native__this, int day, IntPtr native_rect)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthView.MonthViewTouchHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var rect = global::Java.Lang.Object.GetObject<global::Android.Graphics.Rect> (native_rect, JniHandleOwnership.DoNotTransfer)!;
				__this.GetItemBounds (day, rect);
			}
#pragma warning restore 0169

			/// <summary>
			/// Asks Java to fill rect with the bounds of the given day. A null rect is sent as a
			/// null reference, and what then happens depends on the Java implementation.
			/// </summary>
			[Register ("getItemBounds", "(ILandroid/graphics/Rect;)V", "GetGetItemBounds_ILandroid_graphics_Rect_Handler")]
			protected virtual unsafe void GetItemBounds (int day, global::Android.Graphics.Rect? rect)
			{
				const string __id = "getItemBounds.(ILandroid/graphics/Rect;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					__args [0] = new JniArgumentValue (day);
					__args [1] = new JniArgumentValue ((rect == null) ? IntPtr.Zero : ((global::Java.Lang.Object) rect).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (rect);
				}
			}

			static Delegate? cb_getItemDescription_I;
#pragma warning disable 0169
			static Delegate GetGetItemDescription_IHandler ()
			{
				if (cb_getItemDescription_I == null)
					cb_getItemDescription_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_GetItemDescription_I);
				return cb_getItemDescription_I;
			}

			/// <summary>
			/// The managed CharSequence result is converted to a new local reference, which Java
			/// receives as the return value. A null result becomes a null reference.
			/// </summary>
			static IntPtr n_GetItemDescription_I (IntPtr jnienv, IntPtr native__this, int day)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthView.MonthViewTouchHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return CharSequence.ToLocalJniHandle (__this.GetItemDescriptionFormatted (day));
			}
#pragma warning restore 0169

			/// <summary>
			/// Returns the Java description for a day as a CharSequence, so any text styling is
			/// kept.
			/// </summary>
			[Register ("getItemDescription", "(I)Ljava/lang/CharSequence;", "GetGetItemDescription_IHandler")]
			protected virtual unsafe global::Java.Lang.ICharSequence? GetItemDescriptionFormatted (int day)
			{
				const string __id = "getItemDescription.(I)Ljava/lang/CharSequence;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (day);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					// TransferLocalRef hands the returned local reference to the wrapper, which
					// frees it later. A null return gives null.
					return global::Java.Lang.Object.GetObject<global::Java.Lang.ICharSequence> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Plain-string form of GetItemDescriptionFormatted. The ?. operator carries a null
			/// description through as null, and ToString drops any styling spans.
			/// </summary>
			protected string? GetItemDescription(int day) => GetItemDescriptionFormatted (day)?.ToString ();

			static Delegate? cb_getVirtualViewAt_FF;
#pragma warning disable 0169
			static Delegate GetGetVirtualViewAt_FFHandler ()
			{
				if (cb_getVirtualViewAt_FF == null)
					cb_getVirtualViewAt_FF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFF_I) n_GetVirtualViewAt_FF);
				return cb_getVirtualViewAt_FF;
			}

			/// <summary>
			/// Java calls this with view coordinates to find the virtual view under the point. The
			/// int result goes back to Java unchanged.
			/// </summary>
			static int n_GetVirtualViewAt_FF (IntPtr jnienv, IntPtr native__this, float x, float y)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthView.MonthViewTouchHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return __this.GetVirtualViewAt (x, y);
			}
#pragma warning restore 0169

			/// <summary>
			/// Forwards the hit test to the Java getVirtualViewAt and returns its virtual view id
			/// as it is.
			/// </summary>
			[Register ("getVirtualViewAt", "(FF)I", "GetGetVirtualViewAt_FFHandler")]
			protected override unsafe int GetVirtualViewAt (float x, float y)
			{
				const string __id = "getVirtualViewAt.(FF)I";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					__args [0] = new JniArgumentValue (x);
					__args [1] = new JniArgumentValue (y);
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
					return __rm;
				} finally {
				}
			}

			static Delegate? cb_getVisibleVirtualViewsGen_Ljava_util_List_;
#pragma warning disable 0169
			static Delegate GetGetVisibleVirtualViewsGen_Ljava_util_List_Handler ()
			{
				if (cb_getVisibleVirtualViewsGen_Ljava_util_List_ == null)
					cb_getVisibleVirtualViewsGen_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_GetVisibleVirtualViewsGen_Ljava_util_List_);
				return cb_getVisibleVirtualViewsGen_Ljava_util_List_;
			}

			/// <summary>
			/// The incoming Java list is wrapped as a JavaList over the same Java object, so ids
			/// that a managed override adds go into the list Java passed.
			/// </summary>
			static void n_GetVisibleVirtualViewsGen_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_virtualViewIds)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthView.MonthViewTouchHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var virtualViewIds = global::Android.Runtime.JavaList<global::Java.Lang.Integer>.FromJniHandle (native_virtualViewIds, JniHandleOwnership.DoNotTransfer)!;
				__this.GetVisibleVirtualViewsGen (virtualViewIds);
			}
#pragma warning restore 0169

			/// <summary>
			/// Hands the id list to the Java getVisibleVirtualViewsGen of this helper.
			/// </summary>
			[Register ("getVisibleVirtualViewsGen", "(Ljava/util/List;)V", "GetGetVisibleVirtualViewsGen_Ljava_util_List_Handler")]
			protected virtual unsafe void GetVisibleVirtualViewsGen (global::System.Collections.Generic.IList<global::Java.Lang.Integer>? virtualViewIds)
			{
				const string __id = "getVisibleVirtualViewsGen.(Ljava/util/List;)V";
				// ToLocalJniHandle produces a local reference to a Java list for the managed one.
				// The finally block deletes it, so repeated calls do not fill the local reference
				// table.
				IntPtr native_virtualViewIds = global::Android.Runtime.JavaList<global::Java.Lang.Integer>.ToLocalJniHandle (virtualViewIds);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_virtualViewIds);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_virtualViewIds);
					global::System.GC.KeepAlive (virtualViewIds);
				}
			}

			static Delegate? cb_onPerformActionForVirtualView_IILandroid_os_Bundle_;
#pragma warning disable 0169
			static Delegate GetOnPerformActionForVirtualView_IILandroid_os_Bundle_Handler ()
			{
				if (cb_onPerformActionForVirtualView_IILandroid_os_Bundle_ == null)
					cb_onPerformActionForVirtualView_IILandroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIL_Z) n_OnPerformActionForVirtualView_IILandroid_os_Bundle_);
				return cb_onPerformActionForVirtualView_IILandroid_os_Bundle_;
			}

			/// <summary>
			/// The Bundle is not null-forgiven because an action can arrive without arguments. The
			/// boolean goes back to Java as the result of the action.
			/// </summary>
			static bool n_OnPerformActionForVirtualView_IILandroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, int virtualViewId, int action, IntPtr native_arguments)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthView.MonthViewTouchHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var arguments = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_arguments, JniHandleOwnership.DoNotTransfer);
				bool __ret = __this.OnPerformActionForVirtualView (virtualViewId, action, arguments);
				return __ret;
			}
#pragma warning restore 0169

			/// <summary>
			/// Forwards an accessibility action on one virtual view to Java, passing the action
			/// code and the optional arguments unchanged. The result is Java's boolean.
			/// </summary>
			[Register ("onPerformActionForVirtualView", "(IILandroid/os/Bundle;)Z", "GetOnPerformActionForVirtualView_IILandroid_os_Bundle_Handler")]
			protected override unsafe bool OnPerformActionForVirtualView (int virtualViewId, int action, global::Android.OS.Bundle? arguments)
			{
				const string __id = "onPerformActionForVirtualView.(IILandroid/os/Bundle;)Z";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [3];
					__args [0] = new JniArgumentValue (virtualViewId);
					__args [1] = new JniArgumentValue (action);
					__args [2] = new JniArgumentValue ((arguments == null) ? IntPtr.Zero : ((global::Java.Lang.Object) arguments).Handle);
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
					return __rm;
				} finally {
					global::System.GC.KeepAlive (arguments);
				}
			}

			static Delegate? cb_onPopulateNodeForVirtualView_ILandroidx_core_view_accessibility_AccessibilityNodeInfoCompat_;
#pragma warning disable 0169
			static Delegate GetOnPopulateNodeForVirtualView_ILandroidx_core_view_accessibility_AccessibilityNodeInfoCompat_Handler ()
			{
				if (cb_onPopulateNodeForVirtualView_ILandroidx_core_view_accessibility_AccessibilityNodeInfoCompat_ == null)
					cb_onPopulateNodeForVirtualView_ILandroidx_core_view_accessibility_AccessibilityNodeInfoCompat_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIL_V) n_OnPopulateNodeForVirtualView_ILandroidx_core_view_accessibility_AccessibilityNodeInfoCompat_);
				return cb_onPopulateNodeForVirtualView_ILandroidx_core_view_accessibility_AccessibilityNodeInfoCompat_;
			}

			/// <summary>
			/// Java passes the node to be filled in for one virtual view. The wrapper refers to
			/// that same node, so properties set by an override reach the framework.
			/// </summary>
			static void n_OnPopulateNodeForVirtualView_ILandroidx_core_view_accessibility_AccessibilityNodeInfoCompat_ (IntPtr jnienv, IntPtr native__this, int virtualViewId, IntPtr native_node)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthView.MonthViewTouchHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var node = global::Java.Lang.Object.GetObject<global::AndroidX.Core.View.Accessibility.AccessibilityNodeInfoCompat> (native_node, JniHandleOwnership.DoNotTransfer)!;
				__this.OnPopulateNodeForVirtualView (virtualViewId, node);
			}
#pragma warning restore 0169

			/// <summary>
			/// Lets the Java implementation fill in node for the given virtual view id. node is
			/// kept alive until the call returns.
			/// </summary>
			[Register ("onPopulateNodeForVirtualView", "(ILandroidx/core/view/accessibility/AccessibilityNodeInfoCompat;)V", "GetOnPopulateNodeForVirtualView_ILandroidx_core_view_accessibility_AccessibilityNodeInfoCompat_Handler")]
			protected override unsafe void OnPopulateNodeForVirtualView (int virtualViewId, global::AndroidX.Core.View.Accessibility.AccessibilityNodeInfoCompat? node)
			{
				const string __id = "onPopulateNodeForVirtualView.(ILandroidx/core/view/accessibility/AccessibilityNodeInfoCompat;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					__args [0] = new JniArgumentValue (virtualViewId);
					__args [1] = new JniArgumentValue ((node == null) ? IntPtr.Zero : ((global::Java.Lang.Object) node).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (node);
				}
			}

			static Delegate? cb_setFocusedVirtualView_I;
#pragma warning disable 0169
			static Delegate GetSetFocusedVirtualView_IHandler ()
			{
				if (cb_setFocusedVirtualView_I == null)
					cb_setFocusedVirtualView_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetFocusedVirtualView_I);
				return cb_setFocusedVirtualView_I;
			}

			/// <summary>
			/// Java reaches a managed override of SetFocusedVirtualView through this callback,
			/// passing the id as it is.
			/// </summary>
			static void n_SetFocusedVirtualView_I (IntPtr jnienv, IntPtr native__this, int virtualViewId)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthView.MonthViewTouchHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				__this.SetFocusedVirtualView (virtualViewId);
			}
#pragma warning restore 0169

			/// <summary>
			/// Moves this helper's focus to one virtual view by id through Java.
			/// ClearFocusedVirtualView undoes it.
			/// </summary>
			[Register ("setFocusedVirtualView", "(I)V", "GetSetFocusedVirtualView_IHandler")]
			public virtual unsafe void SetFocusedVirtualView (int virtualViewId)
			{
				const string __id = "setFocusedVirtualView.(I)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (virtualViewId);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}

		}
	}
}
