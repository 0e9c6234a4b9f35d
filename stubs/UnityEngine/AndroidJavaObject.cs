// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass: there is no Java side; calls are recorded, and the
// connectivity plugin answers from the host's network state and sends the game its changes.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        const string Connectivity = "com.syrivex.connectivity.UnityPlugin";
        internal static readonly List<string> calls = new List<string>();
        static bool networkReceiverRegistered;

        static AndroidJavaObject() { StandIn.Host.Resetting += () => networkReceiverRegistered = false; }

        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        /// <summary>
        /// The constructor arguments are ignored and no Java object is made, unlike Unity, which
        /// builds one through JNI.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        internal string className { get; private set; }

        public void Set<FieldType>(string fieldName, FieldType val) { fields[fieldName] = val; }

        public void CallStatic(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (className == Connectivity && (methodName == "register" || methodName == "deregister"))
                networkReceiverRegistered = methodName == "register";
        }

        /// <summary>
        /// Gives the type's default for every call except the connectivity plugin's bool
        /// isConnected methods, which read the host's reachability rather than Java.
        /// </summary>
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (className == Connectivity && methodName.StartsWith("isConnected") && typeof(ReturnType) == typeof(bool))
                return (ReturnType)(object)(StandIn.Host.Reachability != NetworkReachability.NotReachable);
            return default(ReturnType);
        }

        // The device went off or on the network: the registered plugin sends its NetworkStateReceiver object the
        // message NetworkStateChange ("1" connected, "0" not), which arrives on the next frame.
        internal static void NetworkStateChanged(bool connected)
        {
            if (!networkReceiverRegistered) return;
            StandIn.SdkCallbacks.Post(() =>
            {
                GameObject receiver = GameObject.Find("NetworkStateReceiver");
                if (receiver == null) return;
                foreach (Component c in receiver.components.ToArray())
                {
                    MethodInfo m = c.GetType().GetMethod("NetworkStateChange", new[] { typeof(string) });
                    if (m != null) StandIn.Loop.Call(c, m, new object[] { connected ? "1" : "0" }, "NetworkStateChange");
                }
            });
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
