/*
 * Eleven value types carry the credentials for each login route, each tagged with an AccountType
 * through the LoginData interface's Type property so a consumer can switch on the tag and read the
 * matching fields. Unlike the account records, several hold secrets (password, access token,
 * ticket) rather than just identifiers, and Twitch appears here with no matching account record.
 * Every field is a public mutable string defaulting to null, so a caller must fill the ones its
 * route needs before handing the struct on.
 */
using UnityEngine;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    public struct AndroidDeviceLoginData : LoginData
    {
        #region Variables;

        public string deviceID;
        public AccountType Type { get { return AccountType.AndroidDeviceID; } }

        #endregion;
    }

    public struct CustomIDLoginData : LoginData
    {
        #region Variables;

        public string customID;
        public AccountType Type { get { return AccountType.CustomID; } }

        #endregion;
    }

    /// <summary>
    /// The email route and the PlayFab route both pair an identifier with a password; they differ
    /// only in whether that identifier is an email or a user name.
    /// </summary>
    public struct EmailAddressLoginData : LoginData
    {
        #region Variablse;

        public string email;
        public string password;
        public AccountType Type { get { return AccountType.EmailAddress; } }

        #endregion;
    }

    public struct FacebookLoginData : LoginData
    {
        #region Variables;

        public string accessToken;
        public AccountType Type { get { return AccountType.Facebook; } }

        #endregion;
    }

    public struct GameCenterLoginData : LoginData
    {
        #region Variables;

        /// <summary>
        /// Game Center logs in by player ID alone, with no token or ticket beside it.
        /// </summary>
        public string playerID;
        public AccountType Type { get { return AccountType.GameCenter; } }

        #endregion;
    }

    public struct GoogleAccountLoginData : LoginData
    {
        #region Variables;

        public string accessToken;
        public AccountType Type { get { return AccountType.GoogleAccount; } }

        #endregion;
    }

    public struct IOSDeviceLoginData : LoginData
    {
        #region Variables;

        public string deviceID;
        public AccountType Type { get { return AccountType.IOSDeviceID; } }

        #endregion;
    }

    public struct KongregateLoginData : LoginData
    {
        #region Variables;

        /// <summary>
        /// Kongregate needs both the ID and its auth ticket; leaving either null gives a
        /// half-filled credential, since nothing here checks them.
        /// </summary>
        public string kongregateID;
        public string authTicket;
        public AccountType Type { get { return AccountType.Kongregate; } }

        #endregion;
    }

    public struct PlayFabLoginData : LoginData
    {
        #region Variables;

        public string userName;
        public string password;
        public AccountType Type { get { return AccountType.PlayFab; } }

        #endregion;
    }

    public struct SteamLoginData : LoginData
    {
        #region Variables;

        /// <summary>
        /// Steam sends only a ticket, with no separate user ID field.
        /// </summary>
        public string steamTicket;
        public AccountType Type { get { return AccountType.Steam; } }

        #endregion;
    }

    public struct TwitchLoginData : LoginData
    {
        #region Variables;

        public string accessToken;
        public AccountType Type { get { return AccountType.Twitch; } }

        #endregion;
    }
}
