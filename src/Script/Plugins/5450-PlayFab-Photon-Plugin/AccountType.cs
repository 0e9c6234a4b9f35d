namespace MIVEFEN.PlayFabPhotonPlugin
{
    // The kinds of account a player logs in with or links to the PlayFab account (the name keys saved ids: "PF_CustomID").
    public enum AccountType
    {
        AndroidDeviceID,
        CustomID,
        EmailAddress,
        Facebook,
        GameCenter,
        GoogleAccount,
        IOSDeviceID,
        Kongregate,
        PlayFab,
        Steam,
        Twitch
    }
}
