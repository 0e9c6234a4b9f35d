/*
 * Fetches a competition's configuration and display content from an ad-delivery server and caches
 * both on the device. CheckServerForCompetition posts the zone id, and GetConfigurationFromJson
 * parses the marked JSON reply. It then compares the server's competition_version with the one
 * stored in PlayerPrefs. A newer version triggers GetContent, while an equal or older one reuses
 * the saved content. GetContentFromJson fills contentsOfCompetition, then loads each image from a
 * versioned PNG on disk or downloads it, and raises OnLoad when done. Every failure goes through
 * Error, which raises OnError and clears the loading flag so a later check can run.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;
using System.Collections.Generic;
using MiniJSON;

namespace Revive {
	public class CompetitionManager : MonoBehaviour {


		/// <summary>
		/// Set only by Init. The static CheckServerForCompetition dereferences it, so Init must run
		/// first.
		/// </summary>
		public static CompetitionManager instance;
		public ContentsOfCompetition contentsOfCompetition;
		public ConfigurationOfCompetition configurationOfCompetition;

		/// <summary>
		/// Sent as "zoneid" with the configuration request. The content request instead uses
		/// competition_zoneid from the parsed configuration.
		/// </summary>
		public string zoneIdForCompetition = "28";

		/// <summary>
		/// Raised once all content and images are in place. Listeners then read
		/// instance.contentsOfCompetition.
		/// </summary>
		public static Action OnLoad;
		/// <summary>
		/// Receives a short reason such as "No Internet", "TimeOutError" or the request's own error
		/// text.
		/// </summary>
		public static Action<string> OnError;

		/// <summary>
		/// Blocks overlapping checks. Error and LoadedCompetition are the only places that set it
		/// back to false.
		/// </summary>
		private bool loadingCompetition;

		/// <summary>
		/// Creates the component on the persistent anchor and gives it empty configuration and
		/// content objects for the parsers to fill in.
		/// </summary>
		public static void Init(){
			CompetitionManager cm = CreationHelper.SpawnScriptInstance<CompetitionManager>(PersistentAnchor.Get());
			cm.name = "CompetitionManager";
			instance = cm;


			instance.configurationOfCompetition = new ConfigurationOfCompetition ();
			instance.contentsOfCompetition = new ContentsOfCompetition ();
		}

		public static void CheckServerForCompetition(){
			instance.CheckServer ();
		}

		void CheckServer(){
			// Without connectivity it reports an error at once and leaves loadingCompetition
			// untouched.
			if(DeviceIsConnected){
				if(!loadingCompetition){
					loadingCompetition = true;
					StartCoroutine(GetConfiguration(CreateMessageToSend()));
				}

			}else{
				Error("No Internet");
			}
		}
		#region [ PARAM ]

		/// <summary>
		/// Fallback handed to GetSavedContent when PlayerPrefs has nothing under the content key.
		/// It goes through the same marker split and parse as server content.
		/// </summary>
		static string defaultJsonContent = "<ObraTiaContentOfCompetition>{\"ID\": 13" +
			"\"main_competition_button\":\"maincompetitionbutton\"," +
			"\"main_competition_button_off\":\"maincompetitionbuttonoff\"," +
			"\"main_competition_button_noInternet\":\"maincompetitionbuttonnoInternet\"," +
			"\"fc_face_tagline\":\"fcfacetagline\"," +
			"\"fc_face_rules_1\":\"fcfacerules1\"," +
			"\"fc_face_rules_3\":\"\"," +
			"\"fc_face_btn_1\":\"\"," +
			"\"fc_face_btn_2\":\"\"," +
			"\"fc_face_ppup_key_received_1\":\"\"," +
			"\"fc_face_ppup_key_received_2\":\"\"," +
			"\"competition_logo\":\"http://competition-content.example/images/logo.png\"," +
			"\"no_send_bottom\":\"\"," +
			"\"no_send_bottom_txt\":\"\"," +
			"}</ObraTiaContentOfCompetition>";
		
		/// <summary>
		/// Reports only whether some network route exists, not whether the server can be reached.
		/// </summary>
		static bool DeviceIsConnected {
			get {
				return Application.internetReachability != NetworkReachability.NotReachable;
			}
		}

		#endregion

		WWWForm CreateMessageToSend(){
			WWWForm form = new WWWForm();
			form.AddField ("zoneid", zoneIdForCompetition);
			return form;
		}

		/// <summary>
		/// The first yield defers the request by one frame. The timeout is a stall timeout: the
		/// counter goes back to 5 each time bytesDownloaded grows, so a slow but steady download
		/// never times out.
		/// </summary>
		IEnumerator GetConfiguration(WWWForm messageToSend){
			yield return null;
			string serverAdress = "http://competition-ads.example/revive3/www/delivery/afr.php";
			int bytesDownloaded = 0;
			float waitTime = 5;
			using (UnityEngine.WWW request = new UnityEngine.WWW(serverAdress, messageToSend)) {
				// Each pass subtracts the last frame's delta and then waits 0.1 s. With no new
				// bytes, passes continue until the counter drops to 0 or below.
				while (!request.isDone && waitTime > 0) {
					waitTime -= Time.deltaTime;
					if(bytesDownloaded < request.bytesDownloaded){
						waitTime = 5;
						bytesDownloaded = request.bytesDownloaded;
					}
					yield return new WaitForSeconds(0.1f);
				}
				
				
				if (waitTime < 0) {
					Error ("TimeOutError");
					yield break;
				}
				if (string.IsNullOrEmpty (request.error)) {
					GetConfigurationFromJson( request.text);
				} else {
					Error(request.error);
					yield break;
				}
			}
		}

		/// <summary>
		/// Same request and stall-timeout pattern as GetConfiguration, but the reply is content
		/// JSON and success waits for the whole content parse.
		/// </summary>
		IEnumerator GetContent(WWWForm messageToSend){
			yield return null;
			string serverAdress = "http://competition-ads.example/revive3/www/delivery/afr.php";
			int bytesDownloaded = 0;
			float waitTime = 5;
			using (UnityEngine.WWW request = new UnityEngine.WWW(serverAdress, messageToSend)) {
				while (!request.isDone && waitTime > 0) {
					waitTime -= Time.deltaTime;
					if(bytesDownloaded < request.bytesDownloaded){
						waitTime = 5;
						bytesDownloaded = request.bytesDownloaded;
					}
					yield return new WaitForSeconds(0.1f);
				}
				
				
				if (waitTime < 0) {
					Error ("TimeOutError");
					yield break;
				}
				if (string.IsNullOrEmpty (request.error)) {
					// The new version is stored before parsing so that SaveTexture2D and
					// LoadTexture2D build file names from it. For example, a server version of 3
					// makes the images "competition_logo3.png" and so on.
					SetCompetitionVersion(configurationOfCompetition.competition_version);
					yield return StartCoroutine(GetContentFromJson( request.text));
				} else {
					Error(request.error);
					yield break;
				}
			}
		}

		/// <summary>
		/// Entry point for the configuration reply. Only a fully parsed configuration moves on to
		/// the version check. Any failure stops here through Error.
		/// </summary>
		void GetConfigurationFromJson(string configuration){
			if(configuration != string.Empty){
				string[] temp = configuration.Split(new string[] {"<ObraTiaConfigurationOfCompetition>", "</ObraTiaConfigurationOfCompetition>"}, StringSplitOptions.RemoveEmptyEntries);
				// With RemoveEmptyEntries the reply must split into exactly three non-empty
				// pieces. There must be text before the opening tag and after the closing tag, and
				// the middle piece is the JSON. For example, "x<tag>{...}</tag>y" gives ["x",
				// "{...}", "y"].
				if(temp.Length == 3){

					try{
						string jsonString = temp[1]; 
						var resultadoViene = Json.Deserialize(jsonString);
						configurationOfCompetition.competition_on_off = Convert.ToBoolean(((IDictionary)resultadoViene)["competition_on_off"]);
						// If TryParse fails, the version becomes 0. A version of 0 is not greater
						// than a stored version of 0 or more, so the saved content is used.
						float.TryParse(((IDictionary)resultadoViene)["competition_version"].ToString(), out configurationOfCompetition.competition_version);

						// A non-string value throws InvalidCastException here. A null end date
						// reaches ParseExact as ArgumentNullException. The inner catches do not
						// handle either, so the outer catch reports a parser error.
						string ending = (string)((IDictionary)resultadoViene)["competition_end"];
						configurationOfCompetition.competition_end = default(DateTime);

						try{
							configurationOfCompetition.competition_end = DateTime.ParseExact(ending,"yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
							System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
							// Subtracting DateTimes ignores Kind, so the parsed local-kind end
							// time is treated as UTC. For example, "1970-01-02 00:00:00" gives
							// 86400.
							configurationOfCompetition.competition_end_unixTimeStamp = (long)(configurationOfCompetition.competition_end - epochStart).TotalSeconds;
						}catch(System.FormatException){
							Error( ending + ": Bad Format");
							return;
						}catch(OverflowException){
							Error( ending + ": Overflow");
							return;
						}

						configurationOfCompetition.competition_results = Convert.ToBoolean(((IDictionary)resultadoViene)["competition_results"]);
						int.TryParse(((IDictionary)resultadoViene)["competition_zoneid"].ToString(), out configurationOfCompetition.competition_zoneid);
						int.TryParse(((IDictionary)resultadoViene)["rules_races_amount"].ToString(), out configurationOfCompetition.rules_races_amount);

						configurationOfCompetition.app_version_ios = ((IDictionary)resultadoViene)["app_version_ios"].ToString();
						configurationOfCompetition.app_version_and = ((IDictionary)resultadoViene)["app_version_and"].ToString();
						configurationOfCompetition.app_version_wp8 = ((IDictionary)resultadoViene)["app_version_wp8"].ToString();
						configurationOfCompetition.app_version_wp81 = ((IDictionary)resultadoViene)["app_version_wp81"].ToString();
						configurationOfCompetition.app_version_w = ((IDictionary)resultadoViene)["app_version_w"].ToString();
						configurationOfCompetition.app_version_osx = ((IDictionary)resultadoViene)["app_version_osx"].ToString();
						configurationOfCompetition.app_version_ama= ((IDictionary)resultadoViene)["app_version_ama"].ToString();
						configurationOfCompetition.app_version_bb= ((IDictionary)resultadoViene)["app_version_bb"].ToString();
					}catch{
						Error("Configuration Parser Error");
						return;
					}


					// Example: a stored version of 2 and a server version of 2.5 fetches fresh
					// content, while a server version of 2 reuses the cache.
					if(configurationOfCompetition.competition_version > GetCompetitionVersion()){
						// Runs while PlayerPrefs still holds the old version, so it removes the
						// old version's image files. GetContent updates the version only after its
						// request succeeds.
						DeleteOldVersionTexture2D();
						WWWForm messageToSend = new WWWForm();
						messageToSend.AddField ("zoneid", configurationOfCompetition.competition_zoneid);
						StartCoroutine(GetContent(messageToSend));
					}else{
						GetSavedContent();

					}
				}else{
					Error("No Configuration");
				}
			}else{
				Error("No Configuration");
			}
		}

		void SaveContent(string contentJsonToSave){
			PlayerPrefs.SetString ("ReviveContentJson", contentJsonToSave);
			PlayerPrefs.Save ();
		}

		/// <summary>
		/// Uses the defaultJsonContent string when nothing has been saved yet.
		/// </summary>
		void GetSavedContent(){
			string content = PlayerPrefs.GetString ("ReviveContentJson", defaultJsonContent);
			StartCoroutine(GetContentFromJson(content));
		}

		IEnumerator GetContentFromJson(string content){
			yield return null;
			// Writes the string to PlayerPrefs before checking it. Server content therefore
			// becomes the cached copy, and cached content is written back unchanged.
			SaveContent(content);
			if(content != string.Empty){
				string[] temp = content.Split(new string[] {"<ObraTiaContentOfCompetition>", "</ObraTiaContentOfCompetition>"}, StringSplitOptions.RemoveEmptyEntries);
				if(temp.Length == 3){
					string contentOfCompetitionJson = temp[1]; 
					var objectOfcontent = Json.Deserialize(contentOfCompetitionJson);
					#region [ CONTENT ]
						// Declared outside the try so the image steps below can read whichever
						// URLs were parsed before any exception.
						string no_send_bottom = null;
						string competition_logo= null;
						string free_car_image= null;
					try{
						int.TryParse(((IDictionary)objectOfcontent)["ID"].ToString(), out contentsOfCompetition.ID);
						contentsOfCompetition.main_competition_button = (string)((IDictionary)objectOfcontent)["main_competition_button"];
						contentsOfCompetition.main_competition_button_off = (string)((IDictionary)objectOfcontent)["main_competition_button_off"];
						contentsOfCompetition.main_competition_button_noInternet = (string)((IDictionary)objectOfcontent)["main_competition_button_noInternet"];
						contentsOfCompetition.fc_face_tagline = (string)((IDictionary)objectOfcontent)["fc_face_tagline"];
						contentsOfCompetition.fc_face_rules_tagline = (string)((IDictionary)objectOfcontent)["fc_face_rules_tagline"];
						contentsOfCompetition.fc_face_rules_1 = (string)((IDictionary)objectOfcontent)["fc_face_rules_1"];
						contentsOfCompetition.fc_face_rules_3 = (string)((IDictionary)objectOfcontent)["fc_face_rules_3"];
						contentsOfCompetition.fc_face_btn_1 = (string)((IDictionary)objectOfcontent)["fc_face_btn_1"];
						contentsOfCompetition.fc_face_btn_2 = (string)((IDictionary)objectOfcontent)["fc_face_btn_2"];
						contentsOfCompetition.fc_face_ppup_key_received_1 = (string)((IDictionary)objectOfcontent)["fc_face_ppup_key_received_1"];
						contentsOfCompetition.fc_face_ppup_key_received_2 = (string)((IDictionary)objectOfcontent)["fc_face_ppup_key_received_2"];
						contentsOfCompetition.no_send_bottom_txt = (string)((IDictionary)objectOfcontent)["no_send_bottom_txt"];
						no_send_bottom = (string)((IDictionary)objectOfcontent)["no_send_bottom"];
						competition_logo = (string)((IDictionary)objectOfcontent)["competition_logo"];
						free_car_image = (string)((IDictionary)objectOfcontent)["free_car_image"];
					}catch{
						Error("Parse Exepction");
						}
					#endregion

					#region [ IMAGES ]

					// Each image follows the same order: try the versioned file on disk, download
					// if it is absent, stop if still null, then cache it. The images are handled
					// in this order: free car image, logo, bottom image.
					if(free_car_image != null && free_car_image != string.Empty){
						contentsOfCompetition.free_car_image = LoadTexture2D("free_car_image");
						if(contentsOfCompetition.free_car_image == null){
							yield return StartCoroutine(GetFreeCarImage(free_car_image));
						}
						if(contentsOfCompetition.free_car_image == null){
							// Ends without LoadedCompetition, leaving the image download
							// coroutine's own Error call to report the failure.
							yield break;
						}
						SaveTexture2D("free_car_image", contentsOfCompetition.free_car_image);
					}

					if(competition_logo != null && competition_logo != string.Empty){
						contentsOfCompetition.competition_logo = LoadTexture2D("competition_logo");
						if(contentsOfCompetition.competition_logo == null){
							yield return StartCoroutine(GetCompetitionLogoImage(competition_logo));
						}
						if(contentsOfCompetition.competition_logo == null){
							yield break;
						}
						SaveTexture2D("competition_logo", contentsOfCompetition.competition_logo);
					}

					if(no_send_bottom != null && no_send_bottom != string.Empty){
						contentsOfCompetition.no_send_bottom = LoadTexture2D("no_send_bottom");
						if(contentsOfCompetition.no_send_bottom == null){
							yield return StartCoroutine(GetNoSendBottomImage(no_send_bottom));
						}
						if(contentsOfCompetition.no_send_bottom == null){
							yield break;
						}
						SaveTexture2D("no_send_bottom", contentsOfCompetition.no_send_bottom);
					}
					#endregion
					// Reached only after every non-empty image URL has produced a texture.
					LoadedCompetition();

				}else{
					Error("No Content");
				}

			}else{
				Error("No Content");
			}


		}

		/// <summary>
		/// Clearing the flag lets a later CheckServerForCompetition start a fresh attempt.
		/// </summary>
		void Error(string msg){
			loadingCompetition = false;
			if(OnError != null){
				OnError(msg);
			}
		}

		void LoadedCompetition(){
			loadingCompetition = false;
			if(OnLoad != null){
				OnLoad();
			}
		}

		/// <summary>
		/// Same stall timeout as the server requests, but it checks every frame. On success it
		/// stores the texture straight into contentsOfCompetition for the caller to test.
		/// </summary>
		IEnumerator GetFreeCarImage(string imagelink){
			yield return null;
			int bytesDownloaded = 0;
			float waitTime = 5;
			using (WWW request = new WWW(imagelink)) {
				waitTime = 5;
				bytesDownloaded = 0;
				while (!request.isDone && waitTime > 0) {
					waitTime -= Time.deltaTime;
					if(bytesDownloaded < request.bytesDownloaded){
						waitTime = 5;
						bytesDownloaded = request.bytesDownloaded;
					}
					yield return null;
				}
				
				if (waitTime < 0) {
					Error ("TimeOutError");
					yield break;
				}
				if (string.IsNullOrEmpty (request.error)) {
					if(request.texture != null){
						contentsOfCompetition.free_car_image = request.texture;
						yield return true;
					}else{
						Error("No Free Car Image");
						yield break;
					}
				} else {
					Error(request.error);
				}
			}
		}

		/// <summary>
		/// Same download pattern as GetFreeCarImage, filling competition_logo.
		/// </summary>
		IEnumerator GetCompetitionLogoImage(string imagelink){
			yield return null;
			int bytesDownloaded = 0;
			float waitTime = 5;
			using (WWW request = new WWW(imagelink)) {
				waitTime = 5;
				bytesDownloaded = 0;
				while (!request.isDone && waitTime > 0) {
					waitTime -= Time.deltaTime;
					if(bytesDownloaded < request.bytesDownloaded){
						waitTime = 5;
						bytesDownloaded = request.bytesDownloaded;
					}
					yield return null;
				}
				
				if (waitTime < 0) {
					Error ("TimeOutError");
					yield break;
				}
				if (string.IsNullOrEmpty (request.error)) {
					if(request.texture != null){
						contentsOfCompetition.competition_logo = request.texture;
						yield return true;
					}else{
						Error("No Competition Logo Image");
						yield break;
					}
				} else {
					Error(request.error);
					yield break;
				}
			}
		}

		/// <summary>
		/// Same download pattern, filling no_send_bottom.
		/// </summary>
		IEnumerator GetNoSendBottomImage(string imagelink){
			yield return null;
			int bytesDownloaded = 0;
			float waitTime = 5;
			using (WWW request = new WWW(imagelink)) {
				waitTime = 5;
				bytesDownloaded = 0;
				while (!request.isDone && waitTime > 0) {
					waitTime -= Time.deltaTime;
					if(bytesDownloaded < request.bytesDownloaded){
						waitTime = 5;
						bytesDownloaded = request.bytesDownloaded;
					}
					yield return null;
				}
				
				if (waitTime < 0) {
					Error ("TimeOutError");
					yield break;
				}
				if (string.IsNullOrEmpty (request.error)) {
					if(request.texture != null){
						contentsOfCompetition.no_send_bottom = request.texture;
						yield return true;
					}else{
						Error("No Send Bottom Image");
						yield break;
					}
				} else {
					Error(request.error);
					yield break;
				}
			}
		}

		/// <summary>
		/// The file sits in the parent folder of persistentDataPath, named name plus the stored
		/// version plus ".png". For example, version 2 gives "free_car_image2.png". An existing
		/// file is never overwritten.
		/// </summary>
		void SaveTexture2D(string patch, Texture2D texture){
			if(!System.IO.File.Exists(Application.persistentDataPath + "/../" + patch + GetCompetitionVersion().ToString()  +".png")){
				byte[] _bytes =texture.EncodeToPNG();
				System.IO.File.WriteAllBytes (Application.persistentDataPath + "/../" + patch + GetCompetitionVersion().ToString()  +".png", _bytes);
			}
		}
		
		/// <summary>
		/// Returns null when there is no file for the current version. LoadImage replaces the 2x2
		/// placeholder size with the PNG's real dimensions.
		/// </summary>
		Texture2D LoadTexture2D(string name){

			Texture2D texture = null;
			if(System.IO.File.Exists(Application.persistentDataPath + "/../" + name + GetCompetitionVersion().ToString()  +".png"))
			{
				var fileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/../" + name + GetCompetitionVersion().ToString()  +".png");
				texture = new Texture2D(2, 2);
				texture.LoadImage(fileData); 
			}
			return texture;
		}

		
		/// <summary>
		/// Builds its path from the currently stored version, so it must run before
		/// SetCompetitionVersion.
		/// </summary>
		void DeleteTexture2D(string name){
			System.IO.File.Delete(Application.persistentDataPath + "/../" + name + GetCompetitionVersion().ToString()  +".png");
		}

		void DeleteOldVersionTexture2D(){
			DeleteTexture2D("free_car_image");
			DeleteTexture2D("competition_logo");
			DeleteTexture2D("no_send_bottom");
		}

		/// <summary>
		/// Defaults to 0 when no version has been saved, so any positive server version counts as
		/// newer.
		/// </summary>
		float GetCompetitionVersion(){
			return PlayerPrefs.GetFloat("ReviveCompetitionVersion", 0f);
		}
		
		/// <summary>
		/// Saves at once so the version survives even if the content download later fails.
		/// </summary>
		void SetCompetitionVersion(float version){
			PlayerPrefs.SetFloat("ReviveCompetitionVersion", version);
			PlayerPrefs.Save();
		}

	}
}
