/*
 * Singleton that gives every HTTP request its own child GameObject carrying a Request component of
 * type T, keeps it in activeRequests, and destroys it once its success or failure callback
 * arrives. When the device reports no network, OnFailure gets "No net" and no object is made.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace MIVEFEN.GoogleDriveAccess.Internal {

	public class Requester : MonoSingleton<Requester> {
		[SerializeField]
		private uint lastId = 0;
		[SerializeField]
		private List<Request> activeRequests = new List<Request>();

		public int ActiveRequestCount {
			get { return activeRequests.Count; }
		}

		public void StartRequest(string url, Action<string> OnComplete, Action<string> OnFailure, Action<float> OnProgressChange = null) {
			StartRequest<Request>(url, OnComplete, OnFailure, OnProgressChange);
		}
		public void StartRequest<T>(string url, Action<string> OnComplete, Action<string> OnFailure, Action<float> OnProgressChange = null)
			where T : Request {
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				// "Can't request anything - there's no net
				if (OnFailure != null) {
					OnFailure("No net");
				}
				return;
			}

			Request request;

			// Names come from the full type name and a running counter, so the first plain request
			// is "MIVEFEN.GoogleDriveAccess.Internal.Request0".
			GameObject go = new GameObject(typeof(T).ToString() + lastId.ToString());
			go.transform.parent = transform;
			lastId++;

			request = go.AddComponent<T>();
			go.hideFlags = HideFlags.DontSave;
			activeRequests.Add(request);

			request.Get(url, (string result) => { OnRequestCompleted(request, OnComplete, result); },
						(string error) => { OnRequestFailed(request, OnFailure, error); }, OnProgressChange);
		}

		private void OnRequestCompleted(Request request, Action<string> OnComplete, string result) {
			// The request leaves activeRequests before the caller's callback runs, so
			// ActiveRequestCount already excludes it inside that callback.
			RemoveRequest(request);

			if (OnComplete != null) {
				OnComplete(result);
			}
		}

		private void OnRequestFailed(Request request, Action<string> OnFailure, string error) {
			RemoveRequest(request);

			if (OnFailure != null) {
				OnFailure(error);
			}
		}

		private void RemoveRequest(Request request) {
			activeRequests.Remove(request);
			Destroy(request.gameObject);
		}
	}
}
