// Stand-in for Unity's Java bridge (UnityEngine.AndroidJavaClass/AndroidJavaObject): a Java class
// name resolves to the C# class of that full name (the host app's side is in stubs/Android);
// calls go by reflection. A name with no such class throws AndroidJavaException, as off a device.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject
    {
        internal Type m_type;
        internal object m_object;

        internal AndroidJavaObject(Type type, object instance) { m_type = type; m_object = instance; }

        internal static Type Resolve(string className)
        {
            Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(x => x != null);
            if (t == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            return t;
        }

        object Invoke(string name, bool isStatic, object[] args)
        {
            object[] a = args.Select(x => x is AndroidJavaObject ? ((AndroidJavaObject)x).m_object : x).ToArray();
            // Picks the first public method that has this name and this number of parameters, so
            // overloads that differ only in parameter types cannot be told apart. Unity instead
            // matches the JNI signature it builds from the argument types.
            MethodInfo m = m_type.GetMethods(BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance))
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == a.Length);
            if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + name);
            return m.Invoke(isStatic ? null : m_object, a);
        }

        static T Wrap<T>(object result)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return result == null ? default(T) : (T)(object)new AndroidJavaObject(result.GetType(), result);
            return (T)result;
        }

        public void Call(string methodName, params object[] args) { Invoke(methodName, false, args); }
        public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, false, args)); }
        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, true, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, true, args)); }

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo f = m_type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (f == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
            return Wrap<T>(f.GetValue(null));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Resolve(className), null) { }
    }
}
