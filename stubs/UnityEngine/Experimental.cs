// Stand-in for UnityEngine.Experimental.UIElements: Global.cs names it in a `using` only.
namespace UnityEngine.Experimental.UIElements
{
    internal static class NamespaceMarker { }
}
