using System.Collections.Generic;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    // The account types that were linked (or unlinked) and those that failed.
    public delegate void AccountTypeListResult(List<AccountType> successAccounts, List<AccountType> failAccounts);
}
