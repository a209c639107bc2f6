// Stand-in for UnityEngine's AndroidJavaObject/AndroidJavaClass: there is no Java VM here, so
// making one throws, as it does off Android.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { throw NoJava(className); }
        protected AndroidJavaObject(bool isClass, string className) { throw NoJava(className); }

        internal static Exception NoJava(string className) { return new Exception("AndroidJavaObject: no Java VM here (" + className + ")"); }

        public T Call<T>(string methodName, params object[] args) { throw NoJava(methodName); }
        public void Call(string methodName, params object[] args) { throw NoJava(methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { throw NoJava(methodName); }
        public void CallStatic(string methodName, params object[] args) { throw NoJava(methodName); }
        public T GetStatic<T>(string fieldName) { throw NoJava(fieldName); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(true, className) { }
    }
}
