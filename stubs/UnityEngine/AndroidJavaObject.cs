// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass: there is no Java side; calls are recorded.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal static readonly List<string> calls = new List<string>();

        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        internal string className { get; private set; }

        public void Set<FieldType>(string fieldName, FieldType val) { fields[fieldName] = val; }

        public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (className == "com.syrivex.connectivity.UnityPlugin" && methodName.StartsWith("isConnected") && typeof(ReturnType) == typeof(bool))
                return (ReturnType)(object)(StandIn.Host.Reachability != NetworkReachability.NotReachable);
            return default(ReturnType);
        }

        void Record(string methodName, object[] args)
        {
            calls.Add(className + "." + methodName + "(" + string.Join(", ", (args ?? new object[0]).Select(Show)) + ")");
        }

        static string Show(object arg)
        {
            var obj = arg as AndroidJavaObject;
            if (obj == null) return arg == null ? "null" : arg.ToString();
            return "{" + string.Join(", ", obj.fields.Select(f => f.Key + "=" + f.Value)) + "}";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
