// Stand-in for the device's Java side (AndroidJavaClass/AndroidJavaObject): calls on the current activity are
// written to the log with their arguments and answer the default of the asked type. No billing or ad result ever
// comes back from here: a purchase stays unpaid.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) => Record(methodName, args);
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return default(ReturnType);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject)) return (FieldType)(object)new AndroidJavaObject(fieldName);
            return default(FieldType);
        }

        void Record(string methodName, object[] args) =>
            Debug.Log("AndroidJava " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a?.ToString() ?? "null")) + ")");

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
