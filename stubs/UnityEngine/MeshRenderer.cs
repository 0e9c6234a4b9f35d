// Stand-in for UnityEngine.MeshRenderer (Unity engine): a Renderer for a mesh.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
