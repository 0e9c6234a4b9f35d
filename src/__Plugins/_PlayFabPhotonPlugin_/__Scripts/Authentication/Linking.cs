/*
 * Nine value types carry the data for attaching an extra sign-in method to an account, each tagged
 * with an AccountType through the LinkData interface's Type property. The field sets mostly mirror
 * the login structs, and there is no link struct for CustomID or EmailAddress. A consumer switches
 * on Type to learn which fields to read.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    public struct PlayFabLinkData : LinkData
    {
        #region Variables;

        /// <summary>
        /// Linking a PlayFab login needs user name, email and password together, one more field
        /// than PlayFabLoginData holds.
        /// </summary>
        public string userName;
        public string email;
        public string password;
        public AccountType Type { get { return AccountType.PlayFab; } }

        #endregion;
    }

    public struct AndroidDeviceLinkData : LinkData
    {
        #region Variables;

        /// <summary>
        /// Device link fields are spelled deviceId here but deviceID in the login structs, so code
        /// mapping one to the other must use each spelling.
        /// </summary>
        public string deviceId;
        public AccountType Type { get { return AccountType.AndroidDeviceID; } }

        #endregion;
    }

    public struct FacebookLinkData : LinkData
    {
        #region Variables;

        public string accessToken;
        public AccountType Type { get { return AccountType.Facebook; } }

        #endregion;
    }

    public struct GameCenterLinkData : LinkData
    {
        #region Variables;

        public string gameCenterId;
        public AccountType Type { get { return AccountType.GameCenter; } }

        #endregion;
    }

    public struct GoogleAccountLinkData : LinkData
    {
        #region Variables;

        public string accessToken;
        public AccountType Type { get { return AccountType.GoogleAccount; } }

        #endregion;
    }

    public struct IOSDeviceLinkData : LinkData
    {
        #region Variables;

        public string deviceId;
        public AccountType Type { get { return AccountType.IOSDeviceID; } }

        #endregion;
    }

    public struct KongregateLinkData : LinkData
    {
        #region Variables;

        /// <summary>
        /// Same two fields as KongregateLoginData, so one can be built from the other field for
        /// field.
        /// </summary>
        public string kongregateID;
        public string authTicket;
        public AccountType Type { get { return AccountType.Kongregate; } }

        #endregion;
    }

    public struct SteamLinkData : LinkData
    {
        #region Variables;

        public string steamTicket;
        public AccountType Type { get { return AccountType.Steam; } }

        #endregion;
    }

    public struct TwitchLinkData : LinkData
    {
        #region Variables;

        public string accessToken;
        public AccountType Type { get { return AccountType.Twitch; } }

        #endregion;
    }
}
