// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (Unity's bridge to Java on Android): there
// is no Java here, so nothing throws and every call answers nothing: an object result is an inert
// AndroidJavaObject, a string null, a number 0, a bool false (the callers fall back). The exceptions are
// the phone's own clock, android.os.SystemClock.elapsedRealtime: the time since the phone started (ms),
// from the simulated clock, one clock with the server's (reading it moves the server's clock along, Firebase's
// CloudFunctions); and its Android version, android.os.Build.VERSION.SDK_INT: API 29 (Android 10).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        internal AndroidJavaObject() { }
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        static T Nothing<T>() =>
            typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? (T)Activator.CreateInstance(typeof(T), true) : default(T);

        public ReturnType Call<ReturnType>(string methodName, params object[] args) => Nothing<ReturnType>();
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) =>
            className == "android.os.SystemClock" && methodName == "elapsedRealtime" && typeof(ReturnType) == typeof(long)
                ? (ReturnType)(object)(Firebase.Functions.CloudFunctions.Now() - Firebase.Functions.CloudFunctions.boot) : Nothing<ReturnType>();
        public FieldType Get<FieldType>(string fieldName) => Nothing<FieldType>();
        public FieldType GetStatic<FieldType>(string fieldName) =>
            className == "android.os.Build$VERSION" && fieldName == "SDK_INT" && typeof(FieldType) == typeof(int)
                ? (FieldType)(object)29 : Nothing<FieldType>();
        /// <summary>
        /// Releases nothing here, while Unity's frees the Java reference the object holds.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
