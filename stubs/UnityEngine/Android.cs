// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (Unity's bridge to Java on Android): there
// is no Java here, so nothing throws and every call answers nothing: an object result is an inert
// AndroidJavaObject, a string null, a number 0, a bool false (the callers fall back).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal AndroidJavaObject() { }
        public AndroidJavaObject(string className, params object[] args) { }

        static T Nothing<T>() =>
            typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? (T)Activator.CreateInstance(typeof(T), true) : default(T);

        public ReturnType Call<ReturnType>(string methodName, params object[] args) => Nothing<ReturnType>();
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => Nothing<ReturnType>();
        public FieldType Get<FieldType>(string fieldName) => Nothing<FieldType>();
        public FieldType GetStatic<FieldType>(string fieldName) => Nothing<FieldType>();
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        internal AndroidJavaClass() { }
        public AndroidJavaClass(string className) { }
    }
}
