/*
 * Interface whose only member exposes the account type of this login data.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public interface LoginData
    {
        AccountType Type { get; }
    }
}
