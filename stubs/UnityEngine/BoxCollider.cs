// Stand-in for UnityEngine.BoxCollider: keeps its size, centre and enabled flag; no physics.
namespace UnityEngine
{
    public class BoxCollider : Component
    {
        public bool enabled { get; set; } = true;
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }
}
