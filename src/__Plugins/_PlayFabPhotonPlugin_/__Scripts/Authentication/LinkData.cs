/*
 * Interface whose only member reports which account type the data is for.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public interface LinkData
    {
        AccountType Type { get; }
    }
}
