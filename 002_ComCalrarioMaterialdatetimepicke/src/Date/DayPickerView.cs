/*
 * Exposes a Java list view for a scrolling month-by-month day picker to .NET. It lets managed code
 * construct it, call its methods and read or write its protected fields through JNI, and it routes
 * Java calls to overridable methods into .NET overrides. Each bound method has four parts that
 * work together: a cached static delegate, a Get…Handler that builds that delegate on first use,
 * an n_ callback that Java invokes, and a public or protected virtual method that calls the Java
 * side. Both classes resolve every call and field by JNI name and signature through their own
 * static _members. The nested runnable binds a Java inner class whose constructor needs the outer
 * view.
 */
using System;
using Android.Content;
using Android.Icu.Util;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views.Accessibility;
using Android.Widget;
using Java.Interop;
using Java.Util;
using Android.Views;
using Java.Lang;
using Android.Views.Animations;
using AbsListView = Android.Widget.AbsListView;
using static Android.Icu.Util.ULocale;
using ICharSequence = Java.Lang.ICharSequence;



namespace Com.Calrario.Materialdatetimepicker.Date
{
    /// <summary>
    /// DoNotGenerateAcw tells the Android build that the Java class already exists, so no Java
    /// wrapper class is produced for this type itself. The class is abstract because
    /// CreateMonthAdapter has no body here, so any concrete managed subclass must supply it.
    /// OnScroll and OnScrollStateChanged implement the list scroll listener, and OnDateChanged
    /// implements the date-changed listener, by forwarding to Java.
    /// </summary>
    [global::Android.Runtime.Register("com/calrario/materialdatetimepicker/date/DayPickerView", DoNotGenerateAcw = true)]
    public abstract class DayPickerView : ListView, AbsListView.IOnScrollListener, DatePickerDialog.IOnDateChangedListener
    {
        /// <summary>
        /// Returns the JNI handle of the Java class object that _members resolved from the
        /// registered class name, hiding the ListView version with `new`.
        /// </summary>
        internal new static IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Overriding this makes every call the ListView base classes route through JniPeerMembers
        /// resolve against DayPickerView's Java class rather than ListView's.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        /// <summary>
        /// Used by the binding runtime, together with ThresholdType, to tell whether the managed
        /// object is exactly this bound type or a managed subclass of it.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Reports the managed type that _members was built for (DayPickerView), which is compared
        /// with the object's runtime type when deciding how to dispatch.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType
        {
            get
            {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Wraps a Java object that already exists, such as one passed into an n_ callback;
        /// transfer states whether this wrapper takes over the given JNI reference or only borrows
        /// it.
        /// </summary>
        protected DayPickerView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/constructor[@name='DayPickerView' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
        [Register(".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
        public unsafe DayPickerView(global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero Handle means a Java object is already attached to this managed peer, so
            // the constructor returns without creating a second Java instance.
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                // Two argument slots on the stack; they hold raw handles and stay valid only for
                // the duration of the constructor calls below.
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                // A null context or attribute set is passed to Java as a null reference
                // (IntPtr.Zero) rather than failing on the managed side.
                __args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
                __args[1] = new JniArgumentValue((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object)attrs).Handle);
                // Passing the runtime type lets a managed subclass be instantiated as its own Java
                // class instead of the base DayPickerView class, with the same constructor
                // signature.
                var __r = _members.InstanceMethods.StartCreateInstance("(Landroid/content/Context;Landroid/util/AttributeSet;)V", ((object)this).GetType(), __args);
                // The handle is attached before FinishCreateInstance, so any callback Java makes
                // during construction can already find this managed peer; TransferLocalRef hands
                // the local reference over to the wrapper.
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                // Runs the Java constructor with the same signature and arguments on the object
                // whose handle was just attached.
                _members.InstanceMethods.FinishCreateInstance("(Landroid/content/Context;Landroid/util/AttributeSet;)V", this, __args);
            }
            finally
            {
                // Only raw handles were put in the argument block, so these calls keep the managed
                // wrappers from being collected until the Java constructor has returned.
                global::System.GC.KeepAlive(context);
                global::System.GC.KeepAlive(attrs);
            }
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/constructor[@name='DayPickerView' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.calrario.materialdatetimepicker.date.DatePickerController']]"
        [Register(".ctor", "(Landroid/content/Context;Lcom/calrario/materialdatetimepicker/date/DatePickerController;)V", "")]
        public unsafe DayPickerView(global::Android.Content.Context context, global::Com.Calrario.Materialdatetimepicker.Date.IDatePickerController controller) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Same early return as the other constructor: an already attached Java object is not
            // created again.
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                // Two argument slots, this time for the context and the controller.
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
                // A null controller reaches the Java constructor as a null reference.
                __args[1] = new JniArgumentValue((controller == null) ? IntPtr.Zero : ((global::Java.Lang.Object)controller).Handle);
                // Uses the controller signature, so Java picks the constructor taking
                // DatePickerController instead of AttributeSet; a mismatch between this string and
                // the Java class makes the lookup fail at run time.
                var __r = _members.InstanceMethods.StartCreateInstance("(Landroid/content/Context;Lcom/calrario/materialdatetimepicker/date/DatePickerController;)V", ((object)this).GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("(Landroid/content/Context;Lcom/calrario/materialdatetimepicker/date/DatePickerController;)V", this, __args);
            }
            finally
            {
                // Keeps both arguments reachable until the Java constructor has finished with
                // their handles.
                global::System.GC.KeepAlive(context);
                global::System.GC.KeepAlive(controller);
            }
        }


        /// <summary>
        /// Cached marshalling delegate for getMostVisiblePosition; null until the runtime first
        /// asks for it, then reused for every later registration.
        /// </summary>
        static Delegate? cb_getMostVisiblePosition;
#pragma warning disable 0169
        /// <summary>
        /// Named in the Register attribute on the MostVisiblePosition getter; the runtime calls it
        /// when wiring Java's getMostVisiblePosition to a managed subclass override.
        /// </summary>
        static Delegate GetGetMostVisiblePositionHandler()
        {
            // Builds the delegate once; JNINativeWrapper.CreateDelegate wraps
            // n_GetMostVisiblePosition so that an exception thrown in managed code is handled by
            // the runtime rather than unwinding into Java.
            if (cb_getMostVisiblePosition is null)
                cb_getMostVisiblePosition = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_I) n_GetMostVisiblePosition);
            return cb_getMostVisiblePosition;
        }

        /// <summary>
        /// Entry point when Java calls getMostVisiblePosition on an object with a managed override:
        /// it finds the managed peer for the Java this and reads the property, so the override's
        /// value is returned to Java.
        /// </summary>
        private static int n_GetMostVisiblePosition(IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer borrows the Java reference; Java keeps ownership and the wrapper does
            // not release it.
            var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DayPickerView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.MostVisiblePosition;
        }
#pragma warning restore 0169

        // Metadata.xml XPath field reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/field[@name='ListTopOffset']"
        [Register("LIST_TOP_OFFSET")]
        public static int ListTopOffset
        {
            // Reads the Java static int field LIST_TOP_OFFSET on every access, so the value is
            // shared by all instances and is never cached on the managed side.
            get
            {
                return _members.StaticFields.GetInt32Value("LIST_TOP_OFFSET.I");
            }

            set
            {
                // Writes the Java static field directly, which changes the value seen by every
                // DayPickerView in the process.
                _members.StaticFields.SetValue("LIST_TOP_OFFSET.I", value);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/method[@name='getMostVisiblePosition' and count(parameter)=0]"
        public virtual unsafe int MostVisiblePosition
        {
            [Register("getMostVisiblePosition", "()I", "GetGetMostVisiblePositionHandler")]
            get
            {
                const string __id = "getMostVisiblePosition.()I";
                try
                {
                    // InvokeVirtual calls virtually when the object is exactly this bound type,
                    // and non-virtually when it is a managed subclass, so that a subclass override
                    // calling base reaches the Java implementation instead of looping back into
                    // itself.
                    return _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, null);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Cached delegate for createMonthAdapter, which Java calls to obtain the adapter; since
        /// the method is abstract here, the managed subclass is what answers it.
        /// </summary>
        static Delegate? cb_createMonthAdapter_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_date_DatePickerController_;
#pragma warning disable 0169
        /// <summary>
        /// Lazily builds and caches the marshalling delegate for the createMonthAdapter callback,
        /// in the same way as the other handlers.
        /// </summary>
        static Delegate GetCreateMonthAdapter_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_date_DatePickerController_Handler()
        {
            if (cb_createMonthAdapter_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_date_DatePickerController_ is null)
                cb_createMonthAdapter_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_date_DatePickerController_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLL_L) n_CreateMonthAdapter_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_date_DatePickerController_);
            return cb_createMonthAdapter_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_date_DatePickerController_;
        }

        /// <summary>
        /// Java calls this with raw handles for the view, the context and the controller; each is
        /// turned into a managed wrapper before the abstract CreateMonthAdapter is invoked.
        /// </summary>
        private static IntPtr n_CreateMonthAdapter_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_date_DatePickerController_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DayPickerView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Both arguments are borrowed with DoNotTransfer; Java still owns these references
            // after the call returns.
            var p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context>(native_p0, JniHandleOwnership.DoNotTransfer)!;
            var p1 = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.IDatePickerController>(native_p1, JniHandleOwnership.DoNotTransfer)!;
            // Dispatches to the concrete subclass's CreateMonthAdapter, the only implementation,
            // since the method is abstract here.
            var __ret = __this.CreateMonthAdapter(p0, p1);
            // Converts the returned adapter into a new local JNI reference that Java receives as
            // the return value; a null result becomes a null reference in Java.
            return JNIEnv.ToLocalJniHandle(__ret);
        }
#pragma warning restore 0169

        /// <summary>
        /// Per-class lookup cache bound to the Java name of DayPickerView; every method id and
        /// field key used in this class is resolved and cached through it, so any string that does
        /// not match the Java class fails only when first used.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/calrario/materialdatetimepicker/date/DayPickerView", typeof(DayPickerView));

        /// <summary>
        /// Being a C# const, 7 is fixed at build time and is not read from Java; the separate
        /// instance field MDaysPerWeek is the value Java actually holds per view.
        /// </summary>
        [Register("DAYS_PER_WEEK")]
        public const int DaysPerWeek = 7;

        /// <summary>
        /// Constant copied from the Java class; like the others here, it is compiled into managed
        /// callers and not read from Java at run time.
        /// </summary>
        [Register("GOTO_SCROLL_DURATION")]
        protected const int GotoScrollDuration = 250;

        /// <summary>
        /// Build-time constant value 40, visible to subclasses only.
        /// </summary>
        [Register("SCROLL_CHANGE_DELAY")]
        protected const int ScrollChangeDelay = 40;

        /// <summary>
        /// Build-time constant value 2, visible to subclasses only.
        /// </summary>
        [Register("SCROLL_HYST_WEEKS")]
        protected const int ScrollHystWeeks = 2;

        // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/method[@name='createMonthAdapter' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.calrario.materialdatetimepicker.date.DatePickerController']]"
        [Register("createMonthAdapter", "(Landroid/content/Context;Lcom/calrario/materialdatetimepicker/date/DatePickerController;)Lcom/calrario/materialdatetimepicker/date/MonthAdapter;", "GetCreateMonthAdapter_Landroid_content_Context_Lcom_calrario_materialdatetimepicker_date_DatePickerController_Handler")]
        public abstract global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter CreateMonthAdapter(global::Android.Content.Context p0, global::Com.Calrario.Materialdatetimepicker.Date.IDatePickerController p1);

        // Metadata.xml XPath field reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/field[@name='mAdapter']"
        [Register("mAdapter")]
        protected global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter? MAdapter
        {
            // Reads the Java field mAdapter: GetObjectValue returns a new local reference, and
            // TransferLocalRef lets GetObject take it over, returning the existing managed peer if
            // one exists or a new wrapper; an unset field yields null.
            get
            {
                return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter>(_members.InstanceFields.GetObjectValue("mAdapter.Lcom/calrario/materialdatetimepicker/date/MonthAdapter;", this).Handle, JniHandleOwnership.TransferLocalRef);
            }

            set
            {
                // Creates a temporary local reference for the value (zero for null), which is
                // enough to store into the Java field.
                var native_value = JNIEnv.ToLocalJniHandle(value);
                try
                {
                    // The field key pairs the name with the full JNI type descriptor; the write
                    // fails at run time if the Java field's declared type differs.
                    _members.InstanceFields.SetValue("mAdapter.Lcom/calrario/materialdatetimepicker/date/MonthAdapter;", this, new JniObjectReference(native_value));
                }
                finally
                {
                    // The Java field now holds its own reference to the object, so the temporary
                    // local reference is released in every case, including when SetValue throws.
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/field[@name='mContext']"
        [Register("mContext")]
        protected global::Android.Content.Context? MContext
        {
            get
            {
                // Same read pattern as MAdapter, typed as Context; Java field descriptor
                // Landroid/content/Context;.
                return global::Java.Lang.Object.GetObject<global::Android.Content.Context>(_members.InstanceFields.GetObjectValue("mContext.Landroid/content/Context;", this).Handle, JniHandleOwnership.TransferLocalRef);
            }

            set
            {
                // Temporary local reference for the new context, released in the finally block
                // once the field is written.
                var native_value = JNIEnv.ToLocalJniHandle(value);
                try
                {
                    _members.InstanceFields.SetValue("mContext.Landroid/content/Context;", this, new JniObjectReference(native_value));
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/field[@name='mCurrentMonthDisplayed']"
        [Register("mCurrentMonthDisplayed")]
        protected int MCurrentMonthDisplayed
        {
            get
            {
                // Plain int field, so no references are involved; each access is a separate JNI
                // read and nothing is cached here.
                return _members.InstanceFields.GetInt32Value("mCurrentMonthDisplayed.I", this);
            }

            set
            {
                _members.InstanceFields.SetValue("mCurrentMonthDisplayed.I", this, value);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/field[@name='mCurrentScrollState']"
        [Register("mCurrentScrollState")]
        protected int MCurrentScrollState
        {
            get
            {
                // Int field read with type letter I; the value is whatever Java last stored, with
                // no managed-side range checks.
                return _members.InstanceFields.GetInt32Value("mCurrentScrollState.I", this);
            }

            set
            {
                _members.InstanceFields.SetValue("mCurrentScrollState.I", this, value);
            }
        }

        [Register("mDaysPerWeek")]
        protected int MDaysPerWeek
        {
            get
            {
                // Per-instance int field mDaysPerWeek, distinct from the DaysPerWeek constant;
                // writing it changes only this view's Java field.
                return _members.InstanceFields.GetInt32Value("mDaysPerWeek.I", this);
            }

            set
            {
                _members.InstanceFields.SetValue("mDaysPerWeek.I", this, value);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/field[@name='mFirstDayOfWeek']"
        [Register("mFirstDayOfWeek")]
        protected int MFirstDayOfWeek
        {
            get
            {
                // Int field mFirstDayOfWeek; the setter stores any int without checking it against
                // a valid weekday range.
                return _members.InstanceFields.GetInt32Value("mFirstDayOfWeek.I", this);
            }

            set
            {
                _members.InstanceFields.SetValue("mFirstDayOfWeek.I", this, value);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/field[@name='mFriction']"
        [Register("mFriction")]
        protected float MFriction
        {
            get
            {
                // F is the JNI letter for a Java float, matching the float type of the property.
                return _members.InstanceFields.GetSingleValue("mFriction.F", this);
            }

            set
            {
                _members.InstanceFields.SetValue("mFriction.F", this, value);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/field[@name='mHandler']"
        [Register("mHandler")]
        protected global::Android.OS.Handler? MHandler
        {
            get
            {
                // Reads the view's Java Handler field; null if Java has not assigned one.
                return global::Java.Lang.Object.GetObject<global::Android.OS.Handler>(_members.InstanceFields.GetObjectValue("mHandler.Landroid/os/Handler;", this).Handle, JniHandleOwnership.TransferLocalRef);
            }

            set
            {
                // Temporary local reference for the new Handler, deleted after the write, as with
                // the other object fields.
                var native_value = JNIEnv.ToLocalJniHandle(value);
                try
                {
                    _members.InstanceFields.SetValue("mHandler.Landroid/os/Handler;", this, new JniObjectReference(native_value));
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/field[@name='mNumWeeks']"
        [Register("mNumWeeks")]
        protected int MNumWeeks
        {
            get
            {
                // Int field mNumWeeks, read and written directly through JNI with no managed copy.
                return _members.InstanceFields.GetInt32Value("mNumWeeks.I", this);
            }

            set
            {
                _members.InstanceFields.SetValue("mNumWeeks.I", this, value);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/field[@name='mPreviousScrollPosition']"
        [Register("mPreviousScrollPosition")]
        protected long MPreviousScrollPosition
        {
            get
            {
                // J is the JNI letter for a Java long, which is why this property is long while
                // the other counters are int.
                return _members.InstanceFields.GetInt64Value("mPreviousScrollPosition.J", this);
            }

            set
            {
                _members.InstanceFields.SetValue("mPreviousScrollPosition.J", this, value);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/field[@name='mPreviousScrollState']"
        [Register("mPreviousScrollState")]
        protected int MPreviousScrollState
        {
            get
            {
                // Int field mPreviousScrollState; it is kept as a raw int, not the ScrollState
                // enum used by OnScrollStateChanged.
                return _members.InstanceFields.GetInt32Value("mPreviousScrollState.I", this);
            }

            set
            {
                _members.InstanceFields.SetValue("mPreviousScrollState.I", this, value);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/field[@name='mPrevMonthName']"
        [Register("mPrevMonthName")]
        protected Java.Lang.ICharSequence? MPrevMonthName
        {
            get
            {
                // Field typed as java.lang.CharSequence, returned as the ICharSequence interface
                // wrapper; null when unset.
                return global::Java.Lang.Object.GetObject<global::Java.Lang.ICharSequence>(_members.InstanceFields.GetObjectValue("mPrevMonthName.Ljava/lang/CharSequence;", this).Handle, JniHandleOwnership.TransferLocalRef);
            }

            set
            {
                // CharSequence.ToLocalJniHandle turns any ICharSequence, including a managed
                // string wrapper, into a Java local reference, which is released after the field
                // is written.
                var native_value = CharSequence.ToLocalJniHandle(value);
                try
                {
                    _members.InstanceFields.SetValue("mPrevMonthName.Ljava/lang/CharSequence;", this, new JniObjectReference(native_value));
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/field[@name='mScrollStateChangedRunnable']"
        [Register("mScrollStateChangedRunnable")]
        protected global::Com.Calrario.Materialdatetimepicker.Date.DayPickerView.ScrollStateRunnable? MScrollStateChangedRunnable
        {
            get
            {
                // The $ in the descriptor marks the nested Java class
                // DayPickerView$ScrollStateRunnable, bound below as the nested
                // ScrollStateRunnable.
                return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DayPickerView.ScrollStateRunnable>(_members.InstanceFields.GetObjectValue("mScrollStateChangedRunnable.Lcom/calrario/materialdatetimepicker/date/DayPickerView$ScrollStateRunnable;", this).Handle, JniHandleOwnership.TransferLocalRef);
            }

            set
            {
                // Temporary local reference for the runnable, released after the write like the
                // other object fields.
                var native_value = JNIEnv.ToLocalJniHandle(value);
                try
                {
                    _members.InstanceFields.SetValue("mScrollStateChangedRunnable.Lcom/calrario/materialdatetimepicker/date/DayPickerView$ScrollStateRunnable;", this, new JniObjectReference(native_value));
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/field[@name='mSelectedDay']"
        [Register("mSelectedDay")]
        protected global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay? MSelectedDay
        {
            get
            {
                // Reads mSelectedDay, a MonthAdapter$CalendarDay; the wrapper is a view of the
                // Java object, not a copy, so changes made through it are seen by Java.
                return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay>(_members.InstanceFields.GetObjectValue("mSelectedDay.Lcom/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay;", this).Handle, JniHandleOwnership.TransferLocalRef);
            }

            set
            {
                // Temporary local reference for the selected day, released after the write.
                var native_value = JNIEnv.ToLocalJniHandle(value);
                try
                {
                    _members.InstanceFields.SetValue("mSelectedDay.Lcom/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay;", this, new JniObjectReference(native_value));
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/field[@name='mShowWeekNumber']"
        [Register("mShowWeekNumber")]
        protected bool MShowWeekNumber
        {
            get
            {
                // Z is the JNI letter for a Java boolean.
                return _members.InstanceFields.GetBooleanValue("mShowWeekNumber.Z", this);
            }

            set
            {
                _members.InstanceFields.SetValue("mShowWeekNumber.Z", this, value);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/field[@name='mTempDay']"
        [Register("mTempDay")]
        protected global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay? MTempDay
        {
            get
            {
                // Reads mTempDay, a second CalendarDay field of the same type as mSelectedDay,
                // kept separately by the Java view.
                return global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay>(_members.InstanceFields.GetObjectValue("mTempDay.Lcom/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay;", this).Handle, JniHandleOwnership.TransferLocalRef);
            }

            set
            {
                // Temporary local reference for the value, released after the write.
                var native_value = JNIEnv.ToLocalJniHandle(value);
                try
                {
                    _members.InstanceFields.SetValue("mTempDay.Lcom/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay;", this, new JniObjectReference(native_value));
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        /// <summary>
        /// Cached delegate for goTo, whose JNI signature ZZZ)Z means three boolean parameters and a
        /// boolean result.
        /// </summary>
        static Delegate? cb_goTo_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_ZZZ;
#pragma warning disable 0169
        /// <summary>
        /// Named in GoTo's Register attribute; lazily creates and caches the delegate the runtime
        /// registers for goTo overrides.
        /// </summary>
        static Delegate GetGoTo_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_ZZZHandler()
        {
            if (cb_goTo_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_ZZZ is null)
                cb_goTo_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_ZZZ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLZZZ_Z) n_GoTo_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_ZZZ);
            return cb_goTo_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_ZZZ;
        }

        /// <summary>
        /// Java calls this when goTo runs on an object with a managed override; the day handle is
        /// wrapped and the three flags arrive already as bools.
        /// </summary>
        private static bool n_GoTo_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_ZZZ(IntPtr jnienv, IntPtr native__this, IntPtr native_day, bool animate, bool setSelected, bool forceScroll)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DayPickerView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The day is borrowed; a null day from Java would give a null here despite the
            // null-forgiving operator.
            var day = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay>(native_day, JniHandleOwnership.DoNotTransfer)!;
            // Calls the virtual GoTo so a managed override runs, and hands its bool result
            // straight back to Java.
            bool __ret = __this.GoTo(day, animate, setSelected, forceScroll);
            return __ret;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/method[@name='goTo' and count(parameter)=4 and parameter[1][@type='com.calrario.materialdatetimepicker.date.MonthAdapter.CalendarDay'] and parameter[2][@type='boolean'] and parameter[3][@type='boolean'] and parameter[4][@type='boolean']]"
        [Register("goTo", "(Lcom/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay;ZZZ)Z", "GetGoTo_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_ZZZHandler")]
        public virtual unsafe bool GoTo(global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay? day, bool animate, bool setSelected, bool forceScroll)
        {
            // The id's signature must match Java exactly, including the three trailing booleans,
            // or the method lookup fails when first called.
            const string __id = "goTo.(Lcom/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay;ZZZ)Z";
            try
            {
                // Four argument slots: the day handle, then animate, setSelected and forceScroll,
                // in that order, which is the order Java's goTo expects.
                JniArgumentValue* __args = stackalloc JniArgumentValue[4];
                // A null day is sent to Java as a null reference; how Java treats it is up to the
                // Java method.
                __args[0] = new JniArgumentValue((day == null) ? IntPtr.Zero : ((global::Java.Lang.Object)day).Handle);
                __args[1] = new JniArgumentValue(animate);
                __args[2] = new JniArgumentValue(setSelected);
                __args[3] = new JniArgumentValue(forceScroll);
                // Virtual or non-virtual dispatch is chosen as for MostVisiblePosition, so a
                // subclass override of GoTo can call base to reach the Java implementation.
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod(__id, this, __args);
                return __rm;
            }
            finally
            {
                // Keeps the CalendarDay wrapper alive until Java has returned, since only its raw
                // handle was passed.
                global::System.GC.KeepAlive(day);
            }
        }

        /// <summary>
        /// Cached delegate for init(Context), filled on first request by the handler below.
        /// </summary>
        static Delegate? cb_init_Landroid_content_Context_;
#pragma warning disable 0169
        static Delegate GetInit_Landroid_content_Context_Handler()
        {
            if (cb_init_Landroid_content_Context_ is null)
                cb_init_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V) n_Init_Landroid_content_Context_);
            return cb_init_Landroid_content_Context_;
        }

        /// <summary>
        /// Java-to-managed entry for init: wraps the context handle and calls the virtual Init, so
        /// a subclass override is reached.
        /// </summary>
        private static void n_Init_Landroid_content_Context_(IntPtr jnienv, IntPtr native__this, IntPtr native_context)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DayPickerView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var context = global::Java.Lang.Object.GetObject<global::Android.Content.Context>(native_context, JniHandleOwnership.DoNotTransfer)!;
            __this.Init(context);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/method[@name='init' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
        [Register("init", "(Landroid/content/Context;)V", "GetInit_Landroid_content_Context_Handler")]
        public virtual unsafe void Init(global::Android.Content.Context? context)
        {
            // Signature (Landroid/content/Context;)V: one Context parameter, no result.
            const string __id = "init.(Landroid/content/Context;)V";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // A null context is passed through to Java as a null reference.
                __args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
            finally
            {
                // Keeps the context wrapper reachable until the Java call is over.
                global::System.GC.KeepAlive(context);
            }
        }

        /// <summary>
        /// Cached delegate for the parameterless onChange callback.
        /// </summary>
        static Delegate? cb_onChange;
#pragma warning disable 0169
        static Delegate GetOnChangeHandler()
        {
            if (cb_onChange is null)
                cb_onChange = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V) n_OnChange);
            return cb_onChange;
        }

        /// <summary>
        /// Resolves the managed peer from the Java this and calls OnChange, letting a managed
        /// override react when Java calls onChange.
        /// </summary>
        private static void n_OnChange(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DayPickerView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.OnChange();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/method[@name='onChange' and count(parameter)=0]"
        [Register("onChange", "()V", "GetOnChangeHandler")]
        public virtual unsafe void OnChange()
        {
            // ()V: no parameters and no result, so null is passed as the argument block below.
            const string __id = "onChange.()V";
            try
            {
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, null);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Cached delegate for onDateChanged, the method through which this view satisfies the
        /// date-changed listener interface.
        /// </summary>
        static Delegate? cb_onDateChanged;
#pragma warning disable 0169
        static Delegate GetOnDateChangedHandler()
        {
            if (cb_onDateChanged is null)
                cb_onDateChanged = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V) n_OnDateChanged);
            return cb_onDateChanged;
        }

        /// <summary>
        /// Java entry for onDateChanged; forwards to the virtual OnDateChanged with no arguments.
        /// </summary>
        private static void n_OnDateChanged(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DayPickerView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.OnDateChanged();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/method[@name='onDateChanged' and count(parameter)=0]"
        [Register("onDateChanged", "()V", "GetOnDateChangedHandler")]
        public virtual unsafe void OnDateChanged()
        {
            // Calls Java's onDateChanged; with no arguments there is nothing to keep alive, so the
            // finally block stays empty.
            const string __id = "onDateChanged.()V";
            try
            {
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, null);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Cached delegate for onScroll, the AbsListView scroll-listener callback, which takes the
        /// list and three int positions.
        /// </summary>
        static Delegate? cb_onScroll_Landroid_widget_AbsListView_III;
#pragma warning disable 0169
        static Delegate GetOnScroll_Landroid_widget_AbsListView_IIIHandler()
        {
            if (cb_onScroll_Landroid_widget_AbsListView_III is null)
                cb_onScroll_Landroid_widget_AbsListView_III = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLIII_V) n_OnScroll_Landroid_widget_AbsListView_III);
            return cb_onScroll_Landroid_widget_AbsListView_III;
        }

        /// <summary>
        /// Java passes the list as a handle and the three positions as plain ints; only the list
        /// needs wrapping before OnScroll is called.
        /// </summary>
        private static void n_OnScroll_Landroid_widget_AbsListView_III(IntPtr jnienv, IntPtr native__this, IntPtr native_view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DayPickerView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var view = global::Java.Lang.Object.GetObject<global::Android.Widget.AbsListView>(native_view, JniHandleOwnership.DoNotTransfer)!;
            __this.OnScroll(view, firstVisibleItem, visibleItemCount, totalItemCount);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/method[@name='onScroll' and count(parameter)=4 and parameter[1][@type='android.widget.AbsListView'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
        [Register("onScroll", "(Landroid/widget/AbsListView;III)V", "GetOnScroll_Landroid_widget_AbsListView_IIIHandler")]
        public virtual unsafe void OnScroll(global::Android.Widget.AbsListView? view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
        {
            // Signature (Landroid/widget/AbsListView;III)V: the list, then the first visible item,
            // the visible count and the total count.
            const string __id = "onScroll.(Landroid/widget/AbsListView;III)V";
            try
            {
                // The four slots follow Java's parameter order; for example, firstVisibleItem 3
                // with visibleItemCount 5 reaches Java as the values 3 and 5 in the second and
                // third slots.
                JniArgumentValue* __args = stackalloc JniArgumentValue[4];
                __args[0] = new JniArgumentValue((view == null) ? IntPtr.Zero : ((global::Java.Lang.Object)view).Handle);
                __args[1] = new JniArgumentValue(firstVisibleItem);
                __args[2] = new JniArgumentValue(visibleItemCount);
                __args[3] = new JniArgumentValue(totalItemCount);
                // Dispatch follows the same virtual or non-virtual rule as the other bound
                // methods.
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
            finally
            {
                global::System.GC.KeepAlive(view);
            }
        }

        /// <summary>
        /// Cached delegate for onScrollStateChanged, the other scroll-listener callback.
        /// </summary>
        static Delegate? cb_onScrollStateChanged_Landroid_widget_AbsListView_I;
#pragma warning disable 0169
        static Delegate GetOnScrollStateChanged_Landroid_widget_AbsListView_IHandler()
        {
            if (cb_onScrollStateChanged_Landroid_widget_AbsListView_I is null)
                cb_onScrollStateChanged_Landroid_widget_AbsListView_I = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLI_V) n_OnScrollStateChanged_Landroid_widget_AbsListView_I);
            return cb_onScrollStateChanged_Landroid_widget_AbsListView_I;
        }

        /// <summary>
        /// Java passes the scroll state as a plain int in native_scrollState.
        /// </summary>
        private static void n_OnScrollStateChanged_Landroid_widget_AbsListView_I(IntPtr jnienv, IntPtr native__this, IntPtr native_view, int native_scrollState)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DayPickerView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var view = global::Java.Lang.Object.GetObject<global::Android.Widget.AbsListView>(native_view, JniHandleOwnership.DoNotTransfer)!;
            // Casting to the ScrollState enum does not check the value, so an int with no matching
            // enum member still arrives unchanged in the override.
            var scrollState = (global::Android.Widget.ScrollState)native_scrollState;
            __this.OnScrollStateChanged(view, scrollState);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/method[@name='onScrollStateChanged' and count(parameter)=2 and parameter[1][@type='android.widget.AbsListView'] and parameter[2][@type='android.widget.AbsListView.OnScrollListener.ScrollState']]"
        [Register("onScrollStateChanged", "(Landroid/widget/AbsListView;I)V", "GetOnScrollStateChanged_Landroid_widget_AbsListView_IHandler")]
        public virtual unsafe void OnScrollStateChanged(global::Android.Widget.AbsListView? view, [global::Android.Runtime.GeneratedEnum] global::Android.Widget.ScrollState scrollState)
        {
            const string __id = "onScrollStateChanged.(Landroid/widget/AbsListView;I)V";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue((view == null) ? IntPtr.Zero : ((global::Java.Lang.Object)view).Handle);
                // Turns the enum back into its int value for Java, the reverse of the cast in the
                // callback above.
                __args[1] = new JniArgumentValue((int)scrollState);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
            finally
            {
                global::System.GC.KeepAlive(view);
            }
        }

        /// <summary>
        /// Cached delegate for postSetSelection(int).
        /// </summary>
        static Delegate? cb_postSetSelection_I;
#pragma warning disable 0169
        static Delegate GetPostSetSelection_IHandler()
        {
            if (cb_postSetSelection_I is null)
                cb_postSetSelection_I = JNINativeWrapper.CreateDelegate((_JniMarshal_PPI_V) n_PostSetSelection_I);
            return cb_postSetSelection_I;
        }

        /// <summary>
        /// Java entry for postSetSelection; the position arrives as a plain int, so only the view
        /// needs resolving.
        /// </summary>
        private static void n_PostSetSelection_I(IntPtr jnienv, IntPtr native__this, int position)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DayPickerView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.PostSetSelection(position);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/method[@name='postSetSelection' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register("postSetSelection", "(I)V", "GetPostSetSelection_IHandler")]
        public virtual unsafe void PostSetSelection(int position)
        {
            // Signature (I)V: one int position and no result.
            const string __id = "postSetSelection.(I)V";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // The position is passed to Java unchanged; there are no range checks on the
                // managed side.
                __args[0] = new JniArgumentValue(position);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Cached delegate for the protected refreshAdapter method.
        /// </summary>
        static Delegate? cb_refreshAdapter;
#pragma warning disable 0169
        static Delegate GetRefreshAdapterHandler()
        {
            if (cb_refreshAdapter is null)
                cb_refreshAdapter = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V) n_RefreshAdapter);
            return cb_refreshAdapter;
        }

        /// <summary>
        /// Java entry for refreshAdapter; it reaches the protected virtual, so only subclasses can
        /// override or call it from managed code.
        /// </summary>
        private static void n_RefreshAdapter(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DayPickerView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.RefreshAdapter();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/method[@name='refreshAdapter' and count(parameter)=0]"
        [Register("refreshAdapter", "()V", "GetRefreshAdapterHandler")]
        protected virtual unsafe void RefreshAdapter()
        {
            // Calls Java's refreshAdapter with no arguments.
            const string __id = "refreshAdapter.()V";
            try
            {
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, null);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Cached delegate for setController, which takes a DatePickerController.
        /// </summary>
        static Delegate? cb_setController_Lcom_calrario_materialdatetimepicker_date_DatePickerController_;
#pragma warning disable 0169
        static Delegate GetSetController_Lcom_calrario_materialdatetimepicker_date_DatePickerController_Handler()
        {
            if (cb_setController_Lcom_calrario_materialdatetimepicker_date_DatePickerController_ is null)
                cb_setController_Lcom_calrario_materialdatetimepicker_date_DatePickerController_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V) n_SetController_Lcom_calrario_materialdatetimepicker_date_DatePickerController_);
            return cb_setController_Lcom_calrario_materialdatetimepicker_date_DatePickerController_;
        }

        /// <summary>
        /// Java entry for setController: it wraps the controller handle as the
        /// IDatePickerController interface and forwards the call to the virtual SetController.
        /// </summary>
        private static void n_SetController_Lcom_calrario_materialdatetimepicker_date_DatePickerController_(IntPtr jnienv, IntPtr native__this, IntPtr native_controller)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DayPickerView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var controller = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.IDatePickerController>(native_controller, JniHandleOwnership.DoNotTransfer)!;
            __this.SetController(controller);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/method[@name='setController' and count(parameter)=1 and parameter[1][@type='com.calrario.materialdatetimepicker.date.DatePickerController']]"
        [Register("setController", "(Lcom/calrario/materialdatetimepicker/date/DatePickerController;)V", "GetSetController_Lcom_calrario_materialdatetimepicker_date_DatePickerController_Handler")]
        public virtual unsafe void SetController(global::Com.Calrario.Materialdatetimepicker.Date.IDatePickerController controller)
        {
            // The parameter type in the signature is the Java interface DatePickerController,
            // matching the constructor that takes a controller.
            const string __id = "setController.(Lcom/calrario/materialdatetimepicker/date/DatePickerController;)V";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // Although the parameter is declared non-nullable, a null still maps to a null
                // Java reference.
                __args[0] = new JniArgumentValue((controller == null) ? IntPtr.Zero : ((global::Java.Lang.Object)controller).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
            finally
            {
                // Keeps the controller wrapper alive until Java has returned.
                global::System.GC.KeepAlive(controller);
            }
        }

        /// <summary>
        /// Cached delegate for the protected setMonthDisplayed method.
        /// </summary>
        static Delegate? cb_setMonthDisplayed_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_;
#pragma warning disable 0169
        static Delegate GetSetMonthDisplayed_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_Handler()
        {
            if (cb_setMonthDisplayed_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_ is null)
                cb_setMonthDisplayed_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V) n_SetMonthDisplayed_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_);
            return cb_setMonthDisplayed_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_;
        }

        /// <summary>
        /// Java entry for setMonthDisplayed; the CalendarDay handle is borrowed and wrapped before
        /// the virtual call.
        /// </summary>
        private static void n_SetMonthDisplayed_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_(IntPtr jnienv, IntPtr native__this, IntPtr native_date)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DayPickerView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var date = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay>(native_date, JniHandleOwnership.DoNotTransfer)!;
            __this.SetMonthDisplayed(date);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/method[@name='setMonthDisplayed' and count(parameter)=1 and parameter[1][@type='com.calrario.materialdatetimepicker.date.MonthAdapter.CalendarDay']]"
        [Register("setMonthDisplayed", "(Lcom/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay;)V", "GetSetMonthDisplayed_Lcom_calrario_materialdatetimepicker_date_MonthAdapter_CalendarDay_Handler")]
        protected virtual unsafe void SetMonthDisplayed(global::Com.Calrario.Materialdatetimepicker.Date.MonthAdapter.CalendarDay? date)
        {
            // Signature takes a single MonthAdapter$CalendarDay and returns nothing.
            const string __id = "setMonthDisplayed.(Lcom/calrario/materialdatetimepicker/date/MonthAdapter$CalendarDay;)V";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // A null date is sent to Java as a null reference.
                __args[0] = new JniArgumentValue((date == null) ? IntPtr.Zero : ((global::Java.Lang.Object)date).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
            finally
            {
                global::System.GC.KeepAlive(date);
            }
        }

        /// <summary>
        /// Cached delegate for the protected setUpListView method.
        /// </summary>
        static Delegate? cb_setUpListView;
#pragma warning disable 0169
        static Delegate GetSetUpListViewHandler()
        {
            if (cb_setUpListView is null)
                cb_setUpListView = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V) n_SetUpListView);
            return cb_setUpListView;
        }

        /// <summary>
        /// Java entry for setUpListView; forwards to the protected virtual so a subclass override
        /// can take part in list setup.
        /// </summary>
        private static void n_SetUpListView(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DayPickerView>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.SetUpListView();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView']/method[@name='setUpListView' and count(parameter)=0]"
        [Register("setUpListView", "()V", "GetSetUpListViewHandler")]
        protected virtual unsafe void SetUpListView()
        {
            // Calls Java's setUpListView with no arguments.
            const string __id = "setUpListView.()V";
            try
            {
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, null);
            }
            finally
            {
            }
        }

        // Metadata.xml XPath class reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView.ScrollStateRunnable']"
        [global::Android.Runtime.Register("com/calrario/materialdatetimepicker/date/DayPickerView$ScrollStateRunnable", DoNotGenerateAcw = true)]
        protected internal class ScrollStateRunnable : global::Java.Lang.Object, global::Java.Lang.IRunnable
        {
            /// <summary>
            /// The nested class keeps its own class_ref backed by its own _members, so it resolves
            /// to the Java inner class rather than to DayPickerView.
            /// </summary>
            internal new static IntPtr class_ref
            {
                get
                {
                    return _members.JniPeerType.PeerReference.Handle;
                }
            }

            /// <summary>
            /// Points runtime lookups for this type at the nested class's own peer members.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
            public override global::Java.Interop.JniPeerMembers JniPeerMembers
            {
                get
                {
                    return _members;
                }
            }

            /// <summary>
            /// Handle of the nested Java class, used like the outer class's ThresholdClass to tell
            /// this exact type from a managed subclass.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
            protected override IntPtr ThresholdClass
            {
                get
                {
                    return _members.JniPeerType.PeerReference.Handle;
                }
            }

            /// <summary>
            /// The managed type the nested _members was built for, ScrollStateRunnable.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
            protected override global::System.Type ThresholdType
            {
                get
                {
                    return _members.ManagedPeerType;
                }
            }

            /// <summary>
            /// Wraps an existing Java runnable; transfer decides whether the wrapper takes over the
            /// reference.
            /// </summary>
            protected ScrollStateRunnable(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

            // Metadata.xml XPath constructor reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView.ScrollStateRunnable']/constructor[@name='DayPickerView.ScrollStateRunnable' and count(parameter)=1 and parameter[1][@type='com.calrario.materialdatetimepicker.date.DayPickerView']]"
            [Register(".ctor", "(Lcom/calrario/materialdatetimepicker/date/DayPickerView;)V", "")]
            protected unsafe ScrollStateRunnable(global::Com.Calrario.Materialdatetimepicker.Date.DayPickerView __self) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // A Java inner class constructor takes the enclosing instance as a parameter, so
                // the signature is built from the declaring type; for ScrollStateRunnable itself
                // that yields "(Lcom/calrario/materialdatetimepicker/date/DayPickerView;)V".
                string __id = "(L" + JNIEnv.GetJniName(GetType().DeclaringType) + ";)V";
                // As in the outer constructors, an already attached Java object stops a second one
                // from being created.
                if (Handle != IntPtr.Zero)
                    return;

                try
                {
                    // A single argument slot, holding the enclosing view.
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // __self becomes the enclosing DayPickerView of the Java inner object; a null
                    // there is passed on to Java as a null reference.
                    __args[0] = new JniArgumentValue((__self == null) ? IntPtr.Zero : ((global::Java.Lang.Object)__self).Handle);
                    // Passing the runtime type lets a managed subclass of the runnable be created
                    // as its own Java class.
                    var __r = _members.InstanceMethods.StartCreateInstance(__id, ((object)this).GetType(), __args);
                    // Attaches the new object's handle before the Java constructor runs, so
                    // callbacks during construction find this peer.
                    SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                    _members.InstanceMethods.FinishCreateInstance(__id, this, __args);
                }
                finally
                {
                    // Keeps the outer view wrapper alive until the Java constructor no longer
                    // needs its handle.
                    global::System.GC.KeepAlive(__self);
                }
            }

            /// <summary>
            /// Cached delegate for doScrollStateChange on the runnable.
            /// </summary>
            static Delegate? cb_doScrollStateChange_Landroid_widget_AbsListView_I;
#pragma warning disable 0169
            static Delegate GetDoScrollStateChange_Landroid_widget_AbsListView_IHandler()
            {
                if (cb_doScrollStateChange_Landroid_widget_AbsListView_I is null)
                    cb_doScrollStateChange_Landroid_widget_AbsListView_I = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLI_V) n_DoScrollStateChange_Landroid_widget_AbsListView_I);
                return cb_doScrollStateChange_Landroid_widget_AbsListView_I;
            }

            /// <summary>
            /// Java entry for doScrollStateChange; unlike OnScrollStateChanged, the state stays a
            /// raw int here and is not cast to ScrollState.
            /// </summary>
            private static void n_DoScrollStateChange_Landroid_widget_AbsListView_I(IntPtr jnienv, IntPtr native__this, IntPtr native_view, int scrollState)
            {
                var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DayPickerView.ScrollStateRunnable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
                var view = global::Java.Lang.Object.GetObject<global::Android.Widget.AbsListView>(native_view, JniHandleOwnership.DoNotTransfer)!;
                __this.DoScrollStateChange(view, scrollState);
            }
#pragma warning restore 0169

            // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView.ScrollStateRunnable']/method[@name='doScrollStateChange' and count(parameter)=2 and parameter[1][@type='android.widget.AbsListView'] and parameter[2][@type='int']]"
            [Register("doScrollStateChange", "(Landroid/widget/AbsListView;I)V", "GetDoScrollStateChange_Landroid_widget_AbsListView_IHandler")]
            public virtual unsafe void DoScrollStateChange(global::Android.Widget.AbsListView? view, int scrollState)
            {
                // Signature (Landroid/widget/AbsListView;I)V: a list and an int state, no result.
                const string __id = "doScrollStateChange.(Landroid/widget/AbsListView;I)V";
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                    __args[0] = new JniArgumentValue((view == null) ? IntPtr.Zero : ((global::Java.Lang.Object)view).Handle);
                    // The state int is passed through unchanged.
                    __args[1] = new JniArgumentValue(scrollState);
                    _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
                }
                finally
                {
                    // Keeps the list wrapper alive until Java returns.
                    global::System.GC.KeepAlive(view);
                }
            }

            /// <summary>
            /// Cached delegate for run, the single method of Java's Runnable interface.
            /// </summary>
            static Delegate? cb_run;
#pragma warning disable 0169
            static Delegate GetRunHandler()
            {
                if (cb_run is null)
                    cb_run = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V) n_Run);
                return cb_run;
            }

            /// <summary>
            /// Entry point when Java runs this object as a Runnable; it resolves the managed peer
            /// and calls Run, so a managed override executes.
            /// </summary>
            private static void n_Run(IntPtr jnienv, IntPtr native__this)
            {
                var __this = global::Java.Lang.Object.GetObject<global::Com.Calrario.Materialdatetimepicker.Date.DayPickerView.ScrollStateRunnable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
                __this.Run();
            }
#pragma warning restore 0169

            // Metadata.xml XPath method reference: path="/api/package[@name='com.calrario.materialdatetimepicker.date']/class[@name='DayPickerView.ScrollStateRunnable']/method[@name='run' and count(parameter)=0]"
            [Register("run", "()V", "GetRunHandler")]
            public virtual unsafe void Run()
            {
                // ()V: run takes nothing and returns nothing.
                const string __id = "run.()V";
                try
                {
                    _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, null);
                }
                finally
                {
                }
            }

            /// <summary>
            /// Lookup cache for the nested class, bound to the $-qualified Java name; method ids in
            /// this class resolve against the inner class, never against DayPickerView's members.
            /// </summary>
            static readonly JniPeerMembers _members = new XAPeerMembers("com/calrario/materialdatetimepicker/date/DayPickerView$ScrollStateRunnable", typeof(ScrollStateRunnable));
        }
    }
}
