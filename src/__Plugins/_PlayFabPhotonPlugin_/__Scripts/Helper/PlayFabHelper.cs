/*
 * Wraps PlayFab client calls for the plugin and turns their asynchronous results into the plugin's
 * own success and failure callbacks. A CloudScript call packs the caller's callbacks, custom data,
 * the request and a backoff exponent into one object array that travels as PlayFab CustomData. The
 * success handler reads it back and maps the script's numeric ResultType to an ErrorType, and the
 * failure handler schedules retries. Retries, delays and the PHP form post run as coroutines on a
 * lazily created PlayFabController. Other helpers store the offset between device and server
 * clocks once access checks pass, parse JSON into statistic-version and leaderboard objects, and
 * route log text to a configurable sink.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using System.Collections;
using Json = PlayFab.Json;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    /// <summary>
    /// Holds only static state, so the callback fields, the clock offsets and the controller
    /// reference are shared by every caller for the lifetime of the app domain.
    /// </summary>
    internal static class PlayFabHelper
    {
        #region Varibles;

        #region Public;

        /// <summary>
        /// Keyed by ScriptType, with an int per entry; nothing in this class reads or writes it.
        /// </summary>
        public static Dictionary<ScriptType, int> cloudScriptVersions = new Dictionary<ScriptType, int>();
        /// <summary>
        /// Global hook raised after the per-call OnFail when a CloudScript reports result type 7,
        /// so code that did not start the call can still react to a bad session ticket.
        /// </summary>
        public static Action WrongSessionTicket = null;

        #endregion;

        #region Private;

        /// <summary>
        /// Backing field for the PlayFabController property; it stays null until the first
        /// coroutine or retry needs a host object.
        /// </summary>
        private static PlayFabController playFabController = null;

        #region Constant;

        public static readonly string prefixPlayerPref = "PF_";
        public static readonly string dataSeparator = "_";
        /// <summary>
        /// Form field names for RunPhpScript; the endpoint receives the action type, the title ID
        /// and two free arguments under these keys.
        /// </summary>
        private static readonly string textType = "type";
        private static readonly string textTitleID = "titleID";
        private static readonly string textArg1 = "arg1";
        private static readonly string textArg2 = "arg2";
        /// <summary>
        /// Endpoint that RunPhpScript posts its form to.
        /// </summary>
        private static readonly string phpLink = "https://plugin-server.example/PlayFab.php";

        /// <summary>
        /// PlayFab error codes that ExecuteCloudScriptFail treats as retryable. Their meaning is
        /// given only by these names, and each one is compared against the int value of
        /// PlayFabError.Error.
        /// </summary>
        private const int requestLimitErrorCode = 1199;
        private const int retryableErrorCode = 1287;

        #endregion;

        #region CloudScript Variables;

        private static CloudScriptResult recieveFunctionCloudScriptResult;
        private static CustomDataError recieveFunctionCustomDataError;

        #endregion;

        #region Callback Variables;

        private static Action<ExecuteCloudScriptResult> onSetTimeDiffernceCloudScript = null;
        private static Action<PlayFabError> onSetTimeDiffernceCloudScriptFail = null;
        private static Action<ExecuteCloudScriptResult> onCheckSessionTicketCloudScript = null;
        private static Action<PlayFabError> onCheckSessionTicketCloudScriptFail = null;
        private static Action<ExecuteCloudScriptResult> onCheckSessionTicketCloudScriptAgain = null;
        private static Action<PlayFabError> onCheckSessionTicketCloudScriptFailAgain = null;
        private static Action<GetTimeResult> onSetTimeDiffernce = null;
        private static Action<PlayFabError> onSetTimeDiffernceFail = null;

        #endregion;

        #region Time Variables;

        /// <summary>
        /// Signed offset of device time minus server time, written by GetTimeSuccess. It stays null
        /// until a SetTimeDiffernce call succeeds.
        /// </summary>
        private static TimeSpan? timeDiffernce = null;
        /// <summary>
        /// The same offset rounded to a whole or half hour, keeping the sign of timeDiffernce, and
        /// also null until the first successful time request.
        /// </summary>
        private static TimeSpan? fullHourTimeDiffernce = null;

        #endregion;
        #endregion;
        #endregion;

        #region Properties;

        /// <summary>
        /// Static classes can't run coroutines, so every retry, delay and PHP request is started on
        /// this MonoBehaviour.
        /// </summary>
        public static PlayFabController PlayFabController
        {
            get
            {
                // Unity's overloaded == also treats a destroyed component as null, so a controller
                // lost with its GameObject is created again on the next access.
                if (playFabController == null)
                {
                    GameObject controllerGameObject = new GameObject("PlayFabPlugin");
                    playFabController = controllerGameObject.AddComponent<PlayFabController>();
                }

                return playFabController;
            }
        }

        /// <summary>
        /// Read-only view of the raw clock offset; positive means the device clock runs ahead of
        /// the server.
        /// </summary>
        public static TimeSpan? TimeDiffernce
        {
            get { return timeDiffernce; }
        }

        /// <summary>
        /// Read-only view of the rounded clock offset, for example -2:30:00 when the device is
        /// about two and a half hours behind.
        /// </summary>
        public static TimeSpan? FullHourTimeDiffernce
        {
            get { return fullHourTimeDiffernce; }
        }

        /// <summary>
        /// A CheckInternetConnection delegate in the settings, when set, fully replaces Unity's
        /// check. Without it, any reachability other than NotReachable counts as online.
        /// </summary>
        public static bool InternetReachability { get { return PlayFabPluginSettings.CheckInternetConnection != null ? PlayFabPluginSettings.CheckInternetConnection() : (Application.internetReachability == NetworkReachability.NotReachable) ? false : true; } }
        #endregion;

        #region Methods;

        #region CloudScript;

        /// <summary>
        /// Checking the session ticket - determines whether players have modified the game code, or tried to save a new profile from within the game code.
        /// </summary>
        /// <param name="OnFail">Execute on fail</param>
        /// <param name="OnSuccess">Execute on success</param>
        /// <param name="customData">Custom paramater which will be returned after calback</param>
        public static void CheckSessionTicket(CustomDataResult OnSuccess, CustomDataError OnFail, object customData)
        {
            Log("CheckSessionTicket");

            // Wraps the caller's callbacks and data into a three-element array, which
            // ExecuteCloudScript then nests inside its own five-element array. The result
            // therefore comes back through CheckSessionTicketSuccess or CheckSessionTicketFail.
            ExecuteCloudScript("CheckSessionTicket", new Dictionary<string, object>(), CheckSessionTicketSuccess, CheckSessionTicketFail, new object[] { OnSuccess, OnFail, customData });
        }

        /// <summary>
        /// Receives the three-element array built in CheckSessionTicket and ignores the script's
        /// value, forwarding only the caller's own custom data.
        /// </summary>
        private static void CheckSessionTicketSuccess(object value, object customData)
        {
            Log("CheckSessionTicketSuccess");

            object[] data = (object[])customData;

            if (data != null)
            {
                // A null array or one of the wrong size drops the result silently; no callback is
                // raised.
                if (data.Length == 3)
                {
                    CustomDataResult OnSuccess = (CustomDataResult)data[0];

                    if (OnSuccess != null)
                    {
                        OnSuccess(data[2]);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of CheckSessionTicketSuccess for failures. It takes OnFail from slot 1 and passes
        /// the error type and message through unchanged.
        /// </summary>
        private static void CheckSessionTicketFail(ErrorType errorType, string msg, object customData)
        {
            Log("CheckSessionTicketFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));

            object[] data = (object[])customData;

            if (data != null)
            {
                if (data.Length == 3)
                {
                    CustomDataError OnFail = (CustomDataError)data[1];

                    if (OnFail != null)
                    {
                        OnFail(errorType, msg, data[2]);
                    }
                }
            }
        }

        /// <summary>
        /// Calling CloudScript method
        /// </summary>
        /// <param name="functionName">Method name id playfab dashboard</param>
        /// <param name="parameters">Pass method parameters</param>
        /// <param name="OnFail">Execute on fail</param>
        /// <param name="OnSuccess">Execute on success</param>
        /// <param name="customData">Custom paramater which will be returned after calback</param>
        public static void ExecuteCloudScript(string functionName, Dictionary<string, object> parameters, CloudScriptResult OnSuccess, CustomDataError OnFail, object customData, int? revision = null)
        {
            Log("ExecuteCloudScript: functionName - " + functionName);

            // Uses Dictionary.Add, so the caller's dictionary is changed in place and must not
            // already contain a SessionTicket key, or Add throws before any request is sent.
            parameters.Add("SessionTicket", PlayFabAuthentication.SessionTicket);

            var request = new ExecuteCloudScriptRequest()
            {
                FunctionName = functionName,
                FunctionParameter = parameters
            };

            // Without a revision the request keeps PlayFab's default revision selection; with one
            // it pins that exact CloudScript revision.
            if (revision != null)
            {
                request.RevisionSelection = CloudScriptRevisionOption.Specific;
                request.SpecificRevision = revision.Value;
            }

            // This array layout is the contract shared by every handler below: 0 OnSuccess, 1
            // OnFail, 2 caller data, 3 the request for retries, 4 the backoff exponent. The
            // handlers ignore any array that is not exactly five long.
            object[] data = new object[5];
            data[0] = OnSuccess;
            data[1] = OnFail;
            data[2] = customData;
            data[3] = request;
            // Stored as a boxed float because ExecuteCloudScriptAgain unboxes it with a float
            // cast; storing an int here would make that cast throw.
            data[4] = 0f;

            PlayFabClientAPI.ExecuteCloudScript(request, ExecuteCloudScriptSuccess, ExecuteCloudScriptFail, data);
        }

        /// <summary>
        /// Exponential backoff for PlayFab-level rate errors. The exponent lives in the shared
        /// array, so it grows with every retry of the same call.
        /// </summary>
        private static IEnumerator ExecuteCloudScriptAgain(ExecuteCloudScriptRequest request, object customData)
        {
            object[] data = (object[])customData;

            // Wait is 10 raised to the stored exponent, and the exponent rises by 0.2 per attempt.
            // Successive waits are therefore 1, 1.58, 2.51, 3.98, 6.31 and 10 seconds.
            float power = (float)data[4];
            float waitTime = Mathf.Pow(10f, power);
            power += 0.2f;

            data[4] = power;

            Log("ExecuteCloudScriptAgain, function - " + request.FunctionName + ", waitTime - " + waitTime);

            // With a MaxRequestTime of 5, for example, the first four retries wait and resend, and
            // the fifth reports RequestRateLimitExceeded instead of waiting 6.31 seconds.
            if (waitTime > PlayFabPluginSettings.MaxRequestTime)
            {
                CustomDataError OnFail = (CustomDataError)data[1];

                if (OnFail != null)
                {
                    OnFail(ErrorType.RequestRateLimitExceeded, string.Empty, data[2]);
                }
            }
            else
            {
                yield return new WaitForSeconds(waitTime);

                PlayFabClientAPI.ExecuteCloudScript(request, ExecuteCloudScriptSuccess, ExecuteCloudScriptFail, data);
            }
        }

        /// <summary>
        /// Fixed-delay retry used for result type 6. It leaves the backoff exponent in the shared
        /// array unchanged.
        /// </summary>
        private static IEnumerator ExecuteCloudScriptAgain(ExecuteCloudScriptRequest request, object customData, float waitTime)
        {
            Log("ExecuteCloudScriptAgain, function - " + request.FunctionName + ", waitTime - " + waitTime);

            yield return new WaitForSeconds(waitTime);

            PlayFabClientAPI.ExecuteCloudScript(request, ExecuteCloudScriptSuccess, ExecuteCloudScriptFail, customData);
        }

        /// <summary>
        /// Handles every PlayFab-level success. A CloudScript can still fail inside, either as a
        /// script error on obj.Error or as a non-zero ResultType in its returned object.
        /// </summary>
        private static void ExecuteCloudScriptSuccess(ExecuteCloudScriptResult obj)
        {
            //Return cloudScript server into on success callback

            Log("ExecuteCloudScriptSuccess - " + obj.APIRequestsIssued);

            // Server log lines are echoed only when both ServerLogEnable and the general LogEnable
            // switch inside Log are on.
            if (PlayFabPluginSettings.ServerLogEnable)
            {
                if (obj.Logs != null)
                {
                    for (int i = 0; i < obj.Logs.Count; i++)
                    {
                        Log("server log: " + obj.Logs[i].Message);
                    }
                }
            }

            // Retried calls reuse the same array, so a late success after any number of retries
            // still reaches the original callbacks.
            object[] data = (object[])obj.CustomData;

            if (data != null)
            {
                if (data.Length == 5)
                {
                    CloudScriptResult OnSuccess = (CloudScriptResult)data[0];
                    CustomDataError OnFail = (CustomDataError)data[1];
                    object customData = data[2];

                    // A script exception takes priority over any returned value; ServerScriptFail
                    // works out the error type from the script's logs.
                    if (obj.Error != null)
                    {
                        ServerScriptFail(obj, OnFail, customData);
                    }
                    else
                    {
                        // The script must return a JSON object; the cast assumes that shape and
                        // reads ResultType and an optional Value from it.
                        Json.JsonObject jsonResult = (Json.JsonObject)obj.FunctionResult;

                        // ResultType has to parse as a ulong. A missing key or any other JSON type
                        // is reported as a ServerScript error further down.
                        if (jsonResult.Keys.Contains("ResultType") && jsonResult["ResultType"].GetType() == typeof(ulong))
                        {
                            checked
                            {
                                var reusltType = (ulong)jsonResult["ResultType"];

                                // Only codes 0 through 24 have a case below. Anything larger goes
                                // to the unknown-result branch, so a new server code needs a case
                                // here and an ErrorType.
                                if (reusltType >= 0 && reusltType <= 24)
                                {
                                    switch ((int)reusltType)
                                    {
                                        // Only code 0 reaches OnSuccess, passing the script's
                                        // Value, or null when absent. Every other code except 6
                                        // goes to OnFail.
                                        case 0:

                                            //Success
                                            if (OnSuccess != null)
                                            {
                                                OnSuccess(jsonResult.Keys.Contains("Value") ? jsonResult["Value"] : null, customData);
                                            }

                                            break;

                                        case 1:

                                            //WrongLeaderboardID

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.WrongLeaderboardID, string.Empty, customData);
                                            }

                                            break;

                                        // Unlike the other failures, code 2 forwards the script's
                                        // Value as the error message so the caller can see the
                                        // server's description.
                                        case 2:

                                            //Server script problem

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.ServerScript, jsonResult.Keys.Contains("Value") ? jsonResult["Value"].ToString() : string.Empty, customData);
                                            }

                                            break;

                                        case 3:

                                            //Value not higher error

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.ValueNotHigher, string.Empty, customData);
                                            }

                                            break;

                                        case 4:

                                            //Tournament - previous iteration don't exist

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.PreviousIterationDoesntExist, string.Empty, customData);
                                            }

                                            break;

                                        case 5:

                                            //User not in leaderboard

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.UserNotInLeaderboard, string.Empty, customData);
                                            }

                                            break;

                                        // Neither callback fires here. The same request and the
                                        // same callback array are sent again after a random 0.5 to
                                        // 1.5 second delay, so the caller hears only the final
                                        // outcome.
                                        case 6:

                                            //Request rate time limit exceeded - make request again after random delay

                                            PlayFabController.StartCoroutine(ExecuteCloudScriptAgain((ExecuteCloudScriptRequest)obj.Request, obj.CustomData, UnityEngine.Random.Range(0.5f, 1.5f)));

                                            break;

                                        // Code 7 raises both the per-call OnFail and the global
                                        // WrongSessionTicket hook, in that order.
                                        case 7:

                                            //Wrong session Ticket

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.WrongSessionTicket, string.Empty, customData);
                                            }

                                            if (WrongSessionTicket != null)
                                            {
                                                WrongSessionTicket();
                                            }

                                            break;

                                        case 8:

                                            //Tournament configuration not properly set

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.TournamentConfiguration, string.Empty, customData);
                                            }

                                            break;

                                        case 9:

                                            //Player already participated in tournament, can't join it again

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.PlayerAlreadyInTournament, string.Empty, customData);
                                            }

                                            break;

                                        case 10:

                                            //Tournament is not started

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.TournamentNotOpened, string.Empty, customData);
                                            }

                                            break;

                                        case 11:

                                            //Player finished tournament, can't make new valeu

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.PlayerFinishTournament, string.Empty, customData);
                                            }

                                            break;

                                        case 12:

                                            //Player not in tournament

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.PlayerNotInTournament, string.Empty, customData);
                                            }

                                            break;

                                        case 13:

                                            //Tournament do not exist

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.TournamentNotExist, string.Empty, customData);
                                            }

                                            break;

                                        case 14:

                                            //Tournament closed for join

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.TournamentJoinClosed, string.Empty, customData);
                                            }

                                            break;

                                        case 15:

                                            //Guild name already owned

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.GuildNameOwned, string.Empty, customData);
                                            }

                                            break;

                                        case 16:

                                            //Player already in guild

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.PlayerAlreadyInGuild, string.Empty, customData);
                                            }

                                            break;

                                        case 17:

                                            //Invalid guild configuration

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.InvalidGuildConfiguration, string.Empty, customData);
                                            }

                                            break;

                                        case 18:

                                            //Cloud script try access not existing guild

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.GuildNotExist, string.Empty, customData);
                                            }

                                            break;

                                        case 19:

                                            //Max count players in guild

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.GuildMaxMemberCount, string.Empty, customData);
                                            }

                                            break;

                                        case 20:

                                            //Player not in guild

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.PlayerNotInGuild, string.Empty, customData);
                                            }

                                            break;

                                        case 21:

                                            //Player not a leader

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.PlayerNotLeader, string.Empty, customData);
                                            }

                                            break;

                                        case 22:

                                            //Player not requested join

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.PlayerNotRequested, string.Empty, customData);
                                            }

                                            break;

                                        case 23:

                                            //Guild leader can't leave guild

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.LeaderCantLeave, string.Empty, customData);
                                            }

                                            break;

                                        case 24:

                                            //Leagues invalid configuration

                                            if (OnFail != null)
                                            {
                                                OnFail(ErrorType.InvalidMultiplayerConfiguration, string.Empty, customData);
                                            }

                                            break;
                                    }
                                }
                                else
                                {
                                    //Unknown result type

                                    if (OnFail != null)
                                    {
                                        // Covers integer codes above 24, using the same message as
                                        // the non-ulong case.
                                        OnFail(ErrorType.ServerScript, "Wromg result type", customData);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (OnFail != null)
                            {
                                OnFail(ErrorType.ServerScript, "Wromg result type", customData);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles transport or API failures reported by PlayFab itself, before any script result
        /// exists.
        /// </summary>
        private static void ExecuteCloudScriptFail(PlayFabError obj)
        {
            Log("ExecuteCloudScriptFail - " + obj.Error.ToString() + ", " + obj.ErrorMessage);

            object[] data = (object[])obj.CustomData;

            if (data != null)
            {
                if (data.Length == 5)
                {
                    // Only the two retryable codes are retried, and only while the request is
                    // still in slot 3. Each retry goes through ExecuteCloudScriptAgain, which may
                    // itself end in RequestRateLimitExceeded.
                    if ((int)obj.Error == requestLimitErrorCode || (int)obj.Error == retryableErrorCode)
                    {
                        if (data[3] != null)
                        {
                            PlayFabController.StartCoroutine(ExecuteCloudScriptAgain((ExecuteCloudScriptRequest)data[3], obj.CustomData));

                            return;
                        }
                    }

                    // Every other PlayFab error reaches the caller as ErrorType.PlayFab with
                    // PlayFab's own message.
                    CustomDataError OnFail = (CustomDataError)data[1];
                    object customData = data[2];

                    if (OnFail != null)
                    {
                        OnFail(ErrorType.PlayFab, obj.ErrorMessage, customData);
                    }
                }
            }
        }

        /// <summary>
        /// Nothing is inspected when there is no OnFail, since no outcome could be delivered.
        /// </summary>
        private static void ServerScriptFail(ExecuteCloudScriptResult result, CustomDataError OnFail, object customData)
        {
            if (OnFail != null)
            {
                //Search problem in log:

                if (result.Logs != null)
                {
                    // Walks the logs from newest to oldest, so the last Error-level entry carrying
                    // an apiError with a numeric errorCode decides the error type.
                    for (int i = result.Logs.Count - 1; i >= 0; i--)
                    {
                        LogStatement log = result.Logs[i];

                        // Only logs at the "Error" level are inspected; other levels are skipped
                        // even if they carry an apiError.
                        if (log.Level == "Error")
                        {
                            //Search an log

                            if (log.Data.GetType() == typeof(Json.JsonObject))
                            {
                                //Check if log contains api error

                                Json.JsonObject jsonObject = (Json.JsonObject)log.Data;

                                // Error logs without an apiError object, or whose errorCode is not
                                // a ulong, are skipped and the search moves to older entries.
                                if (jsonObject.Keys.Contains("apiError") && jsonObject["apiError"].GetType() == typeof(Json.JsonObject))
                                {
                                    Json.JsonObject jsonApiError = (Json.JsonObject)jsonObject["apiError"];

                                    if (jsonApiError.Keys.Contains("errorCode") && jsonApiError["errorCode"].GetType() == typeof(ulong))
                                    {
                                        ulong code = (ulong)jsonApiError["errorCode"];

                                        // 1195 is reported as WrongLeaderboardID, and 1000 and
                                        // 1001 as InvalidParams. Every other code becomes
                                        // ErrorType.PlayFab.
                                        switch (code)
                                        {
                                            case 1195:

                                                //Wrong leadebroard ID

                                                OnFail(ErrorType.WrongLeaderboardID, string.Empty, customData);

                                                break;

                                            // Prefers the log's errorDetails text and falls back
                                            // to the script error message when it is missing.
                                            case 1000:

                                                //JavaScript error - missing variable

                                                OnFail(ErrorType.InvalidParams, jsonApiError.Keys.Contains("errorDetails") ? jsonApiError["errorDetails"].ToString() : result.Error.Message, customData);

                                                break;

                                            case 1001:

                                                //Player not exist

                                                OnFail(ErrorType.InvalidParams, "user not found", customData);

                                                break;

                                            // Prefers the API's errorMessage and falls back to the
                                            // script error message.
                                            default:

                                                OnFail(ErrorType.PlayFab, jsonApiError.Keys.Contains("errorMessage") ? jsonApiError["errorMessage"].ToString() : result.Error.Message, customData);

                                                break;
                                        }

                                        // The first matching log ends the search, so OnFail is
                                        // called once per result.
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }

                // Reached when no log matched. The caller still gets a PlayFab error with the
                // script's own error message.
                OnFail(ErrorType.PlayFab, result.Error.Message, customData);
            }
        }

        #endregion;

        #region PHP;

        /// <summary>
        /// Calling back to start corutine in Plugin class
        /// </summary>
        public static void RunPhpScript(PhpActionType actionType, string arg1, string arg2, RunPhpScriptResult onResult, object customData = null)
        {
            // Performs no CheckAccess, unlike SetTimeDiffernce. The request goes out even when
            // PlayFab login has not happened.
            Log("RunPhpScript: actionType - " + actionType.ToString() + ", arg1 - " + arg1 + ", arg2 - " + arg2);

            // Sends the action type as its integer value, plus the current PlayFab title ID, so
            // the endpoint can tell the action and the title apart.
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField(textType, (int)actionType);
            wwwForm.AddField(textTitleID, PlayFabSettings.TitleId);
            wwwForm.AddField(textArg1, arg1);
            wwwForm.AddField(textArg2, arg2);

            // Creating the WWW starts the POST immediately; the coroutine below only waits for it
            // to finish.
            WWW www = new WWW(phpLink, wwwForm);

            // Runs the wait on the shared controller, so it stops if that GameObject is destroyed,
            // and onResult then never fires.
            PlayFabController.StartCoroutine(PhpScript(www, onResult, customData));
        }

        /// <summary>
        /// Turns the finished request into one PhpResult and always hands it to onResult, whether
        /// the request succeeded or failed.
        /// </summary>
        private static IEnumerator PhpScript(WWW www, RunPhpScriptResult onResult, object customData)
        {
            Log("PhpScript");

            // Checks once per frame until the download finishes or an error string appears,
            // whichever comes first.
            while (!www.isDone && string.IsNullOrEmpty(www.error))
            {
                yield return null;
            }

            //If finish with truble cath error 

            PhpResult res = default(PhpResult);

            // Success means finished with no error; the body is then parsed by JsonUtility into
            // PhpResult.
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                Log("PhpScript success");

                res = JsonUtility.FromJson<PhpResult>(www.text);
            }
            else
            {
                Log("PhpScript fail - " + (!string.IsNullOrEmpty(www.error) ? www.error : string.Empty));

                // Any transport error is folded into a ConnectionFailed result with empty data, so
                // callers handle failure through the same callback as success.
                res = new PhpResult()
                {
                    resultType = PhpResultType.ConnectionFailed,
                    data = string.Empty
                };
            }

            if (onResult != null)
            {
                onResult(res, customData);
            }
        }

        #endregion;

        #region CloudScript common functions;

        /// <summary>
        /// Getting time and check diffrents between player device time and server time, if this time is not set
        /// </summary>
        public static void SetTimeDiffernce(CustomDataResult OnSuccess, CustomDataError OnFail, object customData)
        {
            // Despite the doc comment, the offset is requested again on every call, and each
            // success overwrites both stored offsets.
            Log("SetTimeDiffernce");

            // Checks internet, then initialization, then login, and stops at the first failure.
            ErrorType result = CheckAccess();

            if (result == ErrorType.None)
            {
                GetTimeRequest time = new GetTimeRequest();

                // Records the device time at send, together with the caller's data and both
                // callbacks, in a four-element array that GetTimeSuccess and GetTimeFail read back
                // by position.
                PlayFabClientAPI.GetTime(time, GetTimeSuccess, GetTimeFail, new object[] { DateTime.Now, customData, OnSuccess, OnFail });
            }
            else
            {
                // On an access failure OnFail receives the access error with null as its custom
                // data, not the caller's data.
                if(OnFail != null)
                {
                    OnFail(result, string.Empty, null);
                }
            }
        }

        /// <summary>
        /// Computes the clock offset from the device time taken when the request was sent and the
        /// server time in the response.
        /// </summary>
        private static void GetTimeSuccess(GetTimeResult obj)
        {
            Log("GetTimeSuccess");

            object[] data = (object[])obj.CustomData;

            // Slot 0 holds the device time, 1 the caller's data, 2 OnSuccess and 3 OnFail, as
            // packed by SetTimeDiffernce.
            if (data.Length == 4)
            {
                DateTime playerTime = (DateTime)data[0];

                object customData = data[1];
                CustomDataResult OnSuccess = (CustomDataResult)data[2];

                DateTime serverTime = obj.Time;

                // Positive when the device clock is ahead of the server; for example, device 14:10
                // against server 12:00 gives +2:10.
                timeDiffernce = playerTime - serverTime;

                // Rounding works on the absolute value, and the sign is put back afterwards. Hours
                // is the 0 to 23 hour component of the span.
                TimeSpan dif = timeDiffernce.Value.Duration();

                // Rounds to the nearest half hour. 2:50 becomes 3:00, 2:20 becomes 2:30, and 2:10
                // becomes 2:00, so a 45-minute gap already counts as a full extra hour.
                if (dif.Minutes >= 45)
                {
                    fullHourTimeDiffernce = new TimeSpan(dif.Hours + 1, 0, 0);
                }
                else if (dif.Minutes >= 15)
                {
                    fullHourTimeDiffernce = new TimeSpan(dif.Hours, 30, 0);
                }
                else
                {
                    fullHourTimeDiffernce = new TimeSpan(dif.Hours, 0, 0);
                }

                // Restores the sign, so a device 2:20 behind the server yields -2:30.
                if (timeDiffernce.Value < TimeSpan.Zero)
                {
                    fullHourTimeDiffernce = fullHourTimeDiffernce.Value.Negate();
                }

                // OnSuccess gets only the caller's data; the offsets themselves are read through
                // TimeDiffernce and FullHourTimeDiffernce.
                if (OnSuccess != null)
                {
                    OnSuccess(customData);
                }
            }
        }

        /// <summary>
        /// Any GetTime failure reaches OnFail, taken from slot 3, as ErrorType.PlayFab with
        /// PlayFab's message.
        /// </summary>
        private static void GetTimeFail(PlayFabError obj)
        {
            Log("GetTimeFail - " + obj.ErrorMessage);

            object[] data = (object[])obj.CustomData;

            if (data.Length == 4)
            {
                object customData = data[1];
                CustomDataError OnFail = (CustomDataError)data[3];

                if (OnFail != null)
                {
                    OnFail(ErrorType.PlayFab, obj.ErrorMessage, customData);
                }
            }
        }

        #endregion;

        #region Logs;

        /// <summary>
        /// Logs
        /// </summary>
        private static void Log(string text)
        {
            // Messages from this class are tagged ScriptType.Helper.
            Log(text, ScriptType.Helper);
        }

        /// <summary>
        /// Logs
        /// </summary>
        public static void Log(string text, ScriptType type)
        {
            // Output needs both LogEnable and a LogAction. Without a LogAction, nothing goes to
            // the Unity console.
            if (PlayFabPluginSettings.LogEnable)
            {
                string log = "[Playfab][" + type.ToString() + "] ";
                
                if (PlayFabPluginSettings.LogAction != null)
                {
                    PlayFabPluginSettings.LogAction(log + text);
                }
            }
        }

        #endregion;

        #region Access;

        /// <summary>
        /// Shared precondition check that returns the first unmet requirement, or None when the
        /// user can make PlayFab calls.
        /// </summary>
        public static ErrorType CheckAccess()
        {
            // Connectivity is checked first, so an offline device reports InternetNotReachable
            // even if the plugin was never initialized.
            if (!InternetReachability)
            {
                return ErrorType.InternetNotReachable;
            }

            if (!PlayFabAuthentication.Initialized)
            {
                return ErrorType.PluginNotInitialized;
            }

            if (!PlayFabAuthentication.LoggedIn)
            {
                return ErrorType.UserNotLoggedIn;
            }

            return ErrorType.None;
        }

        #endregion;

        /// <summary>
        /// Function parsing json string to playerStatictic Version list
        /// </summary>
        /// <param name="playerStatisticVersionJson"></param>
        /// <returns></returns>
        internal static PlayerStatisticVersion[] JsonObjectToPlayerStatisticVersion(Json.JsonObject playerStatisticVersionJson)
        {
            // Returned unchanged when StatisticVersions is absent, so callers get an empty array
            // rather than null.
            PlayerStatisticVersion[] playerStatisticVersions = new PlayerStatisticVersion[0];

            if (playerStatisticVersionJson.Keys.Contains("StatisticVersions"))
            {
                Json.JsonArray versionsArray = (Json.JsonArray)playerStatisticVersionJson["StatisticVersions"];

                // One slot per JSON entry, so the output keeps the server's order and count.
                playerStatisticVersions = new PlayerStatisticVersion[versionsArray.Count];

                for(int i = 0; i < versionsArray.Count; i++)
                {
                    PlayerStatisticVersion version = new PlayerStatisticVersion();

                    Json.JsonObject versionJson = (Json.JsonObject)versionsArray[i];

                    if (versionJson.Keys.Contains("StatisticName") && versionJson["StatisticName"].GetType() == typeof(string))
                    {
                        version.StatisticName = (string)versionJson["StatisticName"];
                    }

                    if (versionJson.Keys.Contains("Version") && versionJson["Version"].GetType() == typeof(ulong))
                    {
                        // Version is read only when it parsed as a ulong, then narrowed to uint.
                        version.Version = (uint)((ulong)versionJson["Version"]);
                    }

                    // Reused for all four dates. Each field is set only when its own TryParse
                    // succeeds, so a field that fails to parse keeps the object's default.
                    DateTime dateResult = new DateTime();

                    if (versionJson.Keys.Contains("ActivationTime") && versionJson["ActivationTime"].GetType() == typeof(string))
                    {
                        if (DateTime.TryParse((string)versionJson["ActivationTime"], out dateResult))
                        {
                            // ToUniversalTime treats a parsed time without an offset as local
                            // time, and one with an offset or Z as already fixed, before
                            // converting to UTC.
                            version.ActivationTime = dateResult.ToUniversalTime();
                        }
                    }
                    

                    if (versionJson.Keys.Contains("ScheduledActivationTime") && versionJson["ScheduledActivationTime"].GetType() == typeof(string))
                    {
                        if (DateTime.TryParse((string)versionJson["ScheduledActivationTime"], out dateResult))
                        {
                            version.ScheduledActivationTime = dateResult.ToUniversalTime();
                        }
                    }
                    
                    if (versionJson.Keys.Contains("ScheduledDeactivationTime") && versionJson["ScheduledDeactivationTime"].GetType() == typeof(string))
                    {
                        if (DateTime.TryParse((string)versionJson["ScheduledDeactivationTime"], out dateResult))
                        {
                            version.ScheduledDeactivationTime = dateResult.ToUniversalTime();
                        }
                    }

                    if (versionJson.Keys.Contains("DeactivationTime") && versionJson["DeactivationTime"].GetType() == typeof(string))
                    {
                        if (DateTime.TryParse((string)versionJson["DeactivationTime"], out dateResult))
                        {
                            version.DeactivationTime = dateResult.ToUniversalTime();
                        }
                    }

                    // Fields that were missing or of the wrong type stay at the defaults of a new
                    // PlayerStatisticVersion.
                    playerStatisticVersions[i] = version;
                }
            }

            return playerStatisticVersions;
        }

        /// <summary>
        /// Expects data to be a JSON array of leaderboard entries and returns them as plugin-side
        /// UserLeaderboardData in the same order.
        /// </summary>
        public static System.Collections.Generic.List<UserLeaderboardData> PlayerLeaderboardEntryJsonToUserLeaderboardDataList(string data)
        {
            // JsonUtility cannot parse a top-level array, so the array is wrapped as the players
            // field of an object that PlayerLeaderboardEntries can hold.
            string text = "{\"players\":" + data + "}";

            return ToPlayerLeaderboardDataList(JsonUtility.FromJson<PlayerLeaderboardEntries>(text).players);
        }

        /// <summary>
        /// Copies only ID, display name, position and stat value from each entry, one output item
        /// per input entry.
        /// </summary>
        private static System.Collections.Generic.List<UserLeaderboardData> ToPlayerLeaderboardDataList(System.Collections.Generic.List<PlayerLeaderboardEntry> entryList)
        {
            System.Collections.Generic.List<UserLeaderboardData> userDataList = new System.Collections.Generic.List<UserLeaderboardData>();

            for(int i = 0; i < entryList.Count; i++)
            {
                userDataList.Add(new UserLeaderboardData()
                {
                    playFabId = entryList[i].PlayFabId,
                    displayName = entryList[i].DisplayName,
                    position = entryList[i].Position,
                    value = entryList[i].StatValue
                });
            }

            return userDataList;
        }

        #endregion;
    }
}
