// Stand-in for Java.Lang of Mono.Android: the managed peer base class over JavaSide's handle table,
// Java's throwables, enums, boxed values and the few java.lang classes the code names.
using System;
using System.Linq;
using System.Reflection;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    public interface ICharSequence : IJavaObject
    {
        int Length();
        char CharAt(int index);
    }

    [Register("java/lang/Runnable", "", "Java.Lang.IRunnableInvoker")]
    public interface IRunnable : IJavaObject
    {
        void Run();
    }

    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public class Object : IJavaObject, IJavaPeerable, IDisposable
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));

        IntPtr _handle;
        readonly bool _ownTarget;

        /// <summary>
        /// A managed object made by the app: it is its own Java-side object, registered in the
        /// handle table when its handle is first asked for.
        /// </summary>
        public Object()
        {
            _ownTarget = true;
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle != IntPtr.Zero)
                SetHandle(handle, transfer);
        }

        public IntPtr Handle
        {
            get
            {
                if (_handle == IntPtr.Zero && _ownTarget)
                {
                    _handle = JavaSide.NewHandle(this);
                    JavaSide.BindPeer(_handle, this);
                }
                return _handle;
            }
        }
        public JniObjectReference PeerReference => new JniObjectReference(Handle);
        public virtual JniPeerMembers JniPeerMembers => _members;
        protected virtual IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;
        protected virtual Type ThresholdType => typeof(Object);

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            _handle = value;
            if (value != IntPtr.Zero)
                JavaSide.BindPeer(value, this);
        }

        /// <summary>
        /// The transfer argument is ignored in this stub; Mono.Android releases the incoming
        /// reference when ownership is transferred to it.
        /// </summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            if (handle == IntPtr.Zero)
                return null;
            if (JavaSide.Peer(handle) is T existing)
                return existing;
            if (JavaSide.Target(handle) is string text && typeof(T).IsAssignableFrom(typeof(String)))
                return (T)(object)new String(text);
            return (T)Activate(handle, PeerType(typeof(T)));
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject =>
            GetObject<T>(handle, transfer);

        public static Object GetObject(IntPtr handle, JniHandleOwnership transfer) => GetObject<Object>(handle, transfer);

        /// <summary>The managed type that wraps a Java object seen as T: an invoker for interfaces and abstract classes.</summary>
        static Type PeerType(Type type)
        {
            if (!type.IsInterface && !type.IsAbstract)
                return type;
            var register = type.GetCustomAttributes<RegisterAttribute>(false).FirstOrDefault();
            var invoker = !string.IsNullOrEmpty(register?.Connector)
                ? type.Assembly.GetType(register.Connector.Split(',')[0].Trim().Replace('/', '+'))
                : null;
            return invoker ?? type.Assembly.GetType(type.FullName + "Invoker")
                ?? throw new NotSupportedException($"No invoker for {type.FullName}");
        }

        static object Activate(IntPtr handle, Type type)
        {
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null)
                ?? throw new NotSupportedException($"{type.FullName} has no activation constructor");
            try
            {
                return ctor.Invoke(new object[] { handle, JniHandleOwnership.DoNotTransfer });
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                throw e.InnerException;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Empty in this stub, so disposing releases nothing; in Mono.Android it frees the object's
        /// Java reference.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }

        public override string ToString()
        {
            var target = _handle == IntPtr.Zero || _ownTarget ? null : JavaSide.Target(_handle);
            return target == null ? base.ToString() : target.ToString();
        }

        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static implicit operator Object(int value) => new Integer(value);
        public static implicit operator Object(bool value) => new Boolean(value);
        public static implicit operator Object(long value) => new Long(value);
        public static implicit operator Object(double value) => new Double(value);
        public static explicit operator string(Object value) => value?.ToString();
        public static explicit operator int(Object value) => ((Integer)value).IntValue();
        public static explicit operator bool(Object value) => ((Boolean)value).BooleanValue();
        public static explicit operator long(Object value) => ((Long)value).LongValue();
        public static explicit operator double(Object value) => ((Double)value).DoubleValue();
    }

    [Register("java/lang/Throwable", DoNotGenerateAcw = true)]
    public class Throwable : System.Exception, IJavaObject, IJavaPeerable
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Throwable", typeof(Throwable));
        IntPtr _handle;

        public Throwable() : this((string)null) { }

        public Throwable(string message) : base(message)
        {
            _handle = JavaSide.HandleOf(this);
        }

        public Throwable(string message, System.Exception cause) : base(message, cause)
        {
            _handle = JavaSide.HandleOf(this);
        }

        public Throwable(IntPtr handle, JniHandleOwnership transfer) : base(handle == IntPtr.Zero ? null : JavaSide.Target(handle)?.ToString())
        {
            _handle = handle;
        }

        public IntPtr Handle => _handle;
        public JniObjectReference PeerReference => new JniObjectReference(_handle);
        public virtual JniPeerMembers JniPeerMembers => _members;
        protected virtual IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;
        protected virtual Type ThresholdType => typeof(Throwable);
        public string LocalizedMessage => Message;

        public void Dispose() => Dispose(true);
        protected virtual void Dispose(bool disposing) { }
    }

    [Register("java/lang/Exception", DoNotGenerateAcw = true)]
    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
        public Exception(string message, System.Exception cause) : base(message, cause) { }
        public Exception(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    [Register("java/lang/RuntimeException", DoNotGenerateAcw = true)]
    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
        public RuntimeException(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    [Register("java/lang/IllegalStateException", DoNotGenerateAcw = true)]
    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message) { }
    }

    [Register("java/lang/IllegalArgumentException", DoNotGenerateAcw = true)]
    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message) { }
    }

    public static class JavaSystem
    {
        /// <summary>
        /// The status is ignored here and the app is killed through the device; Java's System.exit
        /// ends the process with that status.
        /// </summary>
        public static void Exit(int status) => Device.Phone.KillApp();

        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    [Register("java/lang/Thread", DoNotGenerateAcw = true)]
    public class Thread : Object
    {
        readonly System.Threading.Thread _thread;

        Thread(System.Threading.Thread thread) { _thread = thread; }

        public static Thread CurrentThread() => new Thread(System.Threading.Thread.CurrentThread);

        /// <summary>
        /// Gives null for an unnamed thread in this stub; Java gives every thread a name.
        /// </summary>
        public string Name => _thread.Name;
        public long Id => _thread.ManagedThreadId;

        public override bool Equals(object obj) => obj is Thread other && other._thread == _thread;
        public override int GetHashCode() => _thread.GetHashCode();
        public static bool operator ==(Thread left, Thread right) => Equals(left, right);
        public static bool operator !=(Thread left, Thread right) => !Equals(left, right);
    }

    [Register("java/lang/Enum", DoNotGenerateAcw = true)]
    public abstract class Enum : Object
    {
        protected Enum(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        /// <summary>
        /// Taken from ToString here, so an override changes it; Java's name() is final and always
        /// gives the declared constant name.
        /// </summary>
        public string Name() => ToString();
    }

    [Register("java/lang/String", DoNotGenerateAcw = true)]
    public sealed class String : Object, ICharSequence
    {
        readonly string _value;

        public String(string value) : base(JavaSide.HandleOf(value ?? ""), JniHandleOwnership.DoNotTransfer)
        {
            _value = value ?? "";
        }

        public int Length() => _value.Length;
        public char CharAt(int index) => _value[index];
        public override string ToString() => _value;
        public override bool Equals(object obj) => obj is String other && other._value == _value;
        public override int GetHashCode() => _value.GetHashCode();
    }

    [Register("java/lang/Integer", DoNotGenerateAcw = true)]
    public sealed class Integer : Object
    {
        readonly int _value;

        public Integer(int value) { _value = value; }
        public int IntValue() => _value;
        public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is Integer other && other._value == _value;
        public override int GetHashCode() => _value;
    }

    [Register("java/lang/Long", DoNotGenerateAcw = true)]
    public sealed class Long : Object
    {
        readonly long _value;

        public Long(long value) { _value = value; }
        public long LongValue() => _value;
        public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is Long other && other._value == _value;
        public override int GetHashCode() => _value.GetHashCode();
    }

    [Register("java/lang/Double", DoNotGenerateAcw = true)]
    public sealed class Double : Object
    {
        readonly double _value;

        public Double(double value) { _value = value; }
        public double DoubleValue() => _value;
        /// <summary>
        /// A whole value prints without a fraction here, as 1 for 1.0, and large ones without an
        /// exponent; Java's Double.toString prints 1.0 and uses E notation.
        /// </summary>
        public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        /// <summary>
        /// Compares with == in this stub, so NaN never equals itself and 0.0 equals -0.0; Java's
        /// Double.equals compares bits and gives the opposite in both cases.
        /// </summary>
        public override bool Equals(object obj) => obj is Double other && other._value == _value;
        public override int GetHashCode() => _value.GetHashCode();
    }

    [Register("java/lang/Boolean", DoNotGenerateAcw = true)]
    public sealed class Boolean : Object
    {
        readonly bool _value;

        public Boolean(bool value) { _value = value; }
        public bool BooleanValue() => _value;
        public override string ToString() => _value ? "true" : "false";
        public override bool Equals(object obj) => obj is Boolean other && other._value == _value;
        public override int GetHashCode() => _value.GetHashCode();
    }

    [Register("java/lang/Class", DoNotGenerateAcw = true)]
    public sealed class Class : Object
    {
        Class(Type type) { Type = type; }

        public Type Type { get; }
        /// <summary>
        /// The .NET full type name here; Java's Class.getName gives the Java class name, such as
        /// java.lang.String.
        /// </summary>
        public string Name => Type.FullName;

        public static Class FromType(Type type) => new Class(type);
    }
}

namespace Java.Lang.Ref
{
    [Register("java/lang/ref/WeakReference", DoNotGenerateAcw = true)]
    public class WeakReference : Object
    {
        readonly System.WeakReference _target;

        public WeakReference(Object referent) { _target = new System.WeakReference(referent); }

        public Object Get() => _target.Target as Object;
    }
}
