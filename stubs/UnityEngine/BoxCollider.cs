// Stand-in for UnityEngine.BoxCollider (Unity engine): a box that keeps its size, centre and enabled flag;
// there is no physics world to collide in.
namespace UnityEngine
{
    public class BoxCollider : Component
    {
        public bool enabled { get; set; } = true;
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }
}
