/*
 * Persistent counters in PlayerPrefs, one key each. A read returns 0 when the key is unset. A
 * write sets the value and saves prefs straight away.
 */
using UnityEngine;

public static class AdditionalAnalyticsData
{
	public static int TotalMechanicBoosts1Bought
	{
		get { return Get("AAD_Boosts1"); }
		set { Set("AAD_Boosts1", value); }
	}

	public static int TotalMechanicBoosts2Bought
	{
		get { return Get("AAD_Boosts2"); }
		set { Set("AAD_Boosts2", value); }
	}

	public static int TotalMechanicBoosts3Bought
	{
		get { return Get("AAD_Boosts3"); }
		set { Set("AAD_Boosts3", value); }
	}

	public static int TotalRefillsBought
	{
		get { return Get("AAD_Refills"); }
		set { Set("AAD_Refills", value); }
	}

	public static int TotalShopVisits
	{
		get { return Get("AAD_ShopVisits"); }
		set { Set("AAD_ShopVisits", value); }
	}

	private static int Get(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	private static void Set(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		// Saving on every write keeps a count even if the app stops soon after.
		PlayerPrefs.Save();
	}
}
