namespace MIVEFEN.PlayFabPhotonPlugin
{
    // The credentials of an account to link to the player's.
    public interface LinkData
    {
        AccountType Type { get; }
    }
}
