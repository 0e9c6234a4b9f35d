namespace MIVEFEN.PlayFabPhotonPlugin
{
    // The account type a login by priority succeeded with.
    public delegate void AccountTypeResult(AccountType type);
}
