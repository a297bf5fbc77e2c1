// Stands in for AndroidJavaObject, AndroidJavaClass and AndroidJNI: Java calls go to C# stand-ins registered by Java class name.
// Registration (stubs/Plugins): AndroidJavaObject.Register("java.class.Name", typeof(StandIn));
// members are found on that type by their Java names (public; static ones for CallStatic/GetStatic,
// instance ones for Call), by name and argument count; new AndroidJavaObject(name, args) runs its
// constructor. An AndroidJavaObject argument reaches the stand-in as the C# object it wraps (unless the
// parameter is AndroidJavaObject); a result asked for as AndroidJavaObject is wrapped. The wrapped object
// is AndroidJavaObject.Instance. An unregistered class throws, as a missing Java class does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        static readonly Dictionary<string, Type> Classes = new Dictionary<string, Type>();

        readonly Type type;

        public static void Register(string javaClassName, Type type)
        {
            Classes[javaClassName] = type;
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            type = Find(className);
            args = args ?? new object[0];
            foreach (ConstructorInfo c in type.GetConstructors())
            {
                object[] values = Fit(c.GetParameters(), args);
                if (values != null)
                {
                    Instance = c.Invoke(BindingFlags.DoNotWrapExceptions, null, values, null);
                    return;
                }
            }
            throw new Exception("java.lang.NoSuchMethodError: " + className + ".<init>");
        }

        protected AndroidJavaObject(Type type, object instance)
        {
            this.type = type;
            Instance = instance;
        }

        // Not Unity API: the C# stand-in object behind this Java object (null for a class).
        public object Instance { get; private set; }

        // No Java reference is held here, so there is nothing to release.
        public void Dispose()
        {
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args, false);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return To<T>(Invoke(methodName, args, false));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(methodName, args, true);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return To<T>(Invoke(methodName, args, true));
        }

        public T GetStatic<T>(string fieldName)
        {
            BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
            FieldInfo field = type.GetField(fieldName, flags);
            if (field != null)
            {
                return To<T>(field.GetValue(null));
            }
            PropertyInfo property = type.GetProperty(fieldName, flags);
            if (property != null)
            {
                return To<T>(property.GetValue(null));
            }
            throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
        }

        protected static Type Find(string className)
        {
            Type found;
            if (className == null || !Classes.TryGetValue(className, out found))
            {
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            }
            return found;
        }

        object Invoke(string methodName, object[] args, bool isStatic)
        {
            args = args ?? new object[0];
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            foreach (MethodInfo method in type.GetMethods(flags))
            {
                if (method.Name == methodName)
                {
                    object[] values = Fit(method.GetParameters(), args);
                    if (values != null)
                    {
                        return method.Invoke(isStatic ? null : Instance, BindingFlags.DoNotWrapExceptions, null, values, null);
                    }
                }
            }
            throw new Exception("java.lang.NoSuchMethodError: " + methodName);
        }

        // The arguments as the parameters take them, or null when they do not fit.
        static object[] Fit(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length)
            {
                return null;
            }
            object[] values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                Type p = parameters[i].ParameterType;
                object arg = args[i];
                if (arg is AndroidJavaObject wrapped && !p.IsInstanceOfType(arg))
                {
                    arg = wrapped.Instance;
                }
                if (arg == null ? p.IsValueType : !p.IsInstanceOfType(arg))
                {
                    if (!(arg is IConvertible) || !p.IsPrimitive)
                    {
                        return null;
                    }
                    arg = Convert.ChangeType(arg, p);
                }
                values[i] = arg;
            }
            return values;
        }

        static T To<T>(object result)
        {
            if (result == null)
            {
                return default(T);
            }
            if (result is T)
            {
                return (T)result;
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(result.GetType(), result);
            }
            return (T)Convert.ChangeType(result, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Find(className), null)
        {
        }
    }

    public static class AndroidJNI
    {
        // Stand-in calls run on the calling thread; there is no Java VM to attach to.
        public static int AttachCurrentThread()
        {
            return 0;
        }
    }
}
