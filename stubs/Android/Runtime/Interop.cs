// Stand-in for Java.Interop: the member tables through which bound classes call Java. Each call
// goes by its JNI "name.signature" string to the Java-side replacement through JavaSide.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Interop
{
    public interface IJavaPeerable : IDisposable
    {
        JniObjectReference PeerReference { get; }
        JniPeerMembers JniPeerMembers { get; }
    }

    public enum JniObjectReferenceType
    {
        Invalid,
        Local,
        Global,
        WeakGlobal,
    }

    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle, JniObjectReferenceType type = JniObjectReferenceType.Local)
        {
            Handle = handle;
            Type = type;
        }

        public IntPtr Handle { get; }
        public JniObjectReferenceType Type { get; }
        public bool IsValid => Handle != IntPtr.Zero;
    }

    /// <summary>One argument of a JNI call, carrying its value and its JNI kind.</summary>
    public struct JniArgumentValue
    {
        readonly char _kind;
        readonly long _integral;
        readonly double _floating;

        JniArgumentValue(char kind, long integral, double floating)
        {
            _kind = kind;
            _integral = integral;
            _floating = floating;
        }

        public JniArgumentValue(bool value) : this('Z', value ? 1 : 0, 0) { }
        public JniArgumentValue(sbyte value) : this('B', value, 0) { }
        public JniArgumentValue(char value) : this('C', value, 0) { }
        public JniArgumentValue(short value) : this('S', value, 0) { }
        public JniArgumentValue(int value) : this('I', value, 0) { }
        public JniArgumentValue(long value) : this('J', value, 0) { }
        public JniArgumentValue(float value) : this('F', 0, value) { }
        public JniArgumentValue(double value) : this('D', 0, value) { }
        public JniArgumentValue(IntPtr value) : this('L', value.ToInt64(), 0) { }
        public JniArgumentValue(JniObjectReference value) : this('L', value.Handle.ToInt64(), 0) { }
        public JniArgumentValue(IJavaPeerable value) : this('L', value == null ? 0 : value.PeerReference.Handle.ToInt64(), 0) { }

        public object Value
        {
            get
            {
                switch (_kind)
                {
                    case 'Z': return _integral != 0;
                    case 'B': return (sbyte)_integral;
                    case 'C': return (char)_integral;
                    case 'S': return (short)_integral;
                    case 'I': return (int)_integral;
                    case 'J': return _integral;
                    case 'F': return (float)_floating;
                    case 'D': return _floating;
                    default: return new IntPtr(_integral);
                }
            }
        }

        internal static unsafe object[] Read(string id, JniArgumentValue* args)
        {
            var count = Signature.Parameters(id).Count;
            var values = new object[count];
            for (int i = 0; i < count; i++)
                values[i] = args[i].Value;
            return values;
        }
    }

    public sealed class JniType
    {
        internal JniType(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public JniObjectReference PeerReference => new JniObjectReference(JavaSide.ClassHandle(Name), JniObjectReferenceType.Global);
    }

    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType, bool isInterface = false)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            JniPeerType = new JniType(jniPeerTypeName);
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
            InstanceFields = new JniInstanceFields(this);
            StaticFields = new JniStaticFields(this);
        }

        public string JniPeerTypeName { get; }
        public Type ManagedPeerType { get; }
        public JniType JniPeerType { get; }
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticMethods StaticMethods { get; }
        public JniInstanceFields InstanceFields { get; }
        public JniStaticFields StaticFields { get; }

        static IntPtr Self(IJavaPeerable self) => self.PeerReference.Handle;

        public sealed class JniInstanceMethods
        {
            readonly JniPeerMembers _members;

            internal JniInstanceMethods(JniPeerMembers members) { _members = members; }

            unsafe object Call(string id, IJavaPeerable self, JniArgumentValue* args) =>
                JavaSide.Call(_members.JniPeerTypeName, id, Self(self), JniArgumentValue.Read(id, args));

            public unsafe JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters) =>
                new JniObjectReference(JavaSide.Create(_members.JniPeerTypeName, constructorSignature, declaringType, JniArgumentValue.Read(constructorSignature, parameters)));

            /// <summary>
            /// Does nothing in this stub, because StartCreateInstance has already built the whole
            /// object through JavaSide.Create with the constructor's arguments; in Java.Interop,
            /// FinishCreateInstance is the step that runs the Java constructor on the new instance.
            /// </summary>
            public unsafe void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) { }

            /// <summary>
            /// The Abstract, Virtual and Nonvirtual forms below all take the same path through Call
            /// in this stub. A nonvirtual call is therefore not bound to the declaring class's own
            /// implementation, as a JNI CallNonvirtual call would be.
            /// </summary>
            public unsafe void InvokeAbstractVoidMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => Call(id, self, parameters);
            public unsafe void InvokeVirtualVoidMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => Call(id, self, parameters);
            public unsafe void InvokeNonvirtualVoidMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => Call(id, self, parameters);
            public unsafe bool InvokeAbstractBooleanMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Call(id, self, parameters);
            public unsafe bool InvokeVirtualBooleanMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Call(id, self, parameters);
            public unsafe bool InvokeNonvirtualBooleanMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Call(id, self, parameters);
            public unsafe int InvokeAbstractInt32Method(string id, IJavaPeerable self, JniArgumentValue* parameters) => (int)Call(id, self, parameters);
            public unsafe int InvokeVirtualInt32Method(string id, IJavaPeerable self, JniArgumentValue* parameters) => (int)Call(id, self, parameters);
            public unsafe int InvokeNonvirtualInt32Method(string id, IJavaPeerable self, JniArgumentValue* parameters) => (int)Call(id, self, parameters);
            public unsafe long InvokeAbstractInt64Method(string id, IJavaPeerable self, JniArgumentValue* parameters) => (long)Call(id, self, parameters);
            public unsafe long InvokeVirtualInt64Method(string id, IJavaPeerable self, JniArgumentValue* parameters) => (long)Call(id, self, parameters);
            public unsafe long InvokeNonvirtualInt64Method(string id, IJavaPeerable self, JniArgumentValue* parameters) => (long)Call(id, self, parameters);
            public unsafe float InvokeAbstractSingleMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => (float)Call(id, self, parameters);
            public unsafe float InvokeVirtualSingleMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => (float)Call(id, self, parameters);
            public unsafe float InvokeNonvirtualSingleMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => (float)Call(id, self, parameters);
            public unsafe JniObjectReference InvokeAbstractObjectMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => new JniObjectReference((IntPtr)Call(id, self, parameters));
            public unsafe JniObjectReference InvokeVirtualObjectMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => new JniObjectReference((IntPtr)Call(id, self, parameters));
            public unsafe JniObjectReference InvokeNonvirtualObjectMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => new JniObjectReference((IntPtr)Call(id, self, parameters));
        }

        public sealed class JniStaticMethods
        {
            readonly JniPeerMembers _members;

            internal JniStaticMethods(JniPeerMembers members) { _members = members; }

            unsafe object Call(string id, JniArgumentValue* args) =>
                JavaSide.Call(_members.JniPeerTypeName, id, IntPtr.Zero, JniArgumentValue.Read(id, args));

            public unsafe void InvokeVoidMethod(string id, JniArgumentValue* parameters) => Call(id, parameters);
            public unsafe bool InvokeBooleanMethod(string id, JniArgumentValue* parameters) => (bool)Call(id, parameters);
            public unsafe int InvokeInt32Method(string id, JniArgumentValue* parameters) => (int)Call(id, parameters);
            public unsafe long InvokeInt64Method(string id, JniArgumentValue* parameters) => (long)Call(id, parameters);
            public unsafe JniObjectReference InvokeObjectMethod(string id, JniArgumentValue* parameters) => new JniObjectReference((IntPtr)Call(id, parameters));
        }

        public sealed class JniInstanceFields
        {
            readonly JniPeerMembers _members;

            internal JniInstanceFields(JniPeerMembers members) { _members = members; }

            object Get(string id, IJavaPeerable self) => JavaSide.Call(_members.JniPeerTypeName, id, Self(self), Array.Empty<object>());
            void Set(string id, IJavaPeerable self, object value) => JavaSide.SetField(_members.JniPeerTypeName, id, Self(self), value);

            public bool GetBooleanValue(string id, IJavaPeerable self) => (bool)Get(id, self);
            public int GetInt32Value(string id, IJavaPeerable self) => (int)Get(id, self);
            public long GetInt64Value(string id, IJavaPeerable self) => (long)Get(id, self);
            public float GetSingleValue(string id, IJavaPeerable self) => (float)Get(id, self);
            public JniObjectReference GetObjectValue(string id, IJavaPeerable self) => new JniObjectReference((IntPtr)Get(id, self));
            public void SetValue(string id, IJavaPeerable self, bool value) => Set(id, self, value);
            public void SetValue(string id, IJavaPeerable self, int value) => Set(id, self, value);
            public void SetValue(string id, IJavaPeerable self, long value) => Set(id, self, value);
            public void SetValue(string id, IJavaPeerable self, float value) => Set(id, self, value);
            public void SetValue(string id, IJavaPeerable self, JniObjectReference value) => Set(id, self, value.Handle);
        }

        public sealed class JniStaticFields
        {
            readonly JniPeerMembers _members;

            internal JniStaticFields(JniPeerMembers members) { _members = members; }

            object Get(string id) => JavaSide.Call(_members.JniPeerTypeName, id, IntPtr.Zero, Array.Empty<object>());
            void Set(string id, object value) => JavaSide.SetField(_members.JniPeerTypeName, id, IntPtr.Zero, value);

            public bool GetBooleanValue(string id) => (bool)Get(id);
            public int GetInt32Value(string id) => (int)Get(id);
            public long GetInt64Value(string id) => (long)Get(id);
            public float GetSingleValue(string id) => (float)Get(id);
            public JniObjectReference GetObjectValue(string id) => new JniObjectReference((IntPtr)Get(id));
            public void SetValue(string id, bool value) => Set(id, value);
            public void SetValue(string id, int value) => Set(id, value);
            public void SetValue(string id, long value) => Set(id, value);
            public void SetValue(string id, float value) => Set(id, value);
            public void SetValue(string id, JniObjectReference value) => Set(id, value.Handle);
        }
    }

    /// <summary>Maps Java class names to managed types for bound packages.</summary>
    public static class TypeManager
    {
        static readonly List<KeyValuePair<string, Converter<string, Type>>> _packages = new List<KeyValuePair<string, Converter<string, Type>>>();

        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            foreach (var mapping in mappings)
            {
                var colon = mapping.IndexOf(':');
                if (colon > 0 && mapping.Substring(0, colon) == javaType)
                    return mapping.Substring(colon + 1);
            }
            return null;
        }

        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            lock (_packages)
                for (int i = 0; i < packages.Length; i++)
                    _packages.Add(new KeyValuePair<string, Converter<string, Type>>(packages[i], lookups[i]));
        }
    }

    /// <summary>C# events over a Java listener: one implementor per source, its handler grows and shrinks.</summary>
    public static class EventHelper
    {
        public static void AddEventHandler<TInterface, TImplementor>(ref WeakReference implementor, Func<TImplementor> creator, Action<TInterface> setListener, Action<TImplementor> add)
            where TImplementor : Java.Lang.Object, TInterface
        {
            var impl = implementor?.Target as TImplementor;
            if (impl == null)
            {
                impl = creator();
                implementor = new WeakReference(impl, true);
                setListener(impl);
            }
            add(impl);
        }

        public static void RemoveEventHandler<TInterface, TImplementor>(ref WeakReference implementor, Func<TImplementor, bool> empty, Action<TInterface> unsetListener, Action<TImplementor> remove)
            where TImplementor : Java.Lang.Object, TInterface
        {
            var impl = implementor?.Target as TImplementor;
            if (impl == null)
                return;
            remove(impl);
            if (empty(impl))
            {
                unsetListener(default(TInterface));
                implementor = null;
                impl.Dispose();
            }
        }
    }
}
