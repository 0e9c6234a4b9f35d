// Stand-in for the Fabric audio middleware (namespace Fabric): the base of Fabric's components, an inert behaviour.
namespace Fabric
{
    public class Component : UnityEngine.MonoBehaviour { }
}
