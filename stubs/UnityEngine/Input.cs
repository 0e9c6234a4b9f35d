// Stand-in for UnityEngine.Input (Unity engine): no device gives input, so no key is held and the pointer rests at (0, 0).
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool anyKey { get { return false; } }
    }
}
