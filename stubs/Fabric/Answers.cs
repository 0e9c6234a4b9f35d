// Stand-in for Fabric's Answers namespace (Fabric.Answers): a file names it in a `using` only.
namespace Fabric.Answers
{
    internal static class NamespaceMarker { }
}
