/*
 * Decides whether versus mode is enabled, using a JSON config downloaded from a URL in
 * ParameterManager. On failure, versusEnabled falls back to the PlayerPrefs value, then the
 * versus_enabled parameter, then true. UpdateValueIfNecessary then reconciles versusEnabled with
 * the SaveManager copy, which wins when present, and writes the result to PlayerPrefs. IsReady is
 * false while the coroutine runs.
 */
using System;
using System.Collections;
using MIVEFEN.LitJson;
using MIVEFEN.ProjectPluginParameters;
using UnityEngine;

/// <summary>
/// This class takes care of downloading and returning Versus killswitch config.
/// </summary>
public class VersusKillswitchFetcher : MonoBehaviour
{
	public const string PrefsKey = "VersusKillswitch";
	private const string ParamsKey = "versus_enabled";
	private const string ParamsUrlKey = "versus_enabled_url";

	public bool versusEnabled;
	
	private string url;

	public float timeout = 3.0f;

	private bool versusEnabledIfEverythingFails = true;

	private bool isWorking;
	
	public bool IsReady => !isWorking;
	
	public bool CanDownload()
	{
		// prefs value is null when we need to download
		var cachedValue = GetSavedValue();
		// Once UpdateValueIfNecessary has written PlayerPrefs, this returns false from then on.
		return !cachedValue.HasValue;
	}
	
	public void DownloadKillswitch()
	{
		StartCoroutine( DownloadKillswitchCoro() );
	}

	private IEnumerator DownloadKillswitchCoro()
	{
		isWorking = true;
		
		var url = ParameterManager.Instance.Has(ParamsUrlKey) ? ParameterManager.Instance.Get(ParamsUrlKey) : null;

		if (string.IsNullOrEmpty(url))
		{
			KillswitchDownloadFailed("No url");
			isWorking = false;
			yield break;
		}	
		
		WWW req = new WWW(url);

		float timeTaken = 0f;
			
		// The timeout is counted in scaled frame time from Time.deltaTime, not wall-clock time.
		while (!req.isDone && timeTaken < timeout)
		{
			timeTaken += Time.deltaTime;
			yield return null;
		}

		if (timeTaken > timeout && !req.isDone)
		{
			KillswitchDownloadFailed("Timed out");
		}
		else if (!string.IsNullOrEmpty(req.error))
		{
			KillswitchDownloadFailed(req.error);
		}
		else
		{
			try
			{
				// A parse or mapping error takes the same fallback path as a network error.
				VersusKillswitchConfig config = JsonMapper.ToObject<VersusKillswitchConfig>(req.text);
				KillswitchDownloadSucceeded(config);
			}
			catch (Exception e)
			{
				KillswitchDownloadFailed("Cant parse: " + e.Message + "\n(" + req.text + ")");
			}
		}

		isWorking = false;
	}

	public class VersusKillswitchConfig
	{
		public bool versus_enabled;
	}
	
	private void KillswitchDownloadFailed(string reason)
	{
		var savedValue = GetSavedValue();
		
		if (savedValue.HasValue)
		{
			versusEnabled = savedValue.Value;
		}
		else
		{
			var parameter = GetProjectNumbersValue();

			if (parameter.HasValue)
			{
				versusEnabled = parameter.Value;
			}
			else
			{
				versusEnabled = versusEnabledIfEverythingFails;
			}
		}
	}

	private void KillswitchDownloadSucceeded(VersusKillswitchConfig killswitch)
	{
		versusEnabled = killswitch.versus_enabled;
	}

	public void UpdateValueIfNecessary()
	{
		var externalPrefsValue = GetExternalPrefsValue();

		if (externalPrefsValue.HasValue)
		{
			// A SaveManager value overrides the download result; if there is none, the current
			// value is stored there so later sessions reuse it.
			versusEnabled = externalPrefsValue.Value;
			
			SaveCurrentValue();
		}
		else
		{
			SaveExternalPrefsValue(versusEnabled);
			
			SaveCurrentValue();
		}
	}

	private void SaveCurrentValue()
	{
		SaveValue(versusEnabled);
	}

	private bool? GetSavedValue()
	{
		var rawValue = PlayerPrefs.GetInt(PrefsKey, -1);

		// Tri-state encoding: -1, the default for a missing key, means unset, 1 means true, and
		// any other number means false.
		return rawValue == -1 ? (bool?) null : rawValue == 1;
	}

	private void SaveValue(bool? val)
	{
		var rawVal = val.HasValue ? val.Value ? 1 : 0 : -1;
		
		PlayerPrefs.SetInt(PrefsKey, rawVal);
	}

	private bool? GetProjectNumbersValue()
	{
		if (ParameterManager.Instance.Has(ParamsKey))
		{
			return ParameterManager.Instance.GetBool(ParamsKey);
		}
		
		return null;
	}

	private bool? GetExternalPrefsValue()
	{
		var s = SaveManager.Instance.GetString(PrefsKey);

		// An empty string means unset; only "1" reads as true.
		return string.IsNullOrEmpty(s) ? (bool?) null : s == "1" ? true : false;
	}

	private void SaveExternalPrefsValue(bool? val)
	{
		// A null value is stored as an empty string, which GetExternalPrefsValue reads back as
		// unset.
		SaveManager.Instance.SetString(PrefsKey, val.HasValue ? val.Value ? "1" : "0" : string.Empty);
	}
	
	private string GetTag()
	{
		return $"[{GetType()}] ";
	}
}
