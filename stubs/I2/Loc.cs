// Stand-in for I2 Localization's namespace (I2.Loc): files name it in a `using` but take no type from it.
namespace I2.Loc
{
    internal static class NamespaceMarker { }
}
