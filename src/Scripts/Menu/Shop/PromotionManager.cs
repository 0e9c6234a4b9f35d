using System;
using MIVEFEN.LitJson;

/// <summary>
/// The promotions offered to the player: the current (starter) pack and its end, whether the boss car offer was shown,
/// and the one-time offers of the game's data. Kept in the save.
/// </summary>
public class PromotionManager : MonoSingleton<PromotionManager>
{
	private const string PrefsKey = "Promo";

	private class SaveData
	{
		public long currentPackEndTicks;
		public bool bossCarShown;
	}

	private SaveData data = new SaveData();

	/// <summary>
	/// Seconds left of the pack on offer now; 0 when there is none.
	/// </summary>
	public int SecondsUntilCurrentPackEnd
	{
		get
		{
			double seconds = (new DateTime(data.currentPackEndTicks) - DateTimeStore.Now).TotalSeconds;
			return seconds > 0 ? (int)Math.Ceiling(seconds) : 0;
		}
	}

	protected override void Init()
	{
		base.Init();
		SetParent(PersistentAnchor.Get());
		Load();
	}

	public void Load()
	{
		string saved = SaveManager.Instance.GetString(PrefsKey);
		data = string.IsNullOrEmpty(saved) ? new SaveData() : JsonMapper.ToObject<SaveData>(saved);
	}

	private void Save()
	{
		SaveManager.Instance.SetString(PrefsKey, JsonMapper.ToJson(data));
	}

	/// <summary>
	/// The boss car offer is shown once.
	/// </summary>
	public void MarkBossCarShown()
	{
		if (!data.bossCarShown)
		{
			data.bossCarShown = true;
			Save();
		}
	}

	public OneTimeOfferData GetOneTimeOfferData(string id)
	{
		return Array.Find(GameData.instance.oneTimeOffers, offer => offer.id == id);
	}
}
