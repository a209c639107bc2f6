// Stand-in for UnityEngine's AndroidJavaObject/AndroidJavaClass: there is no Java VM here, so
// making one throws, as it does off Android.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected AndroidJavaObject(string className) { throw NoJava(className); }

        static Exception NoJava(string name) { return new Exception("AndroidJavaObject: no Java VM here (" + name + ")"); }

        public T Call<T>(string methodName, params object[] args) { throw NoJava(methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { throw NoJava(methodName); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
