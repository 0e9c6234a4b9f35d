/*
 * Ten value types each pair one sign-in provider's identifying fields with a fixed AccountType
 * tag, exposed through the AccountInfo interface's Type property. A caller can hold any of them as
 * AccountInfo and switch on Type to know which concrete struct, and so which fields, it has. Type
 * is a computed getter with no backing field, so even a default-constructed struct reports its
 * provider while its string fields are still null.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public struct AndroidDeviceInfo : AccountInfo
    {
        #region Variables;

        public string deviceID;
        /// <summary>
        /// The tag comes from the struct's type alone, so no assignment to the struct can make it
        /// disagree with the fields it carries.
        /// </summary>
        public AccountType Type { get { return AccountType.AndroidDeviceID; } }

        #endregion;
    }

    public struct CustomIdInfo : AccountInfo
    {
        #region Variables;

        public string customID;
        public AccountType Type { get { return AccountType.CustomID; } }

        #endregion;
    }

    public struct FacebookInfo : AccountInfo
    {
        #region Variables;

        public string facebookID;
        /// <summary>
        /// Facebook is one of the few entries carrying a second field beside the identifier, so
        /// code that switches on Type must read both.
        /// </summary>
        public string facebookFullName;
        public AccountType Type { get { return AccountType.Facebook; } }

        #endregion;
    }

    public struct GameCenterInfo : AccountInfo
    {
        #region Variables;

        public string gameCenterID;
        public AccountType Type { get { return AccountType.GameCenter; } }

        #endregion;
    }

    public struct GoogleInfo : AccountInfo
    {
        #region Variables;

        public string googleID;
        /// <summary>
        /// Google pairs the identifier with a mail field, which is separate from the EmailAddress
        /// tag used by EmailInfo.
        /// </summary>
        public string mail;
        public AccountType Type { get { return AccountType.GoogleAccount; } }

        #endregion;
    }

    public struct IosDeviceInfo : AccountInfo
    {
        #region Variables;

        public string iosDeviceInfoID;
        public AccountType Type { get { return AccountType.IOSDeviceID; } }

        #endregion;
    }

    public struct KongregateInfo : AccountInfo
    {
        #region Variables;

        /// <summary>
        /// The field is named iosDeviceInfoID here just as in IosDeviceInfo, so code that reads it
        /// must be checking the Kongregate tag, not the field name.
        /// </summary>
        public string iosDeviceInfoID;
        public string name;
        public AccountType Type { get { return AccountType.Kongregate; } }

        #endregion;
    }

    public struct PlayfabInfo : AccountInfo
    {
        #region Variables;

        public string username;
        public AccountType Type { get { return AccountType.PlayFab; } }
        
        #endregion;
    }

    public struct EmailInfo : AccountInfo
    {
        #region Variables;

        public string email;
        public AccountType Type { get { return AccountType.EmailAddress; } }

        #endregion;
    }

    public struct SteamInfo : AccountInfo
    {
        #region Variables;

        public string steamId;
        public AccountType Type { get { return AccountType.Steam; } }

        #endregion;
    }
}
