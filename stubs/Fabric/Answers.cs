// Stand-in for Fabric's Answers analytics namespace (Fabric.Answers): a file names it in a `using` but takes no type from it.
namespace Fabric.Answers
{
    internal static class NamespaceMarker { }
}
