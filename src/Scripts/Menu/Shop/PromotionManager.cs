/*
 * Tracks promotion state saved as one JSON string: a pack end time, a boss-car-shown flag and the
 * special lootbox offers a player has started. Offer definitions live in GameData. A saved entry
 * keeps only its id, start time and bought flag, and looks up its definition by id each time it is
 * needed. GetActiveSpecialLootboxOffer first starts and saves any offers whose condition is now
 * met, then returns the first one that is not bought, is still defined and has time left. Merely
 * asking for the active offer can therefore add entries. Every change is written through
 * SaveManager at once.
 */
using System;
using System.Collections.Generic;
using MIVEFEN.LitJson;

public class PromotionManager : MonoSingleton<PromotionManager>
{
	private const string PrefsKey = "Promo";

	private class SaveData
	{
		public long currentPackEndTicks;
		public bool bossCarShown;
		public List<SpecialLootboxOffer> specialOffers = new List<SpecialLootboxOffer>();
	}

	public class SpecialLootboxOffer
	{
		public string id;
		public long startTicks;
		public bool bought;

		public SpecialLootboxOfferData GetData()
		{
			return Array.Find(GameData.instance.specialLootboxOffers, offer => offer.id == id);
		}

		public int GetSecondsUntilEnd()
		{
			// The end is the start plus the definition's durationHours, measured against
			// DateTimeStore.Now. For example, 0.2 s left rounds up to 1, and any moment at or past
			// the end gives 0. GetData is null for an id that is no longer defined, so callers
			// test it first, as GetActiveSpecialLootboxOffer does.
			double seconds = (new DateTime(startTicks).AddHours(GetData().durationHours) - DateTimeStore.Now).TotalSeconds;
			return seconds > 0 ? (int)Math.Ceiling(seconds) : 0;
		}
	}

	private SaveData data = new SaveData();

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
		// Empty storage gives fresh defaults; otherwise the whole in-memory state is replaced by
		// the parsed JSON.
		data = string.IsNullOrEmpty(saved) ? new SaveData() : JsonMapper.ToObject<SaveData>(saved);
	}

	private void Save()
	{
		SaveManager.Instance.SetString(PrefsKey, JsonMapper.ToJson(data));
	}

	public void MarkBossCarShown()
	{
		// Only the first call saves.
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

	public SpecialLootboxOffer GetActiveSpecialLootboxOffer()
	{
		StartEarnedSpecialOffers();
		// The null check comes before GetSecondsUntilEnd, so an entry whose definition was removed
		// is skipped instead of dereferenced.
		return data.specialOffers.Find(offer => !offer.bought && offer.GetData() != null && offer.GetSecondsUntilEnd() > 0);
	}

	public bool IsSpecialLootboxOfferActive()
	{
		return GetActiveSpecialLootboxOffer() != null;
	}

	public void MarkSpecialLootboxOfferBought(SpecialLootboxOffer offer)
	{
		offer.bought = true;
		Save();
	}

	private void StartEarnedSpecialOffers()
	{
		foreach (SpecialLootboxOfferData offer in GameData.instance.specialLootboxOffers)
		{
			// Exists keeps one saved entry per offer id, so each offer starts once. Its timer
			// counts from the first check that finds the condition met, not from when the
			// condition became true.
			if (!data.specialOffers.Exists(started => started.id == offer.id) && IsConditionMet(offer))
			{
				data.specialOffers.Add(new SpecialLootboxOffer { id = offer.id, startTicks = DateTimeStore.Now.Ticks });
				Save();
			}
		}
	}

	private static bool IsConditionMet(SpecialLootboxOfferData offer)
	{
		switch (offer.conditionType)
		{
			case SpecialLootboxOfferData.Condition.TierFinished:
				// For example, a conditionValue of 2 is met once UnlockedTier reaches 3. Condition
				// types not listed count as never met.
				return RaceManager.Instance.UnlockedTier > offer.conditionValue;
			case SpecialLootboxOfferData.Condition.CarBought:
				return CarManager.Instance.GetPlayerCarsByTier(offer.conditionValue).Length > 0;
			default:
				return false;
		}
	}
}
