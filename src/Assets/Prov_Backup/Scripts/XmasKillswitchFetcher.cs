/*
 * Fetches a boolean Christmas flag as JSON from a URL read from project parameters, and falls back
 * to other sources when fetching fails. DownloadKillswitch starts a coroutine that polls the
 * request each frame until it finishes or the timeout passes. A successful parse sets xmasEnabled
 * and stores it in PlayerPrefs. On failure the last saved value is used, then the xmas_enabled
 * parameter, then xmasEnabledIfEverythingFails. IsReady goes false while the coroutine runs, so
 * callers read xmasEnabled once it is true again.
 */
using System;
using System.Collections;
using MIVEFEN.LitJson;
using MIVEFEN.ProjectPluginParameters;
using UnityEngine;

public class XmasKillswitchFetcher : MonoBehaviour {

	private const string PrefsKey = "XmasKillswitch";
	private const string ParamsKey = "xmas_enabled";
	private const string ParamsUrlKey = "xmas_enabled_url";

	private bool xmasEnabledIfEverythingFails;

	public float timeout = 3f;
	public bool xmasEnabled;

	private string url;

	private bool isWorking = false;
	public bool IsReady {
		get { return ! this.isWorking; }
	}

	public bool CanDownload()
	{
		return true;
	}
	
	public void DownloadKillswitch()
	{
		this.StartCoroutine(this.DownloadKillswitchCoro());
	}

	private IEnumerator DownloadKillswitchCoro() 
	{
		// Set before any yield so IsReady reads false from the first frame; each exit path resets
		// it.
		this.isWorking = true;

		string url = ParameterManager.Instance.Has(ParamsUrlKey) ? ParameterManager.Instance.Get(ParamsUrlKey) : null;

		if (String.IsNullOrEmpty(url)) {
			this.KillswitchDownloadFailed("No url");
			this.isWorking = false;
			yield break;
		}

		var req = new WWW(url);

		var timeTaken = 0f;
		while (!req.isDone && timeTaken < this.timeout) 
		{
			// Frame times are summed, so with timeout 3 at 60 fps about 180 frames are polled
			// before giving up.
			timeTaken += Time.deltaTime;
			yield return null;
		}

		if (timeTaken > this.timeout && ! req.isDone) 
		{
			this.KillswitchDownloadFailed("Timed out");
		}
		else if (!String.IsNullOrEmpty(req.error)) 
		{
			this.KillswitchDownloadFailed(req.error);
		}
		else
		{
			try 
			{
				var killswitch = JsonMapper.ToObject<XmasKillswitchConfig>(req.text);
				this.KillswitchDownloadSucceeded(killswitch);
			}
			catch (Exception e)
			{
				this.KillswitchDownloadFailed("Cant parse: " + e.Message + "\n(" + req.text + ")");
			}
		}

		this.isWorking = false;
		yield break;
	}

	private void KillswitchDownloadFailed(string reason)
	{
		bool? saved = this.GetSavedValue();
		if (saved.HasValue) {
			this.xmasEnabled = saved.Value;
		} else {
			bool? projNumbers = this.GetProjectNumbersValue();
			if (projNumbers.HasValue) {
				this.xmasEnabled = projNumbers.Value;
			} else {
				this.xmasEnabled = this.xmasEnabledIfEverythingFails;
			}
		}
	}

	private void KillswitchDownloadSucceeded(XmasKillswitchConfig killswitch)
	{
		this.xmasEnabled = killswitch.xmas_enabled;
		// Only downloaded values are persisted, so a failed fetch leaves the last good value in
		// PlayerPrefs.
		this.SaveCurrentValue();
	}

	private void SaveCurrentValue(){
		this.SaveValue (this.xmasEnabled);
	}

	private bool? GetSavedValue() {
		// -1 means nothing was saved; 1 reads as true and any other stored value as false.
		int val = PlayerPrefs.GetInt(PrefsKey, -1);
		if (val == -1) {
			return null;
		} else {
			return val == 1;
		}
	}

	private void SaveValue(bool? val) {
		int prefsVal = val == null ? -1 : val.Value ? 1 : 0;
		PlayerPrefs.SetInt(PrefsKey, prefsVal);
	}

	private bool? GetProjectNumbersValue() {
		if (ParameterManager.Instance.Has(ParamsKey)) {
			return ParameterManager.Instance.GetBool(ParamsKey);
		} else {
			return null;
		}
	}

	private string GetTag()
	{
		return "[XmasKillswitchFetcher] ";
	}

	public class XmasKillswitchConfig 
	{
		/// <summary>
		/// LitJson matches this field by name, e.g. {"xmas_enabled": true}.
		/// </summary>
		public bool xmas_enabled;
	}
}
