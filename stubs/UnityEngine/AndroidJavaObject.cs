// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (Unity engine): there is no Java side;
// calls do nothing and return the default value, and fields set on an object are kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        internal string className { get; private set; }

        public void Set<FieldType>(string fieldName, FieldType val) { fields[fieldName] = val; }

        public void CallStatic(string methodName, params object[] args) { }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
