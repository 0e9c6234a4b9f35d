/*
 * Signs a player in to PlayFab, keeps that player's identity in static fields, and wraps account
 * linking, unlinking, moving a Facebook link between accounts, display name, friends, time,
 * inventory and currency calls behind callback-style static methods. Each request packs the
 * caller's callbacks and any chain state into an object array passed as the SDK's CustomData. Each
 * result handler casts that array back, checks its length, and then calls a caller callback or
 * starts the next request, so multi-step flows are chains of handlers rather than loops. Init must
 * run first. The login paths that request account info fill the cached ids and names, store the
 * session ticket and run a SetSessionTicket cloud script, and only then change loggedIn. The
 * Facebook flows sign the client into the account that owns the Facebook id, then sign back in
 * with the custom id saved in PlayerPrefs, so failures after leaving the original account clear
 * loggedIn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using MIVEFEN.LitJson;
using MIVEFEN.PlayFabPhotonPlugin;
using System.Text;
using System.Security.Cryptography;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    /// <summary>
    /// Static, so all state below is process-wide: there is one cached player at a time, and every
    /// caller in the app reads and changes the same fields.
    /// </summary>
    public static class PlayFabAuthentication
    {
        /// <summary>
        /// The alphabet for random custom ids: 26 upper-case letters, 26 lower-case letters and 10
        /// digits, so 62 characters. RandomString picks from it uniformly. Changing it affects only
        /// newly generated ids, never ids already saved in PlayerPrefs.
        /// </summary>
        const string CaracterSetForID = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnoprqstuvwxyz0123456789";

        /// <summary>
        /// One cryptographic generator shared by every id draw. NextRandomIndex locks on this
        /// instance so concurrent draws do not use it at the same time.
        /// </summary>
        static readonly RandomNumberGenerator idRandom = RandomNumberGenerator.Create();

        /// <summary>
        /// Null until a handled login stores a ticket. SetUserData and the log-back-in steps of the
        /// Facebook flows overwrite it, each before its SetSessionTicket cloud script runs, so it
        /// can hold a ticket whose script step later failed.
        /// </summary>
        static string sessionTicket = null;
        // Info from PlayFab User
        static FacebookInfo? facebookInfo = null;
        /// <summary>
        /// SetUserData resets displayName, userName and playFabId to null before refilling them
        /// from a login's account info. A login without that info therefore leaves them null, not
        /// holding the previous player's values. UpdateUserTitleDisplayNameSuccess also writes
        /// displayName, and AddUsernamePasswordSuccess writes userName.
        /// </summary>
        static string displayName;
        static string userName;
        static string playFabId;
        /// <summary>
        /// Unlike the three fields above, SetUserData never resets this one. It keeps the previous
        /// value whenever a login result carries no custom id info.
        /// </summary>
        static string customId;
        /// <summary>
        /// Set only by Init and never cleared. Every entry point below reads it, directly or
        /// through PlayFabHelper, before it sends a request.
        /// </summary>
        static bool initialized = false;
        /// <summary>
        /// Becomes true when a login's SetSessionTicket script succeeds or CreateAccount creates a
        /// new account. Becomes false on LogOut, on a failed SetSessionTicket step after login, and
        /// when a Facebook chain fails after leaving the original account.
        /// </summary>
        static bool loggedIn = false;

        static void Log(string text)
        {
            PlayFabHelper.Log(text, ScriptType.PlayFabAuthentication);
        }

        /// <summary>
        /// Picks the first non-empty value among the display name, the user name and the PlayFab
        /// id. It never returns null. Example: displayName null, userName "" and playFabId set
        /// gives the id. All three null or empty gives string.Empty.
        /// </summary>
        public static string Name
        {
            get
            {
                if (!string.IsNullOrEmpty(displayName))
                {
                    return displayName;
                }
                else if (!string.IsNullOrEmpty(userName))
                {
                    return userName;
                }
                else if (!string.IsNullOrEmpty(playFabId))
                {
                    return playFabId;
                }
                return string.Empty;
            }
        }

        public static string PlayFabId
        {
            get
            {
                return playFabId;
            }
        }

        /// <summary>
        /// Only SetUserData assigns the backing field, from a login result's CustomIdInfo. The
        /// other paths that save a custom id to PlayerPrefs leave it unchanged.
        /// </summary>
        public static string CustomId
        {
            get
            {
                return customId;
            }
        }

        public static string SessionTicket
        {
            get
            {
                return sessionTicket;
            }
        }

        /// <summary>
        /// Null means no Facebook link is known. After a successful Facebook link it holds a
        /// default FacebookInfo with both fields unset, so callers should test HasValue rather than
        /// read the name or id. OverrideFacebook branches on whether this is null.
        /// </summary>
        public static FacebookInfo? FacebookInfo
        {
            get
            {
                return facebookInfo;
            }
        }

        /// <summary>
        /// Shared tail of every login that asks for account info. It resets the cached identity,
        /// refills it from InfoResultPayload.AccountInfo, saves any custom id, stores the session
        /// ticket and runs the SetSessionTicket cloud script. OnSuccess or OnFail runs only after
        /// that script answers, and receives the login request's own CustomData unchanged. That is
        /// how each caller's array reaches its next handler. loggedIn is left for those callbacks
        /// to set.
        /// </summary>
        static void SetUserData(LoginResult obj, CustomDataResult OnSuccess, CustomDataResult OnFail)
        {
            Log("SetUserData");
            playFabId = null;
            userName = null;
            displayName = null;
            facebookInfo = null;

			// The payload is null when the request did not set InfoRequestParameters. The identity
			// fields then stay null, and Name falls back to string.Empty.
			if (obj.InfoResultPayload != null && obj.InfoResultPayload.AccountInfo != null)
			{
				playFabId = obj.InfoResultPayload.AccountInfo.PlayFabId;
				userName = obj.InfoResultPayload.AccountInfo.Username;
				if (obj.InfoResultPayload.AccountInfo.TitleInfo != null)
				{
					displayName = obj.InfoResultPayload.AccountInfo.TitleInfo.DisplayName;
				}
				// This runs for any login provider whose account has custom id info, so a Facebook
				// or device login can also replace the saved id. The key is the prefix followed by
				// the enum member name, because string concatenation calls ToString on
				// AccountType.CustomID. LoginWithCustomID and every log-back-in step below read
				// the same key.
				if (obj.InfoResultPayload.AccountInfo.CustomIdInfo != null)
				{
					customId = obj.InfoResultPayload.AccountInfo.CustomIdInfo.CustomId;
					PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + AccountType.CustomID, customId);
				}
				// FacebookInfo gets real values only on this path. A link made later in the
				// session sets only an empty marker.
				if (obj.InfoResultPayload.AccountInfo.FacebookInfo != null)
				{
					facebookInfo = new FacebookInfo
					{
						facebookFullName = obj.InfoResultPayload.AccountInfo.FacebookInfo.FullName,
						facebookID = obj.InfoResultPayload.AccountInfo.FacebookInfo.FacebookId
					};
				}
			}
            // The ticket is stored before the cloud call. SessionTicket therefore returns the new
            // ticket while the script is in flight, and still returns it if the script fails.
            sessionTicket = obj.SessionTicket;
            // The script gets an empty argument dictionary. The array holds [login CustomData,
            // OnSuccess, OnFail], and the two handlers below unpack it by position.
            PlayFabHelper.ExecuteCloudScript("SetSessionTicket", new Dictionary<string, object>(), SetSessionTicketWithUserDataSuccess, SetSessionTicketWithUserDataFail, new object[] { obj.CustomData, OnSuccess, OnFail });
        }

        /// <summary>
        /// datas[1] is the OnSuccess passed to SetUserData. It receives datas[0], the CustomData of
        /// the original login request, so that callback sees exactly the array its login packed.
        /// Any array not of length 3 is ignored silently.
        /// </summary>
        static void SetSessionTicketWithUserDataSuccess(System.Object value, System.Object customData)
        {
            Log("SetSessionTicketWithUserDataSuccess");
            object[] datas = (object[])customData;
            if (datas != null && datas.Length == 3)
            {
                ((CustomDataResult)datas[1])?.Invoke(datas[0]);
            }
        }

        /// <summary>
        /// The failure mirror passes the same login CustomData to datas[2]. The cloud script's
        /// error type and message only reach the log.
        /// </summary>
        static void SetSessionTicketWithUserDataFail(ErrorType errorType, string msg, object customData)
        {
            Log("SetSessionTicketWithUserDataFail - " + errorType.ToString() + (string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] datas = (object[])customData;
            if (datas != null && datas.Length == 3)
            {
                ((CustomDataResult)datas[2])?.Invoke(datas[0]);
            }
        }

        public static bool Initialized
        {
            get
            {
                return initialized;
            }
        }

        /// <summary>
        /// Both flags must be true. LogOut clears only loggedIn, so after it this returns false
        /// while Initialized stays true.
        /// </summary>
        public static bool LoggedIn
        {
            get
            {
                return Initialized && loggedIn;
            }
        }

        /// <summary>
        /// Clears only the flag. The cached ids, names, session ticket and the custom id saved in
        /// PlayerPrefs stay, so Name and SessionTicket still describe the last player, and
        /// LoginWithCustomID can sign the same account in again.
        /// </summary>
        internal static void LogOut()
        {
            loggedIn = false;
        }

        /// <summary>
        /// Initiate PlayFab state.
        /// </summary>
        /// <param name="appID">PlayFab App ID.</param>
        public static void Init(string appID)
        {
            // Every request below that sets TitleId copies it from this setting. appID is not
            // checked, so an empty value still marks the plugin initialized.
            PlayFabSettings.TitleId = appID;
            initialized = true;
            // Overwritten with 180 on every Init call, which replaces any value set earlier.
            PlayFabPluginSettings.MaxRequestTime = 180;
            Log("Init - " + appID);
        }

        /// <summary>
        /// Reads the title data key cloudScriptVersions and rebuilds
        /// PlayFabHelper.cloudScriptVersions from it. Unlike the login calls, it checks neither
        /// connectivity nor Initialized. Both callbacks are optional.
        /// </summary>
        public static void GetCloudScriptVersions(EmptyResult OnSucces = null, Error OnFail = null)
        {
            GetTitleDataRequest request = new GetTitleDataRequest
            {
                Keys = new List<string>()
                {
                    "cloudScriptVersions"
                }
            };
            // [OnSucces, OnFail]. Both handlers accept only an array of length 2.
            PlayFabClientAPI.GetTitleData(request, GetCloudScriptVersionsSuccess, GetCloudScriptVersionsFail, new object[] { OnSucces, OnFail });
        }

        static void GetCloudScriptVersionsSuccess(GetTitleDataResult obj)
        {
            Log("GetCloudScriptVersionsSuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 2)
            {
                EmptyResult OnSucces = (EmptyResult)datas[0];
                // The map is cleared before the key check. A title without the key therefore ends
                // with an empty map and still reports success.
                PlayFabHelper.cloudScriptVersions.Clear();
                if (obj.Data.ContainsKey("cloudScriptVersions"))
                {
                    // The value must be a JSON object that maps names to integers. LitJson turns
                    // it into a dictionary, for example {"PlayFabAuthentication": 3} gives one
                    // pair.
                    Dictionary<string, int> scriptVersions = JsonMapper.ToObject<Dictionary<string, int>>(obj.Data["cloudScriptVersions"]);
                    foreach (KeyValuePair<string, int> scriptVersion in scriptVersions)
                    {
                        // Enum.Parse with no ignoreCase flag matches member names
                        // case-sensitively. It throws ArgumentException for a key that names no
                        // ScriptType member, which aborts the handler before OnSucces runs and
                        // leaves a partly filled map. Example: "PlayFabAuthentication": 3 stores 3
                        // under ScriptType.PlayFabAuthentication.
                        PlayFabHelper.cloudScriptVersions.Add((ScriptType)(Enum.Parse(typeof(ScriptType), scriptVersion.Key)), scriptVersion.Value);
                    }
                }
                OnSucces?.Invoke();
            }
        }

        static void GetCloudScriptVersionsFail(PlayFabError obj)
        {
            // Failure keeps the existing map and forwards PlayFab's message as ErrorType.PlayFab.
            Log("GetCloudScriptVersionsFail - " + obj.ErrorMessage);
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 2)
            {
                ((Error)datas[1])?.Invoke(ErrorType.PlayFab, obj.ErrorMessage);
            }
        }

        /// <summary>
        /// Create a PlayFab Account with a Random Custom ID and Save it in PlayRefs.
        /// </summary>
        /// <param name="OnSuccess"></param>
        /// <param name="OnFail"></param>
        public static void CreateAccount(StringResult OnSuccess, Error OnFail)
        {
            Log("Create Account");
            // Connectivity is checked before initialization, so an offline device reports
            // InternetNotReachable even if Init never ran. Both early failures call OnFail
            // synchronously and send no request.
            if (PlayFabHelper.InternetReachability)
            {
                if (Initialized)
                {
                    // A 17-character local timestamp (for a four-digit year) followed by 10 to 20
                    // random characters, so 27 to 37 characters in all. Two devices produce the
                    // same id only if both parts match.
                    string randomCustomId = GetDate() + RandomString();
                    Log("Custom ID - " + randomCustomId);
                    // CreateAccount lets PlayFab create the account. No InfoRequestParameters are
                    // set, so the result carries no account info, and this path does not go
                    // through SetUserData.
                    LoginWithCustomIDRequest request = new LoginWithCustomIDRequest
                    {
                        TitleId = PlayFabSettings.TitleId,
                        CustomId = randomCustomId,
                        CreateAccount = true
                    };
                    // [randomCustomId, OnSuccess, OnFail]. Both handlers below accept only an
                    // array of length 3.
                    PlayFabClientAPI.LoginWithCustomID(request, CreateAccountSuccess, CreateAccountFail, new object[] { randomCustomId, OnSuccess, OnFail });
                }
                else
                {
                    OnFail?.Invoke(ErrorType.PluginNotInitialized, string.Empty);
                }
            }
            else
            {
                OnFail?.Invoke(ErrorType.InternetNotReachable, string.Empty);
            }
        }


        /// <summary>
        /// Only a newly created account counts as success. If PlayFab matched an existing account
        /// instead, the caller gets ErrorType.Other, loggedIn and PlayerPrefs stay as they were,
        /// and only facebookInfo has been cleared.
        /// </summary>
        static void CreateAccountSuccess(LoginResult obj)
        {
            Log("CreateAccountSuccess, NewlyCreated - " + obj.NewlyCreated);
            // Cleared before the array check, so facebookInfo is reset even when the custom data
            // has an unexpected shape.
            facebookInfo = null;
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 3)
            {
                string customId = (string)datas[0];
                StringResult OnSuccess = (StringResult)datas[1];
                Error OnFail = (Error)datas[2];
                if (obj.NewlyCreated)
                {
                    // Only loggedIn and playFabId change here. userName, displayName, the customId
                    // field and sessionTicket keep their earlier values, and no SetSessionTicket
                    // script runs for this login.
                    loggedIn = true;
                    playFabId = obj.PlayFabId;
                    // The id is saved only after PlayFab confirms creation, so a failed or
                    // duplicate create never replaces an id saved earlier.
                    PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + AccountType.CustomID, customId);
                    OnSuccess?.Invoke(customId);
                }
                else
                {
                    OnFail?.Invoke(ErrorType.Other, "Account already created");
                }
            }
        }

        /// <summary>
        /// A request or PlayFab error goes to datas[2] with PlayFab's message. Nothing is saved.
        /// </summary>
        static void CreateAccountFail(PlayFabError obj)
        {
            Log("CreateAccountFail - " + obj.ErrorMessage);
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 3)
            {
                ((Error)datas[2])?.Invoke(ErrorType.PlayFab, obj.ErrorMessage);
            }
        }

        /// <summary>
        /// NextRandomIndex(11) returns 0 to 10, so the id is 10 to 20 characters long. Each
        /// character is drawn independently and uniformly from the 62-character set.
        /// </summary>
        static string RandomString()
        {
            int length = 10 + NextRandomIndex(11);
            StringBuilder randomString = new StringBuilder(length);
            int maxLength = CaracterSetForID.Length;
            for (int i = 0; i < length; i++)
            {
                randomString.Append(CaracterSetForID[NextRandomIndex(maxLength)]);
            }
            return randomString.ToString();
        }

        /// <summary>
        /// Rejection sampling gives a uniform index in 0 to range-1. limit is the largest multiple
        /// of range that does not exceed uint.MaxValue, and values at or above it are drawn again.
        /// Example for 62: uint.MaxValue % 62 is 3, so limit is 4294967292, and only 4 of the 2^32
        /// possible values are rejected. range must be positive; with 0 the modulo throws
        /// DivideByZeroException.
        /// </summary>
        private static int NextRandomIndex(int range)
        {
            byte[] buffer = new byte[4];
            uint limit = uint.MaxValue - (uint.MaxValue % (uint)range);
            uint value;
            // Every caller shares the generator, so draws on it are serialized. The buffer is
            // local to each call.
            lock (idRandom)
            {
                do
                {
                    idRandom.GetBytes(buffer);
                    value = BitConverter.ToUInt32(buffer, 0);
                } while (value >= limit);
            }
            // value is below limit, a multiple of range, so every remainder 0 to range-1 comes
            // from the same number of accepted values.
            return (int)(value % (uint)range);
        }

        /// <summary>
        /// Builds the local time as digits: the year unpadded, then month, day, hour, minute and
        /// second padded to two digits, then milliseconds padded to three. Example: month 3 gives
        /// "03" and millisecond 7 gives "007". A four-digit year gives 17 characters. The value
        /// depends on the device clock and time zone.
        /// </summary>
        public static string GetDate()
        {
            string date = string.Empty;
            // DateTime.Now is read once, so all parts come from the same instant. Reading it per
            // component could mix values across a second or minute boundary.
            DateTime dt = System.DateTime.Now;
            date += dt.Year;
            if (dt.Month < 10)
            {
                date += "0";
            }
            date += dt.Month;
            if (dt.Day < 10)
            {
                date += "0";
            }
            date += dt.Day;
            if (dt.Hour < 10)
            {
                date += "0";
            }
            date += dt.Hour;
            if (dt.Minute < 10)
            {
                date += "0";
            }
            date += dt.Minute;
            if (dt.Second < 10)
            {
                date += "0";
            }
            date += dt.Second;
            // The millisecond field is padded to three digits: below 10 gets "00", 10 to 99 gets
            // "0", and 100 to 999 is added as is. Example: 45 becomes "045".
            if (dt.Millisecond < 10)
            {
                date += "00";
            }
            else if (dt.Millisecond < 100)
            {
                date += "0";
            }
            date += dt.Millisecond;
            return date;
        }

        public static void LoginWithCustomID(EmptyResult OnSuccess, Error OnFail)
        {
            Log("LoginWithCustomID");
            // This is the plain sign-in for the id saved by CreateAccount or SetUserData.
            // Connectivity, Init and a saved id are checked in that order, each failing
            // synchronously.
            if (PlayFabHelper.InternetReachability)
            {
                if (Initialized)
                {
                    // Unity's GetString returns an empty string for a missing key, which the next
                    // check reports as NoAccountSaved.
                    string customID = PlayerPrefs.GetString(PlayFabHelper.prefixPlayerPref + AccountType.CustomID);
                    if (!string.IsNullOrEmpty(customID))
                    {
                        LoginWithCustomIDRequest request = new LoginWithCustomIDRequest
                        {
                            TitleId = PlayFabSettings.TitleId,
                            CustomId = customID,
                            CreateAccount = true,
                            InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
                            {
                                GetUserAccountInfo = true
                            }
                        };
                        // [OnSuccess, OnFail] travels as the login CustomData through SetUserData
                        // and the SetSessionTicket script to the two handlers below.
                        PlayFabClientAPI.LoginWithCustomID(request, LoginWithCustomIDSuccess, LoginWithCustomIDFail, new object[] { OnSuccess, OnFail });
                    }
                    else
                    {
                        OnFail?.Invoke(ErrorType.NoAccountSaved, string.Empty);
                    }
                }
                else
                {
                    OnFail?.Invoke(ErrorType.PluginNotInitialized, string.Empty);
                }
            }
            else
            {
                OnFail?.Invoke(ErrorType.InternetNotReachable, string.Empty);
            }
        }

        static void LoginWithCustomIDSuccess(LoginResult obj)
        {
            Log("LoginWithCustomIDSuccess");
            // The custom-id-specific handlers expect the array of length 2 packed above, not the
            // array of length 4 the provider logins use.
            SetUserData(obj, SetUserDataCustomIDSuccess, SetUserDataCustomIDFail);
        }

        static void SetUserDataCustomIDSuccess(System.Object customData)
        {
            Log("SetUserDataCustomIDSuccess, name - " + Name);
            // The flag is set before the array check, so the player counts as logged in even if
            // the custom data has an unexpected shape and no callback runs.
            loggedIn = true;
            object[] datas = (object[])customData;
            if (customData != null && datas.Length == 2)
            {
                ((EmptyResult)datas[0])?.Invoke();
            }
        }

        static void SetUserDataCustomIDFail(System.Object customData)
        {
            Log("SetUserDataCustomIDFail");
            // The PlayFab login itself succeeded and sessionTicket already holds the new ticket.
            // Only the cloud step failed, yet the caller gets ErrorType.PlayFab with a fixed
            // message.
            loggedIn = false;
            object[] datas = (object[])customData;
            if (datas != null && datas.Length == 2)
            {
                ((Error)datas[1])?.Invoke(ErrorType.PlayFab, "Set session ticket fail.");
            }
        }

        static void LoginWithCustomIDFail(PlayFabError obj)
        {
            // PlayFab rejected the login. loggedIn and the cached identity stay as they were, and
            // PlayFab's message is forwarded.
            Log("LoginWithCustomIDFail - " + obj.ErrorMessage);
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 2)
            {
                ((Error)datas[1])?.Invoke(ErrorType.PlayFab, obj.ErrorMessage);
            }
        }

        //Account login ordered logic.

        public static void LoginWithCustomData(List<LoginData> loginPriority, AccountTypeResult OnSuccess, Error OnFail)
        {
            // Tries each LoginData in list order until one signs in, and reports which AccountType
            // worked. Checks connectivity, Init and a null list, in that order. An empty list
            // reaches the inner overload and fails there with ErrorType.Other.
            Log("LoginWithCustomData");
            if (PlayFabHelper.InternetReachability)
            {
                if (Initialized)
                {
                    if (loginPriority != null)
                    {
                        // The attempt starts at index 0. The inner overload moves forward one
                        // entry each time an attempt fails.
                        LoginWithCustomData(loginPriority, 0, OnSuccess, OnFail);
                    }
                    else
                    {
                        OnFail?.Invoke(ErrorType.Other, "Login priority not set");
                    }
                }
                else
                {
                    OnFail?.Invoke(ErrorType.PluginNotInitialized, string.Empty);
                }
            }
            else
            {
                OnFail?.Invoke(ErrorType.InternetNotReachable, string.Empty);
            }
        }

        /// <summary>
        /// Starts one attempt for the entry at index. datas [list, index, OnSuccess, OnFail] rides
        /// along as that attempt's customData, so the failure handler can continue from index + 1.
        /// Entries that fail validation call back synchronously, so a run of invalid entries
        /// recurses on the same call stack.
        /// </summary>
        static void LoginWithCustomData(List<LoginData> loginPriority, int index, AccountTypeResult OnLoginWithCustomDataSuccess, Error OnLoginWithCustomDataFail)
        {
            // Past the end means every entry failed, or the list was empty. Each entry's own error
            // has only been logged.
            if (index < loginPriority.Count)
            {
                object[] datas = new object[] { loginPriority, index, OnLoginWithCustomDataSuccess, OnLoginWithCustomDataFail };
                // Each cast must match Type. A LoginData whose Type disagrees with its runtime
                // class throws InvalidCastException.
                switch (loginPriority[index].Type)
                {
                    case AccountType.AndroidDeviceID:
                        LoginWithAndroidDeviceID((AndroidDeviceLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, datas);
                        break;
                    case AccountType.CustomID:
                        LoginWithCustomID((CustomIDLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, datas);
                        break;
                    case AccountType.EmailAddress:
                        LoginWithEmailAddress((EmailAddressLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, datas);
                        break;
                    case AccountType.Facebook:
                        LoginWithFacebook((FacebookLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, datas);
                        break;
                    case AccountType.GameCenter:
                        LoginWithGameCenter((GameCenterLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, datas);
                        break;
                    case AccountType.GoogleAccount:
                        LoginWithGoogleAccount((GoogleAccountLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, datas);
                        break;
                    case AccountType.IOSDeviceID:
                        LoginWithIOSDeviceID((IOSDeviceLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, datas);
                        break;
                    case AccountType.Kongregate:
                        LoginWithKongregate((KongregateLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, datas);
                        break;
                    case AccountType.PlayFab:
                        LoginWithPlayFab((PlayFabLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, datas);
                        break;
                    case AccountType.Steam:
                        LoginWithSteam((SteamLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, datas);
                        break;
                    case AccountType.Twitch:
                        LoginWithTwitch((TwitchLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, datas);
                        break;
                }
            }
            else
            {
                OnLoginWithCustomDataFail?.Invoke(ErrorType.Other, "Non custom data succeeded");
            }
        }

        /// <summary>
        /// The first success ends the chain. The remaining entries are not tried, and datas[2], the
        /// overall success callback, gets the account type that signed in.
        /// </summary>
        static void OnLoginCustomDataSuccess(AccountType linkType, object customData = null)
        {
            Log("OnLoginCustomDataSuccess - " + linkType.ToString() + ", Name - " + Name);
            object[] datas = (object[])customData;
            if (datas.Length == 4)
            {
                ((AccountTypeResult)datas[2])?.Invoke(linkType);
            }
        }

        /// <summary>
        /// The error of this entry is only logged. The same list and callbacks move on to index +
        /// 1, and the end of the list produces the overall failure.
        /// </summary>
        static void OnLoginCustomDataFail(AccountType linkType, ErrorType errorType, string msg, object customData = null)
        {
            Log("OnLoginCustomDataFail - " + linkType.ToString() + ", " + errorType.ToString() + ", " + msg);
            object[] datas = (object[])customData;
            if (datas.Length == 4)
            {
                List<LoginData> loginPriority = (List<LoginData>)datas[0];
                int index = (int)datas[1];
                AccountTypeResult OnLoginWithCustomDataSuccess = (AccountTypeResult)datas[2];
                Error OnLoginWithCustomDataFail = (Error)datas[3];
                LoginWithCustomData(loginPriority, index + 1, OnLoginWithCustomDataSuccess, OnLoginWithCustomDataFail);
            }
        }


        public static void LoginWithCustomData(LoginData loginData, EmptyResult OnSuccess, Error OnFail)
        {
            // Makes one attempt with one LoginData, with no fallback. The provider callbacks are
            // mapped to the caller's EmptyResult and Error. Connectivity and Init are checked
            // first.
            Log("LoginWithCustomData, loginType - " + loginData.Type);
            if (PlayFabHelper.InternetReachability)
            {
                if (Initialized)
                {
                    // [OnSuccess, OnFail], length 2. The two handlers below use that length to
                    // tell it from the chained array of length 4.
                    object[] datas = new object[] { OnSuccess, OnFail };
                    switch (loginData.Type)
                    {
                        case AccountType.AndroidDeviceID:
                            LoginWithAndroidDeviceID((AndroidDeviceLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, datas);
                            break;
                        case AccountType.CustomID:
                            LoginWithCustomID((CustomIDLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, datas);
                            break;
                        case AccountType.EmailAddress:
                            LoginWithEmailAddress((EmailAddressLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, datas);
                            break;
                        case AccountType.Facebook:
                            LoginWithFacebook((FacebookLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, datas);
                            break;
                        case AccountType.GameCenter:
                            LoginWithGameCenter((GameCenterLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, datas);
                            break;
                        case AccountType.GoogleAccount:
                            LoginWithGoogleAccount((GoogleAccountLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, datas);
                            break;
                        case AccountType.IOSDeviceID:
                            LoginWithIOSDeviceID((IOSDeviceLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, datas);
                            break;
                        case AccountType.Kongregate:
                            LoginWithKongregate((KongregateLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, datas);
                            break;
                        case AccountType.PlayFab:
                            LoginWithPlayFab((PlayFabLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, datas);
                            break;
                        case AccountType.Steam:
                            LoginWithSteam((SteamLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, datas);
                            break;
                        case AccountType.Twitch:
                            LoginWithTwitch((TwitchLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, datas);
                            break;
                    }
                }
                else
                {
                    OnFail?.Invoke(ErrorType.PluginNotInitialized, string.Empty);
                }
            }
            else
            {
                OnFail?.Invoke(ErrorType.InternetNotReachable, string.Empty);
            }
        }

        /// <summary>
        /// The account type is only logged. The caller's EmptyResult gets no arguments.
        /// </summary>
        static void OnLoginSingleCustomDataSuccess(AccountType linkType, object customData)
        {
            Log("OnLoginSingleCustomDataSuccess - " + linkType.ToString());
            object[] datas = (object[])customData;
            if (datas.Length == 2)
            {
                ((EmptyResult)datas[0])?.Invoke();
            }
        }

        /// <summary>
        /// Whatever errorType arrives, including InvalidParams from a local check, the caller
        /// receives ErrorType.PlayFab with the message.
        /// </summary>
        static void OnLoginSingleCustomDataFail(AccountType linkType, ErrorType errorType, string msg, object customData)
        {
            Log("OnLoginSingleCustomDataFail - " + linkType.ToString() + ", " + errorType.ToString() + ", " + msg);
            object[] datas = (object[])customData;
            if (datas.Length == 2)
            {
                ((Error)datas[1])?.Invoke(ErrorType.PlayFab, msg);
            }
        }

        /// <summary>
        /// A null or empty device id fails synchronously with InvalidParams and sends no request.
        /// CreateAccount false means an unknown device fails instead of creating an account.
        /// </summary>
        static void LoginWithAndroidDeviceID(AndroidDeviceLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData = null)
        {
            Log("LoginWithAndroidDeviceID - " + data.deviceID);
            if (!string.IsNullOrEmpty(data.deviceID))
            {
                LoginWithAndroidDeviceIDRequest request = new LoginWithAndroidDeviceIDRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    CreateAccount = false,
                    AndroidDeviceId = data.deviceID,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
                    {
                        GetUserAccountInfo = true
                    }
                };
                // [account type, OnSuccess, OnFail, caller customData]. OnLoginSuccess passes it
                // through SetUserData, and SetUserDataSuccess, SetUserDataFail and OnLoginFail
                // read the type from slot 0 and the callbacks from slots 1 and 2.
                PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnLoginSuccess, OnLoginFail, new object[] { AccountType.AndroidDeviceID, OnSuccess, OnFail, customData });
            }
            else
            {
                OnFail?.Invoke(AccountType.AndroidDeviceID, ErrorType.InvalidParams, string.Empty, customData);
            }
        }

        static void LoginWithCustomID(CustomIDLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData)
        {
            Log("LoginWithCustomID - " + data.customID);
            // An empty id fails before any request. The id is logged in full.
            if (!string.IsNullOrEmpty(data.customID))
            {
                LoginWithCustomIDRequest request = new LoginWithCustomIDRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    CreateAccount = false,
                    CustomId = data.customID,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
                    {
                        GetUserAccountInfo = true
                    }
                };
                // Same array of length 4 as the other provider logins, so the same shared handlers
                // serve custom id logins made through LoginData.
                PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccess, OnLoginFail, new object[] { AccountType.CustomID, OnSuccess, OnFail, customData });
            }
            else
            {
                OnFail?.Invoke(AccountType.CustomID, ErrorType.InvalidParams, string.Empty, customData);
            }
        }

        static void LoginWithEmailAddress(EmailAddressLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData)
        {
            Log("LoginWithEmailAddress - " + data.email);
            // Both email and password must be non-empty. This request sets no CreateAccount value.
            if (!string.IsNullOrEmpty(data.email) && !string.IsNullOrEmpty(data.password))
            {
                LoginWithEmailAddressRequest request = new LoginWithEmailAddressRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    Email = data.email,
                    Password = data.password,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
                    {
                        GetUserAccountInfo = true
                    }
                };
                PlayFabClientAPI.LoginWithEmailAddress(request, OnLoginSuccess, OnLoginFail, new object[] { AccountType.EmailAddress, OnSuccess, OnFail, customData });
            }
            else
            {
                OnFail?.Invoke(AccountType.EmailAddress, ErrorType.InvalidParams, string.Empty, customData);
            }
        }

        static void LoginWithFacebook(FacebookLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData)
        {
            Log("LoginWithFacebook");
            // Only the presence of a token is checked. The token itself is not logged, unlike the
            // device and player ids in the other logins.
            if (!string.IsNullOrEmpty(data.accessToken))
            {
                LoginWithFacebookRequest request = new LoginWithFacebookRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    CreateAccount = false,
                    AccessToken = data.accessToken,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
                    {
                        GetUserAccountInfo = true
                    }
                };
                PlayFabClientAPI.LoginWithFacebook(request, OnLoginSuccess, OnLoginFail, new object[] { AccountType.Facebook, OnSuccess, OnFail, customData });
            }
            else
            {
                OnFail?.Invoke(AccountType.Facebook, ErrorType.InvalidParams, string.Empty, customData);
            }
        }

        static void LoginWithGameCenter(GameCenterLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData)
        {
            Log("LoginWithGameCenter - " + data.playerID);
            // Only the Game Center player id is sent. Its presence is the only local check.
            if (!string.IsNullOrEmpty(data.playerID))
            {
                LoginWithGameCenterRequest request = new LoginWithGameCenterRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    CreateAccount = false,
                    PlayerId = data.playerID,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
                    {
                        GetUserAccountInfo = true
                    }
                };
                PlayFabClientAPI.LoginWithGameCenter(request, OnLoginSuccess, OnLoginFail, new object[] { AccountType.GameCenter, OnSuccess, OnFail, customData });
            }
            else
            {
                OnFail?.Invoke(AccountType.GameCenter, ErrorType.InvalidParams, string.Empty, customData);
            }
        }

        static void LoginWithGoogleAccount(GoogleAccountLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData)
        {
            Log("LoginWithGoogleAccount");
            // The LoginData field named accessToken is sent as ServerAuthCode.
            if (!string.IsNullOrEmpty(data.accessToken))
            {
                LoginWithGoogleAccountRequest request = new LoginWithGoogleAccountRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    CreateAccount = false,
                    ServerAuthCode = data.accessToken,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
                    {
                        GetUserAccountInfo = true
                    }
                };
                PlayFabClientAPI.LoginWithGoogleAccount(request, OnLoginSuccess, OnLoginFail, new object[] { AccountType.GoogleAccount, OnSuccess, OnFail, customData });
            }
            else
            {
                OnFail?.Invoke(AccountType.GoogleAccount, ErrorType.InvalidParams, string.Empty, customData);
            }
        }

        static void LoginWithIOSDeviceID(IOSDeviceLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData)
        {
            Log("LoginWithIOSDeviceID - " + data.deviceID);
            // Same pattern as the Android login, with the iOS device id in DeviceId.
            if (!string.IsNullOrEmpty(data.deviceID))
            {
                LoginWithIOSDeviceIDRequest request = new LoginWithIOSDeviceIDRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    CreateAccount = false,
                    DeviceId = data.deviceID,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
                    {
                        GetUserAccountInfo = true
                    }
                };
                PlayFabClientAPI.LoginWithIOSDeviceID(request, OnLoginSuccess, OnLoginFail, new object[] { AccountType.IOSDeviceID, OnSuccess, OnFail, customData });
            }
            else
            {
                OnFail?.Invoke(AccountType.IOSDeviceID, ErrorType.InvalidParams, string.Empty, customData);
            }
        }

        static void LoginWithKongregate(KongregateLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData)
        {
            Log("LoginWithKongregate - " + data.kongregateID);
            // Both the Kongregate id and the auth ticket must be non-empty.
            if (!string.IsNullOrEmpty(data.kongregateID) && !string.IsNullOrEmpty(data.authTicket))
            {
                LoginWithKongregateRequest request = new LoginWithKongregateRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    CreateAccount = false,
                    KongregateId = data.kongregateID,
                    AuthTicket = data.authTicket,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
                    {
                        GetUserAccountInfo = true
                    }
                };
                PlayFabClientAPI.LoginWithKongregate(request, OnLoginSuccess, OnLoginFail, new object[] { AccountType.Kongregate, OnSuccess, OnFail, customData });
            }
            else
            {
                OnFail?.Invoke(AccountType.Kongregate, ErrorType.InvalidParams, string.Empty, customData);
            }
        }

        static void LoginWithPlayFab(PlayFabLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData)
        {
            Log("LoginWithPlayFab - " + data.userName);
            // Username and password must both be non-empty. Like the email login, no CreateAccount
            // value is set.
            if (!string.IsNullOrEmpty(data.userName) && !string.IsNullOrEmpty(data.password))
            {
                LoginWithPlayFabRequest request = new LoginWithPlayFabRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    Username = data.userName,
                    Password = data.password,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
                    {
                        GetUserAccountInfo = true
                    }
                };
                PlayFabClientAPI.LoginWithPlayFab(request, OnLoginSuccess, OnLoginFail, new object[] { AccountType.PlayFab, OnSuccess, OnFail, customData });
            }
            else
            {
                OnFail?.Invoke(AccountType.PlayFab, ErrorType.InvalidParams, string.Empty, customData);
            }
        }

        static void LoginWithSteam(SteamLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData)
        {
            Log("LoginWithSteam");
            // The Steam ticket is the only value checked and sent.
            if (!string.IsNullOrEmpty(data.steamTicket))
            {
                LoginWithSteamRequest request = new LoginWithSteamRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    CreateAccount = false,
                    SteamTicket = data.steamTicket,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
                    {
                        GetUserAccountInfo = true
                    }
                };
                PlayFabClientAPI.LoginWithSteam(request, OnLoginSuccess, OnLoginFail, new object[] { AccountType.Steam, OnSuccess, OnFail, customData });
            }
            else
            {
                OnFail?.Invoke(AccountType.Steam, ErrorType.InvalidParams, string.Empty, customData);
            }
        }

        static void LoginWithTwitch(TwitchLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData)
        {
            Log("LoginWithTwitch");
            // No request is ever sent: this always fails synchronously with ErrorType.Other. In a
            // priority list the chain simply moves on to the next entry.
            OnFail?.Invoke(AccountType.Twitch, ErrorType.Other, "In next PF unity package", customData);
        }

        static void OnLoginSuccess(LoginResult obj)
        {
            Log("OnLoginSuccess");
            // The shared success path for every provider login. The login CustomData, the array of
            // length 4, passes through SetUserData unchanged to the two handlers below.
            SetUserData(obj, SetUserDataSuccess, SetUserDataFail);
        }

        static void SetUserDataSuccess(object customData)
        {
            Log("SetUserDataCustomIDSuccess, name - " + Name);
            loggedIn = true;
            object[] datas = (object[])customData;
            // The length test accepts the array of length 4. Slot 3 is the caller's own
            // customData, either the chain array or the single-attempt array, and is handed back
            // so that OnLoginCustomDataSuccess or OnLoginSingleCustomDataSuccess finds its own
            // callbacks.
            if (customData != null && datas.Length > 2)
            {
                AccountType loginType = (AccountType)datas[0];
                AuthenticationSuccess OnSuccess = (AuthenticationSuccess)datas[1];
                OnSuccess?.Invoke(loginType, datas.Length > 3 ? datas[3] : null);
            }
        }

        static void SetUserDataFail(object customData)
        {
            Log("SetUserDataCustomIDFail");
            // Runs when the SetSessionTicket script fails after a successful provider login. The
            // player is marked not logged in, although sessionTicket already holds the new ticket.
            loggedIn = false;
            object[] datas = (object[])customData;
            if (datas != null && datas.Length > 2)
            {
                AccountType loginType = (AccountType)datas[0];
                AuthenticationFail OnFail = (AuthenticationFail)datas[2];
                OnFail?.Invoke(loginType, ErrorType.PlayFab, "Set session ticket fail.", datas.Length > 3 ? datas[3] : null);
            }
        }

        static void OnLoginFail(PlayFabError obj)
        {
            Log("OnLoginFail - " + obj.ErrorMessage);
            // PlayFab rejected the provider login. loggedIn is unchanged, and PlayFab's message
            // goes to the AuthenticationFail in slot 2 along with the caller's customData.
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length > 2)
            {
                AccountType loginType = (AccountType)datas[0];
                AuthenticationFail OnFail = (AuthenticationFail)datas[2];
                OnFail?.Invoke(loginType, ErrorType.PlayFab, obj.ErrorMessage, datas.Length > 3 ? datas[3] : null);
            }
        }

        public static void ResetUserPassword(string email, EmptyResult OnSuccess, Error OnFail)
        {
            // Asks PlayFab to send an account recovery email. The email is not checked locally, so
            // an empty address reaches PlayFab and fails there.
            if (PlayFabHelper.InternetReachability)
            {
                if (Initialized)
                {
                    SendAccountRecoveryEmailRequest request = new SendAccountRecoveryEmailRequest
                    {
                        Email = email,
                        TitleId = PlayFabSettings.TitleId
                    };
                    // [OnSuccess, OnFail]. Both handlers index the array without a null check.
                    PlayFabClientAPI.SendAccountRecoveryEmail(request, SendAccountRecoveryEmailSuccess, SendAccountRecoveryEmailFail, new object[] { OnSuccess, OnFail });
                }
                else
                {
                    OnFail?.Invoke(ErrorType.PluginNotInitialized, string.Empty);
                }
            }
            else
            {
                OnFail?.Invoke(ErrorType.InternetNotReachable, string.Empty);
            }
        }
        static void SendAccountRecoveryEmailSuccess(SendAccountRecoveryEmailResult obj)
        {
            Log("SendAccountRecoveryEmailSuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas.Length == 2)
            {
                ((EmptyResult)datas[0])?.Invoke();
            }
        }

        static void SendAccountRecoveryEmailFail(PlayFabError obj)
        {
            Log("SendAccountRecoveryEmailFail - " + obj.ErrorMessage);
            object[] datas = (object[])obj.CustomData;
            if (datas.Length == 2)
            {
                ((Error)datas[1])?.Invoke(ErrorType.PlayFab, obj.ErrorMessage);
            }
        }


        //Link Accounts calls
        /// <summary>
        /// Link a list of accounts, in order
        /// </summary>
        /// <param name="links">List of accounts to link</param>
        /// <param name="OnSuccess">Call if at least is linked a succesful account</param>
        /// <param name="OnFail">Invoke if not is linked a succesful account</param>
        public static void LinkAccounts(List<LinkData> links, AccountTypeListResult OnSuccess, Error OnFail)
        {
            // A single PlayFabHelper.CheckAccess call stands in for the separate connectivity and
            // Init checks. Any result other than None goes to OnFail with an empty message.
            Log("LinkAccount");
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                if (links != null)
                {
                    // These two lists are shared by reference through every step. The success and
                    // failure handlers append to them, and the final callback receives the same
                    // instances.
                    List<AccountType> successAccounts = new List<AccountType>();
                    List<AccountType> failAccounts = new List<AccountType>();
                    LinkAccount(links, 0, successAccounts, failAccounts, OnSuccess, OnFail);
                }
                else
                {
                    OnFail?.Invoke(ErrorType.Other, "Login priority not set");
                }
            }
            else
            {
                OnFail?.Invoke(errorType, string.Empty);
            }
        }

        /// <summary>
        /// Handles one entry, then advances. An entry either starts one request or is skipped.
        /// Skipped entries (Twitch, types with no case here, or a CheckAccess failure mid-run)
        /// appear in neither list. Example: Facebook linking and Steam failing gives
        /// OnSuccess([Facebook], [Steam]); only Steam failing gives OnFail.
        /// </summary>
        static void LinkAccount(List<LinkData> links, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            if (index < links.Count)
            {
                switch (links[index].Type)
                {
                    case AccountType.AndroidDeviceID:
                        LinkAndroidDeviceID((AndroidDeviceLinkData)links[index], links, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.Facebook:
                        LinkFacebookAccount((FacebookLinkData)links[index], links, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.GameCenter:
                        LinkGameCenterAccount((GameCenterLinkData)links[index], links, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.GoogleAccount:
                        LinkGoogleAccount((GoogleAccountLinkData)links[index], links, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.IOSDeviceID:
                        LinkIOSDeviceID((IOSDeviceLinkData)links[index], links, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.Kongregate:
                        LinkKongregate((KongregateLinkData)links[index], links, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.PlayFab:
                        LinkPlayFab((PlayFabLinkData)links[index], links, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.Steam:
                        LinkSteamAccount((SteamLinkData)links[index], links, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.Twitch:
                        LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    default:
                        LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                }
            }
            else if (successAccounts.Count > 0)
            {
                OnSuccess?.Invoke(successAccounts, failAccounts);
            }
            else
            {
                OnFail?.Invoke(ErrorType.Other, "None account link succeeded");
            }
        }

        static void LinkPlayFab(PlayFabLinkData data, List<LinkData> links, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            // Adds a username, email and password to the current account. The password is not
            // logged.
            Log("LinkPlayFab - " + data.userName + ", " + data.email);
            // Access is checked again at every step, so losing access mid-chain makes each
            // remaining entry skip quietly.
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                AddUsernamePasswordRequest request = new AddUsernamePasswordRequest
                {
                    Username = data.userName,
                    Email = data.email,
                    Password = data.password
                };
                // [links, index, successAccounts, failAccounts, OnSuccess, OnFail]. Every link
                // handler below relies on this layout of 6 elements, and LinkAccountFail reads
                // links[index] to record which type failed.
                PlayFabClientAPI.AddUsernamePassword(request, AddUsernamePasswordSuccess, LinkAccountFail, new object[] { links, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkAndroidDeviceID(AndroidDeviceLinkData data, List<LinkData> links, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("LinkAndroidDeviceID - " + data.deviceId);
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                // Links the given Android device id to the current account. The result handler
                // records AndroidDeviceID as a success.
                LinkAndroidDeviceIDRequest request = new LinkAndroidDeviceIDRequest();
                request.AndroidDeviceId = data.deviceId;
                PlayFabClientAPI.LinkAndroidDeviceID(request, LinkAndroidDeviceIDSuccess, LinkAccountFail, new object[] { links, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkFacebookAccount(FacebookLinkData data, List<LinkData> links, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("LinkFacebookAccount");
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                // The token goes into the request, and LinkFacebookAccountSuccess sets the
                // facebookInfo marker when it succeeds.
                LinkFacebookAccountRequest request = new LinkFacebookAccountRequest();
                request.AccessToken = data.accessToken;
                PlayFabClientAPI.LinkFacebookAccount(request, LinkFacebookAccountSuccess, LinkAccountFail, new object[] { links, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkGameCenterAccount(GameCenterLinkData data, List<LinkData> links, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("LinkGameCenterAccount - " + data.gameCenterId);
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                // Only the Game Center id is sent.
                LinkGameCenterAccountRequest request = new LinkGameCenterAccountRequest();
                request.GameCenterId = data.gameCenterId;
                PlayFabClientAPI.LinkGameCenterAccount(request, LinkGameCenterAccountSuccess, LinkAccountFail, new object[] { links, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkGoogleAccount(GoogleAccountLinkData data, List<LinkData> links, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("LinkGoogleAccount");
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                LinkGoogleAccountRequest request = new LinkGoogleAccountRequest();
                // As in the Google login, the LinkData field named accessToken is sent as
                // ServerAuthCode.
                request.ServerAuthCode = data.accessToken;
                PlayFabClientAPI.LinkGoogleAccount(request, LinkGoogleAccountSuccess, LinkAccountFail, new object[] { links, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkIOSDeviceID(IOSDeviceLinkData data, List<LinkData> links, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("LinkIOSDeviceID - " + data.deviceId);
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                // Links the given iOS device id. The shared LinkAccountFail handles failure as for
                // every other type.
                LinkIOSDeviceIDRequest request = new LinkIOSDeviceIDRequest();
                request.DeviceId = data.deviceId;
                PlayFabClientAPI.LinkIOSDeviceID(request, LinkIOSDeviceIDSuccess, LinkAccountFail, new object[] { links, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkKongregate(KongregateLinkData data, List<LinkData> links, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("LinkKongregate - " + data.kongregateID);
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                // The Kongregate id and auth ticket are both sent. Neither is checked locally.
                LinkKongregateAccountRequest request = new LinkKongregateAccountRequest
                {
                    KongregateId = data.kongregateID,
                    AuthTicket = data.authTicket
                };
                PlayFabClientAPI.LinkKongregate(request, LinkKongregateSuccess, LinkAccountFail, new object[] { links, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkSteamAccount(SteamLinkData data, List<LinkData> links, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("LinkSteamAccount");
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                // Only the Steam ticket is sent.
                LinkSteamAccountRequest request = new LinkSteamAccountRequest();
                request.SteamTicket = data.steamTicket;
                PlayFabClientAPI.LinkSteamAccount(request, LinkSteamAccountSuccess, LinkAccountFail, new object[] { links, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void AddUsernamePasswordSuccess(AddUsernamePasswordResult obj)
        {
            Log("AddUsernamePasswordSuccess");
            // The cached user name is updated before the array check, so Name can fall back to it
            // at once when no display name is set.
            userName = obj.Username;
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 6)
            {
                List<LinkData> links = (List<LinkData>)datas[0];
                int index = (int)datas[1];
                List<AccountType> successAccounts = (List<AccountType>)datas[2];
                List<AccountType> failAccounts = (List<AccountType>)datas[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)datas[4];
                Error OnFail = (Error)datas[5];
                successAccounts.Add(AccountType.PlayFab);
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkAndroidDeviceIDSuccess(LinkAndroidDeviceIDResult obj)
        {
            Log("LinkAndroidDeviceIDSuccess");
            // Every link success handler follows this pattern: unpack the array of 6, add this
            // type to successAccounts, and continue the chain at index + 1.
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 6)
            {
                List<LinkData> links = (List<LinkData>)datas[0];
                int index = (int)datas[1];
                List<AccountType> successAccounts = (List<AccountType>)datas[2];
                List<AccountType> failAccounts = (List<AccountType>)datas[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)datas[4];
                Error OnFail = (Error)datas[5];
                successAccounts.Add(AccountType.AndroidDeviceID);
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkCustomIDSuccess(LinkCustomIDResult obj)
        {
            Log("LinkCustomIDSuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 6)
            {
                List<LinkData> links = (List<LinkData>)datas[0];
                int index = (int)datas[1];
                List<AccountType> successAccounts = (List<AccountType>)datas[2];
                List<AccountType> failAccounts = (List<AccountType>)datas[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)datas[4];
                Error OnFail = (Error)datas[5];
                successAccounts.Add(AccountType.Facebook);
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkFacebookAccountSuccess(LinkFacebookAccountResult obj)
        {
            Log("LinkFacebookAccountSuccess");
            // The marker is set before the array check and holds no name or id. Its only effect is
            // to make FacebookInfo non-null for OverrideFacebook.
            facebookInfo = new FacebookInfo();
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 6)
            {
                List<LinkData> links = (List<LinkData>)datas[0];
                int index = (int)datas[1];
                List<AccountType> successAccounts = (List<AccountType>)datas[2];
                List<AccountType> failAccounts = (List<AccountType>)datas[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)datas[4];
                Error OnFail = (Error)datas[5];
                successAccounts.Add(AccountType.Facebook);
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkGameCenterAccountSuccess(LinkGameCenterAccountResult obj)
        {
            // Records GameCenter and continues. The cached identity is not touched.
            Log("LinkGameCenterAccountSuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 6)
            {
                List<LinkData> links = (List<LinkData>)datas[0];
                int index = (int)datas[1];
                List<AccountType> successAccounts = (List<AccountType>)datas[2];
                List<AccountType> failAccounts = (List<AccountType>)datas[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)datas[4];
                Error OnFail = (Error)datas[5];
                successAccounts.Add(AccountType.GameCenter);
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkGoogleAccountSuccess(LinkGoogleAccountResult obj)
        {
            // Records GoogleAccount and continues.
            Log("LinkGoogleAccountSuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 6)
            {
                List<LinkData> links = (List<LinkData>)datas[0];
                int index = (int)datas[1];
                List<AccountType> successAccounts = (List<AccountType>)datas[2];
                List<AccountType> failAccounts = (List<AccountType>)datas[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)datas[4];
                Error OnFail = (Error)datas[5];
                successAccounts.Add(AccountType.GoogleAccount);
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkIOSDeviceIDSuccess(LinkIOSDeviceIDResult obj)
        {
            // Records IOSDeviceID and continues.
            Log("LinkIOSDeviceIDSuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 6)
            {
                List<LinkData> links = (List<LinkData>)datas[0];
                int index = (int)datas[1];
                List<AccountType> successAccounts = (List<AccountType>)datas[2];
                List<AccountType> failAccounts = (List<AccountType>)datas[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)datas[4];
                Error OnFail = (Error)datas[5];
                successAccounts.Add(AccountType.IOSDeviceID);
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkKongregateSuccess(LinkKongregateAccountResult obj)
        {
            // Records Kongregate and continues.
            Log("LinkKongregateSuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 6)
            {
                List<LinkData> links = (List<LinkData>)datas[0];
                int index = (int)datas[1];
                List<AccountType> successAccounts = (List<AccountType>)datas[2];
                List<AccountType> failAccounts = (List<AccountType>)datas[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)datas[4];
                Error OnFail = (Error)datas[5];
                successAccounts.Add(AccountType.Kongregate);
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkSteamAccountSuccess(LinkSteamAccountResult obj)
        {
            // Records Steam and continues.
            Log("LinkSteamAccountSuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 6)
            {
                List<LinkData> links = (List<LinkData>)datas[0];
                int index = (int)datas[1];
                List<AccountType> successAccounts = (List<AccountType>)datas[2];
                List<AccountType> failAccounts = (List<AccountType>)datas[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)datas[4];
                Error OnFail = (Error)datas[5];
                successAccounts.Add(AccountType.Steam);
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        /// <summary>
        /// The PlayFab message only reaches the log. The entry's own Type is recorded as failed,
        /// and the chain continues, so one failure never stops the remaining links.
        /// </summary>
        static void LinkAccountFail(PlayFabError obj)
        {
            Log("LinkAccountFail - " + obj.ErrorMessage);
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 6)
            {
                List<LinkData> links = (List<LinkData>)datas[0];
                int index = (int)datas[1];
                List<AccountType> successAccounts = (List<AccountType>)datas[2];
                List<AccountType> failAccounts = (List<AccountType>)datas[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)datas[4];
                Error OnFail = (Error)datas[5];
                failAccounts.Add(links[index].Type);
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        /// <summary>
        /// Links Facebook to the current account. If the Facebook id is already on another account,
        /// the handlers below can read that account's data and report it through OnFail as
        /// AccountAlreadyLinked, so the caller can decide what to do. playerPrefsToShow must not be
        /// null, because the log line calls ToArray on it.
        /// </summary>
        public static void LinkFacebook(string facebookToken, List<string> playerPrefsToShow, EmptyResult OnSuccess, LinkFacebookError OnFail)
        {
            Log("LinkFacebook: playerPrefsToShow - " + string.Join(",", playerPrefsToShow.ToArray()));
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                if (!string.IsNullOrEmpty(facebookToken))
                {
                    LinkFacebookAccountRequest request = new LinkFacebookAccountRequest();
                    request.AccessToken = facebookToken;
                    // [OnSuccess, OnFail, token, keys], length 4. The token is kept so the failure
                    // handler can sign in with it or retry the link.
                    PlayFabClientAPI.LinkFacebookAccount(request, LinkFacebookSuccess, LinkFacebookFail, new object[] { OnSuccess, OnFail, facebookToken, playerPrefsToShow });
                }
                else
                {
                    OnFail?.Invoke(ErrorType.InvalidParams, "Facebook token is epmty", null);
                }
            }
            else
            {
                OnFail?.Invoke(errorType, string.Empty, null);
            }
        }

        static void LinkFacebookSuccess(LinkFacebookAccountResult obj)
        {
            Log("LinkFacebookSuccess");
            // Also reached when the link is retried after an unlink. As with
            // LinkFacebookAccountSuccess, only the empty marker is stored.
            facebookInfo = new FacebookInfo();
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 4)
            {
                EmptyResult OnSuccess = (EmptyResult)datas[0];
                OnSuccess?.Invoke();
            }
        }
        /// <summary>
        /// Branches on PlayFab's numeric error code. Codes other than the two handled here reach
        /// the caller as ErrorType.PlayFab with PlayFab's message and null data.
        /// </summary>
        static void LinkFacebookFail(PlayFabError obj)
        {
            Log("LinkFacebookFail - " + obj.Error.ToString() + (string.IsNullOrEmpty(obj.ErrorMessage) ? ", " + obj.ErrorMessage : string.Empty));
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 4)
            {
                // For this code, the client signs into the account found through the token. The
                // array of 3 [OnSuccess, OnFail, keys] drops the token, which later steps do not
                // need.
                if ((int)(obj.Error) == 1012)
                {
                    string facebookToken = (string)datas[2];
                    LoginWithFacebookRequest request = new LoginWithFacebookRequest();
                    request.AccessToken = facebookToken;
                    PlayFabClientAPI.LoginWithFacebook(request, 
                        LoginWithFacebookToOldAccountSuccess,
                        LoginWithFacebookToOldAccountFail, 
                        new object[] { datas[0], datas[1], datas[3] }
                    );
                }
                else if ((int)(obj.Error) == 1011)
                {
                    // For this code, Facebook is unlinked from the current account and the link is
                    // retried with the same array of 4. A failed retry comes back into this
                    // handler.
                    UnlinkFacebookAccountRequest request = new UnlinkFacebookAccountRequest();
                    PlayFabClientAPI.UnlinkFacebookAccount(
                        request, 
                        UnlinkFacebookAccountBeforeLinkSuccess, 
                        UnlinkFacebookAccountBeforeLinkFail, 
                        datas
                        );
                }
                else
                {
                    LinkFacebookError OnFail = (LinkFacebookError)datas[1];
                    OnFail?.Invoke(ErrorType.PlayFab, obj.ErrorMessage, null);
                }
            }
        }

        /// <summary>
        /// The unlink left the current account without Facebook. The same token is linked again,
        /// and the unchanged array keeps LinkFacebookSuccess and LinkFacebookFail working.
        /// </summary>
        static void UnlinkFacebookAccountBeforeLinkSuccess(UnlinkFacebookAccountResult obj)
        {
            Log("UnlinkFacebookAccountBeforeLinkSuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 4)
            {
                string facebookToken = (string)datas[2];
                LinkFacebookAccountRequest request = new LinkFacebookAccountRequest();
                request.AccessToken = facebookToken;
                PlayFabClientAPI.LinkFacebookAccount(
                    request, 
                    LinkFacebookSuccess, 
                    LinkFacebookFail,
                    datas
                    );
            }
        }

        /// <summary>
        /// The caller gets ErrorType.Other with a fixed message. PlayFab's own error is only
        /// logged.
        /// </summary>
        static void UnlinkFacebookAccountBeforeLinkFail(PlayFabError obj)
        {
            Log("UnlinkFacebookAccountBeforeLinkFail - " + obj.Error.ToString() + (!string.IsNullOrEmpty(obj.ErrorMessage) ? ", " + obj.ErrorMessage : string.Empty));
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 4)
            {
                LinkFacebookError OnFail = (LinkFacebookError)datas[1];
                OnFail?.Invoke(ErrorType.Other, "Unlink facebook fail", null);
            }
        }

        /// <summary>
        /// The client is now signed into the account that owns the token. This login bypasses
        /// SetUserData, so the cached ids and names still describe the original account.
        /// </summary>
        static void LoginWithFacebookToOldAccountSuccess(LoginResult obj)
        {
            Log("LoginWithFacebookToOldAccountSuccess");
            List<string> dataKeys = null;
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 3)
            {
                dataKeys = (List<string>)datas[2];
            }
            // A missing key list becomes an empty list, so the script always receives a Keys
            // entry.
            if (dataKeys == null)
            {
                dataKeys = new List<string>();
            }
            Dictionary<string, object> request = new Dictionary<string, object>();
            request.Add("User", obj.PlayFabId);
            request.Add("Keys", dataKeys);
            // The GetUserData script reads the listed keys for the owning account's PlayFab id.
            // [array of 3, that id] rides along to the next handler.
            PlayFabHelper.ExecuteCloudScript("GetUserData", request, GetUserDataSuccess, GetUserDataFail, new object[] { obj.CustomData, obj.PlayFabId });
        }

        static void LoginWithFacebookToOldAccountFail(PlayFabError obj)
        {
            // This fails before the client leaves the original account, so loggedIn is untouched
            // and the caller gets ErrorType.Other.
            Log("LoginWithFacebookToOldAccountFail - " + obj.Error.ToString() + (!string.IsNullOrEmpty(obj.ErrorMessage) ? ", " + obj.ErrorMessage : string.Empty));
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 3)
            {
                LinkFacebookError OnFail = (LinkFacebookError)datas[1];
                OnFail?.Invoke(ErrorType.Other, "Login with facebook fail", null);
            }
        }
        /// <summary>
        /// value must be the script's JSON string, which LitJson parses into FacebookUserData.
        /// Every later step, including signing back in, runs only when a fail callback exists,
        /// because the result is delivered through it.
        /// </summary>
        static void GetUserDataSuccess(System.Object value, System.Object customData)
        {
            Log("GetUserDataForFacebookSuccess");
            object[] datas = (object[])customData;
            if (customData != null && datas.Length == 2)
            {
                object[] customDatas = (object[])datas[0];
                if (customDatas.Length == 3)
                {
                    LinkFacebookError OnFail = (LinkFacebookError)customDatas[1];
                    if (OnFail != null)
                    {
                        FacebookUserData currentplayerData = JsonMapper.ToObject<FacebookUserData>((string)value);
                        // A null data map becomes an empty dictionary, so the receiver can index
                        // it without a null test.
                        if (currentplayerData.data == null)
                        {
                            currentplayerData.data = new Dictionary<string, string>();
                        }
                        // The saved custom id is the only way back to the original account.
                        // Without it the player is marked logged out and the caller gets
                        // ErrorType.LogOut.
                        string customID = PlayerPrefs.GetString(PlayFabHelper.prefixPlayerPref + AccountType.CustomID);
                        if (!string.IsNullOrEmpty(customID))
                        {
                            LoginWithCustomIDRequest request = new LoginWithCustomIDRequest();
                            request.CustomId = customID;
                            // [OnFail, playerData] is carried through the log-back-in and
                            // SetSessionTicket steps so that the final handler can report the
                            // other account's data.
                            PlayFabClientAPI.LoginWithCustomID(request, LoginBackWithCustomIDSuccess, LoginBackWithCustomIDFail, new object[] { OnFail, currentplayerData });
                        }
                        else
                        {
                            loggedIn = false;
                            OnFail?.Invoke(ErrorType.LogOut, "Custom id is epmty", null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fails while the client is still signed into the account that owns the Facebook id, so
        /// the player is marked logged out rather than left in that account.
        /// </summary>
        static void GetUserDataFail(ErrorType errorType, string msg, System.Object customData)
        {
            Log("GetUserDataForFacebookFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] datas = (object[])customData;
            if (customData != null && datas.Length == 2)
            {
                object[] customDatas = (object[])datas[0];
                if (customDatas != null && customDatas.Length == 3)
                {
                    LinkFacebookError OnFail = (LinkFacebookError)customDatas[1];
                    if (OnFail != null)
                    {
                        loggedIn = false;
                        OnFail?.Invoke(ErrorType.LogOut, "Get user data fail", null);
                    }
                }
            }
        }

        /// <summary>
        /// Back on the original account: the new ticket is stored and pushed with the cloud script,
        /// and [OnFail, playerData] passes through as script custom data.
        /// </summary>
        static void LoginBackWithCustomIDSuccess(LoginResult obj)
        {
            Log("LoginBackWithCustomIDSuccess");
            sessionTicket = obj.SessionTicket;
            PlayFabHelper.ExecuteCloudScript("SetSessionTicket", new Dictionary<string, object>(), SetSessionTicketAfterLinkFacebookSuccess, SetSessionTicketAfterLinkFacebookFail, obj.CustomData);
        }

        static void LoginBackWithCustomIDFail(PlayFabError obj)
        {
            // Signing back in failed, so the session belongs to the account that owns the Facebook
            // id. The result is ErrorType.LogOut, with the same text as the data-read failure.
            Log("LoginBackWithCustomIDFail - " + obj.Error.ToString() + (!string.IsNullOrEmpty(obj.ErrorMessage) ? ", " + obj.ErrorMessage : string.Empty));
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 2)
            {
                LinkFacebookError OnFail = (LinkFacebookError)datas[0];
                if (OnFail != null)
                {
                    loggedIn = false;
                    OnFail?.Invoke(ErrorType.LogOut, "Get user data fail", null);
                }
            }
        }

        /// <summary>
        /// The already-linked path ends here. The caller's OnFail receives AccountAlreadyLinked, an
        /// empty message and the other account's data. Nothing has been linked, and loggedIn keeps
        /// its earlier value.
        /// </summary>
        static void SetSessionTicketAfterLinkFacebookSuccess(object value, object customData)
        {
            Log("SetSessionTicketAfterLinkFacebookSuccess");
            object[] datas = (object[])customData;
            if (datas != null && datas.Length == 2)
            {
                LinkFacebookError OnFail = (LinkFacebookError)datas[0];
                FacebookUserData currentplayerData = (FacebookUserData)datas[1];
                OnFail?.Invoke(ErrorType.AccountAlreadyLinked, string.Empty, currentplayerData);
            }
        }

        /// <summary>
        /// The original account was signed in again, but its ticket could not be pushed, so the
        /// player is marked logged out.
        /// </summary>
        static void SetSessionTicketAfterLinkFacebookFail(ErrorType errorType, string msg, System.Object customData)
        {
            Log("SetSessionTicketAfterLinkFacebookFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] datas = (object[])customData;
            if (datas != null && datas.Length == 2)
            {
                LinkFacebookError OnFail = (LinkFacebookError)datas[0];
                if (OnFail != null)
                {
                    loggedIn = false;
                    OnFail?.Invoke(ErrorType.LogOut, "Set session ticket fail", null);
                }
            }
        }



        /// <summary>
        /// Moves the Facebook link from the account that owns it to the current account, then
        /// copies the keys in prefsToCopy through the OverrideFacebook cloud script. When the
        /// current account already shows a Facebook marker, that link is removed first. prefsToCopy
        /// must not be null, because the log line calls ToArray on it.
        /// </summary>
        public static void OverrideFacebook(string facebookToken, List<string> prefsToCopy, EmptyResult OnSuccess, Error OnFail)
        {
            Log("OverrideFacebookAccount: prefsToCopy - " + string.Join(",", prefsToCopy.ToArray()));
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                // [token, prefsToCopy, OnSuccess, OnFail], length 4. Later handlers reach it
                // either directly or as the CustomData of a LoginResult passed along as custom
                // data.
                object[] datas = new object[] { facebookToken, prefsToCopy, OnSuccess, OnFail };
                if (FacebookInfo == null)
                {
                    LoginWithFacebookRequest request = new LoginWithFacebookRequest();
                    request.AccessToken = facebookToken;
                    PlayFabClientAPI.LoginWithFacebook(request, LoginWithFacebookForOverrideSuccess, LoginWithFacebookForOverrideFail, datas);
                }
                else
                {
                    UnlinkFacebookAccountRequest request = new UnlinkFacebookAccountRequest();
                    PlayFabClientAPI.UnlinkFacebookAccount(request, UnlinkFacebookAccountBeforeOverrideSuccess, UnlinkFacebookAccountBeforeOverrideFail, datas);
                }
            }
            else
            {
                OnFail?.Invoke(errorType, string.Empty);
            }

        }

        /// <summary>
        /// The current account's own Facebook link is gone. The same array moves on to the sign-in
        /// with the token.
        /// </summary>
        static void UnlinkFacebookAccountBeforeOverrideSuccess(UnlinkFacebookAccountResult obj)
        {
            Log("UnlinkFacebookAccountBeforeOverrideSuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 4)
            {
                string facebookToken = (string)datas[0];
                LoginWithFacebookRequest request = new LoginWithFacebookRequest();
                request.AccessToken = facebookToken;
                PlayFabClientAPI.LoginWithFacebook(
                    request,
                    LoginWithFacebookForOverrideSuccess, 
                    LoginWithFacebookForOverrideFail, 
                    datas
                    );
            }
        }

        static void UnlinkFacebookAccountBeforeOverrideFail(PlayFabError obj)
        {
            // Nothing has changed on the server except the failed attempt, so loggedIn is left
            // alone and the caller gets ErrorType.Other.
            Log("UnlinkFacebookAccountBeforeOverrideFail - " + obj.Error.ToString() + (!string.IsNullOrEmpty(obj.ErrorMessage) ? ", " + obj.ErrorMessage : string.Empty));
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 4)
            {
                Error OnFail = (Error)datas[3];
                OnFail?.Invoke(ErrorType.Other, "Unlink facebook fail");
            }
        }

        /// <summary>
        /// The client is now signed into the owning account. The whole LoginResult is passed as
        /// custom data, so later steps can read both its PlayFabId and its CustomData array.
        /// </summary>
        static void LoginWithFacebookForOverrideSuccess(PlayFab.ClientModels.LoginResult obj)
        {
            Log("LoginWithFacebookForOverrideSuccess");
            UnlinkFacebookAccountRequest request = new UnlinkFacebookAccountRequest();
            PlayFabClientAPI.UnlinkFacebookAccount(
                request,
                UnlinkFacebookSuccess, 
                UnlinkFacebookFail, 
                obj
                );
        }

        static void LoginWithFacebookForOverrideFail(PlayFabError obj)
        {
            // Signing in with the token failed. The client never left the original account, so
            // only ErrorType.Other is reported.
            Log("LoginWithFacebookForOverrideFail - " + obj.Error.ToString() + (!string.IsNullOrEmpty(obj.ErrorMessage) ? ", " + obj.ErrorMessage : string.Empty));
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 4)
            {
                Error OnFail = (Error)datas[3];
                OnFail?.Invoke(ErrorType.Other, "Login with facebook fail - " + (!string.IsNullOrEmpty(obj.ErrorMessage) ? ", " + obj.ErrorMessage : string.Empty));
            }
        }

        /// <summary>
        /// Facebook is now free of the old account. Signing back in with the saved custom id
        /// forwards the LoginResult from the Facebook sign-in unchanged.
        /// </summary>
        static void UnlinkFacebookSuccess(PlayFab.ClientModels.UnlinkFacebookAccountResult obj)
        {
            Log("UnlinkFacebookSuccess");
            string customID = PlayerPrefs.GetString(PlayFabHelper.prefixPlayerPref + AccountType.CustomID);
            if (!string.IsNullOrEmpty(customID))
            {
                LoginWithCustomIDRequest request = new LoginWithCustomIDRequest();
                request.CustomId = customID;
                PlayFabClientAPI.LoginWithCustomID(
                    request,
                    LoginWithCustomIDForFacebookLinkSuccess, 
                    LoginWithCustomIDForFacebookLinkFail, 
                    obj.CustomData
                    );
            }
            else
            {
                // The custom data here is that LoginResult, not an array. The original array of 4
                // sits in its CustomData, and the fail callback is in slot 3.
                PlayFab.ClientModels.LoginResult datas = (PlayFab.ClientModels.LoginResult)obj.CustomData;
                object[] customData = (object[])datas.CustomData;
                if (customData != null && customData.Length == 4)
                {
                    Error OnFail = (Error)customData[3];
                    if (OnFail != null)
                    {
                        loggedIn = false;
                        OnFail?.Invoke(ErrorType.LogOut, "Custom id is epmty");
                    }
                }
            }
        }


        static void UnlinkFacebookFail(PlayFabError obj)
        {
            Log("UnlinkFacebookFail - " + obj.Error.ToString() + (!string.IsNullOrEmpty(obj.ErrorMessage) ? ", " + obj.ErrorMessage : string.Empty));
            // The same unwrapping as above. The client is still in the old owner's account, hence
            // the LogOut report.
            PlayFab.ClientModels.LoginResult datas = (PlayFab.ClientModels.LoginResult)obj.CustomData;
            object[] customData = (object[])datas.CustomData;
            if (customData != null && customData.Length == 4)
            {
                Error OnFail = (Error)customData[3];
                if (OnFail != null)
                {
                    loggedIn = false;
                    OnFail?.Invoke(ErrorType.LogOut, "Unlink with facebook fail");
                }
            }
        }
        static void LoginWithCustomIDForFacebookLinkSuccess(LoginResult obj)
        {
            Log("LoginWithCustomIDForFacebookLinkSuccess");
            // Back on the original account: the ticket is stored and pushed, and the Facebook
            // LoginResult rides along as script custom data.
            sessionTicket = obj.SessionTicket;
            PlayFabHelper.ExecuteCloudScript("SetSessionTicket", new Dictionary<string, object>(), SetSessionTicketAfterOverrideFacebookSuccess, SetSessionTicketAfterOverrideFacebookFail, obj.CustomData);
        }

        static void LoginWithCustomIDForFacebookLinkFail(PlayFabError obj)
        {
            Log("LoginWithCustomIDForFacebookLinkFail - " + obj.Error.ToString() + (!string.IsNullOrEmpty(obj.ErrorMessage) ? ", " + obj.ErrorMessage : string.Empty));
            // The forwarded LoginResult is unwrapped to find the fail callback. The session is
            // left in the old owner's account, so the player is marked logged out.
            PlayFab.ClientModels.LoginResult loginFacebookResult = (PlayFab.ClientModels.LoginResult)obj.CustomData;
            object[] datas = (object[])loginFacebookResult.CustomData;
            if (datas != null && datas.Length == 4)
            {
                Error OnFail = (Error)datas[3];
                if (OnFail != null)
                {
                    loggedIn = false;
                    OnFail?.Invoke(ErrorType.LogOut, "Login with custom id fail");
                }
            }
        }

        static void SetSessionTicketAfterOverrideFacebookSuccess(System.Object value, System.Object customData)
        {
            Log("SetSessionTicketAfterOverrideFacebookSuccess");
            // Despite the local name, this is the LoginResult from signing in with the Facebook
            // token, so its PlayFabId is the id of the account that owned the link.
            PlayFab.ClientModels.LoginResult loginCustomIDResult = (PlayFab.ClientModels.LoginResult)customData;
            object[] datas = (object[])loginCustomIDResult.CustomData;
            if (datas != null && datas.Length == 4)
            {
                string facebookToken = (string)datas[0];
                LinkFacebookAccountRequest request = new LinkFacebookAccountRequest();
                request.AccessToken = facebookToken;
                PlayFabClientAPI.LinkFacebookAccount(
                    request,
                    LinkFacebookAccountForOverrideSuccess, 
                    LinkFacebookAccountForOverrideFail, 
                    new object[] { datas[1], datas[2], datas[3], loginCustomIDResult.PlayFabId }
                    );
            }
        }

        static void SetSessionTicketAfterOverrideFacebookFail(ErrorType errorType, string msg, System.Object customData)
        {
            Log("SetSessionTicketAfterOverrideFacebookFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            // The same unwrapping as the success path. The ticket push failed after returning to
            // the original account, so the player is marked logged out.
            PlayFab.ClientModels.LoginResult loginCustomIDResult = (PlayFab.ClientModels.LoginResult)customData;
            object[] datas = (object[])loginCustomIDResult.CustomData;
            if (datas != null && datas.Length == 4)
            {
                Error OnFail = (Error)datas[3];
                if (OnFail != null)
                {
                    loggedIn = false;
                    OnFail?.Invoke(ErrorType.LogOut, "Set session ticket fail");
                }
            }
        }

        static void LinkFacebookAccountForOverrideSuccess(LinkFacebookAccountResult obj)
        {
            Log("LinkFacebookAccountForOverrideSuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 4)
            {
                // The keys and the former owner's id go to the OverrideFacebook script. Only the
                // OnSuccess delegate is passed as its custom data.
                List<string> prefsToCopy = (List<string>)datas[0];
                string playerId = (string)datas[3];
                Dictionary<string, object> request = new Dictionary<string, object>();
                request.Add("PlayFabId", playerId);
                request.Add("Keys", prefsToCopy);
                PlayFabHelper.ExecuteCloudScript("OverrideFacebook", request, OverrideFacebookSuccess, OverrideFacebookFail, datas[1]);
            }
        }
        static void LinkFacebookAccountForOverrideFail(PlayFabError obj)
        {
            // The Facebook link was removed from the old account but could not be added to this
            // one. The caller gets ErrorType.Other with a fixed message.
            Log("LinkFacebookAccountForOverrideFail - " + obj.Error.ToString() + (!string.IsNullOrEmpty(obj.ErrorMessage) ? ", " + obj.ErrorMessage : string.Empty));
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 4)
            {
                Error OnFail = (Error)datas[2];
                OnFail?.Invoke(ErrorType.Other, "Link facebook fail");
            }
        }

        static void OverrideFacebookSuccess(System.Object value, System.Object customData)
        {
            Log("OverrideFacebookSuccess");
            // The custom data is the bare delegate set up by
            // LinkFacebookAccountForOverrideSuccess, not an array.
            EmptyResult OnSuccess = (EmptyResult)customData;
            OnSuccess?.Invoke();
        }
        static void OverrideFacebookFail(ErrorType errorType, string msg, System.Object customData)
        {
            Log("OverrideFacebookFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            EmptyResult OnSuccess = (EmptyResult)customData;
            OnSuccess?.Invoke();
        }


        /// <summary>
        /// Works like LinkFacebook but uses the array of 3 [OnSuccess, OnFail, token]. Only one
        /// PlayFab error code gets special handling, and the already-linked data is a
        /// FacebookUserPokerData from the GetPokerUserData script.
        /// </summary>
        public static void LinkFacebookAccountForPoker(string facebookToken, EmptyResult OnSuccess, LinkFacebookPokerError OnFail)
        {
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                if (!string.IsNullOrEmpty(facebookToken))
                {
                    LinkFacebookAccountRequest request = new LinkFacebookAccountRequest();
                    request.AccessToken = facebookToken;
                    PlayFabClientAPI.LinkFacebookAccount(request, LinkFacebookForPokerSuccess, LinkFacebookForPokerFail, new object[] { OnSuccess, OnFail, facebookToken });
                }
                else
                {
                    OnFail?.Invoke(ErrorType.InvalidParams, "Facebook token is epmty", null);
                }
            }
            else
            {
                OnFail?.Invoke(errorType, string.Empty, null);
            }
        }

        static void LinkFacebookForPokerSuccess(LinkFacebookAccountResult obj)
        {
            Log("LinkFacebookForPokerSuccess");
            object[] datas = (object[])obj.CustomData;
            // Only the array of 3 packed by LinkFacebookAccountForPoker is accepted. The
            // facebookInfo marker is not set on this path.
            if (datas != null && datas.Length == 3)
            {
                EmptyResult OnSuccess = (EmptyResult)datas[0];
                OnSuccess?.Invoke();
            }
        }
        static void LinkFacebookForPokerFail(PlayFabError obj)
        {
            Log("LinkFacebookForPokerFail - " + obj.Error.ToString() + (string.IsNullOrEmpty(obj.ErrorMessage) ? ", " + obj.ErrorMessage : string.Empty));
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 3)
            {
                // For this code, the client signs in with the token and carries the array of 2
                // [OnSuccess, OnFail]. Any other code goes to the caller as ErrorType.PlayFab with
                // null data.
                if ((int)(obj.Error) == 1012)
                {
                    string facebookToken = (string)datas[2];
                    LoginWithFacebookRequest request = new LoginWithFacebookRequest();
                    request.AccessToken = facebookToken;
                    PlayFabClientAPI.LoginWithFacebook(
                        request, 
                        LoginWithFacebookToPokerSuccess, 
                        LoginWithFacebookToPokerFail, 
                        new object[] { datas[0], datas[1] }
                        );
                }
                else
                {
                    LinkFacebookPokerError OnFail = (LinkFacebookPokerError)datas[1];
                    OnFail?.Invoke(ErrorType.PlayFab, obj.ErrorMessage, null);
                }
            }
        }

        static void LoginWithFacebookToPokerSuccess(LoginResult obj)
        {
            Log("LoginWithFacebookSuccess");
            Dictionary<string, object> request = new Dictionary<string, object>();
            request.Add("User", obj.PlayFabId);
            // The script receives only the owning account's id, with no key list. [array of 2,
            // that id] rides along.
            PlayFabHelper.ExecuteCloudScript("GetPokerUserData", request, GetPokerUserDataForFacebookSuccess, GetPokerUserDataForFacebookFail, new object[] { obj.CustomData, obj.PlayFabId });
        }

        static void LoginWithFacebookToPokerFail(PlayFabError obj)
        {
            Log("LoginWithFacebookFail - " + obj.Error.ToString() + (!string.IsNullOrEmpty(obj.ErrorMessage) ? ", " + obj.ErrorMessage : string.Empty));
            // The sign-in failed before the client left the original account, so only
            // ErrorType.Other is reported.
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 2)
            {
                LinkFacebookPokerError OnFail = (LinkFacebookPokerError)datas[1];
                OnFail?.Invoke(ErrorType.Other, "Login with facebook fail", null);
            }
        }

        static void GetPokerUserDataForFacebookSuccess(System.Object value, System.Object customData)
        {
            Log("GetUserDataForFacebookSuccess");
            object[] datas = (object[])customData;
            if (customData != null && datas.Length == 2)
            {
                object[] customDatas = (object[])datas[0];
                // Despite the local name, datas[1] holds the PlayFab id of the account that owns
                // the Facebook link, and it is copied into playfabID below.
                string facebookID = (string)datas[1];
                if (customDatas.Length == 2)
                {
                    LinkFacebookPokerError OnFail = (LinkFacebookPokerError)customDatas[1];
                    if (OnFail != null)
                    {
                        // Unity's JsonUtility fills only the fields the type declares. The script
                        // result must be a JSON string.
                        FacebookUserPokerData currentplayerData = JsonUtility.FromJson<FacebookUserPokerData>((string)value);
                        // The chained assignment blanks avatarId, bestTrophie and facebookID
                        // together, so the caller gets only the id and whatever other fields the
                        // script returned.
                        currentplayerData.avatarId = currentplayerData.bestTrophie = currentplayerData.facebookID = string.Empty;
                        currentplayerData.playfabID = facebookID;
                        string customID = PlayerPrefs.GetString(PlayFabHelper.prefixPlayerPref + AccountType.CustomID);
                        if (!string.IsNullOrEmpty(customID))
                        {
                            LoginWithCustomIDRequest request = new LoginWithCustomIDRequest();
                            request.CustomId = customID;
                            // [OnFail, playerData] carries the report through the return sign-in
                            // and the ticket push.
                            PlayFabClientAPI.LoginWithCustomID(request, LoginBackWithCustomIDToPokerSuccess, LoginBackWithCustomIDToPokerFail, new object[] { OnFail, currentplayerData });
                        }
                        else
                        {
                            loggedIn = false;
                            OnFail?.Invoke(ErrorType.LogOut, "Custom id is epmty", null);
                        }
                    }
                }
            }
        }

        static void GetPokerUserDataForFacebookFail(ErrorType errorType, string msg, System.Object customData)
        {
            Log("GetUserDataForFacebookFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            // Unlike GetPokerUserDataForFacebookSuccess, both arrays are null-checked here. The
            // failure happens while the client is still in the owning account, so the player is
            // marked logged out.
            object[] datas = (object[])customData;
            if (customData != null && datas.Length == 2)
            {
                object[] customDatas = (object[])datas[0];
                if (customDatas != null && customDatas.Length == 2)
                {
                    LinkFacebookPokerError OnFail = (LinkFacebookPokerError)customDatas[1];
                    if (OnFail != null)
                    {
                        loggedIn = false;
                        OnFail?.Invoke(ErrorType.LogOut, "Get user data fail", null);
                    }
                }
            }
        }

        static void LoginBackWithCustomIDToPokerSuccess(LoginResult obj)
        {
            Log("LoginBackWithCustomIDSuccess");
            // Back on the original account: the new ticket is stored and pushed, with [OnFail,
            // playerData] as script custom data.
            sessionTicket = obj.SessionTicket;
            PlayFabHelper.ExecuteCloudScript("SetSessionTicket", new Dictionary<string, object>(), SetSessionTicketAfterLinkFacebookForPokerSuccess, SetSessionTicketAfterLinkFacebookForPokerFail, obj.CustomData);
        }

        static void LoginBackWithCustomIDToPokerFail(PlayFabError obj)
        {
            Log("LoginBackWithCustomIDFail - " + obj.Error.ToString() + (!string.IsNullOrEmpty(obj.ErrorMessage) ? ", " + obj.ErrorMessage : string.Empty));
            // The return sign-in failed, so the session is left in the owning account and the
            // caller gets LogOut.
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 2)
            {
                LinkFacebookPokerError OnFail = (LinkFacebookPokerError)datas[0];
                if (OnFail != null)
                {
                    loggedIn = false;
                    OnFail?.Invoke(ErrorType.LogOut, "Get user data fail", null);
                }
            }
        }

        static void SetSessionTicketAfterLinkFacebookForPokerSuccess(object value, object customData)
        {
            Log("SetSessionTicketAfterBackSuccess");
            object[] datas = (object[])customData;
            if (datas != null && datas.Length == 2)
            {
                // The array of 2 packed in GetPokerUserDataForFacebookSuccess arrives unchanged:
                // the fail callback, then the other account's data.
                LinkFacebookPokerError OnFail = (LinkFacebookPokerError)datas[0];
                FacebookUserPokerData currentplayerData = (FacebookUserPokerData)datas[1];
                OnFail?.Invoke(ErrorType.AccountAlreadyLinked, string.Empty, currentplayerData);
            }
        }

        static void SetSessionTicketAfterLinkFacebookForPokerFail(ErrorType errorType, string msg, System.Object customData)
        {
            Log("SetSessionTicketAfterBackFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            // The original account was signed in again, but its ticket push failed, so the player
            // is marked logged out.
            object[] datas = (object[])customData;
            if (datas != null && datas.Length == 2)
            {
                LinkFacebookPokerError OnFail = (LinkFacebookPokerError)datas[0];
                if (OnFail != null)
                {
                    loggedIn = false;
                    OnFail?.Invoke(ErrorType.LogOut, "Set session ticket fail", null);
                }
            }
        }

        /// <summary>
        /// Moves the Facebook link to the current account without first unlinking Facebook from it
        /// and without copying keys. [token, OnSuccess, OnFail] is wrapped inside the LoginResult
        /// of each later step.
        /// </summary>
        public static void OverrideFacebookAccountInPoker(string facebookToken, EmptyResult OnSuccess, Error OnFail)
        {
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                LoginWithFacebookRequest request = new LoginWithFacebookRequest();
                request.AccessToken = facebookToken;
                PlayFabClientAPI.LoginWithFacebook(
                    request, 
                    LoginWithFacebookForOverrideInPokerSuccess, 
                    LoginWithFacebookForOverrideInPokerFail, 
                    new object[] { facebookToken, OnSuccess, OnFail }
                    );
            }
            else
            {
                OnFail?.Invoke(errorType, string.Empty);
            }

        }

        /// <summary>
        /// As in the non-poker flow, the LoginResult itself is the custom data, so later handlers
        /// read its PlayFabId and its array of 3.
        /// </summary>
        static void LoginWithFacebookForOverrideInPokerSuccess(PlayFab.ClientModels.LoginResult obj)
        {
            Log("LoginWithFacebookForOverrideSuccess");
            UnlinkFacebookAccountRequest request = new UnlinkFacebookAccountRequest();
            PlayFabClientAPI.UnlinkFacebookAccount(
                request,
                UnlinkFacebookFromPokerSuccess,
                UnlinkFacebookFromPokerFail,
                obj
                );
        }

        static void LoginWithFacebookForOverrideInPokerFail(PlayFabError obj)
        {
            Log("LoginWithFacebookForOverrideFail - " + obj.Error.ToString() + (!string.IsNullOrEmpty(obj.ErrorMessage) ? ", " + obj.ErrorMessage : string.Empty));
            object[] datas = (object[])obj.CustomData;
            // Signing in with the token failed before the client left the original account, so
            // only ErrorType.Other is reported, with the fail callback in slot 2.
            if (datas != null && datas.Length == 3)
            {
                Error OnFail = (Error)datas[2];
                OnFail?.Invoke(ErrorType.Other, "Login with facebook fail - " + (!string.IsNullOrEmpty(obj.ErrorMessage) ? ", " + obj.ErrorMessage : string.Empty));
            }
        }

        static void UnlinkFacebookFromPokerSuccess(PlayFab.ClientModels.UnlinkFacebookAccountResult obj)
        {
            Log("UnlinkFacebookSuccess");
            // Facebook is free again. The saved custom id leads back to the original account, and
            // the LoginResult is forwarded.
            string customID = PlayerPrefs.GetString(PlayFabHelper.prefixPlayerPref + AccountType.CustomID);
            if (!string.IsNullOrEmpty(customID))
            {
                LoginWithCustomIDRequest request = new LoginWithCustomIDRequest();
                request.CustomId = customID;
                PlayFabClientAPI.LoginWithCustomID(
                    request,
                    LoginWithCustomIDForFacebookLinkToPokerSuccess,
                    LoginWithCustomIDForFacebookLinkToPokerFail,
                    obj.CustomData
                    );
            }
            else
            {
                // With no saved id, the client stays in the old owner's account. The wrapped array
                // of 3 yields the fail callback for the LogOut report.
                PlayFab.ClientModels.LoginResult datas = (PlayFab.ClientModels.LoginResult)obj.CustomData;
                object[] customData = (object[])datas.CustomData;
                if (customData != null && customData.Length == 3)
                {
                    Error OnFail = (Error)customData[2];
                    if (OnFail != null)
                    {
                        loggedIn = false;
                        OnFail?.Invoke(ErrorType.LogOut, "Custom id is epmty");
                    }
                }
            }
        }


        static void UnlinkFacebookFromPokerFail(PlayFabError obj)
        {
            Log("UnlinkFacebookFail - " + obj.Error.ToString() + (!string.IsNullOrEmpty(obj.ErrorMessage) ? ", " + obj.ErrorMessage : string.Empty));
            // Unwrapped the same way as the empty-id branch above.
            PlayFab.ClientModels.LoginResult datas = (PlayFab.ClientModels.LoginResult)obj.CustomData;
            object[] customData = (object[])datas.CustomData;
            if (customData != null && customData.Length == 3)
            {
                Error OnFail = (Error)customData[2];
                if (OnFail != null)
                {
                    loggedIn = false;
                    OnFail?.Invoke(ErrorType.LogOut, "Unlink with facebook fail");
                }
            }
        }
        static void LoginWithCustomIDForFacebookLinkToPokerSuccess(LoginResult obj)
        {
            Log("LoginWithCustomIDForFacebookLinkSuccess");
            // Back on the original account: the ticket is stored and pushed, and the Facebook
            // LoginResult passes through.
            sessionTicket = obj.SessionTicket;
            PlayFabHelper.ExecuteCloudScript("SetSessionTicket", new Dictionary<string, object>(), SetSessionTicketAfterOverrideFacebookInPokerSuccess, SetSessionTicketAfterOverrideFacebookInPokerFail, obj.CustomData);
        }

        static void LoginWithCustomIDForFacebookLinkToPokerFail(PlayFabError obj)
        {
            Log("LoginWithCustomIDForFacebookLinkFail - " + obj.Error.ToString() + (!string.IsNullOrEmpty(obj.ErrorMessage) ? ", " + obj.ErrorMessage : string.Empty));
            // The return sign-in failed, so the player is marked logged out and the wrapped fail
            // callback is told.
            PlayFab.ClientModels.LoginResult datas = (PlayFab.ClientModels.LoginResult)obj.CustomData;
            object[] customData = (object[])datas.CustomData;
            if (customData != null && customData.Length == 3)
            {
                Error OnFail = (Error)customData[2];
                if (OnFail != null)
                {
                    loggedIn = false;
                    OnFail?.Invoke(ErrorType.LogOut, "Login with custom id fail");
                }
            }
        }

        static void SetSessionTicketAfterOverrideFacebookInPokerSuccess(System.Object value, System.Object customData)
        {
            Log("SetSessionTicketAfterOverrideFacebookSuccess");
            // This LoginResult is the one from the Facebook sign-in, so its PlayFabId belongs to
            // the former owner.
            PlayFab.ClientModels.LoginResult loginCustomIDResult = (PlayFab.ClientModels.LoginResult)customData;
            object[] datas = (object[])loginCustomIDResult.CustomData;
            if (datas != null && datas.Length == 3)
            {
                string facebookToken = (string)datas[0];
                LinkFacebookAccountRequest request = new LinkFacebookAccountRequest();
                request.AccessToken = facebookToken;
                PlayFabClientAPI.LinkFacebookAccount(
                    request,
                    LinkFacebookAccountForOverrideInPokerSuccess,
                    LinkFacebookAccountForOverrideInPokerFail,
                    new object[] { datas[1], datas[2], loginCustomIDResult.PlayFabId }
                    );
            }
        }

        static void SetSessionTicketAfterOverrideFacebookInPokerFail(ErrorType errorType, string msg, System.Object customData)
        {
            Log("SetSessionTicketAfterOverrideFacebookFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            // The ticket push failed after returning to the original account, so the player is
            // marked logged out.
            PlayFab.ClientModels.LoginResult loginCustomIDResult = (PlayFab.ClientModels.LoginResult)customData;
            object[] datas = (object[])loginCustomIDResult.CustomData;
            if (datas != null && datas.Length == 3)
            {
                Error OnFail = (Error)datas[2];
                if (OnFail != null)
                {
                    loggedIn = false;
                    OnFail?.Invoke(ErrorType.LogOut, "Set session ticket fail");
                }
            }
        }

        static void LinkFacebookAccountForOverrideInPokerSuccess(LinkFacebookAccountResult obj)
        {
            Log("LinkFacebookAccountForOverrideSuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 3)
            {
                // The OverrideFacebook script is called with the former owner's id only; no Keys
                // entry is added on this path.
                string playerId = (string)datas[2];
                Dictionary<string, object> request = new Dictionary<string, object>();
                request.Add("PlayFabId", playerId);
                PlayFabHelper.ExecuteCloudScript("OverrideFacebook", request, OverrideFacebookInPokerSuccess, OverrideFacebookInPokerFail, datas[0]);
            }
        }
        static void LinkFacebookAccountForOverrideInPokerFail(PlayFabError obj)
        {
            Log("LinkFacebookAccountForOverrideFail - " + obj.Error.ToString() + (!string.IsNullOrEmpty(obj.ErrorMessage) ? ", " + obj.ErrorMessage : string.Empty));
            object[] datas = (object[])obj.CustomData;
            // The link to the current account failed after the old link was removed. The caller
            // gets ErrorType.Other.
            if (datas != null && datas.Length == 3)
            {
                Error OnFail = (Error)datas[1];
                OnFail?.Invoke(ErrorType.Other, "Link facebook fail");
            }
        }

        static void OverrideFacebookInPokerSuccess(System.Object value, System.Object customData)
        {
            Log("OverrideFacebookSuccess");
            // As in the non-poker flow, the custom data is the bare OnSuccess delegate.
            EmptyResult OnSuccess = (EmptyResult)customData;
            OnSuccess?.Invoke();
        }
        static void OverrideFacebookInPokerFail(ErrorType errorType, string msg, System.Object customData)
        {
            Log("OverrideFacebookFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            EmptyResult OnSuccess = (EmptyResult)customData;
            OnSuccess?.Invoke();
        }

        /// <summary>
        /// Unlink a list of accounts, in order
        /// </summary>
        /// <param name="unlinks">List of accounts to unlink</param>
        /// <param name="OnSuccess">Call if at least is unlinked a succesful account</param>
        /// <param name="OnFail">Invoke if not is unlinked a succesful account</param>
        public static void UnlinkAccounts(List<AccountType> unlinks, AccountTypeListResult OnSuccess, Error OnFail)
        {
            // Access is checked once up front, and again before each entry. The chain and its
            // result rules match LinkAccounts, with AccountType values instead of LinkData.
            Log("UnlinkAccounts");
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                if (unlinks != null)
                {
                    // Shared by reference with every handler in the chain, and handed to OnSuccess
                    // at the end.
                    List<AccountType> successAccounts = new List<AccountType>();
                    List<AccountType> failAccounts = new List<AccountType>();
                    UnlinkAccount(unlinks, 0, successAccounts, failAccounts, OnSuccess, OnFail);
                }
                else
                {
                    OnFail?.Invoke(ErrorType.Other, "Login priority not set");
                }
            }
            else
            {
                OnFail?.Invoke(errorType, string.Empty);
            }
        }

        /// <summary>
        /// Handles one entry. Types with no case here, including PlayFab, CustomID, EmailAddress
        /// and Twitch, are skipped and appear in neither list.
        /// </summary>
        static void UnlinkAccount(List<AccountType> unlinks, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            if (index < unlinks.Count)
            {
                switch (unlinks[index])
                {
                    case AccountType.AndroidDeviceID:
                        UnlinkAndroidDeviceID(unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.Facebook:
                        UnlinkFacebookAccount(unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.GameCenter:
                        UnlinkGameCenterAccount(unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.GoogleAccount:
                        UnlinkGoogleAccount(unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.IOSDeviceID:
                        UnlinkIOSDeviceID(unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.Kongregate:
                        UnlinkKongregate(unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.Steam:
                        UnlinkSteamAccount(unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.Twitch:
                        UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    default:
                        UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                }
            }
            else if (successAccounts.Count > 0)
            {
                OnSuccess?.Invoke(successAccounts, failAccounts);
            }
            else
            {
                OnFail?.Invoke(ErrorType.Other, "None account unlink succeeded");
            }
        }


        static void UnlinkAndroidDeviceID(List<AccountType> unlinks, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("UnlinkAndroidDeviceID");
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                // The request is sent with no fields set.
                UnlinkAndroidDeviceIDRequest request = new UnlinkAndroidDeviceIDRequest();
                // Uses the same layout of 6 elements as the link chain, with the AccountType list
                // in slot 0.
                PlayFabClientAPI.UnlinkAndroidDeviceID(request, UnlinkAndroidDeviceIDSuccess, UnlinkAccountFail, new object[] { unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkFacebookAccount(List<AccountType> unlinks, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("UnlinkFacebookAccount");
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                // The request is sent with no fields set. UnlinkFacebookAccountSuccess clears
                // facebookInfo when it succeeds.
                UnlinkFacebookAccountRequest request = new UnlinkFacebookAccountRequest();
                PlayFabClientAPI.UnlinkFacebookAccount(request, UnlinkFacebookAccountSuccess, UnlinkAccountFail, new object[] { unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkGameCenterAccount(List<AccountType> unlinks, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("UnlinkGameCenterAccount");
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                // The request is sent with no fields set.
                UnlinkGameCenterAccountRequest request = new UnlinkGameCenterAccountRequest();
                PlayFabClientAPI.UnlinkGameCenterAccount(request, UnlinkGameCenterAccountSuccess, UnlinkAccountFail, new object[] { unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkGoogleAccount(List<AccountType> unlinks, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("UnlinkGoogleAccount");
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                // The request is sent with no fields set.
                UnlinkGoogleAccountRequest request = new UnlinkGoogleAccountRequest();
                PlayFabClientAPI.UnlinkGoogleAccount(request, UnlinkGoogleAccountSuccess, UnlinkAccountFail, new object[] { unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkIOSDeviceID(List<AccountType> unlinks, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("UnlinkIOSDeviceID");
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                // The request is sent with no fields set.
                UnlinkIOSDeviceIDRequest request = new UnlinkIOSDeviceIDRequest();
                PlayFabClientAPI.UnlinkIOSDeviceID(request, UnlinkIOSDeviceIDSuccess, UnlinkAccountFail, new object[] { unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkKongregate(List<AccountType> unlinks, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("UnlinkKongregate");
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                // The request is sent with no fields set.
                UnlinkKongregateAccountRequest request = new UnlinkKongregateAccountRequest();
                PlayFabClientAPI.UnlinkKongregate(request, UnlinkKongregateSuccess, UnlinkAccountFail, new object[] { unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkSteamAccount(List<AccountType> unlinks, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("UnlinkSteamAccount");
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                // The request is sent with no fields set.
                UnlinkSteamAccountRequest request = new UnlinkSteamAccountRequest();
                PlayFabClientAPI.UnlinkSteamAccount(request, UnlinkSteamAccountSuccess, UnlinkAccountFail, new object[] { unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkAndroidDeviceIDSuccess(UnlinkAndroidDeviceIDResult obj)
        {
            Log("UnlinkAndroidDeviceIDSuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 6)
            {
                List<AccountType> unlinks = (List<AccountType>)datas[0];
                int index = (int)datas[1];
                List<AccountType> successAccounts = (List<AccountType>)datas[2];
                List<AccountType> failAccounts = (List<AccountType>)datas[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)datas[4];
                Error OnFail = (Error)datas[5];
                // Every unlink success handler records its own type and continues at index + 1.
                successAccounts.Add(AccountType.AndroidDeviceID);
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkFacebookAccountSuccess(UnlinkFacebookAccountResult obj)
        {
            Log("UnlinkFacebookAccountSuccess");
            // Cleared before the array check, so a later OverrideFacebook goes straight to the
            // token sign-in without unlinking first.
            facebookInfo = null;
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 6)
            {
                List<AccountType> unlinks = (List<AccountType>)datas[0];
                int index = (int)datas[1];
                List<AccountType> successAccounts = (List<AccountType>)datas[2];
                List<AccountType> failAccounts = (List<AccountType>)datas[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)datas[4];
                Error OnFail = (Error)datas[5];
                successAccounts.Add(AccountType.Facebook);
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkGameCenterAccountSuccess(UnlinkGameCenterAccountResult obj)
        {
            Log("UnlinkGameCenterAccountSuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 6)
            {
                List<AccountType> unlinks = (List<AccountType>)datas[0];
                int index = (int)datas[1];
                List<AccountType> successAccounts = (List<AccountType>)datas[2];
                List<AccountType> failAccounts = (List<AccountType>)datas[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)datas[4];
                Error OnFail = (Error)datas[5];
                successAccounts.Add(AccountType.GameCenter);
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkGoogleAccountSuccess(UnlinkGoogleAccountResult obj)
        {
            Log("UnlinkGoogleAccountSuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 6)
            {
                List<AccountType> unlinks = (List<AccountType>)datas[0];
                int index = (int)datas[1];
                List<AccountType> successAccounts = (List<AccountType>)datas[2];
                List<AccountType> failAccounts = (List<AccountType>)datas[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)datas[4];
                Error OnFail = (Error)datas[5];
                successAccounts.Add(AccountType.GoogleAccount);
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkIOSDeviceIDSuccess(UnlinkIOSDeviceIDResult obj)
        {
            Log("UnlinkIOSDeviceIDSuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 6)
            {
                List<AccountType> unlinks = (List<AccountType>)datas[0];
                int index = (int)datas[1];
                List<AccountType> successAccounts = (List<AccountType>)datas[2];
                List<AccountType> failAccounts = (List<AccountType>)datas[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)datas[4];
                Error OnFail = (Error)datas[5];
                successAccounts.Add(AccountType.IOSDeviceID);
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkKongregateSuccess(UnlinkKongregateAccountResult obj)
        {
            Log("UnlinkKongregateSuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 6)
            {
                List<AccountType> unlinks = (List<AccountType>)datas[0];
                int index = (int)datas[1];
                List<AccountType> successAccounts = (List<AccountType>)datas[2];
                List<AccountType> failAccounts = (List<AccountType>)datas[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)datas[4];
                Error OnFail = (Error)datas[5];
                successAccounts.Add(AccountType.Kongregate);
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkSteamAccountSuccess(UnlinkSteamAccountResult obj)
        {
            Log("UnlinkSteamAccountSuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 6)
            {
                List<AccountType> unlinks = (List<AccountType>)datas[0];
                int index = (int)datas[1];
                List<AccountType> successAccounts = (List<AccountType>)datas[2];
                List<AccountType> failAccounts = (List<AccountType>)datas[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)datas[4];
                Error OnFail = (Error)datas[5];
                successAccounts.Add(AccountType.Steam);
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkAccountFail(PlayFabError obj)
        {
            Log("UnlinkAccountFail - " + obj.ErrorMessage);
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 6)
            {
                List<AccountType> unlinks = (List<AccountType>)datas[0];
                int index = (int)datas[1];
                List<AccountType> successAccounts = (List<AccountType>)datas[2];
                List<AccountType> failAccounts = (List<AccountType>)datas[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)datas[4];
                Error OnFail = (Error)datas[5];
                // The entry's own AccountType is recorded as failed, and the chain goes on.
                // PlayFab's message is only logged.
                failAccounts.Add(unlinks[index]);
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        /// <summary>
        /// Check if session ticket is valid
        /// </summary>
        /// <param name="OnSuccess"></param>
        /// <param name="OnFail"></param>
        public static void CheckSessionTicket(EmptyResult OnSuccess, Error OnFail)
        {
            // Runs the CheckSessionTicket cloud script with no arguments. The script's result
            // value is ignored, and only success or failure reaches the caller.
            Log("CheckSessionTicket");
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                PlayFabHelper.ExecuteCloudScript("CheckSessionTicket", new Dictionary<string, object>(), CheckSessionTicketSuccess, CheckSessionTicketFail, new object[] { OnSuccess, OnFail });
            }
            else
            {
                OnFail?.Invoke(errorType, string.Empty);
            }
        }

        static void CheckSessionTicketSuccess(System.Object value, System.Object customData)
        {
            Log("CheckSessionTicketSuccess");
            object[] datas = (object[])customData;
            if (datas != null && datas.Length == 2)
            {
                EmptyResult OnSuccess = (EmptyResult)datas[0];
                OnSuccess?.Invoke();
            }
        }

        static void CheckSessionTicketFail(ErrorType errorType, string msg, object customData)
        {
            Log("CheckSessionTicketFail - " + errorType.ToString() + (string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] datas = (object[])customData;
            if (datas != null && datas.Length == 2)
            {
                Error OnFail = (Error)datas[1];
                // The helper's errorType and msg are forwarded unchanged, unlike the handlers for
                // direct PlayFab requests, which always report ErrorType.PlayFab.
                OnFail?.Invoke(errorType, msg);
            }
        }

        public static void SetSessionTicket(EmptyResult OnSuccess, Error OnFail)
        {
            Log("SheckSessionTicket");
            // Pushes the current session to the SetSessionTicket script again without a new
            // sign-in. Neither sessionTicket nor loggedIn changes on either outcome.
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                PlayFabHelper.ExecuteCloudScript("SetSessionTicket", new Dictionary<string, object>(), SetSessionTicketSuccess, SetSessionTicketFail, new object[] { OnSuccess, OnFail });
            }
            else
            {
                OnFail?.Invoke(errorType, string.Empty);
            }
        }

        static void SetSessionTicketSuccess(System.Object value, System.Object customData)
        {
            Log("SetSessionTicketSuccess");
            object[] datas = (object[])customData;
            if (datas != null && datas.Length == 2)
            {
                EmptyResult OnSuccess = (EmptyResult)datas[0];
                OnSuccess?.Invoke();
            }
        }

        static void SetSessionTicketFail(ErrorType errorType, string msg, object customData)
        {
            Log("SetSessionTicketFail - " + errorType.ToString() + (string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] datas = (object[])customData;
            if (datas != null && datas.Length == 2)
            {
                Error OnFail = (Error)datas[1];
                // The helper's error is forwarded unchanged.
                OnFail?.Invoke(errorType, msg);
            }
        }

        public static void GetAccountInfo(UserDataResult OnSuccess, Error OnFail)
        {
            Log("GetAccountInfo");
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                // The session is checked first through PlayFabHelper. [OnSuccess, OnFail] is
                // handed to that helper, which passes it to whichever handler it calls.
                PlayFabHelper.CheckSessionTicket(GetAccountInfoSessionSuccess, GetAccountInfoSessionFail, new object[] { OnSuccess, OnFail });
            }
            else
            {
                OnFail?.Invoke(errorType, string.Empty);
            }
        }

        static void GetAccountInfoSessionSuccess(object customData)
        {
            Log("GetAccountInfoSessionSuccess");
            GetAccountInfoRequest request = new GetAccountInfoRequest();
            // The custom data is forwarded unchanged, so GetAccountInfoSuccess and
            // GetAccountInfoFail see the same array of 2.
            PlayFabClientAPI.GetAccountInfo(request, GetAccountInfoSuccess, GetAccountInfoFail, customData);
        }

        static void GetAccountInfoSessionFail(ErrorType errorType, string msg, object customData)
        {
            Log("CheckSessionTicketFail - " + errorType.ToString() + (string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] datas = (object[])customData;
            if (datas != null && datas.Length == 2)
            {
                Error OnFail = (Error)datas[1];
                // A failed session check skips the account request, and the helper's error is
                // forwarded.
                OnFail?.Invoke(errorType, msg);
            }
        }

        /// <summary>
        /// Builds a UserData without touching the cached fields. It adds one entry per identity
        /// present on the account, in a fixed order: Android, custom id, Facebook, Game Center,
        /// Google, iOS, Kongregate, PlayFab username, email, Steam. Example: an account with a
        /// custom id and Facebook gives [CustomIdInfo, FacebookInfo]. Nothing is built when
        /// OnSuccess is null.
        /// </summary>
        static void GetAccountInfoSuccess(GetAccountInfoResult obj)
        {
            Log("GetAccountInfoSuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 2)
            {
                UserDataResult OnSuccess = (UserDataResult)datas[0];
                if (OnSuccess != null)
                {
                    UserData userData;
                    userData = new UserData();
                    userData.displayName = obj.AccountInfo.TitleInfo.DisplayName;
                    // Info of login
                    userData.accountInfoList = new List<AccountInfo>();
                    if (obj.AccountInfo.AndroidDeviceInfo != null)
                    {
                        userData.accountInfoList.Add(new AndroidDeviceInfo
                        {
                            deviceID = obj.AccountInfo.AndroidDeviceInfo.AndroidDeviceId
                        });
                    }
                    if (obj.AccountInfo.CustomIdInfo != null)
                    {
                        userData.accountInfoList.Add(new CustomIdInfo
                        {
                            customID = obj.AccountInfo.CustomIdInfo.CustomId
                        });
                    }
                    if (obj.AccountInfo.FacebookInfo != null)
                    {
                        userData.accountInfoList.Add(new FacebookInfo
                        {
                            facebookID = obj.AccountInfo.FacebookInfo.FacebookId,
                            facebookFullName = obj.AccountInfo.FacebookInfo.FullName
                        });
                    }
                    if (obj.AccountInfo.GameCenterInfo != null)
                    {
                        userData.accountInfoList.Add(new GameCenterInfo
                        {
                            gameCenterID = obj.AccountInfo.GameCenterInfo.GameCenterId
                        });
                    }
                    if (obj.AccountInfo.GoogleInfo != null)
                    {
                        userData.accountInfoList.Add(new GoogleInfo
                        {
                            googleID = obj.AccountInfo.GoogleInfo.GoogleId,
                            mail = obj.AccountInfo.GoogleInfo.GoogleEmail
                        });
                    }
                    if (obj.AccountInfo.IosDeviceInfo != null)
                    {
                        userData.accountInfoList.Add(new IosDeviceInfo
                        {
                            iosDeviceInfoID = obj.AccountInfo.IosDeviceInfo.IosDeviceId
                        });
                    }
                    if (obj.AccountInfo.KongregateInfo != null)
                    {
                        userData.accountInfoList.Add(new KongregateInfo
                        {
                            iosDeviceInfoID = obj.AccountInfo.KongregateInfo.KongregateId,
                            name = obj.AccountInfo.KongregateInfo.KongregateName
                        });
                    }
                    // The PlayFab identity is judged by a non-empty username, while the others are
                    // judged by a non-null info object.
                    if (!string.IsNullOrEmpty(obj.AccountInfo.Username))
                    {
                        userData.accountInfoList.Add(new PlayfabInfo
                        {
                            username = obj.AccountInfo.Username
                        });
                    }
                    // Needs both PrivateInfo and Email to be non-null. An empty email string still
                    // adds an entry.
                    if (obj.AccountInfo.PrivateInfo != null && obj.AccountInfo.PrivateInfo.Email != null)
                    {
                        // Info of mail
                        userData.accountInfoList.Add(new EmailInfo
                        {
                            email = obj.AccountInfo.PrivateInfo.Email
                        });
                    }
                    if (obj.AccountInfo.SteamInfo != null)
                    {
                        userData.accountInfoList.Add(new SteamInfo
                        {
                            steamId = obj.AccountInfo.SteamInfo.SteamId
                        });
                    }
                    // Called directly because OnSuccess was already checked for null above.
                    OnSuccess(userData);
                }
            }
        }

        static void GetAccountInfoFail(PlayFabError obj)
        {
            Log("GetAccountInfoFail - " + obj.ErrorMessage);
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 2)
            {
                ((Error)datas[1])?.Invoke(ErrorType.PlayFab, obj.ErrorMessage);
            }
        }

        public static void SetDisplayName(string newName, EmptyResult OnSuccess, Error OnFail)
        {
            Log("SetDisplayName");
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                // A null or empty name fails synchronously with InvalidParams before the session
                // is checked.
                if (!string.IsNullOrEmpty(newName))
                {
                    // [newName, OnSuccess, OnFail], length 3. Both session handlers check that
                    // length.
                    PlayFabHelper.CheckSessionTicket(SetDisplayNameSessionSuccess, SetDisplayNameSessionFail, new object[] { newName, OnSuccess, OnFail });
                }
                else
                {
                    OnFail?.Invoke(ErrorType.InvalidParams, string.Empty);
                }
            }
            else
            {
                OnFail?.Invoke(errorType, string.Empty);
            }
        }
        static void SetDisplayNameSessionSuccess(System.Object customData)
        {
            Log("SetDisplayNameSuccess");
            object[] datas = (object[])customData;
            if (datas != null && datas.Length == 3)
            {
                string newName = (string)datas[0];
                UpdateUserTitleDisplayNameRequest request = new UpdateUserTitleDisplayNameRequest();
                request.DisplayName = newName;
                // The request's custom data drops the name and keeps [OnSuccess, OnFail] for the
                // update handlers.
                PlayFabClientAPI.UpdateUserTitleDisplayName(request, UpdateUserTitleDisplayNameSuccess, UpdateUserTitleDisplayNameFail, new object[] { datas[1], datas[2] });
            }
        }

        static void SetDisplayNameSessionFail(ErrorType errorType, string msg, object customData)
        {
            Log("SetDisplayNameFail - " + errorType.ToString() + (string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] datas = (object[])customData;
            if (datas != null && datas.Length == 3)
            {
                Error OnFail = (Error)datas[2];
                OnFail?.Invoke(errorType, msg);
            }
        }

        static void UpdateUserTitleDisplayNameSuccess(UpdateUserTitleDisplayNameResult obj)
        {
            Log("UpdateUserTitleDisplayNameSuccess");
            // The name comes from PlayFab's result, so Name returns the stored value at once,
            // before the caller's callback runs.
            displayName = obj.DisplayName;
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 2)
            {
                EmptyResult OnSuccess = (EmptyResult)datas[0];
                OnSuccess?.Invoke();
            }
        }

        static void UpdateUserTitleDisplayNameFail(PlayFabError obj)
        {
            Log("UpdateUserTitleDisplayNameFail - " + obj.ErrorMessage);
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 2)
            {
                Error OnFail = (Error)datas[1];
                if (OnFail != null)
                {
                    // Error code 1009 is reported as NameNotAvailable with an empty message. Any
                    // other code passes PlayFab's message on with ErrorType.PlayFab.
                    if ((int)obj.Error == 1009)
                    {
                        OnFail?.Invoke(ErrorType.NameNotAvailable, string.Empty);
                    }
                    else
                    {
                        OnFail?.Invoke(ErrorType.PlayFab, obj.ErrorMessage);
                    }
                }
            }
        }

        public static void GetFacebookFriends(FacebookUserPOkerDataListResult OnSuccess, Error OnFail)
        {
            Log("GetFacebookFriends");
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                // The GetFacebookFriends script returns the friend list. Friends it sent without
                // data are fetched in further rounds before OnSuccess runs.
                PlayFabHelper.ExecuteCloudScript("GetFacebookFriends", new Dictionary<string, object>(), GetFacebookFriendsSuccess, GetFacebookFriendsFail, new object[] { OnSuccess, OnFail });
            }
            else
            {
                OnFail?.Invoke(errorType, string.Empty);
            }
        }

        static void GetFacebookFriendsSuccess(System.Object value, System.Object customData)
        {
            Log("GetFacebookFriendsSuccess");
            object[] datas = (object[])customData;
            if (customData != null && datas.Length == 2)
            {
                FacebookUserPOkerDataListResult OnSuccess = (FacebookUserPOkerDataListResult)datas[0];
                // value.ToString() must be JSON for FacebookUserPokerDataList, parsed with Unity's
                // JsonUtility. Each user's null strings are replaced with empty ones before
                // anything else uses them.
                FacebookUserPokerDataList currentFacebookDataList = JsonUtility.FromJson<FacebookUserPokerDataList>(value.ToString());
                for (int i = 0; i < currentFacebookDataList.userList.Count; i++)
                {
                    currentFacebookDataList.userList[i] = CheckFacebookUserPokerData(currentFacebookDataList.userList[i]);
                }
                if (currentFacebookDataList.userWithoutDataList.Count > 0)
                {
                    Dictionary<string, object> request = new Dictionary<string, object>();
                    request.Add("Users", currentFacebookDataList.userWithoutDataList);
                    // [accumulated list, OnSuccess, OnFail], length 3. The round handler reuses
                    // this layout for every further round.
                    PlayFabHelper.ExecuteCloudScript("GetFacebookFriendsUserData", request, GetFacebookFriendsUserPokerDataSuccess, GetFacebookFriendsUserDataFail, new object[] { currentFacebookDataList, datas[0], datas[1] });
                }
                else
                {
                    OnSuccess?.Invoke(currentFacebookDataList.userList);
                }
            }
        }

        /// <summary>
        /// Replaces null soft, avatarId and bestTrophie with empty strings, leaves lv as is, and
        /// returns the value. Callers store the returned value back into their list.
        /// </summary>
        static FacebookUserPokerData CheckFacebookUserPokerData(FacebookUserPokerData userData)
        {
            if (userData.soft == null)
            {
                userData.soft = string.Empty;
            }
            if (userData.avatarId == null)
            {
                userData.avatarId = string.Empty;
            }
            if (userData.bestTrophie == null)
            {
                userData.bestTrophie = string.Empty;
            }
            return userData;
        }

        static void GetFacebookFriendsFail(ErrorType errorType, string msg, object customData)
        {
            Log("GetFacebookFriendsFail - " + errorType.ToString() + (string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] datas = (object[])customData;
            if (customData != null && datas.Length == 2)
            {
                Error OnFail = (Error)datas[1];
                OnFail?.Invoke(errorType, msg);
            }
        }

        /// <summary>
        /// Merges one round. Each returned user is matched by playfabID into the accumulated list
        /// and its avatarId, bestTrophie, lv and soft are copied over. Returned users with no match
        /// are dropped. The round repeats with the same handler until a response lists no users
        /// still missing data.
        /// </summary>
        static void GetFacebookFriendsUserPokerDataSuccess(System.Object value, System.Object customData)
        {
            Log("GetFacebookFriendsUserDataSuccess");
            object[] datas = (object[])customData;
            if (customData != null && datas.Length == 3)
            {
                FacebookUserPokerDataList insertFacebookDataList = (FacebookUserPokerDataList)datas[0];
                FacebookUserPOkerDataListResult OnSuccess = (FacebookUserPOkerDataListResult)datas[1];
                FacebookUserPokerDataList currentFacebookUserDataList = JsonUtility.FromJson<FacebookUserPokerDataList>(value.ToString());
                for (int i = 0; i < currentFacebookUserDataList.userList.Count; i++)
                {
                    currentFacebookUserDataList.userList[i] = CheckFacebookUserPokerData(currentFacebookUserDataList.userList[i]);
                    // FindIndex returns -1 when no accumulated user has that id, and such entries
                    // are skipped.
                    int playfabIndex = insertFacebookDataList.userList.FindIndex(x => x.playfabID == currentFacebookUserDataList.userList[i].playfabID);
                    if (playfabIndex >= 0)
                    {
                        // The element is copied out, changed and written back, so the update holds
                        // even when the element type is a struct.
                        FacebookUserPokerData newFactoryUserData = insertFacebookDataList.userList[playfabIndex];
                        newFactoryUserData.avatarId = currentFacebookUserDataList.userList[i].avatarId;
                        newFactoryUserData.bestTrophie = currentFacebookUserDataList.userList[i].bestTrophie;
                        newFactoryUserData.lv = currentFacebookUserDataList.userList[i].lv;
                        newFactoryUserData.soft = currentFacebookUserDataList.userList[i].soft;
                        insertFacebookDataList.userList[playfabIndex] = newFactoryUserData;
                    }
                }
                // The pending list is replaced, not appended to, so the next round asks only for
                // the users the latest response still lacks.
                insertFacebookDataList.userWithoutDataList = currentFacebookUserDataList.userWithoutDataList;
                if (insertFacebookDataList.userWithoutDataList.Count > 0)
                {
                    Dictionary<string, object> request = new Dictionary<string, object>();
                    request.Add("Users", insertFacebookDataList.userWithoutDataList);
                    PlayFabHelper.ExecuteCloudScript("GetFacebookFriendsUserData", request, GetFacebookFriendsUserPokerDataSuccess, GetFacebookFriendsUserDataFail, new object[] { insertFacebookDataList, datas[1], datas[2] });
                }
                else
                {
                    OnSuccess?.Invoke(insertFacebookDataList.userList);
                }
            }
        }

        static void GetFacebookFriendsUserDataFail(ErrorType errorType, string msg, object customData)
        {
            Log("GetFacebookFriendsUserDataFail - " + errorType.ToString() + (string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] datas = (object[])customData;
            if (customData != null && datas.Length == 3)
            {
                Error OnFail = (Error)datas[2];
                // Any round's failure ends the whole friend query. Users merged so far are not
                // returned.
                OnFail?.Invoke(errorType, "GetFacebookFriendsUserDataFail fail: " + msg);
            }
        }

        public static void GetTime(DateTimeResult OnSuccess, Error OnFail)
        {
            Log("GetTime");
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                GetTimeRequest request = new GetTimeRequest();
                // Asks PlayFab for its time. Its Time value is passed as is to the DateTimeResult.
                PlayFabClientAPI.GetTime(request, GetTimeSuccess, GetTimeFail, new object[] { OnSuccess, OnFail });
            }
            else
            {
                OnFail?.Invoke(errorType, string.Empty);
            }
        }

        static void GetTimeSuccess(GetTimeResult obj)
        {
            Log("GetTimeSuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 2)
            {
                ((DateTimeResult)datas[0])?.Invoke(obj.Time);
            }
        }

        static void GetTimeFail(PlayFabError obj)
        {
            Log("GetTimeFail - " + obj.ErrorMessage);
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 2)
            {
                ((Error)datas[1])?.Invoke(ErrorType.PlayFab, obj.ErrorMessage);
            }
        }


        public static void GetUserInventory(Action<GetUserInventoryResult> OnSuccess, Error OnFail)
        {
            Log("GetUserInventory");
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                GetUserInventoryRequest request = new GetUserInventoryRequest();
                // The whole GetUserInventoryResult reaches the caller unchanged.
                PlayFabClientAPI.GetUserInventory(request, GetUserInventorySuccess, GetUserInventoryFail, new object[] { OnSuccess, OnFail });
            }
            else
            {
                OnFail?.Invoke(errorType, string.Empty);
            }
        }

        static void GetUserInventorySuccess(GetUserInventoryResult obj)
        {
            Log("GetUserInventorySuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 2)
            {
                Action<GetUserInventoryResult> Onsuccess = (Action<GetUserInventoryResult>)datas[0];
                Onsuccess?.Invoke(obj);
            }
        }

        static void GetUserInventoryFail(PlayFabError obj)
        {
            Log("GetUserInventoryFail - " + obj.ErrorMessage);
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 2)
            {
                ((Error)datas[1])?.Invoke(ErrorType.PlayFab, obj.ErrorMessage);
            }
        }

        public static void AddUserVirtualCurrencyRequest(string virtualCurrency, int amount, Action<ModifyUserVirtualCurrencyResult> OnSuccess, Error OnFail)
        {
            Log("AddUserVirtualCurrencyRequest");
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                // The currency code and amount are sent as given. Neither is checked locally, so
                // validation happens on PlayFab's side.
                AddUserVirtualCurrencyRequest request = new AddUserVirtualCurrencyRequest()
                {
                    VirtualCurrency = virtualCurrency,
                    Amount = amount
                };
                // [OnSuccess, OnFail]. The success handler passes the whole
                // ModifyUserVirtualCurrencyResult to OnSuccess.
                PlayFabClientAPI.AddUserVirtualCurrency(request, AddUserVirtualCurrencySuccess, AddUserVirtualCurrencyFail, new object[] { OnSuccess, OnFail });
            }
            else
            {
                OnFail?.Invoke(errorType, string.Empty);
            }
        }

        static void AddUserVirtualCurrencySuccess(ModifyUserVirtualCurrencyResult obj)
        {
            Log("AddUserVirtualCurrencySuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 2)
            {
                Action<ModifyUserVirtualCurrencyResult> Onsuccess = (Action<ModifyUserVirtualCurrencyResult>)datas[0];
                Onsuccess?.Invoke(obj);
            }
        }

        static void AddUserVirtualCurrencyFail(PlayFabError obj)
        {
            Log("AddUserVirtualCurrencyFail - " + obj.ErrorMessage);
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 2)
            {
                ((Error)datas[1])?.Invoke(ErrorType.PlayFab, obj.ErrorMessage);
            }
        }

        public static void SubtractUserVirtualCurrency(string virtualCurrency, int amount, Action<ModifyUserVirtualCurrencyResult> OnSuccess, Error OnFail)
        {
            Log("SubtractUserVirtualCurrency");
            ErrorType errorType = PlayFabHelper.CheckAccess();
            if (errorType == ErrorType.None)
            {
                // Same request shape as the add call. The amount to subtract is sent as given.
                SubtractUserVirtualCurrencyRequest request = new SubtractUserVirtualCurrencyRequest()
                {
                    VirtualCurrency = virtualCurrency,
                    Amount = amount
                };
                // Uses the same array of 2. The handlers below unpack it exactly as the add
                // handlers do.
                PlayFabClientAPI.SubtractUserVirtualCurrency(request, SubtractUserVirtualCurrencySuccess, SubtractUserVirtualCurrencyFail, new object[] { OnSuccess, OnFail });
            }
            else
            {
                OnFail?.Invoke(errorType, string.Empty);
            }
        }

        static void SubtractUserVirtualCurrencySuccess(ModifyUserVirtualCurrencyResult obj)
        {
            Log("AddUserVirtualCurrencySuccess");
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 2)
            {
                Action<ModifyUserVirtualCurrencyResult> Onsuccess = (Action<ModifyUserVirtualCurrencyResult>)datas[0];
                Onsuccess?.Invoke(obj);
            }
        }

        static void SubtractUserVirtualCurrencyFail(PlayFabError obj)
        {
            Log("AddUserVirtualCurrencyFail - " + obj.ErrorMessage);
            object[] datas = (object[])obj.CustomData;
            if (datas != null && datas.Length == 2)
            {
                ((Error)datas[1])?.Invoke(ErrorType.PlayFab, obj.ErrorMessage);
            }
        }
    }
}
