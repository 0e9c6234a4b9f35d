// Part of the PlayFab client SDK stand-in: the game server, a plain one that keeps what the game sends it in
// playfab-server.json in Application.persistentDataPath. Answers come on the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace StandIn
{
    internal static class PlayFabServer
    {
        internal enum Id { Custom, AndroidDevice, IosDevice, Facebook, GameCenter, Google, Kongregate, Steam, Email, Username }

        internal sealed class Account
        {
            public string playFabId;
            public Dictionary<Id, string> ids = new Dictionary<Id, string>();
            public string password;
            public string displayName;
            public Dictionary<string, int> currencies = new Dictionary<string, int>();
            // What the maker's cloud scripts were sent: the session ticket, the Facebook data, the score of each tier.
            public string sessionTicket;
            public string facebookId;
            public string facebookName;
            public Dictionary<int, int> scores = new Dictionary<int, int>();
        }

        internal sealed class Refusal : Exception
        {
            internal readonly PlayFabErrorCode code;

            internal Refusal(PlayFabErrorCode code, string message) : base(message) { this.code = code; }
        }

        static readonly JsonSerializerOptions fileOptions = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        static List<Account> loaded;
        static Account session;
        static int tickets;

        static PlayFabServer()
        {
            Host.Resetting += () =>
            {
                loaded = null;
                session = null;
            };
        }

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playfab-server.json"); } }

        static List<Account> accounts
        {
            get
            {
                if (loaded == null)
                    loaded = File.Exists(FilePath) ? JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(FilePath), fileOptions) : new List<Account>();
                return loaded;
            }
        }

        internal static void Login(PlayFabRequestCommon request, string titleId, Id kind, string key, bool createAccount, GetPlayerCombinedInfoRequestParams info, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData)
        {
            Answer(request, resultCallback, errorCallback, customData, () =>
            {
                CheckTitle(titleId);
                if (string.IsNullOrEmpty(key)) throw new Refusal(PlayFabErrorCode.InvalidParams, "Invalid input parameters");
                Account account = Find(kind, key);
                bool created = account == null;
                if (created)
                {
                    if (!createAccount) throw new Refusal(PlayFabErrorCode.AccountNotFound, "User not found");
                    account = new Account { playFabId = NewPlayFabId(kind, key) };
                    account.ids[kind] = key;
                    accounts.Add(account);
                }
                return StartSession(account, created, info);
            });
        }

        internal static void LoginWithPassword(PlayFabRequestCommon request, string titleId, Id kind, string name, string password, GetPlayerCombinedInfoRequestParams info, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData)
        {
            Answer(request, resultCallback, errorCallback, customData, () =>
            {
                CheckTitle(titleId);
                Account account = Find(kind, name);
                if (account == null) throw new Refusal(PlayFabErrorCode.AccountNotFound, "User not found");
                if (account.password != password) throw new Refusal(PlayFabErrorCode.InvalidUsernameOrPassword, "Invalid username or password");
                return StartSession(account, false, info);
            });
        }

        internal static void SendAccountRecoveryEmail(SendAccountRecoveryEmailRequest request, Action<SendAccountRecoveryEmailResult> resultCallback, Action<PlayFabError> errorCallback, object customData)
        {
            Answer(request, resultCallback, errorCallback, customData, () =>
            {
                CheckTitle(request.TitleId);
                if (Find(Id.Email, request.Email) == null) throw new Refusal(PlayFabErrorCode.AccountNotFound, "User not found");
                return new SendAccountRecoveryEmailResult();
            });
        }

        internal static void AddUsernamePassword(AddUsernamePasswordRequest request, Action<AddUsernamePasswordResult> resultCallback, Action<PlayFabError> errorCallback, object customData)
        {
            Call(request, resultCallback, errorCallback, customData, account =>
            {
                // Only emptiness is checked; PlayFab also requires a username of 3 to 20
                // characters, a password of 6 to 100 and a valid email address.
                if (string.IsNullOrEmpty(request.Username) || string.IsNullOrEmpty(request.Email) || string.IsNullOrEmpty(request.Password))
                    throw new Refusal(PlayFabErrorCode.InvalidParams, "Invalid input parameters");
                Claim(account, Id.Username, request.Username, PlayFabErrorCode.UsernameNotAvailable);
                Claim(account, Id.Email, request.Email, PlayFabErrorCode.EmailAddressNotAvailable);
                account.ids[Id.Username] = request.Username;
                account.ids[Id.Email] = request.Email;
                account.password = request.Password;
                return new AddUsernamePasswordResult { Username = request.Username };
            });
        }

        internal static void Link<TResult>(PlayFabRequestCommon request, Id kind, string key, Action<TResult> resultCallback, Action<PlayFabError> errorCallback, object customData) where TResult : PlayFabResultCommon, new()
        {
            Call(request, resultCallback, errorCallback, customData, account =>
            {
                if (string.IsNullOrEmpty(key)) throw new Refusal(PlayFabErrorCode.InvalidParams, "Invalid input parameters");
                Claim(account, kind, key, PlayFabErrorCode.LinkedAccountAlreadyClaimed);
                string linked;
                if (account.ids.TryGetValue(kind, out linked) && linked != key)
                    throw new Refusal(PlayFabErrorCode.AccountAlreadyLinked, "The account is already linked to another " + kind + " id");
                account.ids[kind] = key;
                return new TResult();
            });
        }

        internal static void Unlink<TResult>(PlayFabRequestCommon request, Id kind, Action<TResult> resultCallback, Action<PlayFabError> errorCallback, object customData) where TResult : PlayFabResultCommon, new()
        {
            Call(request, resultCallback, errorCallback, customData, account =>
            {
                if (!account.ids.Remove(kind)) throw new Refusal(PlayFabErrorCode.AccountNotLinked, "The account is not linked to a " + kind + " id");
                return new TResult();
            });
        }

        internal static void ModifyCurrency(PlayFabRequestCommon request, string currency, int change, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback, object customData)
        {
            Call(request, resultCallback, errorCallback, customData, account =>
            {
                // Any non-empty currency name is accepted and starts at zero, where PlayFab
                // accepts only the currency codes defined for the title.
                if (string.IsNullOrEmpty(currency) || change == 0) throw new Refusal(PlayFabErrorCode.InvalidParams, "Invalid input parameters");
                int balance;
                account.currencies.TryGetValue(currency, out balance);
                if (balance + change < 0) throw new Refusal(PlayFabErrorCode.InsufficientFunds, "Insufficient funds");
                account.currencies[currency] = balance + change;
                return new ModifyUserVirtualCurrencyResult();
            });
        }

        // The maker's functions that the game calls, run in the player's account; any other is unknown.
        internal static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback, object customData)
        {
            Call(request, resultCallback, errorCallback, customData, account =>
            {
                // The functions run here as C# instead of JavaScript on the service, and the
                // parameter must be a Dictionary<string, object>.
                var parameters = (Dictionary<string, object>)request.FunctionParameter;
                string value = null;
                switch (request.FunctionName)
                {
                    case "SetSessionTicket":
                        account.sessionTicket = (string)parameters["SessionTicket"];
                        break;
                    case "UpdateFacebookData":
                        account.facebookId = (string)parameters["FacebookId"];
                        account.facebookName = (string)parameters["FacebookName"];
                        break;
                    case "UpdateScore":
                        int tier = Convert.ToInt32(parameters["Tier"]), score;
                        account.scores.TryGetValue(tier, out score);
                        account.scores[tier] = score + Convert.ToInt32(parameters["Score"]);
                        break;
                    case "GetLeaderboad":
                        value = Leaderboard(Convert.ToInt32(parameters["Tier"]));
                        break;
                    case "GetPlayers":
                        // No player has sent a game to race against (the game never calls UpdatePowerAndGame), so none is found.
                        value = "[]";
                        break;
                    case "GetPreviousStatisticData":
                        // Scores are never reset, so there is no previous week.
                        value = "{}";
                        break;
                    default:
                        // An unknown name gives only a message here; on PlayFab the error also
                        // carries the code CloudScriptNotFound.
                        return new ExecuteCloudScriptResult { Error = new ScriptExecutionError { Message = "No function named " + request.FunctionName + " was found to execute" } };
                }
                var result = new PlayFab.Json.JsonObject { { "ResultType", 0UL } };
                if (value != null) result.Add("Value", value);
                // Logs are always empty and APIRequestsIssued stays zero here.
                return new ExecuteCloudScriptResult { FunctionResult = result, Logs = new List<LogStatement>() };
            });
        }

        // The tier's scores, highest first, as the game reads a leaderboard (a list of PlayerLeaderboardData).
        static string Leaderboard(int tier)
        {
            var rows = accounts.Where(a => a.scores.ContainsKey(tier)).OrderByDescending(a => a.scores[tier]).Select((a, i) => new
            {
                position = i,
                score = a.scores[tier],
                playerData = new
                {
                    playfabId = a.playFabId,
                    facebookInfo = a.facebookId == null ? null : new { FacebookId = a.facebookId, FullName = a.facebookName }
                }
            });
            return JsonSerializer.Serialize(rows);
        }

        // A call made in the logged-in player's session.
        internal static void Call<TResult>(PlayFabRequestCommon request, Action<TResult> resultCallback, Action<PlayFabError> errorCallback, object customData, Func<Account, TResult> answer) where TResult : PlayFabResultCommon
        {
            Answer(request, resultCallback, errorCallback, customData, () =>
            {
                // The SDK throws a PlayFabException at the call when no player is logged in; this
                // stub answers through the error callback on the next frame instead.
                if (session == null) throw new Refusal(PlayFabErrorCode.NotAuthenticated, "This API method requires a logged-in player");
                return answer(session);
            });
        }

        internal static UserAccountInfo AccountInfo(Account account)
        {
            return new UserAccountInfo
            {
                PlayFabId = account.playFabId,
                Username = Get(account, Id.Username),
                TitleInfo = new UserTitleInfo { DisplayName = account.displayName },
                PrivateInfo = Has(account, Id.Email) ? new UserPrivateAccountInfo { Email = Get(account, Id.Email) } : null,
                CustomIdInfo = Has(account, Id.Custom) ? new UserCustomIdInfo { CustomId = Get(account, Id.Custom) } : null,
                AndroidDeviceInfo = Has(account, Id.AndroidDevice) ? new UserAndroidDeviceInfo { AndroidDeviceId = Get(account, Id.AndroidDevice) } : null,
                IosDeviceInfo = Has(account, Id.IosDevice) ? new UserIosDeviceInfo { IosDeviceId = Get(account, Id.IosDevice) } : null,
                FacebookInfo = Has(account, Id.Facebook) ? new UserFacebookLinkInfo { FacebookId = Get(account, Id.Facebook) } : null,
                GameCenterInfo = Has(account, Id.GameCenter) ? new UserGameCenterInfo { GameCenterId = Get(account, Id.GameCenter) } : null,
                GoogleInfo = Has(account, Id.Google) ? new UserGoogleInfo { GoogleId = Get(account, Id.Google) } : null,
                KongregateInfo = Has(account, Id.Kongregate) ? new UserKongregateInfo { KongregateId = Get(account, Id.Kongregate) } : null,
                SteamInfo = Has(account, Id.Steam) ? new UserSteamInfo { SteamId = Get(account, Id.Steam) } : null
            };
        }

        static LoginResult StartSession(Account account, bool created, GetPlayerCombinedInfoRequestParams info)
        {
            // One session for the whole app: later calls act on this account without any ticket
            // being checked, while PlayFab checks the ticket sent with each request.
            session = account;
            return new LoginResult
            {
                PlayFabId = account.playFabId,
                SessionTicket = account.playFabId + "-" + (++tickets).ToString("X8"),
                NewlyCreated = created,
                InfoResultPayload = info != null && info.GetUserAccountInfo ? new GetPlayerCombinedInfoResultPayload { AccountInfo = AccountInfo(account) } : null
            };
        }

        static void CheckTitle(string titleId)
        {
            // The SDK throws a PlayFabException at the call when no title id is set; here it comes
            // back as an InvalidTitleId error to the callback.
            if (string.IsNullOrEmpty(titleId ?? PlayFabSettings.TitleId)) throw new Refusal(PlayFabErrorCode.InvalidTitleId, "Must have PlayFabSettings.TitleId set to call this method");
        }

        // The id must not belong to another account.
        static void Claim(Account account, Id kind, string key, PlayFabErrorCode taken)
        {
            Account owner = Find(kind, key);
            if (owner != null && owner != account) throw new Refusal(taken, "The " + kind + " id belongs to another account");
        }

        static Account Find(Id kind, string key)
        {
            return accounts.Find(a => Get(a, kind) == key);
        }

        static bool Has(Account account, Id kind) { return account.ids.ContainsKey(kind); }

        static string Get(Account account, Id kind)
        {
            string key;
            return account.ids.TryGetValue(kind, out key) ? key : null;
        }

        // A PlayFab id (16 hex digits) that stays the same for the id the account was made with.
        static string NewPlayFabId(Id kind, string key)
        {
            using (SHA1 sha = SHA1.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(kind + ":" + key));
                return BitConverter.ToString(hash, 0, 8).Replace("-", "");
            }
        }

        static void Answer<TResult>(PlayFabRequestCommon request, Action<TResult> resultCallback, Action<PlayFabError> errorCallback, object customData, Func<TResult> answer) where TResult : PlayFabResultCommon
        {
            TResult result = null;
            PlayFabError error = null;
            try
            {
                result = answer();
                result.Request = request;
                result.CustomData = customData;
                File.WriteAllText(FilePath, JsonSerializer.Serialize(accounts, fileOptions));
            }
            catch (Refusal refusal)
            {
                error = new PlayFabError { Error = refusal.code, ErrorMessage = refusal.Message, CustomData = customData };
            }
            SdkCallbacks.Post(() =>
            {
                if (error == null) { if (resultCallback != null) resultCallback(result); }
                else if (errorCallback != null) errorCallback(error);
            });
        }
    }
}
