// Stand-in for the Unity engine (UnityEngine): the bridge to Java. A Java class is the .NET type of the
// same full name (the SDK's Android plugin stands in stubs/Android); its members are called by name.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        private readonly Type type;
        private readonly object instance;

        private AndroidJavaObject(Type type, object instance)
        {
            this.type = type;
            this.instance = instance;
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            type = FindClass(className);
            var constructor = type.GetConstructors().FirstOrDefault(c => Fits(c.GetParameters(), args))
                ?? throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + ".<init>");
            instance = constructor.Invoke(Convert(constructor.GetParameters(), args));
        }

        protected AndroidJavaObject(string className)
        {
            type = FindClass(className);
        }

        public void Call(string methodName, params object[] args) => Invoke(methodName, instance, args);

        public T Call<T>(string methodName, params object[] args) => Result<T>(Invoke(methodName, instance, args));

        public T CallStatic<T>(string methodName, params object[] args) => Result<T>(Invoke(methodName, null, args));

        /// <summary>
        /// The body is empty in this stub, so Dispose releases nothing, unlike Unity, where Dispose
        /// frees the reference held to the Java object.
        /// </summary>
        public void Dispose()
        {
        }

        private static Type FindClass(string className) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null)
            ?? throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);

        private object Invoke(string methodName, object target, object[] args)
        {
            var flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            var method = type.GetMethods(flags).FirstOrDefault(m => m.Name == methodName && Fits(m.GetParameters(), args))
                ?? throw new AndroidJavaException("java.lang.NoSuchMethodError: " + type.FullName + "." + methodName);
            try
            {
                return method.Invoke(target, Convert(method.GetParameters(), args));
            }
            catch (TargetInvocationException e)
            {
                // The called method's own exception is rethrown as is, with its stack kept, unlike
                // Unity, which reports an exception thrown on the Java side as an
                // AndroidJavaException.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static bool Fits(ParameterInfo[] parameters, object[] args) =>
            parameters.Length == args.Length && parameters.Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a) || a is IConvertible && p.ParameterType.IsPrimitive).All(f => f);

        private static object[] Convert(ParameterInfo[] parameters, object[] args) =>
            parameters.Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a) ? a : System.Convert.ChangeType(a, p.ParameterType)).ToArray();

        private static T Result<T>(object result) =>
            typeof(T) == typeof(AndroidJavaObject) ? (T)(object)(result == null ? null : new AndroidJavaObject(result.GetType(), result)) : (T)result;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
