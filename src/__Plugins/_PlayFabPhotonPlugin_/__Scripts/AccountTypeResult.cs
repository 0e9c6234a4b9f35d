/*
 * Callback that receives a single account type.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void AccountTypeResult(AccountType type);
}
