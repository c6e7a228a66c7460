// Stand-in for Android.Runtime (Mono.Android's JNI runtime): attributes, JNIEnv over the handle
// table of JavaSide, and the collection wrappers that bound code hands to Java.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Java.Interop;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor
        | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Struct, AllowMultiple = true, Inherited = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }

        public RegisterAttribute(string name, string signature, string connector)
        {
            Name = name;
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        public bool DoNotGenerateAcw { get; set; }
        public int ApiSince { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = true)]
    public sealed class IntDefinitionAttribute : Attribute
    {
        public IntDefinitionAttribute(string constant) { }
        public string JniField { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor, AllowMultiple = true)]
    public sealed class RequiresPermissionAttribute : Attribute
    {
        public RequiresPermissionAttribute(string permission) { }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
        DoNotRegister = 16,
    }

    public interface IJavaObject : IDisposable, IJavaPeerable
    {
        IntPtr Handle { get; }
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) { }
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType, bool isInterface) : base(jniPeerTypeName, managedPeerType, isInterface) { }
    }

    /// <summary>One argument of a JNIEnv call, carrying its value.</summary>
    public struct JValue
    {
        readonly JniArgumentValue _value;

        public JValue(bool value) { _value = new JniArgumentValue(value); }
        public JValue(int value) { _value = new JniArgumentValue(value); }
        public JValue(long value) { _value = new JniArgumentValue(value); }
        public JValue(float value) { _value = new JniArgumentValue(value); }
        public JValue(double value) { _value = new JniArgumentValue(value); }
        public JValue(IntPtr value) { _value = new JniArgumentValue(value); }
        public JValue(IJavaObject value) { _value = new JniArgumentValue(value == null ? IntPtr.Zero : value.Handle); }

        public object Value => _value.Value;
    }

    /// <summary>
    /// Mono.Android wraps the delegate so an exception it throws is caught and handed to the
    /// runtime's unhandled-exception handling; this stub does not.
    /// </summary>
    public static class JNINativeWrapper
    {
        /// <summary>The Java side calls the delegate directly, so it is handed back as it is.</summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static class JNIEnv
    {
        /// <summary>
        /// Always zero in this stub; Mono.Android gives the current thread's JNI environment
        /// pointer.
        /// </summary>
        public static IntPtr Handle => IntPtr.Zero;

        public static IntPtr NewString(string text) => text == null ? IntPtr.Zero : JavaSide.HandleOf(text);

        public static string GetString(IntPtr value, JniHandleOwnership transfer)
        {
            if (value == IntPtr.Zero)
                return null;
            var text = JavaSide.Target(value)?.ToString();
            // Only a local reference is released here; Mono.Android also deletes a global
            // reference passed with TransferGlobalRef.
            if (transfer == JniHandleOwnership.TransferLocalRef)
                JavaSide.Release(value);
            return text;
        }

        public static void DeleteLocalRef(IntPtr handle) => JavaSide.Release(handle);
        /// <summary>
        /// These do nothing and the New*Ref calls return the same handle in this stub; JNI deletes
        /// references and creates a new one on each call.
        /// </summary>
        public static void DeleteGlobalRef(IntPtr handle) { }
        public static void DeleteWeakGlobalRef(IntPtr handle) { }
        public static IntPtr NewGlobalRef(IntPtr handle) => handle;
        public static IntPtr NewLocalRef(IntPtr handle) => handle;

        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;
        public static IntPtr ToJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;

        public static IntPtr FindClass(string name) => JavaSide.ClassHandle(name.Replace('.', '/'));

        public static IntPtr GetObjectClass(IntPtr handle) => JavaSide.ClassHandle(JavaSide.ClassName(JavaSide.Target(handle)));

        /// <summary>
        /// Always the java/lang/Object class here, whatever the class; JNI gives the actual
        /// superclass, and null for java/lang/Object itself.
        /// </summary>
        public static IntPtr GetSuperclass(IntPtr classHandle) => JavaSide.ClassHandle("java/lang/Object");

        public static bool IsInstanceOf(IntPtr handle, IntPtr classHandle) => JavaSide.IsInstanceOf(handle, classHandle);

        public static string GetClassNameFromInstance(IntPtr handle) => JavaSide.ClassName(JavaSide.Target(handle)).Replace('/', '.');

        public static string GetJniName(Type type) =>
            type.GetCustomAttributes(typeof(RegisterAttribute), false).OfType<RegisterAttribute>().FirstOrDefault()?.Name ?? "java/lang/Object";

        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => JavaSide.MethodId(name, signature);

        static object Call(IntPtr self, IntPtr method, object[] args)
        {
            var id = JavaSide.MethodName(method);
            var target = JavaSide.Target(self);
            var peer = target as Java.Lang.Object;
            if (peer != null || JavaSide.Replacement(JavaSide.ClassName(target)) == null && !(target is string))
            {
                var dot = id.IndexOf('.');
                return JavaSide.CallManaged(self, id.Substring(0, dot), id.Substring(dot + 1), args);
            }
            return JavaSide.Call(JavaSide.ClassName(target), id, self, args);
        }

        static unsafe object[] Read(IntPtr method, JValue* args)
        {
            var id = JavaSide.MethodName(method);
            var parameters = Signature.Parameters(id).Count;
            var values = new object[parameters];
            for (int i = 0; i < parameters; i++)
                values[i] = args[i].Value;
            return values;
        }

        public static unsafe void CallVoidMethod(IntPtr self, IntPtr method, JValue* args) => Call(self, method, Read(method, args));
        public static void CallVoidMethod(IntPtr self, IntPtr method) => Call(self, method, Array.Empty<object>());
        public static void CallVoidMethod(IntPtr self, IntPtr method, params JValue[] args) => Call(self, method, args.Select(a => a.Value).ToArray());
        public static unsafe bool CallBooleanMethod(IntPtr self, IntPtr method, JValue* args) => (bool)Call(self, method, Read(method, args));
        public static bool CallBooleanMethod(IntPtr self, IntPtr method) => (bool)Call(self, method, Array.Empty<object>());
        public static unsafe int CallIntMethod(IntPtr self, IntPtr method, JValue* args) => (int)Call(self, method, Read(method, args));
        public static int CallIntMethod(IntPtr self, IntPtr method) => (int)Call(self, method, Array.Empty<object>());
        public static unsafe IntPtr CallObjectMethod(IntPtr self, IntPtr method, JValue* args) => ObjectResult(Call(self, method, Read(method, args)));
        public static IntPtr CallObjectMethod(IntPtr self, IntPtr method) => ObjectResult(Call(self, method, Array.Empty<object>()));

        static IntPtr ObjectResult(object result) => result is IntPtr handle ? handle : JavaSide.HandleOf(result);

        #region Arrays

        public static Array GetArray(IntPtr array, JniHandleOwnership transfer, Type elementType)
        {
            if (array == IntPtr.Zero)
                return null;
            var source = (Array)JavaSide.Target(array);
            var result = Array.CreateInstance(elementType, source.Length);
            for (int i = 0; i < source.Length; i++)
                result.SetValue(ToElement(source.GetValue(i), elementType), i);
            return result;
        }

        public static T[] GetArray<T>(IntPtr array) => (T[])GetArray(array, JniHandleOwnership.DoNotTransfer, typeof(T));

        static object ToElement(object value, Type elementType)
        {
            if (value is IntPtr handle && elementType != typeof(IntPtr))
                return handle == IntPtr.Zero ? null : (object)JavaSide.Peer(handle) ?? JavaSide.Target(handle);
            if (value != null && !elementType.IsInstanceOfType(value) && typeof(IJavaObject).IsAssignableFrom(elementType))
                return JavaSide.Peer(JavaSide.HandleOf(value));
            return value;
        }

        public static IntPtr NewArray<T>(T[] array)
        {
            if (array == null)
                return IntPtr.Zero;
            var copy = new object[array.Length];
            for (int i = 0; i < array.Length; i++)
                copy[i] = array[i] is IJavaObject peer ? peer.Handle : (object)array[i];
            return JavaSide.HandleOf(copy);
        }

        public static void CopyArray<T>(T[] source, IntPtr destination)
        {
            if (destination == IntPtr.Zero || source == null)
                return;
            var target = (Array)JavaSide.Target(destination);
            for (int i = 0; i < source.Length && i < target.Length; i++)
                target.SetValue(source[i] is IJavaObject peer ? peer.Handle : (object)source[i], i);
        }

        public static void CopyArray<T>(IntPtr source, T[] destination)
        {
            if (source == IntPtr.Zero || destination == null)
                return;
            var values = (Array)JavaSide.Target(source);
            for (int i = 0; i < values.Length && i < destination.Length; i++)
                destination[i] = (T)ToElement(values.GetValue(i), typeof(T));
        }

        #endregion
    }

    public static class CharSequence
    {
        public static IntPtr ToLocalJniHandle(Java.Lang.ICharSequence value) => value == null ? IntPtr.Zero : JNIEnv.NewString(value.ToString());
        public static IntPtr ToLocalJniHandle(string value) => JNIEnv.NewString(value);
    }

    public static class Extensions
    {
        /// <summary>
        /// No Java-side type check is made here; Mono.Android's JavaCast throws
        /// InvalidCastException when the object is not an instance of the target type.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject =>
            instance == null ? null : instance as TResult ?? Java.Lang.Object.GetObject<TResult>(instance.Handle, JniHandleOwnership.DoNotTransfer);
    }

    /// <summary>A java.util collection seen from C#: the Java side keeps a plain list of elements.</summary>
    public class JavaList<T> : Java.Lang.Object, IList<T>
    {
        readonly IList<T> _items;

        JavaList(IList<T> items) { _items = items; }

        /// <summary>
        /// Returns a copied list, so changes to it do not reach the Java collection; Mono.Android
        /// returns a JavaList that writes through to it.
        /// </summary>
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) =>
            handle == IntPtr.Zero ? null : JavaCollections.Items<T>(JavaSide.Target(handle)).ToList();

        public static IntPtr ToLocalJniHandle(IList<T> items) => items == null ? IntPtr.Zero : JavaSide.HandleOf(new List<T>(items));

        public T this[int index] { get => _items[index]; set => _items[index] = value; }
        public int Count => _items.Count;
        public bool IsReadOnly => false;
        public void Add(T item) => _items.Add(item);
        public void Clear() => _items.Clear();
        public bool Contains(T item) => _items.Contains(item);
        public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);
        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();
        public int IndexOf(T item) => _items.IndexOf(item);
        public void Insert(int index, T item) => _items.Insert(index, item);
        public bool Remove(T item) => _items.Remove(item);
        public void RemoveAt(int index) => _items.RemoveAt(index);
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class JavaSet<T>
    {
        /// <summary>
        /// A copied set, unlike Mono.Android's JavaSet, which stays backed by the Java collection.
        /// </summary>
        public static ICollection<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) =>
            handle == IntPtr.Zero ? null : new HashSet<T>(JavaCollections.Items<T>(JavaSide.Target(handle)));
    }

    public static class JavaDictionary<K, V>
    {
        /// <summary>
        /// Returns a copied dictionary; Mono.Android's JavaDictionary stays backed by the Java map.
        /// </summary>
        public static IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero)
                return null;
            var result = new Dictionary<K, V>();
            foreach (DictionaryEntry entry in (IDictionary)JavaSide.Target(handle))
                result[(K)JavaCollections.Element(entry.Key, typeof(K))] = (V)JavaCollections.Element(entry.Value, typeof(V));
            return result;
        }

        public static IntPtr ToLocalJniHandle(IDictionary<K, V> items) => items == null ? IntPtr.Zero : JavaSide.HandleOf(new Dictionary<K, V>(items));
    }

    static class JavaCollections
    {
        public static IEnumerable<T> Items<T>(object collection) => ((IEnumerable)collection).Cast<object>().Select(o => (T)Element(o, typeof(T)));

        public static object Element(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            var handle = value is IntPtr h ? h : JavaSide.HandleOf(value);
            return JavaSide.Peer(handle) is var peer && peer != null && type.IsInstanceOfType(peer)
                ? peer
                : typeof(Java.Lang.Object).GetMethod(nameof(Java.Lang.Object.GetObject), new[] { typeof(IntPtr), typeof(JniHandleOwnership) })
                    .MakeGenericMethod(type).Invoke(null, new object[] { handle, JniHandleOwnership.DoNotTransfer });
        }
    }
}
