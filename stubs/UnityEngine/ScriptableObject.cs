// Stand-in for UnityEngine.ScriptableObject: a data asset; one made gets Awake and OnEnable.
using System;
using StandIn;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal bool awoken;

        internal static ScriptableObject Create(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            if (Loop.Suspended == 0) Awaken(so);
            return so;
        }

        internal static void Awaken(ScriptableObject so)
        {
            if (so.awoken) return;
            so.awoken = true;
            Loop.Send(so, "Awake");
            Loop.Send(so, "OnEnable");
        }
    }
}
