// The game's managers share the maker's lazily created singleton behaviour.
public class MonoSingleton<T> : MIVEFEN.GoogleDriveAccess.Internal.MonoSingleton<T> where T : MonoSingleton<T>
{
}
