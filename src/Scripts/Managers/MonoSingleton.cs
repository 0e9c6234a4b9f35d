/// <summary>
/// Re-exposes the namespaced generic MonoSingleton in the global namespace and adds no members.
/// </summary>
public class MonoSingleton<T> : MIVEFEN.GoogleDriveAccess.Internal.MonoSingleton<T> where T : MonoSingleton<T>
{
}
