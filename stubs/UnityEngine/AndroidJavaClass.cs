// Stand-in for Unity's bridge to a Java class: the class name is looked up among the stand-ins of
// the Android host (stubs/Android), whose static Call answers each method by name.
using System;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        private readonly string className;

        public AndroidJavaClass(string className)
        {
            if (className != "com.melrovia.vr.InteropService")
            {
                throw new InvalidOperationException("ClassNotFoundException: " + className);
            }
            this.className = className;
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            string answer = Android.InteropService.Call(methodName, args);
            if (typeof(T) == typeof(bool))
            {
                return (T)(object)(answer == "true");
            }
            return (T)(object)answer;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Android.InteropService.Call(methodName, args);
        }
    }
}
