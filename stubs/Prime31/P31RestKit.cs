// Stand-in for Prime31's P31RestKit namespace: a file names it in a `using` but takes no type from it.
namespace P31RestKit
{
    internal static class NamespaceMarker { }
}
