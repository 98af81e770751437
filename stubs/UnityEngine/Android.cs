// Stand-in for Unity's Java bridge (AndroidJavaObject/Class/Proxy, AndroidJNI, AndroidJNIHelper).
// There is no Java VM here: every call is logged and answers the default value.
using System;

namespace UnityEngine
{
    public struct jvalue
    {
    }

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Log("new", args);
        }

        protected void Log(string member, object[] args)
        {
            Debug.Log("Java bridge (no Java VM): " + className + "." + member + "(" + (args == null ? 0 : args.Length) + " args)");
        }

        public void Call(string methodName, params object[] args) { Log(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { Log(methodName, args); return default(T); }
        public void CallStatic(string methodName, params object[] args) { Log(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { Log(methodName, args); return default(T); }
        public T GetStatic<T>(string fieldName) { Log(fieldName, null); return default(T); }

        /// <summary>
        /// Unity returns the JNI references of the Java class and object; this stub returns
        /// IntPtr.Zero for both and logs nothing.
        /// </summary>
        public IntPtr GetRawClass() { return IntPtr.Zero; }
        public IntPtr GetRawObject() { return IntPtr.Zero; }

        /// <summary>
        /// Unity releases the reference to the Java object on Dispose; here Dispose does nothing.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }

    public static class AndroidJNI
    {
        public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            Debug.Log("Java bridge (no Java VM): CallObjectMethod");
            return IntPtr.Zero;
        }
    }

    public static class AndroidJNIHelper
    {
        public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature) { return IntPtr.Zero; }

        public static jvalue[] CreateJNIArgArray(object[] args) { return new jvalue[args.Length]; }
    }
}
