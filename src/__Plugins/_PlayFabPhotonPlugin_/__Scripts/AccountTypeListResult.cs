/*
 * Callback that receives two lists of account types, the successful ones and the failed ones.
 */
using System.Collections.Generic;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void AccountTypeListResult(List<AccountType> successAccounts, List<AccountType> failAccounts);
}
