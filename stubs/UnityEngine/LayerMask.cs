// Stand-in for UnityEngine.LayerMask: Unity's built-in layer names only; others answer -1.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        static readonly string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < builtin.Length; i++)
                if (builtin[i] != null && builtin[i] == layerName) return i;
            return -1;
        }
    }
}
