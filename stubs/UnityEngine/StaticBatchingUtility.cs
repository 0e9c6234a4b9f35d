// Stand-in for UnityEngine.StaticBatchingUtility (Unity engine): there are no meshes to combine, so Combine does nothing.
namespace UnityEngine
{
    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
    }
}
