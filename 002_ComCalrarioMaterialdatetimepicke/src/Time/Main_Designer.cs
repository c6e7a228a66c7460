/*
 * Exposes two Java views, RadialSelectorView and RadialTextsView, to managed code as Android View
 * subclasses whose members forward to the Java implementation over JNI. Each managed member writes
 * its arguments into a stack-allocated JniArgumentValue array and calls the Java method by name
 * and JNI signature through the class's static _members table. In the other direction, each Java
 * method that managed code may override has a static n_ callback, reached through a lazily cached
 * delegate named in the Register attribute. The callback finds the managed wrapper for the Java
 * this-handle and calls the virtual managed member, so a managed subclass override runs when Java
 * calls it. A view made from managed code first creates and binds its Java instance in the
 * constructor, and every later call goes to that bound instance.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace Com.Calrario.Materialdatetimepicker.Time {
  /// <summary>
  /// This draws the selection circle to show where the selector is currently aimed. It also  draws
  /// the dot in the center, as well as a line to connect the center with the selection.
  /// </summary>
  [global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/time/RadialSelectorView", DoNotGenerateAcw=true)]
  public partial class RadialSelectorView : global::Android.Views.View {

    /// <summary>
    /// Returns the JNI handle of the Java RadialSelectorView class, which _members resolves from
    /// the class name it was built with; it hides the View base class's own class_ref so lookups on
    /// this type use the subclass.
    /// </summary>
    internal static new IntPtr class_ref {
      get {
        return _members.JniPeerType.PeerReference.Handle;
      }
    }

    /// <summary>
    /// Hands the base Java.Lang.Object machinery this class's own member table, so that method IDs
    /// are looked up on RadialSelectorView rather than on android.view.View.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
    [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
    public override global::Java.Interop.JniPeerMembers JniPeerMembers {
      get { return _members; }
    }

    /// <summary>
    /// Reports the Java class this wrapper is bound to, taken from the same _members table as
    /// class_ref, so both always name the same class.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
    [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
    protected override IntPtr ThresholdClass {
      get { return _members.JniPeerType.PeerReference.Handle; }
    }

    /// <summary>
    /// Reports the managed type registered with _members, RadialSelectorView itself, as opposed to
    /// GetType(), which may be a managed subclass.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
    [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
    protected override global::System.Type ThresholdType {
      get { return _members.ManagedPeerType; }
    }

    /// <summary>
    /// Wraps a Java object that already exists instead of creating one; transfer tells the base
    /// class whether this wrapper now owns the passed reference and must release it.
    /// </summary>
    protected RadialSelectorView (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

    /// <summary>
    /// Cached delegate for the Java-to-managed getDisappearAnimator callback; it stays null until
    /// the runtime first asks for the handler.
    /// </summary>
    static Delegate? cb_getDisappearAnimator;
#pragma warning disable 0169
    /// <summary>
    /// Builds the callback delegate on first request and returns the same instance afterwards, so
    /// the delegate the Java side is registered with keeps being referenced by this static field.
    /// </summary>
    static Delegate GetGetDisappearAnimatorHandler ()
    {
      if (cb_getDisappearAnimator == null)
        cb_getDisappearAnimator = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetDisappearAnimator));
      return cb_getDisappearAnimator;
    }

    /// <summary>
    /// Entry point when Java calls getDisappearAnimator on this object: it looks up the managed
    /// wrapper without taking ownership of the this-handle, reads the virtual DisappearAnimator (so
    /// a managed override wins), and returns a fresh local reference that Java receives as the
    /// result.
    /// </summary>
    static IntPtr n_GetDisappearAnimator (IntPtr jnienv, IntPtr native__this)
    {
      return global::Android.Runtime.JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialSelectorView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!.DisappearAnimator);
    }
#pragma warning restore 0169

    // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialSelectorView']/method[@name='getDisappearAnimator' and count(parameter)=0]"
    public virtual unsafe global::Android.Animation.ObjectAnimator? DisappearAnimator {
      // Ties the getter to the Java method getDisappearAnimator with no arguments returning
      // ObjectAnimator, and names the handler method above that builds its callback.
      [global::Android.Runtime.Register ("getDisappearAnimator", "()Landroid/animation/ObjectAnimator;", "GetGetDisappearAnimatorHandler")]
      get {
        // The key joins the Java method name and its JNI signature; _members uses it to find and
        // cache the Java method ID, so both parts must match the Java method exactly.
        const string __id = "getDisappearAnimator.()Landroid/animation/ObjectAnimator;";
        // Passes null for the argument pointer because the Java method takes no parameters; the
        // call is dispatched virtually on the Java side.
        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
        // TransferLocalRef makes the returned wrapper own the local reference that the call
        // produced, so the reference is released here instead of leaking; a null Java result gives
        // null.
        return global::Java.Lang.Object.GetObject<global::Android.Animation.ObjectAnimator> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
      }
    }

    /// <summary>
    /// Cached delegate for the getReappearAnimator callback, filled in on first use just like the
    /// disappear one.
    /// </summary>
    static Delegate? cb_getReappearAnimator;
#pragma warning disable 0169
    /// <summary>
    /// Creates the reappear callback delegate once and returns the stored one on later calls.
    /// </summary>
    static Delegate GetGetReappearAnimatorHandler ()
    {
      if (cb_getReappearAnimator == null)
        cb_getReappearAnimator = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetReappearAnimator));
      return cb_getReappearAnimator;
    }

    /// <summary>
    /// Runs when Java asks for the reappear animator: it resolves the wrapper for native__this,
    /// reads the overridable ReappearAnimator property and converts the result to a local JNI
    /// handle for the Java caller.
    /// </summary>
    static IntPtr n_GetReappearAnimator (IntPtr jnienv, IntPtr native__this)
    {
      return global::Android.Runtime.JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialSelectorView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!.ReappearAnimator);
    }
#pragma warning restore 0169

    // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialSelectorView']/method[@name='getReappearAnimator' and count(parameter)=0]"
    public virtual unsafe global::Android.Animation.ObjectAnimator? ReappearAnimator {
      // Registers the getter under getReappearAnimator with the signature
      // ()Landroid/animation/ObjectAnimator;, which must stay identical to the key used inside the
      // getter.
      [global::Android.Runtime.Register ("getReappearAnimator", "()Landroid/animation/ObjectAnimator;", "GetGetReappearAnimatorHandler")]
      get {
        // Same name-plus-signature key scheme as the disappear getter, pointing at the reappear
        // method instead.
        const string __id = "getReappearAnimator.()Landroid/animation/ObjectAnimator;";
        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
        // The wrapper takes the call's local reference, so the caller gets a managed
        // ObjectAnimator or null without handling any JNI reference itself.
        return global::Java.Lang.Object.GetObject<global::Android.Animation.ObjectAnimator> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
      }
    }

    /// <summary>
    /// Cached delegate for the getDegreesFromCoords callback; the suffix mirrors the JNI signature
    /// float, float, boolean, Boolean[].
    /// </summary>
    static Delegate? cb_getDegreesFromCoords_FFZarrayLjava_lang_Boolean_;
#pragma warning disable 0169
    /// <summary>
    /// Lazily creates the delegate whose marshal type, _JniMarshal_PPFFZL_I, matches the callback's
    /// shape: env, this, two floats, a boolean and an object handle, returning int.
    /// </summary>
    static Delegate GetGetDegreesFromCoords_FFZarrayLjava_lang_Boolean_Handler ()
    {
      if (cb_getDegreesFromCoords_FFZarrayLjava_lang_Boolean_ == null)
        cb_getDegreesFromCoords_FFZarrayLjava_lang_Boolean_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPFFZL_I (n_GetDegreesFromCoords_FFZarrayLjava_lang_Boolean_));
      return cb_getDegreesFromCoords_FFZarrayLjava_lang_Boolean_;
    }

    /// <summary>
    /// Java-to-managed path for getDegreesFromCoords: the Java Boolean array becomes a managed
    /// array, the managed (possibly overridden) method runs, and any element it wrote is copied
    /// back into the Java array, so the array works as an in-out parameter in this direction too.
    /// </summary>
    static int n_GetDegreesFromCoords_FFZarrayLjava_lang_Boolean_ (IntPtr jnienv, IntPtr native__this, float pointX, float pointY, bool forceLegal, IntPtr native_isInnerCircle)
    {
      global::Com.Calrario.Materialdatetimepicker.Time.RadialSelectorView __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialSelectorView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
      // GetArray builds a managed Boolean[] from the Java array without taking ownership of
      // native_isInnerCircle; changes to it do not reach Java until the array is copied back.
      global::Java.Lang.Boolean[]? isInnerCircle = (global::Java.Lang.Boolean[]?) global::Android.Runtime.JNIEnv.GetArray (native_isInnerCircle, global::Android.Runtime.JniHandleOwnership.DoNotTransfer, typeof (global::Java.Lang.Boolean));
      int __ret = __this.GetDegreesFromCoords (pointX, pointY, forceLegal, isInnerCircle);
      // Copies the managed elements back into the Java array before returning, so a value written
      // at index 0 by the managed method is seen by the Java caller; a null array is skipped.
      if (isInnerCircle != null) global::Android.Runtime.JNIEnv.CopyArray (isInnerCircle, native_isInnerCircle);
      return __ret;
    }
#pragma warning restore 0169

    // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialSelectorView']/method[@name='getDegreesFromCoords' and count(parameter)=4 and parameter[1][@type='float'] and parameter[2][@type='float'] and parameter[3][@type='boolean'] and parameter[4][@type='java.lang.Boolean...']]"
    [global::Android.Runtime.Register ("getDegreesFromCoords", "(FFZ[Ljava/lang/Boolean;)I", "GetGetDegreesFromCoords_FFZarrayLjava_lang_Boolean_Handler")]
    public virtual unsafe int GetDegreesFromCoords (float pointX, float pointY, bool forceLegal, global::Java.Lang.Boolean[]? isInnerCircle)
    {
      // Lookup key for the Java method taking float, float, boolean and Boolean[] and returning
      // int.
      const string __id = "getDegreesFromCoords.(FFZ[Ljava/lang/Boolean;)I";
      // Makes a new Java array holding the managed elements, because the Java method can only read
      // and write a Java-side array.
      IntPtr native_isInnerCircle = global::Android.Runtime.JNIEnv.NewArray (isInnerCircle);
      // The try/finally ensures the copy-back and reference cleanup below run even when the Java
      // call throws.
      try {
        // Four slots, in Java parameter order: x, y, the forceLegal flag and the Java array
        // handle.
        JniArgumentValue* __args = stackalloc JniArgumentValue [4];
        __args [0] = new JniArgumentValue (pointX);
        __args [1] = new JniArgumentValue (pointY);
        __args [2] = new JniArgumentValue (forceLegal);
        __args [3] = new JniArgumentValue (native_isInnerCircle);
        // Returns the Java method's int result directly; it is produced before the finally block
        // copies the array back.
        var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
        return __rm;
      } finally {
        // Only a non-null managed array had a Java copy made from it, so only then is there
        // something to copy back and a local reference to delete.
        if (isInnerCircle != null) {
          // Copies whatever the Java method stored in the array back into the caller's managed
          // array; for example, a caller passing new Java.Lang.Boolean[1] reads the stored value
          // from isInnerCircle[0] after the call returns.
          global::Android.Runtime.JNIEnv.CopyArray (native_isInnerCircle, isInnerCircle);
          // Deletes the local reference made by NewArray; without this each call would use up a
          // JNI local reference slot until the thread returns to Java.
          global::Android.Runtime.JNIEnv.DeleteLocalRef (native_isInnerCircle);
        }
        // Keeps the managed array reachable until the Java call and copy-back are done.
        global::System.GC.KeepAlive (isInnerCircle);
      }
    }

    /// <summary>
    /// Cached delegate for the initialize callback; the suffix spells out its JNI parameter list
    /// Context, TimePickerController, boolean, boolean, int, boolean.
    /// </summary>
    static Delegate? cb_initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerController_ZZIZ;
#pragma warning disable 0169
    /// <summary>
    /// Creates the initialize callback delegate once, using a marshal type whose letters match two
    /// object handles, two booleans, an int and a boolean with a void return.
    /// </summary>
    static Delegate GetInitialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerController_ZZIZHandler ()
    {
      if (cb_initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerController_ZZIZ == null)
        cb_initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerController_ZZIZ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLLZZIZ_V (n_Initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerController_ZZIZ));
      return cb_initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerController_ZZIZ;
    }

    /// <summary>
    /// Runs when Java calls initialize: the context and controller handles are turned into managed
    /// wrappers without taking ownership (either may come out null), and the primitive flags and
    /// degrees pass through unchanged to the overridable Initialize.
    /// </summary>
    static void n_Initialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerController_ZZIZ (IntPtr jnienv, IntPtr native__this, IntPtr native_context, IntPtr native_controller, bool hasInnerCircle, bool disappearsOut, int selectionDegrees, bool isInnerCircle)
    {
      global::Com.Calrario.Materialdatetimepicker.Time.RadialSelectorView __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialSelectorView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
      global::Android.Content.Context? context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
      // The controller is wrapped as the managed ITimePickerController interface, so the managed
      // Initialize receives it through that interface type.
      global::Com.Calrario.Materialdatetimepicker.Time.ITimePickerController? controller = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.ITimePickerController> (native_controller, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
      __this.Initialize (context, controller, hasInnerCircle, disappearsOut, selectionDegrees, isInnerCircle);
    }
#pragma warning restore 0169

    // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialSelectorView']/method[@name='initialize' and count(parameter)=6 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.calrario.materialdatetimepicker.time.TimePickerController'] and parameter[3][@type='boolean'] and parameter[4][@type='boolean'] and parameter[5][@type='int'] and parameter[6][@type='boolean']]"
    [global::Android.Runtime.Register ("initialize", "(Landroid/content/Context;Lcom/calrario/materialdatetimepicker/time/TimePickerController;ZZIZ)V", "GetInitialize_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_time_TimePickerController_ZZIZHandler")]
    public virtual unsafe void Initialize (global::Android.Content.Context? context, global::Com.Calrario.Materialdatetimepicker.Time.ITimePickerController? controller, bool hasInnerCircle, bool disappearsOut, int selectionDegrees, bool isInnerCircle)
    {
      // The signature in this key fixes the argument order and types that the slots below must
      // follow.
      const string __id = "initialize.(Landroid/content/Context;Lcom/calrario/materialdatetimepicker/time/TimePickerController;ZZIZ)V";
      try {
        // Six slots, filled in exactly the Java parameter order; swapping two of the booleans
        // would compile yet pass the wrong flags to Java.
        JniArgumentValue* __args = stackalloc JniArgumentValue [6];
        __args [0] = new JniArgumentValue (context);
        __args [1] = new JniArgumentValue (controller);
        __args [2] = new JniArgumentValue (hasInnerCircle);
        __args [3] = new JniArgumentValue (disappearsOut);
        __args [4] = new JniArgumentValue (selectionDegrees);
        __args [5] = new JniArgumentValue (isInnerCircle);
        // Calls Java initialize with the context, controller, the two flags, the selection degrees
        // and the inner-circle flag.
        _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
      } finally {
        // Only the two object arguments carry JNI references tied to managed wrappers, so only
        // they are kept reachable until the call returns.
        global::System.GC.KeepAlive (context);
        global::System.GC.KeepAlive (controller);
      }
    }

    /// <summary>
    /// Cached delegate for the onDraw callback that Android's drawing pass reaches through the Java
    /// object.
    /// </summary>
    static Delegate? cb_onDraw_Landroid_graphics_Canvas_;
#pragma warning disable 0169
    /// <summary>
    /// Creates the onDraw callback delegate once; its marshal type takes env, this and one object
    /// handle and returns nothing.
    /// </summary>
    static Delegate GetOnDraw_Landroid_graphics_Canvas_Handler ()
    {
      if (cb_onDraw_Landroid_graphics_Canvas_ == null)
        cb_onDraw_Landroid_graphics_Canvas_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_OnDraw_Landroid_graphics_Canvas_));
      return cb_onDraw_Landroid_graphics_Canvas_;
    }

    /// <summary>
    /// Runs when Java calls onDraw on this view: the canvas handle is wrapped without taking
    /// ownership and passed to the managed OnDraw, so a managed subclass override is used in
    /// Android's drawing pass.
    /// </summary>
    static void n_OnDraw_Landroid_graphics_Canvas_ (IntPtr jnienv, IntPtr native__this, IntPtr native_canvas)
    {
      global::Com.Calrario.Materialdatetimepicker.Time.RadialSelectorView __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialSelectorView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
      global::Android.Graphics.Canvas? canvas = global::Java.Lang.Object.GetObject<global::Android.Graphics.Canvas> (native_canvas, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
      __this.OnDraw (canvas);
    }
#pragma warning restore 0169

    // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialSelectorView']/method[@name='onDraw' and count(parameter)=1 and parameter[1][@type='android.graphics.Canvas']]"
    [global::Android.Runtime.Register ("onDraw", "(Landroid/graphics/Canvas;)V", "GetOnDraw_Landroid_graphics_Canvas_Handler")]
    protected override unsafe void OnDraw (global::Android.Graphics.Canvas? canvas)
    {
      // Key for the Java onDraw taking an android.graphics.Canvas and returning void.
      const string __id = "onDraw.(Landroid/graphics/Canvas;)V";
      try {
        JniArgumentValue* __args = stackalloc JniArgumentValue [1];
        // The single slot holds the canvas, which may be null.
        __args [0] = new JniArgumentValue (canvas);
        // Invokes the Java onDraw on this view with the canvas.
        _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
      } finally {
        // Keeps the canvas wrapper reachable until Java has finished using it.
        global::System.GC.KeepAlive (canvas);
      }
    }

    /// <summary>
    /// Cached delegate for the setAnimationRadiusMultiplier callback taking one float.
    /// </summary>
    static Delegate? cb_setAnimationRadiusMultiplier_F;
#pragma warning disable 0169
    /// <summary>
    /// Creates the float-taking callback delegate once and returns the same instance on later
    /// requests.
    /// </summary>
    static Delegate GetSetAnimationRadiusMultiplier_FHandler ()
    {
      if (cb_setAnimationRadiusMultiplier_F == null)
        cb_setAnimationRadiusMultiplier_F = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPF_V (n_SetAnimationRadiusMultiplier_F));
      return cb_setAnimationRadiusMultiplier_F;
    }

    /// <summary>
    /// Runs when Java calls setAnimationRadiusMultiplier: the float goes straight to the managed
    /// virtual method, so a managed override sees Java's calls.
    /// </summary>
    static void n_SetAnimationRadiusMultiplier_F (IntPtr jnienv, IntPtr native__this, float animationRadiusMultiplier)
    {
      global::Com.Calrario.Materialdatetimepicker.Time.RadialSelectorView __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialSelectorView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
      __this.SetAnimationRadiusMultiplier (animationRadiusMultiplier);
    }
#pragma warning restore 0169

    // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialSelectorView']/method[@name='setAnimationRadiusMultiplier' and count(parameter)=1 and parameter[1][@type='float']]"
    [global::Android.Runtime.Register ("setAnimationRadiusMultiplier", "(F)V", "GetSetAnimationRadiusMultiplier_FHandler")]
    public virtual unsafe void SetAnimationRadiusMultiplier (float animationRadiusMultiplier)
    {
      // Unlike the methods taking objects, this one needs no try/finally, because a float holds no
      // reference that must be kept alive or released.
      const string __id = "setAnimationRadiusMultiplier.(F)V";
      JniArgumentValue* __args = stackalloc JniArgumentValue [1];
      // The multiplier is passed unchanged; this code sets no range on it.
      __args [0] = new JniArgumentValue (animationRadiusMultiplier);
      _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
    }

    /// <summary>
    /// Cached delegate for the setSelection callback taking an int and two booleans.
    /// </summary>
    static Delegate? cb_setSelection_IZZ;
#pragma warning disable 0169
    /// <summary>
    /// Creates the setSelection callback delegate once; its marshal type matches int, boolean,
    /// boolean with a void return.
    /// </summary>
    static Delegate GetSetSelection_IZZHandler ()
    {
      if (cb_setSelection_IZZ == null)
        cb_setSelection_IZZ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPIZZ_V (n_SetSelection_IZZ));
      return cb_setSelection_IZZ;
    }

    /// <summary>
    /// Runs when Java calls setSelection: the degrees and both flags go in the same order to the
    /// managed overridable SetSelection.
    /// </summary>
    static void n_SetSelection_IZZ (IntPtr jnienv, IntPtr native__this, int selectionDegrees, bool isInnerCircle, bool forceDrawDot)
    {
      global::Com.Calrario.Materialdatetimepicker.Time.RadialSelectorView __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialSelectorView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
      __this.SetSelection (selectionDegrees, isInnerCircle, forceDrawDot);
    }
#pragma warning restore 0169

    // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialSelectorView']/method[@name='setSelection' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='boolean'] and parameter[3][@type='boolean']]"
    [global::Android.Runtime.Register ("setSelection", "(IZZ)V", "GetSetSelection_IZZHandler")]
    public virtual unsafe void SetSelection (int selectionDegrees, bool isInnerCircle, bool forceDrawDot)
    {
      // Key for the Java setSelection with signature (IZZ)V, meaning int, boolean, boolean,
      // returning void.
      const string __id = "setSelection.(IZZ)V";
      // Three slots, in order degrees, inner-circle flag, force-draw-dot flag; the two booleans
      // share a type, so a swap would not be caught at compile time.
      JniArgumentValue* __args = stackalloc JniArgumentValue [3];
      __args [0] = new JniArgumentValue (selectionDegrees);
      __args [1] = new JniArgumentValue (isInnerCircle);
      __args [2] = new JniArgumentValue (forceDrawDot);
      // Calls the Java setSelection on this view; with only primitive arguments there is nothing
      // to keep alive afterwards.
      _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
    }

  }
}

namespace Com.Calrario.Materialdatetimepicker.Time {
  /// <summary>This draws the selection circle to show where the selector is currently aimed. It also  draws
  ///  the dot in the center, as well as a line to connect the center with the selection.</summary>
  [global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/time/RadialSelectorView", DoNotGenerateAcw=true)]
  public partial class RadialSelectorView {
    /// <summary>
    /// Single member table for RadialSelectorView, built from the Java class name and the managed
    /// type; every property, method and constructor of the class resolves its Java class and method
    /// IDs through it.
    /// </summary>
    static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/calrario/materialdatetimepicker/time/RadialSelectorView", typeof (RadialSelectorView));
  }
}

namespace Com.Calrario.Materialdatetimepicker.Time {
  // Metadata.xml XPath class reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialSelectorView']"
  [global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/time/RadialSelectorView", DoNotGenerateAcw=true)]
  public partial class RadialSelectorView : global::Android.Views.View {
    // Metadata.xml XPath constructor reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialSelectorView']/constructor[@name='RadialSelectorView' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
    [global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;)V", "")]
    public unsafe RadialSelectorView (global::Android.Content.Context? context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
    {
      // Handle is already set when this managed object is created for an existing Java instance;
      // returning then avoids making a second Java object for the same view.
      if (Handle != IntPtr.Zero)
        return;

      // The try/finally keeps context reachable while the Java constructor runs, even if creation
      // throws.
      try {
        JniArgumentValue* __args = stackalloc JniArgumentValue [1];
        __args [0] = new JniArgumentValue (context);
        // Allocates the Java object for GetType(), so a managed subclass gets its own Java class
        // rather than the base RadialSelectorView.
        var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
        // Binds the new Java object to this wrapper, which takes ownership of the local reference,
        // before the Java constructor runs, so callbacks made while constructing find this
        // wrapper.
        SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
        // Runs the Java constructor taking a Context on the object allocated above; it must come
        // after SetHandle, since it runs on the object bound there.
        _members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
      } finally {
        // Keeps the context wrapper reachable until construction is done.
        global::System.GC.KeepAlive (context);
      }
    }
  }
}

namespace Com.Calrario.Materialdatetimepicker.Time {
  /// <summary>This class draws the selected numbers around the radial of the radial picker</summary>
  [global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/time/RadialTextsView", DoNotGenerateAcw=true)]
  public partial class RadialTextsView : global::Android.Views.View {

    /// <summary>
    /// Returns the JNI handle of the Java RadialTextsView class held by this class's own member
    /// table, hiding the View base class's class_ref.
    /// </summary>
    internal static new IntPtr class_ref {
      get {
        return _members.JniPeerType.PeerReference.Handle;
      }
    }

    /// <summary>
    /// Gives the base machinery the RadialTextsView member table, so its methods are looked up on
    /// this Java class and not on View.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
    [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
    public override global::Java.Interop.JniPeerMembers JniPeerMembers {
      get { return _members; }
    }

    /// <summary>
    /// Same Java class handle as class_ref, read from the same _members table.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
    [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
    protected override IntPtr ThresholdClass {
      get { return _members.JniPeerType.PeerReference.Handle; }
    }

    /// <summary>
    /// The managed type registered with _members, which stays RadialTextsView even for a subclass
    /// instance.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
    [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
    protected override global::System.Type ThresholdType {
      get { return _members.ManagedPeerType; }
    }

    /// <summary>
    /// Wraps a Java RadialTextsView that already exists; transfer says whether this wrapper takes
    /// over the reference.
    /// </summary>
    protected RadialTextsView (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

    /// <summary>
    /// Cached getDisappearAnimator callback delegate for RadialTextsView, separate from the
    /// selector view's field of the same name.
    /// </summary>
    static Delegate? cb_getDisappearAnimator;
#pragma warning disable 0169
    /// <summary>
    /// Builds the delegate once and returns the stored one afterwards.
    /// </summary>
    static Delegate GetGetDisappearAnimatorHandler ()
    {
      if (cb_getDisappearAnimator == null)
        cb_getDisappearAnimator = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetDisappearAnimator));
      return cb_getDisappearAnimator;
    }

    /// <summary>
    /// When Java asks this text view for its disappear animator, it resolves the RadialTextsView
    /// wrapper and returns the overridable property's value as a new local reference.
    /// </summary>
    static IntPtr n_GetDisappearAnimator (IntPtr jnienv, IntPtr native__this)
    {
      return global::Android.Runtime.JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialTextsView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!.DisappearAnimator);
    }
#pragma warning restore 0169

    // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialTextsView']/method[@name='getDisappearAnimator' and count(parameter)=0]"
    public virtual unsafe global::Android.Animation.ObjectAnimator? DisappearAnimator {
      // Maps the getter to Java getDisappearAnimator on RadialTextsView; the handler name points
      // at this class's own factory method.
      [global::Android.Runtime.Register ("getDisappearAnimator", "()Landroid/animation/ObjectAnimator;", "GetGetDisappearAnimatorHandler")]
      get {
        // Method key resolved against the RadialTextsView class by this class's _members.
        const string __id = "getDisappearAnimator.()Landroid/animation/ObjectAnimator;";
        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
        // The wrapper takes ownership of the returned local reference; a null Java result becomes
        // null.
        return global::Java.Lang.Object.GetObject<global::Android.Animation.ObjectAnimator> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
      }
    }

    /// <summary>
    /// Cached getReappearAnimator callback delegate for the text view.
    /// </summary>
    static Delegate? cb_getReappearAnimator;
#pragma warning disable 0169
    /// <summary>
    /// Creates the reappear callback delegate on first use.
    /// </summary>
    static Delegate GetGetReappearAnimatorHandler ()
    {
      if (cb_getReappearAnimator == null)
        cb_getReappearAnimator = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetReappearAnimator));
      return cb_getReappearAnimator;
    }

    /// <summary>
    /// Java-to-managed path for getReappearAnimator on the text view, returning the managed
    /// property value as a local JNI handle.
    /// </summary>
    static IntPtr n_GetReappearAnimator (IntPtr jnienv, IntPtr native__this)
    {
      return global::Android.Runtime.JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialTextsView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!.ReappearAnimator);
    }
#pragma warning restore 0169

    // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialTextsView']/method[@name='getReappearAnimator' and count(parameter)=0]"
    public virtual unsafe global::Android.Animation.ObjectAnimator? ReappearAnimator {
      // Registers the getter under the same name and signature that the key inside it uses.
      [global::Android.Runtime.Register ("getReappearAnimator", "()Landroid/animation/ObjectAnimator;", "GetGetReappearAnimatorHandler")]
      get {
        // Key for the no-argument Java method returning ObjectAnimator.
        const string __id = "getReappearAnimator.()Landroid/animation/ObjectAnimator;";
        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
        // The returned animator wrapper owns the call's local reference.
        return global::Java.Lang.Object.GetObject<global::Android.Animation.ObjectAnimator> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
      }
    }

    /// <summary>
    /// Cached onDraw callback delegate for the text view.
    /// </summary>
    static Delegate? cb_onDraw_Landroid_graphics_Canvas_;
#pragma warning disable 0169
    /// <summary>
    /// Creates the onDraw callback delegate once.
    /// </summary>
    static Delegate GetOnDraw_Landroid_graphics_Canvas_Handler ()
    {
      if (cb_onDraw_Landroid_graphics_Canvas_ == null)
        cb_onDraw_Landroid_graphics_Canvas_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_OnDraw_Landroid_graphics_Canvas_));
      return cb_onDraw_Landroid_graphics_Canvas_;
    }

    /// <summary>
    /// Wraps the canvas without taking ownership and calls the managed OnDraw, so a managed
    /// subclass can draw when Android draws this view.
    /// </summary>
    static void n_OnDraw_Landroid_graphics_Canvas_ (IntPtr jnienv, IntPtr native__this, IntPtr native_canvas)
    {
      global::Com.Calrario.Materialdatetimepicker.Time.RadialTextsView __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialTextsView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
      global::Android.Graphics.Canvas? canvas = global::Java.Lang.Object.GetObject<global::Android.Graphics.Canvas> (native_canvas, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
      __this.OnDraw (canvas);
    }
#pragma warning restore 0169

    // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialTextsView']/method[@name='onDraw' and count(parameter)=1 and parameter[1][@type='android.graphics.Canvas']]"
    [global::Android.Runtime.Register ("onDraw", "(Landroid/graphics/Canvas;)V", "GetOnDraw_Landroid_graphics_Canvas_Handler")]
    protected override unsafe void OnDraw (global::Android.Graphics.Canvas? canvas)
    {
      // Key for onDraw taking a Canvas and returning void.
      const string __id = "onDraw.(Landroid/graphics/Canvas;)V";
      try {
        JniArgumentValue* __args = stackalloc JniArgumentValue [1];
        __args [0] = new JniArgumentValue (canvas);
        // Invokes the Java onDraw on this text view with the canvas.
        _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
      } finally {
        // Keeps the canvas wrapper reachable until the Java call returns.
        global::System.GC.KeepAlive (canvas);
      }
    }

    /// <summary>
    /// Cached delegate for the text view's setAnimationRadiusMultiplier callback.
    /// </summary>
    static Delegate? cb_setAnimationRadiusMultiplier_F;
#pragma warning disable 0169
    /// <summary>
    /// Creates the float-taking callback delegate on first request.
    /// </summary>
    static Delegate GetSetAnimationRadiusMultiplier_FHandler ()
    {
      if (cb_setAnimationRadiusMultiplier_F == null)
        cb_setAnimationRadiusMultiplier_F = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPF_V (n_SetAnimationRadiusMultiplier_F));
      return cb_setAnimationRadiusMultiplier_F;
    }

    /// <summary>
    /// Forwards a Java call of setAnimationRadiusMultiplier to the managed virtual method with the
    /// float unchanged.
    /// </summary>
    static void n_SetAnimationRadiusMultiplier_F (IntPtr jnienv, IntPtr native__this, float animationRadiusMultiplier)
    {
      global::Com.Calrario.Materialdatetimepicker.Time.RadialTextsView __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialTextsView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
      __this.SetAnimationRadiusMultiplier (animationRadiusMultiplier);
    }
#pragma warning restore 0169

    // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialTextsView']/method[@name='setAnimationRadiusMultiplier' and count(parameter)=1 and parameter[1][@type='float']]"
    [global::Android.Runtime.Register ("setAnimationRadiusMultiplier", "(F)V", "GetSetAnimationRadiusMultiplier_FHandler")]
    public virtual unsafe void SetAnimationRadiusMultiplier (float animationRadiusMultiplier)
    {
      // A lone float needs no keep-alive or cleanup, so there is no try/finally.
      const string __id = "setAnimationRadiusMultiplier.(F)V";
      JniArgumentValue* __args = stackalloc JniArgumentValue [1];
      __args [0] = new JniArgumentValue (animationRadiusMultiplier);
      // Calls the Java setAnimationRadiusMultiplier on this text view.
      _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
    }

    /// <summary>
    /// Cached delegate for the text view's setSelection callback, which takes a single int, unlike
    /// the selector view's three-argument form.
    /// </summary>
    static Delegate? cb_setSelection_I;
#pragma warning disable 0169
    /// <summary>
    /// Creates the int-taking callback delegate once.
    /// </summary>
    static Delegate GetSetSelection_IHandler ()
    {
      if (cb_setSelection_I == null)
        cb_setSelection_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_SetSelection_I));
      return cb_setSelection_I;
    }

    /// <summary>
    /// Forwards a Java call of setSelection(int) to the managed SetSelection, which is protected
    /// here, so only subclasses and this class can call it from managed code.
    /// </summary>
    static void n_SetSelection_I (IntPtr jnienv, IntPtr native__this, int selection)
    {
      global::Com.Calrario.Materialdatetimepicker.Time.RadialTextsView __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Time.RadialTextsView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
      __this.SetSelection (selection);
    }
#pragma warning restore 0169

    // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialTextsView']/method[@name='setSelection' and count(parameter)=1 and parameter[1][@type='int']]"
    [global::Android.Runtime.Register ("setSelection", "(I)V", "GetSetSelection_IHandler")]
    protected virtual unsafe void SetSelection (int selection)
    {
      // Key for the Java setSelection with signature (I)V.
      const string __id = "setSelection.(I)V";
      JniArgumentValue* __args = stackalloc JniArgumentValue [1];
      __args [0] = new JniArgumentValue (selection);
      // Calls Java setSelection with the one int; no references are involved.
      _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
    }

  }
}

namespace Com.Calrario.Materialdatetimepicker.Time {
  // Metadata.xml XPath class reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialTextsView']"
  [global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/time/RadialTextsView", DoNotGenerateAcw=true)]
  public partial class RadialTextsView {
    /// <summary>
    /// Member table for RadialTextsView, bound to its Java class name; all of the text view's Java
    /// calls and its constructor go through it.
    /// </summary>
    static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/calrario/materialdatetimepicker/time/RadialTextsView", typeof (RadialTextsView));
  }
}

namespace Com.Calrario.Materialdatetimepicker.Time {
  // Metadata.xml XPath class reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialTextsView']"
  [global::Android.Runtime.Register ("com/calrario/materialdatetimepicker/time/RadialTextsView", DoNotGenerateAcw=true)]
  public partial class RadialTextsView : global::Android.Views.View {
    // Metadata.xml XPath constructor reference: path="/api/package[@name='com.calrario.materialdatetimepicker.time']/class[@name='RadialTextsView']/constructor[@name='RadialTextsView' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
    [global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;)V", "")]
    public unsafe RadialTextsView (global::Android.Content.Context? context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
    {
      // A handle that is already set means this wrapper belongs to an existing Java object, so no
      // new one is created.
      if (Handle != IntPtr.Zero)
        return;

      // The finally below keeps context alive for the whole construction, including when it
      // throws.
      try {
        JniArgumentValue* __args = stackalloc JniArgumentValue [1];
        __args [0] = new JniArgumentValue (context);
        // Allocates a Java object of the class that matches the runtime managed type, which may be
        // a subclass.
        var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
        SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
        // Runs the Java constructor taking a Context only after SetHandle has bound the new object
        // to this wrapper.
        _members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
      } finally {
        // Keeps the context wrapper reachable until the Java constructor has returned.
        global::System.GC.KeepAlive (context);
      }
    }
  }
}
#pragma warning restore 1591
