using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;

namespace MIVEFEN.GoogleDriveAccess.Internal {

	public class AuthorizedRequest : Request {
		// We can know there was a timeout using the easily visible onFailure callback,
		// no need to add a new one especially for that.
		private const float AuthTimeout = 10.0f;
		private const float AuthCheckInterval = 2.0f;


		protected override WWW GetWWW(string url) {
			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers.Add("Authorization", "Bearer " + MonoSingleton<AuthManager>.Instance.AccessToken.Token);
			return new WWW(url, null, headers);
		}


		protected override IEnumerator GetCoro(string url, Action<string> OnComplete, Action<string> OnFailure, Action<float> OnProgressChange) {
			// Start runs a coroutine up to its first yield before returning, so this wait lets Get
			// store its handle in getCoro first instead of overwriting the handle assigned below.
			yield return null;
			
			getCoro = UniversalCoroutine.Start(this, WaitForAuth(OnFailure),
				() => { ContinueRequesting(url, OnComplete, OnFailure, OnProgressChange); });
		}

		private void ContinueRequesting(string url, Action<string> OnComplete, Action<string> OnFailure, Action<float> OnProgressChange) {
			getCoro = UniversalCoroutine.Start(this, base.GetCoro(url, OnComplete, OnFailure, OnProgressChange));
		}

		private IEnumerator WaitForAuth(Action<string> OnFailure) {
			float timeSpentAuthing = 0.0f;
			while (!MonoSingleton<AuthManager>.Instance.IsTokenValid()) {
				if (MonoSingleton<AuthManager>.Instance.IsReadyToRequest()) {
					MonoSingleton<AuthManager>.Instance.RequestAuth();
				}

				float start = Time.realtimeSinceStartup;
				while (Time.realtimeSinceStartup < start + AuthCheckInterval) {
					yield return null;
				}

				timeSpentAuthing += AuthCheckInterval;
				// Time is counted in whole intervals, so failure comes on the sixth check, when 12
				// exceeds 10.
				if (timeSpentAuthing > AuthTimeout) {
					OnFailure("Timed out authing");
					Stop();
				}
			}
		}
	}
}
