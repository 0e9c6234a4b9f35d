namespace MIVEFEN.PlayFabPhotonPlugin
{
    // The logged-in account's name and linked accounts.
    public delegate void UserDataResult(UserData userData);
}
