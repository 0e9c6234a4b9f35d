/*
 * Component that fetches a URL with Unity's WWW in a coroutine tracked by getCoro, reporting
 * progress each frame, then passing either the error text to OnFailure or the body text to
 * OnComplete before Finish runs getCoro's finish action and stops it. Subclasses change the
 * request by overriding GetWWW or GetCoro.
 */
using System.Collections;
using System;
using UnityEngine;

namespace MIVEFEN.GoogleDriveAccess.Internal {

public class Request : MonoBehaviour {
	private static bool logsEnabled = false;

	//Debugging fields
	public int id;

	protected Coroutine getCoroutine;
	protected UniversalCoroutine getCoro;
	
	public void Get(string url, Action<string> OnComplete, Action<string> OnFailure, Action<float> OnProgressChange=null ) {
		if (getCoroutine != null) {
			Stop();
		}
		getCoro = UniversalCoroutine.Start(this, GetCoro(url, OnComplete, OnFailure, OnProgressChange));
	}
	protected virtual WWW GetWWW(string url) {
		return new WWW(url);
	}

	protected virtual IEnumerator GetCoro(string url, Action<string> OnComplete, Action<string> OnFailure, Action<float> OnProgressChange) {
		WWW www = GetWWW(url);
		while (!www.isDone) {
			if (OnProgressChange != null) {
				// While loading this passes the raw bytesDownloaded count, and the value 1.0 once
				// loading is done.
				OnProgressChange(www.bytesDownloaded);
			}
			yield return null;
		}
		if (OnProgressChange != null) {
			OnProgressChange(1.0f);
		}
		if (!string.IsNullOrEmpty(www.error)) {
			//Result didn't succeed
			if (OnFailure != null) {
				OnFailure(www.error);
			}
			Finish();
		} else {
			//Result was successful
			if (OnComplete != null) {
				OnComplete(www.text);
			}
			Finish();
		}
	}

	protected virtual void Finish() {
		if (getCoro != null) {
			getCoro.Finish();
			getCoro = null;
		}
	}

	protected virtual void Stop() {
		if (getCoro != null) {
			getCoro.Stop();
			getCoro = null;
		}
	}

	private static string GetTag() {
		return "[Request] ";
	}
}
}
