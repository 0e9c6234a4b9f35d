namespace MIVEFEN.PlayFabPhotonPlugin {
	using System.Collections.Generic;
	using PlayFab.ClientModels;
	using MIVEFEN.LitJson;
	using UnityEngine;

	/// <summary>
	/// This file contains all calls to PlayFab cloud script.
	/// </summary>
	public static class PlayFabMultiplayer_v1 {
		#region Variables
		/// <summary>
		/// Last data which was sended to PlayFab by UpdateGame cloud script. Stored in PlayerPrefs.
		/// </summary>
		private static Dictionary<string, GameData> gameDataToSend = new Dictionary<string, GameData>();

		/// <summary>
		/// Last data which was sended to PlayFab by UpdateScore cloud script. Stored in PlayerPrefs.
		/// </summary>
		private static Dictionary<string, List<ScoreData>> scoreDataToSend = new Dictionary<string, List<ScoreData>>();

		/// <summary>
		/// Key for previous leaderboard saved in PlayerPrefs.
		/// </summary>
		private static readonly string previousLeaderboardKey = "previousLeaderboard";

		/// <summary>
		/// PlayerPrefs key for gameDataToSend
		/// </summary>
		private static readonly string gameDataToSendKey = "gameDataToSend";

		/// <summary>
		/// PlayerPrefs key for scoreDataToSend
		/// </summary>
		private static readonly string scoreDataToSendKey = "scoreDataToSend";
		#endregion

		#region Properties
		/// <summary>
		/// Last data which was sended to PlayFab by UpdateGame cloud script. Restored from PlayerPrefs.
		/// </summary>
		private static GameData? GameDataToSend {
			get {
				// Returns null when the current PlayFab id has nothing pending.
				if (gameDataToSend.ContainsKey(PlayFabAuthentication.PlayFabId))
					return gameDataToSend[PlayFabAuthentication.PlayFabId];
				return null;
			}
		}

		/// <summary>
		/// Last data which was sended to PlayFab by UpdateScore cloud script. Restored from PlayerPrefs.
		/// </summary>
		private static List<ScoreData> ScoreDataToSend {
			get {
				// Returns the stored list itself, not a copy, or null when the current id has
				// nothing queued.
				if (scoreDataToSend.ContainsKey(PlayFabAuthentication.PlayFabId))
					return scoreDataToSend[PlayFabAuthentication.PlayFabId];
				return null;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Debug to PlayFab console.
		/// </summary>
		/// <param name="text">Text to log.</param>
		private static void Log(string text) {
			PlayFabHelper.Log(text, ScriptType.PlayFabMultiplayer_v1);
		}

		/// <summary>
		/// Stored last data which was sended to PlayFab by UpdateGame cloud script.
		/// </summary>
		/// <param name="gameData">Game data.</param>
		private static void UpdateGameDataToSend(GameData? gameData) {
			Log("UpdateGameDataToSend: gameData - " + (gameData.HasValue ? JsonMapper.ToJson(gameData.Value) : "null"));
			if (gameData.HasValue) {
				// The pair is keyed by the current PlayFab id, so each account keeps its own
				// pending pair. Passing null removes it. The whole map is written back every time.
				if (gameDataToSend.ContainsKey(PlayFabAuthentication.PlayFabId))
					gameDataToSend[PlayFabAuthentication.PlayFabId] = gameData.Value;
				else
					gameDataToSend.Add(PlayFabAuthentication.PlayFabId, gameData.Value);
			}
			else if (gameDataToSend.ContainsKey(PlayFabAuthentication.PlayFabId))
				gameDataToSend.Remove(PlayFabAuthentication.PlayFabId);
			PlayerPrefs.SetString(gameDataToSendKey, JsonMapper.ToJson(gameDataToSend));
		}

		/// <summary>
		/// Stored last data which was sended to PlayFab by UpdateScore cloud script.
		/// </summary>
		/// <param name="scoreData">Score data.</param>
		/// <param name="playfabId">Playfab id.</param>
		private static void AddScoreData(ScoreData scoreData, string playfabId) {
			Log("AddScoreData: scoreData - " + JsonMapper.ToJson(scoreData) + ", playfabId - " + playfabId);
			// Each user id has its own list. Entries are appended, never merged, so the same score
			// and tier may appear more than once.
			if (!scoreDataToSend.ContainsKey(playfabId))
				scoreDataToSend.Add(playfabId, new List<ScoreData>());
			scoreDataToSend[playfabId].Add(scoreData);
			PlayerPrefs.SetString(scoreDataToSendKey, JsonMapper.ToJson(scoreDataToSend));
		}

		/// <summary>
		/// Remove stored last data which was sended to PlayFab by UpdateScore cloud script.
		/// </summary>
		/// <param name="scoreData">Score data.</param>
		/// <param name="playfabId">Playfab id.</param>
		private static void RemoveScoreData(ScoreData scoreData, string playfabId) {
			Log("RemoveScoreData: scoreData - " + JsonMapper.ToJson(scoreData) + ", playfabId - " + playfabId);
			if (scoreDataToSend.ContainsKey(playfabId))
			{
				// Matches on score and tier only, and removes the first match. If nothing matches,
				// the map is still written back.
				int index = scoreDataToSend[playfabId].FindIndex(x => x.score == scoreData.score && x.tier == scoreData.tier);
				if (index >= 0)
					scoreDataToSend[playfabId].RemoveAt(index);
				PlayerPrefs.SetString(scoreDataToSendKey, JsonMapper.ToJson(scoreDataToSend));
			}
		}

		/// <summary>
		/// Restore scoreData and gameData from file.
		/// </summary>
		public static void Restore() {
			Log("Restore");
			// PlayerPrefs keeps both maps as JSON keyed by PlayFab id. A null parse result falls
			// back to an empty map, so later ContainsKey calls have a map to work on.
			gameDataToSend = JsonMapper.ToObject<Dictionary<string, GameData>>(PlayerPrefs.GetString(gameDataToSendKey, string.Empty));
			if (gameDataToSend == null)
				gameDataToSend = new Dictionary<string, GameData>();

			scoreDataToSend = JsonMapper.ToObject<Dictionary<string, List<ScoreData>>>(PlayerPrefs.GetString(scoreDataToSendKey, string.Empty));
			if (scoreDataToSend == null)
				scoreDataToSend = new Dictionary<string, List<ScoreData>>();

			// Resends the power/game pair left unsent for the current user. UpdatePower stores the
			// pair again, then sends it or schedules a retry.
			if (gameDataToSend.ContainsKey(PlayFabAuthentication.PlayFabId))
				UpdatePower(gameDataToSend[PlayFabAuthentication.PlayFabId].power, gameDataToSend[PlayFabAuthentication.PlayFabId].game);

			if (scoreDataToSend.ContainsKey(PlayFabAuthentication.PlayFabId))
			{
				List<ScoreData> scores = new List<ScoreData>();
				List<ScoreData> scoreList = scoreDataToSend[PlayFabAuthentication.PlayFabId];
				// This loop empties scoreList, and scoreList is the same list held in
				// scoreDataToSend, so it changes the stored entry in place.
				while (scoreList.Count > 0)
				{
					// Merges all queued scores of one tier into a single send. Example: queued
					// (tier 1, 10), (tier 2, 5), (tier 1, 7) becomes (tier 1, 17) and (tier 2, 5).
					List<ScoreData> resultScoreList = scoreList.FindAll(x => x.tier == scoreList[0].tier);
					ScoreData scoreData = new ScoreData { tier = scoreList[0].tier };
					for (var i = 0; i < resultScoreList.Count; i++)
						scoreData.score += resultScoreList[i].score;
					scores.Add(scoreData);
					// The tier is copied to a local before RemoveAll. That way the predicate does
					// not read scoreList[0], an element that RemoveAll itself may overwrite while
					// it compacts the list.
					int firstTier = scoreList[0].tier;
					scoreList.RemoveAll(x => x.tier == firstTier);
				}
				if (scores.Count > 0)
				{
					// The user's queue entry is removed before resending. Each UpdateScore queues
					// its merged score again through AddScoreData, which also writes the map back
					// to PlayerPrefs. If the entry stayed, the raw scores would remain queued
					// beside the sums.
					scoreDataToSend.Remove(PlayFabAuthentication.PlayFabId);
					for (var i = 0; i < scores.Count; i++)
						UpdateScore(scores[i].score, scores[i].tier);
				}
			}
		}

		/// <summary>
		/// Update user's facebook data stored in PlayFab cloud.
		/// </summary>
		/// <param name="facebookId">Facebook id</param>
		/// <param name="facebookName">Facebook name</param>
		/// <param name="OnSuccess">Called success return.</param>
		/// <param name="OnFail">Called error callback if authentication was unsuccessful.</param>
		public static void UpdateFacebookData(string facebookId, string facebookName, EmptyResult OnSuccess, Error OnFail) {
			Log("UpdateFacebookData: facebookId - " + facebookId + ", facebookName - " + facebookName);
			ErrorType accessError = PlayFabHelper.CheckAccess();
			if (accessError == ErrorType.None) {
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("FacebookId", facebookId);
				param.Add("FacebookName", facebookName);
				PlayFabHelper.ExecuteCloudScript("UpdateFacebookData", param, UpdateFacebookDataSuccess, UpdateFacebookDataFail, new object[]{
					OnSuccess, OnFail}, 
				PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabMultiplayer_v1) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabMultiplayer_v1] : null);
			}
			else if (OnFail != null)
				OnFail(accessError, string.Empty);
		}

		/// <summary>
		/// Succesfull UpdateFacebookData result callback.
		/// </summary>
		/// <param name="value">UpdateFacebookData call resulting value</param>
		/// <param name="customData">Custom data sended to UpdateFacebookData cloud script</param>
		private static void UpdateFacebookDataSuccess(object value, object customData) {
			Log("UpdateFacebookDataSuccess");
			object[] customDataArray = (object[])customData;
			// Every callback checks the payload length against what was passed to
			// ExecuteCloudScript. Here that is { OnSuccess, OnFail }, length 2; UpdateScore passes
			// { score, tier, playfabId }, length 3. A payload of another shape is ignored
			// silently.
			if (customDataArray != null && customDataArray.Length == 2) {
				EmptyResult OnSuccess = (EmptyResult)customDataArray[0];
				if (OnSuccess != null)
					OnSuccess();
			}
		}

		/// <summary>
		/// Unsuccesfull UpdateFacebookData result callback.
		/// </summary>
		/// <param name="errorType">Error type.</param>
		/// <param name="msg">Error message</param>
		/// <param name="customData">Custom data sended to UpdateFacebookData cloud script</param>
		private static void UpdateFacebookDataFail(ErrorType errorType, string msg, object customData) {
			Log("UpdateFacebookDataFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 2) {
				Error OnFail = (Error)customDataArray[1];
				if (OnFail != null)
					OnFail(errorType, msg);
			}
		}

		/// <summary>
		/// Get user's facebook data stored in PlayFab cloud.
		/// </summary>
		/// <param name="OnSuccess">Called success return.</param>
		/// <param name="OnFail">Called error callback if authentication was unsuccessful.</param>
		public static void GetFacebookData(UserFacebookInfoResult OnSuccess, Error OnFail) {
			Log("GetFacebookData");
			ErrorType accessError = PlayFabHelper.CheckAccess();
			if (accessError == ErrorType.None) {
				PlayFabHelper.ExecuteCloudScript("GetFacebookData", new Dictionary<string, object>(), GetFacebookDataSuccess, GetFacebookDataFail, new object[]{
					OnSuccess, OnFail}, 
				PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabMultiplayer_v1) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabMultiplayer_v1] : null);
			}
			else if (OnFail != null)
				OnFail(accessError, string.Empty);
		}

		/// <summary>
		/// Succesfull GetFacebookData result callback.
		/// </summary>
		/// <param name="value">GetFacebookData call resulting value</param>
		/// <param name="customData">Custom data sended to GetFacebookData cloud script</param>
		private static void GetFacebookDataSuccess(object value, object customData) {
			Log("GetFacebookDataSuccess");
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 2) {
				// A null result reaches OnSuccess as null, not as an empty UserFacebookInfo.
				UserFacebookInfo facebookInfo = value != null ? JsonMapper.ToObject<UserFacebookInfo>(value.ToString()) : null;
				UserFacebookInfoResult OnSuccess = (UserFacebookInfoResult)customDataArray[0];
				if (OnSuccess != null)
					OnSuccess(facebookInfo);
			}
		}

		/// <summary>
		/// Unsuccesfull GetFacebookData result callback.
		/// </summary>
		/// <param name="errorType">Error type.</param>
		/// <param name="msg">Error message</param>
		/// <param name="customData">Custom data sended to GetFacebookData cloud script</param>
		private static void GetFacebookDataFail(ErrorType errorType, string msg, object customData) {
			Log("GetFacebookDataFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 2) {
				Error OnFail = (Error)customDataArray[1];
				if (OnFail != null)
					OnFail(errorType, msg);
			}
		}

		/// <summary>
		/// Update user's last playing game score stored in PlayFab cloud.
		/// </summary>
		/// <param name="score">Score.</param>
		/// <param name="tier">Game tier.</param>
		public static void UpdateScore(int score, int tier) {
			Log("UpdateScore: score - " + score + ", tier - " + tier);
			// The score is queued and persisted before the access check, so it survives a restart
			// even if this send fails or never starts. Restore picks it up again from PlayerPrefs.
			AddScoreData(new ScoreData { score = score, tier = tier }, PlayFabAuthentication.PlayFabId);
			ErrorType accessError = PlayFabHelper.CheckAccess();
			if (accessError == ErrorType.None) {
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("Score", score);
				param.Add("Tier", tier);
				PlayFabHelper.ExecuteCloudScript("UpdateScore", param, UpdateScoreSuccess, UpdateScoreFail, new object[]{ 
					score, tier, PlayFabAuthentication.PlayFabId}, 
				PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabMultiplayer_v1) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabMultiplayer_v1] : null);
			}
			else 
				PlayFabHelper.PlayFabController.StartCoroutine(UpdateScoreAfterTime(new ScoreData { score = score, tier = tier }, PlayFabAuthentication.PlayFabId, 3));
		}

		/// <summary>
		/// UpdateScore after time. This method is called if UpdateScore was called without internet connection.
		/// </summary>
		/// <param name="scoreData">Score data.</param>
		/// <param name="playfabId">Playfab id.</param>
		/// <param name="time">Time.</param>
		private static System.Collections.IEnumerator UpdateScoreAfterTime(ScoreData scoreData, string playfabId, float time) {
			Log("UpdateUpdateScoreTime: scoreData - " + JsonUtility.ToJson(scoreData) + ", playfabId - " + playfabId + ", time - " + time);
			yield return new WaitForSeconds(time);
			UpdateScoreAgain(scoreData, playfabId);
		}

		/// <summary>
		/// Update score again. This method is called if UpdateScore was called without internet connection.
		/// </summary>
		/// <param name="scoreData">Score data.</param>
		/// <param name="playfabId">Playfab id.</param>
		private static void UpdateScoreAgain(ScoreData scoreData, string playfabId) {
			Log("UpdateScoreAgain: scoreData - " + JsonUtility.ToJson(scoreData) + ", playfabId - " + playfabId);
			// The retry is dropped if the user has changed since the score was queued. It is also
			// dropped if a success callback has already removed a matching score and tier from the
			// queue. The access check is not repeated here.
			if (playfabId == PlayFabAuthentication.PlayFabId && ScoreDataToSend != null && ScoreDataToSend.FindIndex(x => x.score == scoreData.score && x.tier == scoreData.tier) >= 0) {
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("Score", scoreData.score);
				param.Add("Tier", scoreData.tier);
				PlayFabHelper.ExecuteCloudScript("UpdateScore", param, UpdateScoreSuccess, UpdateScoreFail, new object[]{ 
					scoreData.score, scoreData.tier, playfabId}, 
				PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabMultiplayer_v1) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabMultiplayer_v1] : null);
			}
		}

		/// <summary>
		/// Succesfull UpdateScore result callback.
		/// </summary>
		/// <param name="value">UpdateScore call resulting value</param>
		/// <param name="customData">Custom data sended to UpdateScore cloud script</param>
		private static void UpdateScoreSuccess(object value, object customData) {
			Log("UpdateScoreSuccess");
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 3) {
				int score = (int)customDataArray[0];
				int tier = (int)customDataArray[1];
				string playfabId = (string)customDataArray[2];
				// The id captured when the score was sent is used, not the current one, so the
				// success is credited to the queue it came from.
				RemoveScoreData(new ScoreData { score = score, tier = tier }, playfabId);
			}
		}

		/// <summary>
		/// Unsuccesfull UpdateScore result callback.
		/// </summary>
		/// <param name="errorType">Error type.</param>
		/// <param name="msg">Error message</param>
		/// <param name="customData">Custom data sended to UpdateScore cloud script</param>
		private static void UpdateScoreFail(ErrorType errorType, string msg, object customData) {
			Log("UpdateScoreFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 3) {
				int score = (int)customDataArray[0];
				int tier = (int)customDataArray[1];
				string playfabId = (string)customDataArray[2];
				// A failed send is retried after 3 seconds, with no limit on the number of
				// attempts. The retry stops only once the score leaves the queue or the user
				// changes.
				PlayFabHelper.PlayFabController.StartCoroutine(UpdateScoreAfterTime(new ScoreData { score = score, tier = tier }, playfabId, 3));
			}
		}

		/// <summary>
		/// Update user's power stored in PlayFab cloud.
		/// </summary>
		/// <param name="power">User's power.</param>
		/// <param name="OnSuccess">Called success return.</param>
		/// <param name="OnFail">Called error callback if authentication was unsuccessful.</param>
		public static void UpdatePower(int power, EmptyResult OnSuccess, Error OnFail) {
			Log("UpdatePower: power - " + power);
			ErrorType accessError = PlayFabHelper.CheckAccess();
			if (accessError == ErrorType.None) {
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("Power", power);
				PlayFabHelper.ExecuteCloudScript("UpdatePower", param, UpdatePowerSuccess, UpdatePowerFail, new object[]{
					OnSuccess, OnFail}, 
				PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabMultiplayer_v1) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabMultiplayer_v1] : null);
			}
			else if (OnFail != null)
				OnFail(accessError, string.Empty);
		}

		/// <summary>
		/// Succesfull UpdatePower result callback.
		/// </summary>
		/// <param name="value">UpdatePower call resulting value</param>
		/// <param name="customData">Custom data sended to UpdatePower cloud script</param>
		private static void UpdatePowerSuccess(object value, object customData) {
			Log("UpdatePowerSuccess");
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 2) {
				EmptyResult OnSuccess = (EmptyResult)customDataArray[0];
				if (OnSuccess != null)
					OnSuccess();
			}
		}

		/// <summary>
		/// Unsuccesfull UpdatePower result callback.
		/// </summary>
		/// <param name="errorType">Error type.</param>
		/// <param name="msg">Error message</param>
		/// <param name="customData">Custom data sended to UpdatePower cloud script</param>
		private static void UpdatePowerFail(ErrorType errorType, string msg, object customData) {
			Log("UpdatePowerFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 2) {
				Error OnFail = (Error)customDataArray[1];
				if (OnFail != null)
					OnFail(errorType, msg);
			}
		}

		/// <summary>
		/// Update user's power and last playing game stored in PlayFab cloud.
		/// </summary>
		/// <param name="power">User's power.</param>
		/// <param name="game">User's last playing game json.</param>
		public static void UpdatePower(int power, string game) {
			Log("UpdatePower: power - " + power + ", game - " + game);
			// The pair is stored before the access check, so an offline call is still resent
			// later, either by Restore or by the retry below.
			UpdateGameDataToSend(new GameData { game = game, power = power });
			ErrorType accessError = PlayFabHelper.CheckAccess();
			if (accessError == ErrorType.None) {
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("Power", power);
				param.Add("Game", game);
				// customData carries the stored pair, boxed as GameData?. The callbacks can then
				// compare it against whatever is stored when they run.
				PlayFabHelper.ExecuteCloudScript("UpdatePowerAndGame", param, UpdatePowerAndGameSuccess, UpdatePowerAndGameFail, new object[]{ 
					GameDataToSend, PlayFabAuthentication.PlayFabId}, 
				PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabMultiplayer_v1) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabMultiplayer_v1] : null);
			}
			else if (GameDataToSend.HasValue)
				PlayFabHelper.PlayFabController.StartCoroutine(UpdatePowerAfterTime(GameDataToSend.Value, PlayFabAuthentication.PlayFabId, 3));
		}

		/// <summary>
		/// UpdatePower after time. This method is called if UpdatePower was called without internet connection.
		/// </summary>
		/// <param name="gameData">Game data.</param>
		/// <param name="playfabId">Playfab id.</param>
		/// <param name="time">Time.</param>
		private static System.Collections.IEnumerator UpdatePowerAfterTime(GameData gameData, string playfabId, float time) {
			Log("UpdatePowerAfterTime: gameData - " + JsonUtility.ToJson(gameData) + ", playfabId - " + playfabId + ", time - " + time);
			yield return new WaitForSeconds(time);
			UpdatePowerAgain(gameData, playfabId);
		}

		/// <summary>
		/// Update user's power again. This method is called if UpdatePower was called without internet connection.
		/// </summary>
		/// <param name="gameData">Game data.</param>
		/// <param name="playfabId">Playfab id.</param>
		private static void UpdatePowerAgain(GameData gameData, string playfabId) {
			Log("UpdatePowerAgain: gameData - " + JsonUtility.ToJson(gameData) + ", playfabId - " + playfabId);
			// Only the latest pending pair for the same user is resent. A retry holding older game
			// or power values is dropped, because a newer UpdatePower has replaced it.
			if (playfabId == PlayFabAuthentication.PlayFabId)
			{
				if (GameDataToSend.HasValue)
				{
					if (gameData.game == GameDataToSend.Value.game)
					{
						if (gameData.power == GameDataToSend.Value.power)
							UpdatePower(gameData.power, gameData.game);
					}
				}
			}
		}

		/// <summary>
		/// Succesfull UpdatePowerAndGame result callback.
		/// </summary>
		/// <param name="value">UpdatePowerAndGame call resulting value</param>
		/// <param name="customData">Custom data sended to UpdatePowerAndGame cloud script</param>
		private static void UpdatePowerAndGameSuccess(object value, object customData) {
			Log("UpdatePowerAndGameSuccess");
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 2) {
				// A boxed GameData? that has a value unboxes straight to GameData.
				GameData gameData = (GameData)customDataArray[0];
				string playfabId = (string)customDataArray[1];
				// The stored pair is cleared only if it still equals the one that was sent. A
				// newer pair stored while this request was in flight stays queued.
				if (playfabId == PlayFabAuthentication.PlayFabId)
				{
					if (GameDataToSend.HasValue)
					{
						if (gameData.game == GameDataToSend.Value.game)
						{
							if (gameData.power == GameDataToSend.Value.power)
								UpdateGameDataToSend(null);
						}
					}
				}
			}
		}

		/// <summary>
		/// Unsuccesfull UpdatePowerAndGame result callback.
		/// </summary>
		/// <param name="errorType">Error type.</param>
		/// <param name="msg">Error message</param>
		/// <param name="customData">Custom data sended to UpdatePowerAndGame cloud script</param>
		private static void UpdatePowerAndGameFail(ErrorType errorType, string msg, object customData) {
			Log("UpdatePowerAndGameFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 2) {
				GameData gameData = (GameData)customDataArray[0];
				string playfabId = (string)customDataArray[1];
				// A retry is scheduled after every failure. UpdatePowerAgain then drops it if the
				// stored pair has changed.
				PlayFabHelper.PlayFabController.StartCoroutine(UpdatePowerAfterTime(gameData, playfabId, 3));
			}
		}

		/// <summary>
		/// Update user's last playing game stored in PlayFab cloud.
		/// </summary>
		/// <param name="game">Json string with game information.</param>
		/// <param name="OnSuccess">Called success return.</param>
		/// <param name="OnFail">Called error callback if authentication was unsuccessful.</param>
		public static void UpdateGame(string game, EmptyResult OnSuccess, Error OnFail) {
			Log("UpdateGame: game - " + game);
			ErrorType accessError = PlayFabHelper.CheckAccess();
			if (accessError == ErrorType.None) {
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("GameJson", game);
				PlayFabHelper.ExecuteCloudScript("UpdateGame", param, UpdateGameSuccess, UpdateGameFail, new object[]{
					OnSuccess, OnFail}, 
				PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabMultiplayer_v1) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabMultiplayer_v1] : null);
			}
			else if (OnFail != null)
				OnFail(accessError, string.Empty);
		}

		/// <summary>
		/// Succesfull UpdateGame result callback.
		/// </summary>
		/// <param name="value">UpdateGame call resulting value</param>
		/// <param name="customData">Custom data sended to UpdateGame cloud script</param>
		private static void UpdateGameSuccess(object value, object customData) {
			Log("UpdateGameSuccess");
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 2) {
				EmptyResult OnSuccess = (EmptyResult)customDataArray[0];
				if (OnSuccess != null)
					OnSuccess();
			}
		}

		/// <summary>
		/// Unsuccesfull UpdateGame result callback.
		/// </summary>
		/// <param name="errorType">Error type.</param>
		/// <param name="msg">Error message</param>
		/// <param name="customData">Custom data sended to UpdateGame cloud script</param>
		private static void UpdateGameFail(ErrorType errorType, string msg, object customData) {
			Log("UpdateGameFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 2) {
				Error OnFail = (Error)customDataArray[1];
				if (OnFail != null)
					OnFail(errorType, msg);
			}
		}

		/// <summary>
		/// Get user's last playing game json string stored in PlayFab cloud.
		/// </summary>
		/// <param name="playerId">PlayFab Id of user</param>
		/// <param name="OnSuccess">Called success get game result.</param>
		/// <param name="OnFail">Called error callback if authentication was unsuccessful.</param>
		public static void GetGame(string playerId, StringResult OnSuccess, Error OnFail) {
			Log("GetGame: playerId - " + playerId);
			ErrorType accessError = PlayFabHelper.CheckAccess();
			if (accessError == ErrorType.None) {
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("PlayerId", playerId);
				PlayFabHelper.ExecuteCloudScript("GetGame", param, GetGameSuccess, GetGameFail, new object[]{
					OnSuccess, OnFail}, 
				PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabMultiplayer_v1) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabMultiplayer_v1] : null);
			}
			else if (OnFail != null)
				OnFail(accessError, string.Empty);
		}

		/// <summary>
		/// Succesfull GetGame result callback.
		/// </summary>
		/// <param name="value">GetGame call resulting value</param>
		/// <param name="customData">Custom data sended to GetGame cloud script</param>
		private static void GetGameSuccess(object value, object customData) {
			Log("GetGameSuccess");
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 2) {
				// A null result is reported as WrongUserId, not as a success with no data.
				if (value != null)
				{
					StringResult OnSuccess = (StringResult)customDataArray[0];
					if (OnSuccess != null)
						OnSuccess(value.ToString());
				}
				else
				{
					Error OnFail = (Error)customDataArray[1];
					if (OnFail != null)
						OnFail(ErrorType.WrongUserId, string.Empty);
				}
			}
		}

		/// <summary>
		/// Unsuccesfull GetGame result callback.
		/// </summary>
		/// <param name="errorType">Error type.</param>
		/// <param name="msg">Error message</param>
		/// <param name="customData">Custom data sended to GetGame cloud script</param>
		private static void GetGameFail(ErrorType errorType, string msg, object customData) {
			Log("GetGameFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 2) {
				Error OnFail = (Error)customDataArray[1];
				if (OnFail != null)
					OnFail(errorType, msg);
			}
		}

		/// <summary>
		/// Get users, excludes user requesting this data and all users with power less than powerMin or power more than powerMax.
		/// </summary>
		/// <param name="powerMin1">First players with this powers min value.</param>
		/// <param name="powerMax1">First players with this powers max value.</param>
		/// <param name="count1">First players count.</param>
		/// <param name="powerMin2">Second players with this powers min value.</param>
		/// <param name="powerMax2">Second players with this powers max value.</param>
		/// <param name="count2">Second players count.</param>
		/// <param name="OnSuccess">Called success return.</param>
		/// <param name="OnFail">Called error callback if authentication was unsuccessful.</param>
		public static void GetPlayers(int powerMin1, int powerMax1, int count1, int powerMin2, int powerMax2, int count2, PlayerGameDataListResult OnSuccess, Error OnFail) {
			Log("GetPlayers: powerMin1 - " + powerMin1 + ", powerMax1 - " + powerMax1 + ", count1 - " + count1 + ", powerMin2 - " + powerMin2 + ", powerMax2 - " + powerMax2 + ", count2 - " + count2);
			ErrorType accessError = PlayFabHelper.CheckAccess();
			if (accessError == ErrorType.None) {
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("PowerMin1", powerMin1);
				param.Add("PowerMax1", powerMax1);
				param.Add("Count1", count1);
				param.Add("PowerMin2", powerMin2);
				param.Add("PowerMax2", powerMax2);
				param.Add("Count2", count2);
				PlayFabHelper.ExecuteCloudScript("GetPlayers", param, GetPlayerSuccess, GetPlayersFail, new object[]{
					OnSuccess, OnFail}, 
				PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabMultiplayer_v1) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabMultiplayer_v1] : null);
			}
			else if (OnFail != null)
				OnFail(accessError, string.Empty);
		}

		/// <summary>
		/// Succesfull GetPlayers result callback.
		/// </summary>
		/// <param name="value">GetPlayers call resulting value</param>
		/// <param name="customData">Custom data sended to GetPlayers cloud script</param>
		private static void GetPlayerSuccess(object value, object customData) {
			Log("GetPlayerSuccess");
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 2) {
				List<PlayerGameData> targetPlayers = JsonMapper.ToObject<List<PlayerGameData>>(value.ToString());
				PlayerGameDataListResult OnSuccess = (PlayerGameDataListResult)customDataArray[0];
				if (OnSuccess != null)
					OnSuccess(targetPlayers);
			}
		}

		/// <summary>
		/// Unsuccesfull GetPlayers result callback.
		/// </summary>
		/// <param name="errorType">Error type.</param>
		/// <param name="msg">Error message</param>
		/// <param name="customData">Custom data sended to GetPlayers cloud script</param>
		private static void GetPlayersFail(ErrorType errorType, string msg, object customData) {
			Log("GetPlayersFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 2) {
				Error OnFail = (Error)customDataArray[1];
				if (OnFail != null)
					OnFail(errorType, msg);
			}
		}

		/// <summary>
		/// Get leaderboard where 0 position player is request user.
		/// </summary>
		/// <param name="tier">Tier.</param>
		/// <param name="resettable">If set to <c>true</c> then data from resettable category, else not resettable category is used.</param>
		/// <param name="OnSuccess">Called success return.</param>
		/// <param name="OnFail">Called error callback if authentication was unsuccessful.</param>
		public static void GetLeaderboad(int tier, bool resettable, PlayerLeaderboardDataListResult OnSuccess, Error OnFail) {
			Log("GetLeaderboad: tier - " + tier + ", resettable - " + resettable);
			ErrorType accessError = PlayFabHelper.CheckAccess();
			if (accessError == ErrorType.None) {
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("Tier", tier);
				param.Add("Resettable", resettable);
				PlayFabHelper.ExecuteCloudScript("GetLeaderboad", param, GetLeaderboadSuccess, GetLeaderboadFail, new object[]{
					OnSuccess, OnFail}, 
				PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabMultiplayer_v1) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabMultiplayer_v1] : null);
			}
			else if (OnFail != null)
				OnFail(accessError, string.Empty);
		}

		/// <summary>
		/// Succesfull GetLeaderboad result callback.
		/// </summary>
		/// <param name="value">GetLeaderboad call resulting value</param>
		/// <param name="customData">Custom data sended to GetLeaderboad cloud script</param>
		private static void GetLeaderboadSuccess(object value, object customData) {
			Log("GetLeaderboadSuccess");
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 2) {
				List<PlayerLeaderboardData> leaderboardData = JsonMapper.ToObject<List<PlayerLeaderboardData>>(value.ToString());
				if (customDataArray != null && customDataArray.Length == 2) {
					PlayerLeaderboardDataListResult OnSuccess = (PlayerLeaderboardDataListResult)customDataArray[0];
					if (OnSuccess != null)
						OnSuccess(leaderboardData);
				}
			}
		}

		/// <summary>
		/// Unsuccesfull GetLeaderboad result callback.
		/// </summary>
		/// <param name="errorType">Error type.</param>
		/// <param name="msg">Error message</param>
		/// <param name="customData">Custom data sended to GetLeaderboad cloud script</param>
		private static void GetLeaderboadFail(ErrorType errorType, string msg, object customData) {
			Log("GetLeaderboadFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 2) {
				Error OnFail = (Error)customDataArray[1];
				if (OnFail != null)
					OnFail(errorType, msg);
			}
		}

		/// <summary>
		/// Get previous score stored in PlayFab cloud.
		/// </summary>
		/// <param name="tier">Tier.</param>
		/// <param name="OnSuccess">Called success get score callback.</param>
		/// <param name="OnFail">Called error callback if authentication was unsuccessful.</param>
		public static void GetPreviousScore(int tier, IntResult OnSuccess, Error OnFail) {
			Log("GetPreviousScore: tier - " + tier);
			ErrorType accessError = PlayFabHelper.CheckAccess();
			if (accessError == ErrorType.None) {
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("Tier", tier);
				PlayFabHelper.ExecuteCloudScript("GetPreviousScore", param, GetPreviousScoreSuccess, GetPreviousScoreFail, new object[]{
					OnSuccess, OnFail}, 
				PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabMultiplayer_v1) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabMultiplayer_v1] : null);
			}
			else if (OnFail != null)
				OnFail(accessError, string.Empty);
		}

		/// <summary>
		/// Succesfull GetPreviousScore result callback.
		/// </summary>
		/// <param name="value">GetPreviousScore call resulting value</param>
		/// <param name="customData">Custom data sended to GetPreviousScore cloud script</param>
		private static void GetPreviousScoreSuccess(object value, object customData) {
			Log("GetPreviousScoreSuccess");
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 2) {
				IntResult OnSuccess = (IntResult)customDataArray[0];
				if (OnSuccess != null)
				{
					// The result is parsed as an integer only when there is a success callback to
					// receive it.
					int score = int.Parse(value.ToString());
					OnSuccess(score);
				}
			}
		}

		/// <summary>
		/// Unsuccesfull GetPreviousScore result callback.
		/// </summary>
		/// <param name="errorType">Error type.</param>
		/// <param name="msg">Error message</param>
		/// <param name="customData">Custom data sended to GetPreviousScore cloud script</param>
		private static void GetPreviousScoreFail(ErrorType errorType, string msg, object customData) {
			Log("GetPreviousScoreFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 2) {
				Error OnFail = (Error)customDataArray[1];
				if (OnFail != null)
					OnFail(errorType, msg);
			}
		}

		/// <summary>
		/// Get leaderboard of the previous statistic iteration from the archive.
		/// </summary>
		/// <param name="tier">Tier.</param>
		/// <param name="OnSuccess">Called success get score callback.</param>
		/// <param name="OnFail">Called error callback if authentication was unsuccessful.</param>
		public static void GetPreviousLeaderboad(int tier, PlayerLeaderboardDataListResult OnSuccess, Error OnFail) {
			Log("GetPreviousLeaderboad: tier - " + tier);
			ErrorType accessError = PlayFabHelper.CheckAccess();
			if (accessError == ErrorType.None) {
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("Tier", tier);
				PlayFabHelper.ExecuteCloudScript("GetPreviousStatisticData", param, GetPreviousStatisticDataSuccess, GetPreviousStatisticDataFail, new object[]{
					OnSuccess, OnFail}, 
				PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabMultiplayer_v1) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabMultiplayer_v1] : null);
			}
			else if (OnFail != null)
				OnFail(accessError, string.Empty);
		}

		/// <summary>
		/// Succesfull GetPreviousStatisticData result callback.
		/// </summary>
		/// <param name="value">GetPreviousStatisticData call resulting value</param>
		/// <param name="customData">Custom data sended to GetPreviousStatisticData cloud script</param>
		private static void GetPreviousStatisticDataSuccess(object value, object customData) {
			Log("GetPreviousStatisticDataSuccess");
			// An empty statistic name means no previous iteration exists, and it is reported as
			// IterationNotFound. The player's value may be null. It travels with the original
			// callbacks as { value, { OnSuccess, OnFail } }.
			StatisticData statisticData = JsonMapper.ToObject<StatisticData>(value.ToString());
			if (!string.IsNullOrEmpty(statisticData.statistic))
				PlayFabHelper.RunPhpScript(PhpActionType.ArchiveLeaderboards, statisticData.statistic, statisticData.iteration.ToString(), GetPlayersPhpRsult, new object[]{ statisticData.value, customData});
			else
			{
				object[] customDataArray = (object[])customData;
				if (customDataArray != null && customDataArray.Length == 2) 
				{
					Error OnFail = (Error)customDataArray[1];
					if (OnFail != null)
						OnFail(ErrorType.IterationNotFound, string.Empty);
				}
			}
		}

		/// <summary>
		/// Unsuccesfull GetPreviousStatisticData result callback.
		/// </summary>
		/// <param name="errorType">Error type.</param>
		/// <param name="msg">Error message</param>
		/// <param name="customData">Custom data sended to GetPreviousStatisticData cloud script</param>
		private static void GetPreviousStatisticDataFail(ErrorType errorType, string msg, object customData) {
			Log("GetPreviousStatisticDataFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 2) {
				Error OnFail = (Error)customDataArray[1];
				if (OnFail != null)
					OnFail(errorType, msg);
			}
		}

		/// <summary>
		/// Succesfull GetPlayersPhpRsult result callback.
		/// </summary>
		/// <param name="phpResult">Php result.</param>
		/// <param name="customData">Custom data.</param>
		private static void GetPlayersPhpRsult(PhpResult phpResult, object customData) {
			Log("GetPlayersPhpRsult - " + phpResult.resultType.ToString());
			object[] customDataArray = (object[])customData;
			// customData is { player value, { OnSuccess, OnFail } }, as built in
			// GetPreviousStatisticDataSuccess.
			if (customDataArray != null && customDataArray.Length == 2) { 
				int? value = (int?)customDataArray[0];
				object[] customData2 = (object[])customDataArray[1];
				if (phpResult.resultType == PhpResultType.Success) {
					ArchiveUrls archiveUrls = JsonUtility.FromJson<ArchiveUrls>(phpResult.data);
					if (archiveUrls.urls.Length > 0) {
						// Uses the cached leaderboard only when it belongs to the same iteration
						// as the newest archive URL and to the same user. Otherwise the archive is
						// downloaded again.
						string previousLeaderboadJson = PlayerPrefs.GetString(PlayFabHelper.prefixPlayerPref + previousLeaderboardKey);
						if (!string.IsNullOrEmpty(previousLeaderboadJson)) {
							PreviousLeaderboard previousLeaderboad = JsonMapper.ToObject<PreviousLeaderboard>(previousLeaderboadJson);
							if (previousLeaderboad.iteration == archiveUrls.urls[0].iteration && previousLeaderboad.playfabId == PlayFabAuthentication.PlayFabId) {
								PlayerLeaderboardDataListResult OnSuccess = (PlayerLeaderboardDataListResult)customData2[0];
								if (OnSuccess != null)
									OnSuccess(previousLeaderboad.players);
							}
							else 
								PlayFabHelper.PlayFabController.StartCoroutine(GetArchivePlayersFromUrl(value.HasValue ? value.Value : -1, archiveUrls, customData2));
						}
						else 
							PlayFabHelper.PlayFabController.StartCoroutine(GetArchivePlayersFromUrl(value.HasValue ? value.Value : -1, archiveUrls, customData2));
					}
					else {
						Error OnFail = (Error)customData2[1];
						if (OnFail != null)
							OnFail(ErrorType.PreviousIterationDoesntExist, string.Empty);
					}
				}
				else if (customData2 != null && customData2.Length == 2) {
					Error OnFail = (Error)customData2[1];
					if (OnFail != null)
						OnFail(ErrorType.PhpScript, phpResult.resultType.ToString() + (string.IsNullOrEmpty(phpResult.data) ? string.Empty : ", " + phpResult.data));
				}
			}
		}

		/// <summary>
		/// Net framework IComparer for ArchivePlayer.
		/// </summary>
		private class ArchivePlayerComparer : System.Collections.Generic.IComparer<ArchivePlayer> {
			/// <summary>
			/// Orders by Value, highest first. Players with equal values compare as 0, so their
			/// relative order is not defined by this comparer.
			/// </summary>
			public int Compare(ArchivePlayer x, ArchivePlayer y) {
				if (x.Value > y.Value)
					return -1;
				if (x.Value < y.Value)
					return 1;
				return 0;
			}
		}

		/// <summary>
		/// Get archive players from url.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="archiveUrls">Archive urls.</param>
		/// <param name="customData">Custom data.</param>
		private static System.Collections.IEnumerator GetArchivePlayersFromUrl(int value, ArchiveUrls archiveUrls, object customData) {
			if (archiveUrls.urls.Length > 0) {
				Log("Get users from archive url: iteration - " + archiveUrls.urls[0].iteration);
				WWW www = new WWW(archiveUrls.urls[0].url);
				// Waits one frame at a time until the request finishes or reports an error.
				while (!www.isDone && string.IsNullOrEmpty(www.error))
					yield return null;
				if (www.isDone && string.IsNullOrEmpty(www.error)) {
					ArchivePlayers? archivePlayers = GetArchivePlayers(www);
					if (archivePlayers.HasValue) {
						List<PlayerLeaderboardData> playerLeaderboardDataList = new List<PlayerLeaderboardData>();
						// Takes the top 10 in four cases: the user has no score of their own (-1
						// is passed when the statistic value is null), or the score is 0, or the
						// archive holds at most 10 players, or the score would rank within the
						// first 7 (players[6] <= value). players[6] is read only when the archive
						// has more than 10 entries, because the || stops early.
						if (value <= 0 || (archivePlayers.Value.players.Length <= 10 || archivePlayers.Value.players[6].Value <= value))
							playerLeaderboardDataList.AddRange(GetPlayers(0, 10, value, archivePlayers.Value));
						else {
							// BinarySearch needs the archive sorted by descending value, the order
							// ArchivePlayerComparer defines. On a miss it returns the bitwise
							// complement of the insertion point, and ~ turns that back into an
							// index. This branch runs only when players[6] is above value, so the
							// index found is at least 7.
							int index = System.Array.BinarySearch(archivePlayers.Value.players, new ArchivePlayer { Value = value }, new ArchivePlayerComparer());
							if (index < 0)
								index = ~index;
							// Picks a window of 7 around the user. With 20 players and index 10,
							// the window starts at 7: three above, the slot itself, and three
							// below. If index is within the last three, the start moves back to
							// Length - 7. With 20 players and index 18, 18 - (7 + 18 - 20) = 13,
							// which gives entries 13 to 19. Both starts stay at 4 or more, because
							// index >= 7 and Length > 10.
							if (archivePlayers.Value.players.Length - 3 > index)
								index -= 3;
							else
								index -= 7 + index - archivePlayers.Value.players.Length;
							playerLeaderboardDataList.AddRange(GetPlayers(index, 7, value, archivePlayers.Value));
						}
						Dictionary<string, object> param = new Dictionary<string, object>();
						param.Add("Players", JsonMapper.ToJson(playerLeaderboardDataList));
						// customData becomes { iteration, { OnSuccess, OnFail } }, so the success
						// callback can cache the result under that iteration.
						PlayFabHelper.ExecuteCloudScript("GetPlayersLeaderboardData", param, GetPreviousLeaderboadSuccess, GetPreviousLeaderboadFail, new object[]{
							archiveUrls.urls[0].iteration, customData}, 
						PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabMultiplayer_v1) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabMultiplayer_v1] : null);
					}
					else {
						object[] customDataArray = (object[])customData;
						if (customDataArray != null && customDataArray.Length == 2) {
							PlayerLeaderboardDataListResult OnSuccess = (PlayerLeaderboardDataListResult)customDataArray[0];
							if (OnSuccess != null)
								OnSuccess(new List<PlayerLeaderboardData>());
						}
					}
				}
				else {
					object[] customDataArray = (object[])customData;
					if (customDataArray != null && customDataArray.Length == 2) {
						Error OnFail = (Error)customDataArray[1];
						if (OnFail != null)
							OnFail(ErrorType.Other, "www fail");
					}
				}
			}
			else {
				object[] customDataArray = (object[])customData;
				if (customDataArray != null && customDataArray.Length == 2) {
					Error OnFail = (Error)customDataArray[1];
					if (OnFail != null)
						OnFail(ErrorType.PhpScript, "no archive iteration");
				}
			}
		}

		/// <summary>
		/// Get players from archive array.
		/// </summary>
		/// <param name="startIndex">Start index.</param>
		/// <param name="count">Count.</param>
		/// <param name="value">Value.</param>
		/// <param name="archivePlayers">Archive players.</param>
		private static List<PlayerLeaderboardData> GetPlayers(int startIndex, int count, int value, ArchivePlayers archivePlayers) {
			List<PlayerLeaderboardData> playerLeaderboardDataList = new List<PlayerLeaderboardData>();
			bool find = false;
			int position = startIndex;
			// Builds the rows for the archive slice from startIndex. The current user is placed at
			// the first entry whose value equals value, ahead of others with the same score. Later
			// entries that carry the user's own id are dropped. position is the zero-based archive
			// index, kept contiguous across these changes.
			for (int i = 0; i < count && i + startIndex < archivePlayers.players.Length; i++, position++) {
				int index = i + startIndex;
				string playerId = archivePlayers.players[index].PlayerId;
				int otherValue = archivePlayers.players[index].Value;
				if (!find && otherValue == value) {
					if (playerId != PlayFabAuthentication.PlayFabId) {
						playerId = PlayFabAuthentication.PlayFabId;
						// Stepping i back makes the next pass read the same archive entry again,
						// so the player whose row was taken is still listed one position lower.
						// Example: values 50,40,40,30 with ids B,A,U,C, current user U with value
						// 40. The rows come out as B 0, U 1, A 2, C 3.
						i--;
					}
					find = true;
				}
				else if (find && playerId == PlayFabAuthentication.PlayFabId) {
					// U's own archive row is skipped once U has already been inserted. The
					// position is held back so the next row takes its number.
					position--;
					continue;
				}
				playerLeaderboardDataList.Add(new PlayerLeaderboardData { position = position, score = otherValue, playerData = new PlayerData
						{ playfabId = playerId } });
			}
			return playerLeaderboardDataList;
		}

		/// <summary>
		/// Gets archive players from www.
		/// </summary>
		/// <returns>Archive players if have.</returns>
		/// <param name="www">WWW</param>
		private static ArchivePlayers? GetArchivePlayers(WWW www) {
			ArchivePlayers archivePlayers = new ArchivePlayers() { players = new ArchivePlayer[0] };
			if (!string.IsNullOrEmpty(www.text)) {
				// Reads the archive body as one JSON object per line. The lines are wrapped into a
				// "players" array, and each \r\n is turned into a comma. Only \r\n is treated as a
				// separator.
				string text = "{\"players\":[" + www.text + "]}";
				text = text.Replace("\r\n", ",");
				// Drops the last comma, taken to be the one left by the final line break. The body
				// is expected to end with \r\n.
				int lastIndex = text.LastIndexOf(',');
				if (lastIndex > 0)
					text = text.Remove(lastIndex, 1);
				archivePlayers = JsonUtility.FromJson<ArchivePlayers>(text);
				return archivePlayers;
			}
			// A body that is null or empty gives null. The caller then reports success with an
			// empty list rather than an error.
			return null;
		}

		/// <summary>
		/// Succesfull GetPreviousLeaderboad result callback.
		/// </summary>
		/// <param name="value">GetPreviousLeaderboad call resulting value</param>
		/// <param name="customData">Custom data sended to GetPreviousLeaderboad cloud script</param>
		private static void GetPreviousLeaderboadSuccess(object value, object customData) {
			Log("GetPreviousLeaderboadSuccess");
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 2) {
				// customData is { iteration, { OnSuccess, OnFail } }, as built in
				// GetArchivePlayersFromUrl.
				int iteration = (int)customDataArray[0];
				object[] customDataArray2 = (object[])customDataArray[1];
				List<PlayerLeaderboardData> leaderboardData = JsonMapper.ToObject<List<PlayerLeaderboardData>>(value.ToString());
				PreviousLeaderboard previousLeaderboad = new PreviousLeaderboard { iteration = iteration, players = leaderboardData, playfabId = PlayFabAuthentication.PlayFabId };
				// The cache is written before the callback. GetPlayersPhpRsult reads it to skip
				// the download for the same iteration and user.
				PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + previousLeaderboardKey, JsonMapper.ToJson(previousLeaderboad));
				if (customDataArray2 != null && customDataArray2.Length == 2) {
					PlayerLeaderboardDataListResult OnSuccess = (PlayerLeaderboardDataListResult)customDataArray2[0];
					if (OnSuccess != null)
						OnSuccess(leaderboardData);
				}
			}
		}

		/// <summary>
		/// Unsuccesfull GetPreviousLeaderboad result callback.
		/// </summary>
		/// <param name="errorType">Error type.</param>
		/// <param name="msg">Error message</param>
		/// <param name="customData">Custom data sended to GetPreviousLeaderboad cloud script</param>
		private static void GetPreviousLeaderboadFail(ErrorType errorType, string msg, object customData) {
			Log("GetPreviousLeaderboadFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
			object[] customDataArray = (object[])customData;
			if (customDataArray != null && customDataArray.Length == 2) {
				object[] customDataArray2 = (object[])customDataArray[1];
				if (customDataArray2 != null && customDataArray2.Length == 2) {
					Error OnFail = (Error)customDataArray2[1];
					if (OnFail != null)
						OnFail(errorType, msg);
				}
			}
		}

		/// <summary>
		/// Statistic data.
		/// </summary>
		[System.Serializable]
		private struct StatisticData {
			/// <summary>
			/// Statisticr name.
			/// </summary>
			public string statistic;

			/// <summary>
			/// Iteration.
			/// </summary>
			public int iteration;

			/// <summary>
			/// Player value.
			/// </summary>
			public int? value;
		}

		/// <summary>
		/// Previous leaderboard. User when previous leaderboard request was failed and we need showed from prefs.
		/// </summary>
		[System.Serializable]
		private struct PreviousLeaderboard {
			/// <summary>
			/// User PlayFab id.
			/// </summary>
			public string playfabId;

			/// <summary>
			/// Iteration.
			/// </summary>
			public int iteration;

			/// <summary>
			/// Player list.
			/// </summary>
			public List<PlayerLeaderboardData> players;
		}
		#endregion
	}
}
