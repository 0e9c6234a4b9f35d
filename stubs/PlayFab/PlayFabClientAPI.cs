// Stand-in for the PlayFab client SDK's API (namespace PlayFab): a plain stand-in, not a rebuilt server. Each call is
// answered by StandIn.PlayFabServer, on the next frame as the SDK answers from its web request.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using StandIn;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        // Logging in

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // extraHeaders is ignored by every method here, where the SDK adds them to its web
            // request.
            PlayFabServer.Login(request, request.TitleId, PlayFabServer.Id.Custom, request.CustomId, request.CreateAccount == true, request.InfoRequestParameters, resultCallback, errorCallback, customData);
        }

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Login(request, request.TitleId, PlayFabServer.Id.AndroidDevice, request.AndroidDeviceId, request.CreateAccount == true, request.InfoRequestParameters, resultCallback, errorCallback, customData);
        }

        public static void LoginWithIOSDeviceID(LoginWithIOSDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Login(request, request.TitleId, PlayFabServer.Id.IosDevice, request.DeviceId, request.CreateAccount == true, request.InfoRequestParameters, resultCallback, errorCallback, customData);
        }

        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // The access token itself is the account key here, where PlayFab checks it with
            // Facebook and keys the account on the Facebook user, so a fresh token finds no
            // account.
            PlayFabServer.Login(request, request.TitleId, PlayFabServer.Id.Facebook, request.AccessToken, request.CreateAccount == true, request.InfoRequestParameters, resultCallback, errorCallback, customData);
        }

        public static void LoginWithGameCenter(LoginWithGameCenterRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Login(request, request.TitleId, PlayFabServer.Id.GameCenter, request.PlayerId, request.CreateAccount == true, request.InfoRequestParameters, resultCallback, errorCallback, customData);
        }

        public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // The server auth code is used as the key as given, not exchanged with Google for the
            // user's id.
            PlayFabServer.Login(request, request.TitleId, PlayFabServer.Id.Google, request.ServerAuthCode, request.CreateAccount == true, request.InfoRequestParameters, resultCallback, errorCallback, customData);
        }

        public static void LoginWithKongregate(LoginWithKongregateRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // AuthTicket is never read, so no Kongregate check is made and KongregateId alone
            // picks the account.
            PlayFabServer.Login(request, request.TitleId, PlayFabServer.Id.Kongregate, request.KongregateId, request.CreateAccount == true, request.InfoRequestParameters, resultCallback, errorCallback, customData);
        }

        public static void LoginWithSteam(LoginWithSteamRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // The Steam ticket itself is the account key; PlayFab instead validates it with Steam
            // and keys on the Steam id.
            PlayFabServer.Login(request, request.TitleId, PlayFabServer.Id.Steam, request.SteamTicket, request.CreateAccount == true, request.InfoRequestParameters, resultCallback, errorCallback, customData);
        }

        public static void LoginWithEmailAddress(LoginWithEmailAddressRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.LoginWithPassword(request, request.TitleId, PlayFabServer.Id.Email, request.Email, request.Password, request.InfoRequestParameters, resultCallback, errorCallback, customData);
        }

        public static void LoginWithPlayFab(LoginWithPlayFabRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.LoginWithPassword(request, request.TitleId, PlayFabServer.Id.Username, request.Username, request.Password, request.InfoRequestParameters, resultCallback, errorCallback, customData);
        }

        public static void SendAccountRecoveryEmail(SendAccountRecoveryEmailRequest request, Action<SendAccountRecoveryEmailResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.SendAccountRecoveryEmail(request, resultCallback, errorCallback, customData);
        }

        // The account

        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(request, resultCallback, errorCallback, customData, account => new GetAccountInfoResult { AccountInfo = PlayFabServer.AccountInfo(account) });
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(request, resultCallback, errorCallback, customData, account =>
            {
                // Any name is stored, even null, empty or one another account uses, where PlayFab
                // requires 3 to 25 characters and a name no other player has.
                account.displayName = request.DisplayName;
                return new UpdateUserTitleDisplayNameResult { DisplayName = account.displayName };
            });
        }

        public static void AddUsernamePassword(AddUsernamePasswordRequest request, Action<AddUsernamePasswordResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.AddUsernamePassword(request, resultCallback, errorCallback, customData);
        }

        public static void LinkAndroidDeviceID(LinkAndroidDeviceIDRequest request, Action<LinkAndroidDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Link(request, PlayFabServer.Id.AndroidDevice, request.AndroidDeviceId, resultCallback, errorCallback, customData);
        }

        public static void LinkIOSDeviceID(LinkIOSDeviceIDRequest request, Action<LinkIOSDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Link(request, PlayFabServer.Id.IosDevice, request.DeviceId, resultCallback, errorCallback, customData);
        }

        public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Link(request, PlayFabServer.Id.Facebook, request.AccessToken, resultCallback, errorCallback, customData);
        }

        public static void LinkGameCenterAccount(LinkGameCenterAccountRequest request, Action<LinkGameCenterAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Link(request, PlayFabServer.Id.GameCenter, request.GameCenterId, resultCallback, errorCallback, customData);
        }

        public static void LinkGoogleAccount(LinkGoogleAccountRequest request, Action<LinkGoogleAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Link(request, PlayFabServer.Id.Google, request.ServerAuthCode, resultCallback, errorCallback, customData);
        }

        public static void LinkKongregate(LinkKongregateAccountRequest request, Action<LinkKongregateAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Link(request, PlayFabServer.Id.Kongregate, request.KongregateId, resultCallback, errorCallback, customData);
        }

        public static void LinkSteamAccount(LinkSteamAccountRequest request, Action<LinkSteamAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Link(request, PlayFabServer.Id.Steam, request.SteamTicket, resultCallback, errorCallback, customData);
        }

        public static void UnlinkAndroidDeviceID(UnlinkAndroidDeviceIDRequest request, Action<UnlinkAndroidDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Unlink(request, PlayFabServer.Id.AndroidDevice, resultCallback, errorCallback, customData);
        }

        public static void UnlinkIOSDeviceID(UnlinkIOSDeviceIDRequest request, Action<UnlinkIOSDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Unlink(request, PlayFabServer.Id.IosDevice, resultCallback, errorCallback, customData);
        }

        public static void UnlinkFacebookAccount(UnlinkFacebookAccountRequest request, Action<UnlinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Unlink(request, PlayFabServer.Id.Facebook, resultCallback, errorCallback, customData);
        }

        public static void UnlinkGameCenterAccount(UnlinkGameCenterAccountRequest request, Action<UnlinkGameCenterAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Unlink(request, PlayFabServer.Id.GameCenter, resultCallback, errorCallback, customData);
        }

        public static void UnlinkGoogleAccount(UnlinkGoogleAccountRequest request, Action<UnlinkGoogleAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Unlink(request, PlayFabServer.Id.Google, resultCallback, errorCallback, customData);
        }

        public static void UnlinkKongregate(UnlinkKongregateAccountRequest request, Action<UnlinkKongregateAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Unlink(request, PlayFabServer.Id.Kongregate, resultCallback, errorCallback, customData);
        }

        public static void UnlinkSteamAccount(UnlinkSteamAccountRequest request, Action<UnlinkSteamAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Unlink(request, PlayFabServer.Id.Steam, resultCallback, errorCallback, customData);
        }

        // Title data, time, currency, purchases and cloud scripts

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // The title has no title data set.
            PlayFabServer.Call(request, resultCallback, errorCallback, customData, account => new GetTitleDataResult { Data = new Dictionary<string, string>() });
        }

        public static void GetTime(GetTimeRequest request, Action<GetTimeResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // The device's own UTC clock takes the place of the server's time.
            PlayFabServer.Call(request, resultCallback, errorCallback, customData, account => new GetTimeResult { Time = DateTime.UtcNow });
        }

        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // Returns nothing, so balances changed through AddUserVirtualCurrency here never come
            // back to the game.
            PlayFabServer.Call(request, resultCallback, errorCallback, customData, account => new GetUserInventoryResult());
        }

        public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.ModifyCurrency(request, request.VirtualCurrency, request.Amount, resultCallback, errorCallback, customData);
        }

        public static void SubtractUserVirtualCurrency(SubtractUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.ModifyCurrency(request, request.VirtualCurrency, -request.Amount, resultCallback, errorCallback, customData);
        }

        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // No receipt is ever valid: the stand-in has no store to check it with.
            PlayFabServer.Call<ValidateGooglePlayPurchaseResult>(request, resultCallback, errorCallback, customData, account =>
            {
                throw new PlayFabServer.Refusal(PlayFabErrorCode.InvalidReceipt, "Receipt is invalid.");
            });
        }

        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.ExecuteCloudScript(request, resultCallback, errorCallback, customData);
        }
    }
}
