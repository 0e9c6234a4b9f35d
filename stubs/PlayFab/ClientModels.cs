// Stand-in for the PlayFab client SDK's request and result models (namespace PlayFab.ClientModels): the fields the game
// sends and reads. Every result carries the request it answers and the caller's custom data.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class PlayFabRequestCommon { }

    public class PlayFabResultCommon
    {
        public PlayFabRequestCommon Request;
        public object CustomData;
    }

    // Logging in

    public class GetPlayerCombinedInfoRequestParams
    {
        /// <summary>
        /// Only the account-info flag exists in this stub; the SDK's parameters can also ask for
        /// the profile, statistics, user data and inventory.
        /// </summary>
        public bool GetUserAccountInfo;
    }

    public class LoginWithCustomIDRequest : PlayFabRequestCommon
    {
        public string TitleId;
        public string CustomId;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginWithAndroidDeviceIDRequest : PlayFabRequestCommon
    {
        public string TitleId;
        public string AndroidDeviceId;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginWithIOSDeviceIDRequest : PlayFabRequestCommon
    {
        public string TitleId;
        public string DeviceId;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginWithEmailAddressRequest : PlayFabRequestCommon
    {
        public string TitleId;
        public string Email;
        public string Password;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginWithPlayFabRequest : PlayFabRequestCommon
    {
        public string TitleId;
        public string Username;
        public string Password;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginWithFacebookRequest : PlayFabRequestCommon
    {
        public string TitleId;
        public string AccessToken;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginWithGameCenterRequest : PlayFabRequestCommon
    {
        public string TitleId;
        public string PlayerId;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginWithGoogleAccountRequest : PlayFabRequestCommon
    {
        public string TitleId;
        public string ServerAuthCode;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginWithKongregateRequest : PlayFabRequestCommon
    {
        public string TitleId;
        public string KongregateId;
        public string AuthTicket;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginWithSteamRequest : PlayFabRequestCommon
    {
        public string TitleId;
        public string SteamTicket;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    /// <summary>
    /// The SDK's LoginResult also carries an entity token, the last login time and settings; this
    /// one has only the id, ticket, new-account flag and payload.
    /// </summary>
    public class LoginResult : PlayFabResultCommon
    {
        public string PlayFabId;
        public string SessionTicket;
        public bool NewlyCreated;
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    public class GetPlayerCombinedInfoResultPayload
    {
        public UserAccountInfo AccountInfo;
    }

    public class SendAccountRecoveryEmailRequest : PlayFabRequestCommon
    {
        public string TitleId;
        public string Email;
    }

    public class SendAccountRecoveryEmailResult : PlayFabResultCommon { }

    // The account

    public class UserAccountInfo
    {
        public string PlayFabId;
        public string Username;
        public UserTitleInfo TitleInfo;
        public UserPrivateAccountInfo PrivateInfo;
        public UserCustomIdInfo CustomIdInfo;
        public UserAndroidDeviceInfo AndroidDeviceInfo;
        public UserIosDeviceInfo IosDeviceInfo;
        public UserFacebookLinkInfo FacebookInfo;
        public UserGameCenterInfo GameCenterInfo;
        public UserGoogleInfo GoogleInfo;
        public UserKongregateInfo KongregateInfo;
        public UserSteamInfo SteamInfo;
    }

    public class UserTitleInfo { public string DisplayName; }
    public class UserPrivateAccountInfo { public string Email; }
    public class UserCustomIdInfo { public string CustomId; }
    public class UserAndroidDeviceInfo { public string AndroidDeviceId; }
    public class UserIosDeviceInfo { public string IosDeviceId; }
    // (The SDK names it UserFacebookInfo, as the maker's plugin names its own type the game imports beside this namespace.)
    public class UserFacebookLinkInfo { public string FacebookId; public string FullName; }
    public class UserGameCenterInfo { public string GameCenterId; }
    public class UserGoogleInfo { public string GoogleId; public string GoogleEmail; }
    public class UserKongregateInfo { public string KongregateId; public string KongregateName; }
    public class UserSteamInfo { public string SteamId; }

    public class GetAccountInfoRequest : PlayFabRequestCommon { }

    public class GetAccountInfoResult : PlayFabResultCommon
    {
        public UserAccountInfo AccountInfo;
    }

    public class UpdateUserTitleDisplayNameRequest : PlayFabRequestCommon
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult : PlayFabResultCommon
    {
        public string DisplayName;
    }

    // Linking and unlinking

    public class AddUsernamePasswordRequest : PlayFabRequestCommon
    {
        public string Username;
        public string Email;
        public string Password;
    }

    public class AddUsernamePasswordResult : PlayFabResultCommon
    {
        public string Username;
    }

    /// <summary>
    /// The SDK's link requests also have ForceLink, which moves an id off the account holding it;
    /// without it here, an id owned by another account is always refused.
    /// </summary>
    public class LinkAndroidDeviceIDRequest : PlayFabRequestCommon { public string AndroidDeviceId; }
    public class LinkIOSDeviceIDRequest : PlayFabRequestCommon { public string DeviceId; }
    public class LinkFacebookAccountRequest : PlayFabRequestCommon { public string AccessToken; }
    public class LinkGameCenterAccountRequest : PlayFabRequestCommon { public string GameCenterId; }
    public class LinkGoogleAccountRequest : PlayFabRequestCommon { public string ServerAuthCode; }
    public class LinkKongregateAccountRequest : PlayFabRequestCommon { public string KongregateId; public string AuthTicket; }
    public class LinkSteamAccountRequest : PlayFabRequestCommon { public string SteamTicket; }

    public class LinkAndroidDeviceIDResult : PlayFabResultCommon { }
    public class LinkCustomIDResult : PlayFabResultCommon { }
    public class LinkIOSDeviceIDResult : PlayFabResultCommon { }
    public class LinkFacebookAccountResult : PlayFabResultCommon { }
    public class LinkGameCenterAccountResult : PlayFabResultCommon { }
    public class LinkGoogleAccountResult : PlayFabResultCommon { }
    public class LinkKongregateAccountResult : PlayFabResultCommon { }
    public class LinkSteamAccountResult : PlayFabResultCommon { }

    public class UnlinkAndroidDeviceIDRequest : PlayFabRequestCommon { }
    public class UnlinkIOSDeviceIDRequest : PlayFabRequestCommon { }
    public class UnlinkFacebookAccountRequest : PlayFabRequestCommon { }
    public class UnlinkGameCenterAccountRequest : PlayFabRequestCommon { }
    public class UnlinkGoogleAccountRequest : PlayFabRequestCommon { }
    public class UnlinkKongregateAccountRequest : PlayFabRequestCommon { }
    public class UnlinkSteamAccountRequest : PlayFabRequestCommon { }

    public class UnlinkAndroidDeviceIDResult : PlayFabResultCommon { }
    public class UnlinkIOSDeviceIDResult : PlayFabResultCommon { }
    public class UnlinkFacebookAccountResult : PlayFabResultCommon { }
    public class UnlinkGameCenterAccountResult : PlayFabResultCommon { }
    public class UnlinkGoogleAccountResult : PlayFabResultCommon { }
    public class UnlinkKongregateAccountResult : PlayFabResultCommon { }
    public class UnlinkSteamAccountResult : PlayFabResultCommon { }

    // Title data, time, currency and purchases

    public class GetTitleDataRequest : PlayFabRequestCommon
    {
        public List<string> Keys;
    }

    public class GetTitleDataResult : PlayFabResultCommon
    {
        public Dictionary<string, string> Data;
    }

    public class GetTimeRequest : PlayFabRequestCommon { }

    public class GetTimeResult : PlayFabResultCommon
    {
        public DateTime Time;
    }

    public class GetUserInventoryRequest : PlayFabRequestCommon { }

    /// <summary>
    /// Empty in this stub, unlike the SDK's result, which carries the inventory items and virtual
    /// currency balances.
    /// </summary>
    public class GetUserInventoryResult : PlayFabResultCommon { }

    public class AddUserVirtualCurrencyRequest : PlayFabRequestCommon
    {
        public string VirtualCurrency;
        public int Amount;
    }

    public class SubtractUserVirtualCurrencyRequest : PlayFabRequestCommon
    {
        public string VirtualCurrency;
        public int Amount;
    }

    /// <summary>
    /// Empty here; the SDK's result reports the new balance and the change made.
    /// </summary>
    public class ModifyUserVirtualCurrencyResult : PlayFabResultCommon { }

    public class ValidateGooglePlayPurchaseRequest : PlayFabRequestCommon
    {
        public string ReceiptJson;
        public string Signature;
    }

    public class ValidateGooglePlayPurchaseResult : PlayFabResultCommon { }

    // Cloud scripts

    public enum CloudScriptRevisionOption { Specific }

    public class ExecuteCloudScriptRequest : PlayFabRequestCommon
    {
        public string FunctionName;
        public object FunctionParameter;
        public CloudScriptRevisionOption? RevisionSelection;
        public int? SpecificRevision;
    }

    /// <summary>
    /// The SDK's result also reports execution time, memory use and the revision run.
    /// </summary>
    public class ExecuteCloudScriptResult : PlayFabResultCommon
    {
        public int APIRequestsIssued;
        public object FunctionResult;
        public List<LogStatement> Logs;
        public ScriptExecutionError Error;
    }

    public class LogStatement
    {
        public string Level;
        public string Message;
        public object Data;
    }

    /// <summary>
    /// The SDK's error also has an Error code string and a StackTrace; only the message exists
    /// here.
    /// </summary>
    public class ScriptExecutionError
    {
        public string Message;
    }

    // Leaderboards (as a cloud script hands them on)

    [Serializable]
    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public string DisplayName;
        public int Position;
        public int StatValue;
    }

    public class PlayerStatisticVersion
    {
        public string StatisticName;
        public uint Version;
        public DateTime? ActivationTime;
        public DateTime? ScheduledActivationTime;
        public DateTime? ScheduledDeactivationTime;
        public DateTime? DeactivationTime;
    }
}
