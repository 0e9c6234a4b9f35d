/*
 * Fetches text for a WWW request on a coroutine and reports through exactly one of two callbacks.
 * GetText fails at once when the device is offline. Otherwise it spawns a scene-persistent host
 * object that runs GetTextFromUrl and destroys itself afterwards.
 */
using System;
using System.Collections;
using UnityEngine;

namespace MIVEFEN.Rater.Controller
{
	public class DownloadManager : MonoBehaviour
	{
		static string Tag = "[DownloadManager] ";

		public static void GetText (WWW request, Action<string> onSuccess, Action<string> onFailure)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				onFailure ("No internet");
				return;
			}

			GameObject go = new GameObject ("DownloadManagerInstance");
			DontDestroyOnLoad (go);
			DownloadManager dm = go.AddComponent<DownloadManager> ();

			dm.StartCoroutine(dm.GetTextFromUrl (request, onSuccess, onFailure));
		}

		IEnumerator GetTextFromUrl (WWW request, Action<string> onSuccess, Action<string> onFailure) 
		{
			yield return null;
	
			// Read Server Response
			float waitTime = 5f;
			// The 5-second budget is measured in real time and polled every 0.1 s. Timeout is
			// checked before success, so a request that finishes after the budget runs out still
			// counts as timed out.
			float lastTime = Time.realtimeSinceStartup;

			using (request) 
			{
				while (!request.isDone && waitTime >= 0.0f) 
				{
					waitTime -= Time.realtimeSinceStartup - lastTime;
					lastTime = Time.realtimeSinceStartup;
					yield return new WaitForSeconds (0.1f);
				}

				if (waitTime < 0.0f) 
				{
					Error ("TimeOutError");
					onFailure ("Timed out");
				} 
				else if (String.IsNullOrEmpty (request.error)) 
				{
					onSuccess (request.text);
				} 
				else 
				{
					Error (request.error);
					onFailure (request.error);
				}
			}	
			Destroy (this.gameObject);
		}

		void Error (string msg) 
		{
		}
	}
}
