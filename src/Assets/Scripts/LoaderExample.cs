using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoaderExample : MonoBehaviour
{
	[SerializeField]
	public Text waitLabel;

	private float adLoadTimeout = 5.0f;

	private void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Kept alive across the scene load so the coroutines can finish.
		DontDestroyOnLoad(gameObject);
	}

	private void Start()
	{
		Application.backgroundLoadingPriority = ThreadPriority.Low;

		StartCoroutine("Load");
	}

	private IEnumerator Load()
	{
		var asyncOp = Application.LoadLevelAsync("MenuSceneExample");

		while (!asyncOp.isDone)
		{
			yield return null;
		}

		yield return StartCoroutine("WaitForInterstitialCache");
	}

	private IEnumerator WaitForInterstitialCache()
	{
		// Give the entry interstitial time to cache before going on,
		// then show it or fall back to the in-game show order.
		float timeout = adLoadTimeout;
		// Waits at most adLoadTimeout (5 s). The label shows the remaining time rounded, e.g. 4.6
		// shows 5.
		if (AdManagerExample.ShouldWaitForAd ()) {
			while (!AdManagerExample.IsEntryInterstitialReady () && timeout > 0.0f) {
				waitLabel.text = Mathf.RoundToInt (timeout).ToString ();
				timeout -= Time.deltaTime;
				yield return null;
			}

			// Checked again because the loop may have ended by timeout.
			if (AdManagerExample.IsEntryInterstitialReady ())
				AdManagerExample.ShowDelayedAd ();
			else
				AdManagerExample.RequestInGameShowOrder ();
		}	

		// Not perfect but seems to do the trick.
		if (InstantVideo.instance != null)
			InstantVideo.instance.Refresh ();
		
		Autodestroy();
	}

	private void Autodestroy()
	{
		InstantVideo.CanShowPromo (true);
		// Destroy takes effect at the end of the frame, so the next line still runs.
		Destroy(gameObject);
		InGameAdControll.instance.inGameCanvas.SetActive (true);
	}
}
