/*
 * Eleven account kinds; LinkData, LoginData and several callbacks each carry one, and the default
 * value is AndroidDeviceID.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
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
