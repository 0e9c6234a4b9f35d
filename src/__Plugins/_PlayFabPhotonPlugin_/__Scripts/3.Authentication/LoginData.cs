namespace MIVEFEN.PlayFabPhotonPlugin
{
    // The credentials of one way to log in.
    public interface LoginData
    {
        AccountType Type { get; }
    }
}
