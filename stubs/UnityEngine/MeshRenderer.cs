// Stand-in for UnityEngine.MeshRenderer: a Renderer for a mesh.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
