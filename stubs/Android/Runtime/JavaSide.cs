// Stand-in for the Java virtual machine behind Xamarin's JNI bridge. There is no JVM here: a handle
// is an index into this table, and the "Java side" of a handle is a plain C# object. That object is
// either a C# replacement of a Java class (marked [JavaClass], found in the loaded assemblies and in
// the JavaLibraries assembly), a string, a class reference, or a managed Java.Lang.Object subclass
// that the app created itself. Calls that bound code makes through JniPeerMembers are dispatched by
// their "name.signature" string to the replacement's [JavaMember] of the same string; calls that the
// Java side makes back into managed overrides go through the [Register] connectors, as on Android.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Java.Interop
{
    /// <summary>Marks a C# class that stands for the Java class of the given JNI name.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
    public sealed class JavaClassAttribute : Attribute
    {
        public JavaClassAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>Marks the member of a Java replacement that answers a JNI "name.signature" string
    /// (a constructor answers its bare signature, a field "NAME.type").</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public sealed class JavaMemberAttribute : Attribute
    {
        public JavaMemberAttribute(string id) { Id = id; }
        public string Id { get; }
    }

    /// <summary>A reference to a Java class, as GetObjectClass and JniType hand it out.</summary>
    public sealed class JavaClassRef
    {
        internal JavaClassRef(string name) { Name = name; }
        public string Name { get; }
    }

    public static class JavaSide
    {
        sealed class Entry
        {
            public object Target;
            public Java.Lang.Object Peer;
        }

        static readonly object _lock = new object();
        static readonly Dictionary<IntPtr, Entry> _entries = new Dictionary<IntPtr, Entry>();
        static readonly Dictionary<object, IntPtr> _handles = new Dictionary<object, IntPtr>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<string, IntPtr> _classes = new Dictionary<string, IntPtr>();
        static readonly Dictionary<IntPtr, string> _methodIds = new Dictionary<IntPtr, string>();
        static Dictionary<string, Type> _replacements;
        static long _next = 0x1000;

        #region Handle table

        /// <summary>The handle of a Java-side object, made on first use. Strings get a new one each time.</summary>
        public static IntPtr HandleOf(object target)
        {
            if (target == null)
                return IntPtr.Zero;
            if (target is Java.Lang.Object peer && peer.Handle != IntPtr.Zero)
                return peer.Handle;
            lock (_lock)
            {
                // An object other than a string keeps the handle it got first, so two lookups
                // compare equal as handles; in JNI each reference handed back is a new one, and
                // only IsSameObject tells whether two refer to the same object.
                if (!(target is string) && _handles.TryGetValue(target, out var known))
                    return known;
            }
            return NewHandle(target);
        }

        /// <summary>A handle for a Java object that the host makes for a managed peer still to be constructed.</summary>
        public static IntPtr NewPeerHandle()
        {
            lock (_lock)
            {
                var handle = new IntPtr(++_next);
                _entries[handle] = new Entry();
                return handle;
            }
        }

        /// <summary>A new handle whose Java-side object is the target.</summary>
        internal static IntPtr NewHandle(object target)
        {
            lock (_lock)
            {
                var handle = new IntPtr(++_next);
                _entries[handle] = new Entry { Target = target };
                if (!(target is string))
                    _handles[target] = handle;
                return handle;
            }
        }

        /// <summary>The Java-side object behind a handle.</summary>
        public static object Target(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            lock (_lock)
                return _entries.TryGetValue(handle, out var entry) ? entry.Target : throw new ArgumentException($"Unknown JNI handle 0x{handle.ToInt64():x}");
        }

        /// <summary>The Java-side object behind a managed peer.</summary>
        public static object Of(IJavaObject peer) => peer == null ? null : Target(peer.Handle);

        /// <summary>The managed peer of a handle, if it has one.</summary>
        public static Java.Lang.Object Peer(IntPtr handle)
        {
            lock (_lock)
                return _entries.TryGetValue(handle, out var entry) ? entry.Peer ?? entry.Target as Java.Lang.Object : null;
        }

        internal static void BindPeer(IntPtr handle, Java.Lang.Object peer)
        {
            lock (_lock)
            {
                if (!_entries.TryGetValue(handle, out var entry))
                    throw new ArgumentException($"Unknown JNI handle 0x{handle.ToInt64():x}");
                if (entry.Peer == null || entry.Peer.Handle != handle)
                    entry.Peer = peer;
                if (entry.Target == null)
                {
                    entry.Target = peer;
                    _handles[peer] = handle;
                }
            }
        }

        internal static void Release(IntPtr handle)
        {
            lock (_lock)
            {
                // Only entries whose object is a string are removed, so a handle to any other
                // object stays usable after release, whereas in JNI a reference must not be used
                // once it is deleted.
                if (_entries.TryGetValue(handle, out var entry) && entry.Target is string)
                    _entries.Remove(handle);
            }
        }

        /// <summary>
        /// Any class name gets a handle here, made once and then reused, and nothing checks that
        /// the class exists, unlike JNI's FindClass, which fails with NoClassDefFoundError for an
        /// unknown class.
        /// </summary>
        internal static IntPtr ClassHandle(string name)
        {
            lock (_lock)
            {
                if (_classes.TryGetValue(name, out var known))
                    return known;
            }
            var handle = HandleOf(new JavaClassRef(name));
            lock (_lock)
                _classes[name] = handle;
            return handle;
        }

        /// <summary>
        /// Each request makes a new id and looks nothing up, unlike JNI's GetMethodID, which fails
        /// with NoSuchMethodError when the class has no such method; here an unknown member only
        /// shows up when it is called and no [JavaMember] answers it.
        /// </summary>
        internal static IntPtr MethodId(string name, string signature)
        {
            lock (_lock)
            {
                var id = new IntPtr(++_next);
                _methodIds[id] = name + "." + signature;
                return id;
            }
        }

        internal static string MethodName(IntPtr id)
        {
            lock (_lock)
                return _methodIds[id];
        }

        #endregion

        #region Classes

        /// <summary>Every JNI class name the object behind a handle answers to.</summary>
        internal static IEnumerable<string> ClassNames(object target)
        {
            if (target is string)
                return new[] { "java/lang/String", "java/lang/CharSequence", "java/lang/Object" };
            if (target is JavaClassRef)
                return new[] { "java/lang/Class", "java/lang/Object" };
            var names = new List<string>();
            var type = target.GetType();
            foreach (var t in Hierarchy(type))
            {
                names.AddRange(t.GetCustomAttributes<JavaClassAttribute>(false).Select(a => a.Name));
                names.AddRange(t.GetCustomAttributes<RegisterAttribute>(false).Select(a => a.Name));
            }
            names.Add("java/lang/Object");
            return names;
        }

        static IEnumerable<Type> Hierarchy(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
                yield return t;
            foreach (var i in type.GetInterfaces())
                yield return i;
        }

        internal static string ClassName(object target) => ClassNames(target).First();

        internal static bool IsInstanceOf(IntPtr handle, IntPtr classHandle)
        {
            var target = Target(handle);
            var cls = (JavaClassRef)Target(classHandle);
            // A null object gives false here, whereas JNI's IsInstanceOf returns true for null,
            // because null can be cast to any class.
            return target != null && ClassNames(Peer(handle) ?? target).Concat(ClassNames(target)).Contains(cls.Name);
        }

        /// <summary>The C# replacement of a Java class, or null when there is none.</summary>
        public static Type Replacement(string jniClass)
        {
            lock (_lock)
            {
                if (_replacements == null)
                {
                    _replacements = new Dictionary<string, Type>();
                    try { Assembly.Load("JavaLibraries"); } catch (System.IO.FileNotFoundException) { }
                    foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        Type[] types;
                        try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                        foreach (var type in types)
                            foreach (var attribute in type.GetCustomAttributes<JavaClassAttribute>(false))
                                _replacements[attribute.Name] = type;
                    }
                }
                return _replacements.TryGetValue(jniClass, out var found) ? found : null;
            }
        }

        #endregion

        #region Calls from managed code into the Java side

        const BindingFlags AllMembers = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        static Exception Unsupported(string jniClass, string id) =>
            new NotSupportedException($"Java member {jniClass}.{id} has no replacement in this stand-in");

        static MemberInfo Find(Type type, string id)
        {
            for (var t = type; t != null; t = t.BaseType)
                foreach (var member in t.GetMembers(AllMembers | BindingFlags.DeclaredOnly))
                    if (member.GetCustomAttributes<JavaMemberAttribute>(false).Any(a => a.Id == id))
                        return member;
            return null;
        }

        /// <summary>Creates the Java-side object of a bound constructor and returns its handle.</summary>
        internal static IntPtr Create(string jniClass, string signature, Type managedType, object[] args)
        {
            var type = Replacement(jniClass) ?? throw Unsupported(jniClass, "<init>" + signature);
            var ctor = type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .FirstOrDefault(c => c.GetCustomAttributes<JavaMemberAttribute>().Any(a => a.Id == signature))
                ?? throw Unsupported(jniClass, "<init>" + signature);
            var target = ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, Convert(args, Signature.Parameters(signature), ctor.GetParameters()), null);
            return HandleOf(target);
        }

        /// <summary>Calls the Java method "name.signature" on the object behind self (static when self is zero).</summary>
        internal static object Call(string jniClass, string id, IntPtr self, object[] args)
        {
            var target = self == IntPtr.Zero ? null : Target(self);
            var type = target != null && !(target is Java.Lang.Object) ? target.GetType() : Replacement(jniClass);
            var member = type == null ? null : Find(type, id);
            if (member == null)
                throw Unsupported(jniClass, id);
            var instance = self == IntPtr.Zero || target is Java.Lang.Object ? null : target;
            object result;
            switch (member)
            {
                case MethodInfo method:
                    result = method.Invoke(method.IsStatic ? null : instance, BindingFlags.DoNotWrapExceptions, null, Convert(args, Signature.Parameters(id), method.GetParameters()), null);
                    break;
                case PropertyInfo property:
                    result = property.GetValue(instance);
                    break;
                case FieldInfo field:
                    result = field.GetValue(instance);
                    break;
                default:
                    throw Unsupported(jniClass, id);
            }
            return Signature.IsObject(Signature.Return(id)) ? HandleOf(result) : result;
        }

        /// <summary>Writes a Java field "NAME.type".</summary>
        internal static void SetField(string jniClass, string id, IntPtr self, object value)
        {
            var target = self == IntPtr.Zero ? null : Target(self);
            var type = target != null && !(target is Java.Lang.Object) ? target.GetType() : Replacement(jniClass);
            var member = type == null ? null : Find(type, id);
            var fieldType = id.Substring(id.IndexOf('.') + 1);
            if (Signature.IsObject(fieldType))
                value = ToManaged((IntPtr)value, member is PropertyInfo p ? p.PropertyType : (member as FieldInfo)?.FieldType ?? typeof(object));
            var instance = target is Java.Lang.Object ? null : target;
            switch (member)
            {
                case PropertyInfo property: property.SetValue(instance, value); break;
                case FieldInfo field: field.SetValue(instance, value); break;
                default: throw Unsupported(jniClass, id);
            }
        }

        static object[] Convert(object[] args, IList<string> jniTypes, ParameterInfo[] parameters)
        {
            if (parameters.Length != args.Length)
                throw new ArgumentException("Argument count differs from the Java replacement's parameters");
            var converted = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
                converted[i] = Signature.IsObject(jniTypes[i]) ? ToManaged((IntPtr)args[i], parameters[i].ParameterType) : args[i];
            return converted;
        }

        /// <summary>Converts a handle to what a Java replacement's parameter asks for.</summary>
        public static object ToManaged(IntPtr handle, Type wanted)
        {
            if (wanted == typeof(IntPtr))
                return handle;
            if (handle == IntPtr.Zero)
                return null;
            var target = Target(handle);
            if (wanted.IsInstanceOfType(target))
                return target;
            var peer = Peer(handle);
            if (peer != null && wanted.IsInstanceOfType(peer))
                return peer;
            throw new InvalidCastException($"JNI handle of {ClassName(target)} is not a {wanted.Name}");
        }

        #endregion

        #region Calls from the Java side into managed overrides

        /// <summary>
        /// Calls the managed implementation of the Java method name/signature on the object behind self,
        /// through the connector of its [Register] attribute, as the Android runtime does.
        /// Object arguments may be handles or Java-side objects; an object result comes back as its Java-side object.
        /// </summary>
        public static object CallManaged(IntPtr self, string name, string signature, params object[] args)
        {
            var peer = Peer(self) ?? throw new InvalidOperationException("No managed peer for the handle");
            Delegate callback = null;
            foreach (var type in Hierarchy(peer.GetType()))
            {
                foreach (var method in type.GetMethods(AllMembers | BindingFlags.DeclaredOnly)
                    .Concat(type.GetProperties(AllMembers | BindingFlags.DeclaredOnly).SelectMany(p => p.GetAccessors(true))))
                {
                    var register = method.GetCustomAttributes<RegisterAttribute>(false)
                        .Concat(method.IsSpecialName ? method.DeclaringType.GetProperties(AllMembers | BindingFlags.DeclaredOnly)
                            .Where(p => p.GetAccessors(true).Contains(method)).SelectMany(p => p.GetCustomAttributes<RegisterAttribute>(false)) : Enumerable.Empty<RegisterAttribute>())
                        .FirstOrDefault(r => r.Name == name && r.Signature == signature && !string.IsNullOrEmpty(r.Connector));
                    if (register != null)
                    {
                        callback = Connect(type, register.Connector);
                        break;
                    }
                }
                if (callback != null)
                    break;
            }
            if (callback == null)
                throw new NotSupportedException($"{peer.GetType().Name} has no managed {name}{signature}");
            var parameters = callback.Method.GetParameters();
            var values = new object[parameters.Length];
            values[0] = IntPtr.Zero;
            values[1] = self;
            for (int i = 0; i < args.Length; i++)
            {
                var arg = args[i];
                values[i + 2] = parameters[i + 2].ParameterType == typeof(IntPtr) && !(arg is IntPtr) ? HandleOf(arg) : arg;
            }
            var result = callback.Method.Invoke(callback.Target, BindingFlags.DoNotWrapExceptions, null, values, null);
            return result is IntPtr handle && Signature.IsObject(Signature.Return(signature)) ? Target(handle) : result;
        }

        static Delegate Connect(Type declaring, string connector)
        {
            var parts = connector.Split(new[] { ':' }, 2);
            var owner = parts.Length > 1 ? ResolveType(parts[1]) : declaring;
            var getter = owner.GetMethod(parts[0], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                ?? throw new MissingMethodException(owner.FullName, parts[0]);
            return (Delegate)getter.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        static Type ResolveType(string assemblyQualified)
        {
            var pieces = assemblyQualified.Split(',');
            var typeName = pieces[0].Trim().Replace('/', '+');
            var assemblyName = pieces.Length > 1 ? pieces[1].Trim() : null;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assemblyName != null && assembly.GetName().Name != assemblyName)
                    continue;
                var type = assembly.GetType(typeName);
                if (type != null)
                    return type;
            }
            return Type.GetType(typeName + (assemblyName != null ? ", " + assemblyName : ""), true);
        }

        #endregion
    }

    /// <summary>Reads JNI method signatures such as "(ILjava/lang/String;)V".</summary>
    static class Signature
    {
        public static List<string> Parameters(string id)
        {
            var open = id.IndexOf('(');
            var list = new List<string>();
            if (open < 0)
                return list;
            int i = open + 1;
            while (id[i] != ')')
            {
                int start = i;
                while (id[i] == '[') i++;
                if (id[i] == 'L') i = id.IndexOf(';', i);
                i++;
                list.Add(id.Substring(start, i - start));
            }
            return list;
        }

        public static string Return(string id)
        {
            var close = id.IndexOf(')');
            return close >= 0 ? id.Substring(close + 1) : id.Substring(id.IndexOf('.') + 1);
        }

        public static bool IsObject(string jniType) => jniType.StartsWith("L") || jniType.StartsWith("[");
    }
}
