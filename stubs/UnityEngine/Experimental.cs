// Stand-in for the UnityEngine.Experimental.UIElements namespace (Unity engine): Global.cs has a `using` of it and
// takes no type from it, so the namespace holds only this internal marker, which makes it exist.
namespace UnityEngine.Experimental.UIElements
{
    internal static class NamespaceMarker { }
}
