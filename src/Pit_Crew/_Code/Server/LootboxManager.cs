/*
 * Singleton that reads lootbox definitions from GameData, opens lootboxes through LootboxUnpacker,
 * credits their drops to the player and tracks cooldowns of time-priced lootboxes. Claim times are
 * kept per lootbox id in lootboxMetas, saved as JSON through SaveManager and loaded during Init.
 * Refresh schedules TimeLootboxStatusChanged one second after the nearest cooldown ends; that
 * method raises the event and reschedules, so listeners hear each time a time lootbox becomes
 * claimable. MarkLootboxClaimed records a claim, saves and restarts this cycle.
 */
using System;
using System.Collections.Generic;
using MIVEFEN.LitJson;
using UnityEngine;
using PlayerPrefs = SaveManager;



public class LootboxManager : MonoSingleton<LootboxManager> {

	/// <summary>
	/// Starts with an empty handler so raising it with no subscribers does not throw.
	/// </summary>
	public static event Action TimeLootboxStatusChangedEvent = delegate { }; // Active is claimable



	// Constants
	private const string PrefsKey = "LB";

	// Member data
	private LootboxData[] lootboxes;

	/// <summary>
	/// Lootboxes that can be claimed from free time awarded lootboxes.
	/// </summary>
	private string[] timeLootboxIds;

	/// <summary>
	/// Must be initialised before any Unpack call, which Init does.
	/// </summary>
	private LootboxUnpacker unpacker = new LootboxUnpacker();

	private List<LootboxMeta> lootboxMetas = new List<LootboxMeta>();

	

	#region Public methods

	protected override void Init() {

		base.Init();

		SetParent(PersistentAnchor.Get());

		unpacker.Init();

		lootboxes = GameData.instance.lootboxes;

		// Only lootboxes priced in Time are kept here, and only their cooldowns are tracked and
		// scheduled.
		timeLootboxIds =
			Array.FindAll(lootboxes, l => l.reqCurrencyType == LootboxPurchaseCurrency.Time)
				.GetFilteredArray(l => l.id);

		// Runs last because Load calls Refresh, which reads timeLootboxIds.
		Load();
	}

	private void Refresh() {

		// This is 0 when a time lootbox is already claimable and -1 when there are none, so no
		// callback is scheduled in either case.
		int timeUntilReady = GetSecondsUntilNextLootboxClaim();

		// Cancel invoke method
		this.CancelInvoke(TimeLootboxStatusChanged);

		// Invoke claim method
		if (timeUntilReady > 0) {
			// One extra second so the cooldown has passed when the callback fires; 90 seconds left
			// schedules it at 91.
			this.Invoke(TimeLootboxStatusChanged, timeUntilReady + 1);
		}
	}

	public bool AreLootboxesEnabled() {

		var tsMgr = TutorialManager.Instance;
		// Lootboxes become available only once the BossRace tutorial step is done.
		return tsMgr.StepIsDone(TutorialStep.BossRace);
	}

	private void TimeLootboxStatusChanged() {
		
		TimeLootboxStatusChangedEvent();
		Refresh();
	}

	public LootboxData GetLootboxData(string lootboxId) {

		var lb = Array.Find(lootboxes, x => x.id == lootboxId);

		return lb; // Will return null if it doesn't exist
	}

	public UnpackedLootbox GetUnpackedLootbox(string lootboxId) {
		
		var lootboxData = GetLootboxData(lootboxId);
		return GetUnpackedLootbox(lootboxData);
	}

	public UnpackedLootbox GetUnpackedLootbox(LootboxData lootboxData) {
		
		// Rewards scale with the player's clamped unlocked tier.
		var tier = RaceManager.Instance.ClampedUnlockedTier;
		return GetUnpackedLootbox(lootboxData, tier);
	}

	public UnpackedLootbox GetUnpackedLootbox(LootboxData lootboxData, int playerTier) {

		// Analytics records an opening on every unpack.
		var unpackedLootbox = unpacker.Unpack(lootboxData, playerTier); // Will not improve yet
		GameAnalytics.LootboxOpened(lootboxData.id);
		return unpackedLootbox;
	}

	public void ImproveLootbox(UnpackedLootbox lootbox) {

		unpacker.Improve(lootbox);
	}

	/// <summary>
	/// allDrops is filled by RefreshAllDrops, which Unpack and Improve both run, so pass a lootbox
	/// from GetUnpackedLootbox.
	/// </summary>
	public void GiveDropsToPlayer(UnpackedLootbox lootbox, bool onlyImproved = false) {

		// Player either wants all drops or only improved (not asking to re-add already given drops)
		var drops = onlyImproved ? lootbox.improvedDrops : lootbox.allDrops;
		
		foreach (var drop in drops) {

			// Drop types without a case give the player nothing.
			switch (drop.type) {

				case LootboxDropType.CurrencyCash:
					PlayerData.AddCurrency(CurrencyType.Cash, drop.quantity, false);
					break;

				case LootboxDropType.CurrencyPremium:
					PlayerData.AddCurrency(CurrencyType.Premium, drop.quantity, false);
					break;

				case LootboxDropType.SubPart:
					PlayerData.AddItem(drop.id, drop.quantity);
					break;

				case LootboxDropType.Blueprint:
					CarManager.Instance.AddBlueprint(drop.id);
					break;
				default:
					break;
			}
		}
	}

	public bool AnyTimeLootboxClaimable() {

		bool readyToClaim = false;

		// The loop stops at the first claimable lootbox.
		for(int i = 0; i < timeLootboxIds.Length && !readyToClaim; ++i) {

			int secondsUntil = GetSecondsUntilLootboxClaim(timeLootboxIds[i]);
			if(secondsUntil <= 0) {
				readyToClaim = true;
			}
		}

		return readyToClaim;
	}

	public int GetSecondsUntilNextLootboxClaim() {

		int min = int.MaxValue;

		for(int i = 0; i < timeLootboxIds.Length; ++i) {

			int secondsUntil = GetSecondsUntilLootboxClaim(timeLootboxIds[i]);
			if(secondsUntil < min) {
				min = secondsUntil;
			}
		}

		// -1 means there are no time lootboxes; 0 means one is claimable now.
		return min == int.MaxValue ? -1 : min;
	}

	public int GetSecondsUntilLootboxClaim(string lootboxId) {
		
		return GetSecondsUntilLootboxClaim(lootboxId, RaceManager.Instance.ClampedUnlockedTier);
	}

	/// <summary>
	/// Counts as claimable (0) for unknown ids, lootboxes not priced in Time and lootboxes never
	/// claimed. The cost is read as minutes: cost 30 claimed 10 minutes ago leaves 1800 - 600 =
	/// 1200 seconds.
	/// </summary>
	public int GetSecondsUntilLootboxClaim(string lootboxId, int playerTier) {

		LootboxData lootboxData = GetLootboxData(lootboxId);
		if(lootboxData == null) {
			return 0;
		}

		if(lootboxData.reqCurrencyType != LootboxPurchaseCurrency.Time) {
			return 0;
		}
		
		var lootboxMeta = lootboxMetas.Find(lb => lb.id == lootboxId);
		if (lootboxMeta == null) {
			return 0;
		}

		var now = DateTime.UtcNow;
		var timeSinceClaim = now - lootboxMeta.timeClaimed;
		
		var cost = lootboxData.GetCost(playerTier);
		if(timeSinceClaim.TotalMinutes > cost) {
			return 0;
		}

		return (cost * 60) - (int)timeSinceClaim.TotalSeconds;
	}

	/// <summary>
	/// Awards the lootbox drops and plays the unpack animation.
	/// </summary>
	public void AwardLootboxAndPlayAnimation(string lootboxId) {

		AwardLootboxAndPlayAnimation(GetLootboxData(lootboxId));
	}

	public void AwardLootboxAndPlayAnimation(LootboxData lootboxData) {

		var lootbox = GetUnpackedLootbox(lootboxData);
		GiveDropsToPlayer(lootbox, false);
		// Without a menu or unpack window the drops are still given, only the animation is
		// skipped.
		var lootboxWindow = MenuControl.instance ? MenuControl.instance.lootboxUnpackWindow : null;
		if (lootboxWindow) {
			
			lootboxWindow.Show();
			lootboxWindow.PlayUnpackAnimation(lootbox);
		}
	}

	/// <summary>
	/// Creates the record on the first claim of this id, then saves and fires the status change,
	/// which also reschedules the next callback.
	/// </summary>
	public void MarkLootboxClaimed(string lootboxId) {

		var lootboxMeta = lootboxMetas.Find(lb => lb.id == lootboxId);
		if (lootboxMeta == null) {

			lootboxMeta = new LootboxMeta();
			lootboxMeta.id = lootboxId;
			lootboxMetas.Add(lootboxMeta);
		}
		lootboxMeta.timeClaimed = DateTime.UtcNow;
		Save();
		TimeLootboxStatusChanged();
	}

	#endregion



	#region Private methods

	private void Save() {

		var saveContainer = new SaveContainer();
		saveContainer.metas = lootboxMetas;

		// The whole claim list is written as one JSON string under the "LB" key.
		var json = JsonMapper.ToJson(saveContainer);
		PlayerPrefs.Instance.SetString(PrefsKey, json);
	}

	public void Load() {

		var json = PlayerPrefs.Instance.GetString(PrefsKey);
		if(!string.IsNullOrEmpty(json)) {

			try {
				var saveContainer = JsonMapper.ToObject<SaveContainer>(json);
				// JSON that fails to parse is ignored and the existing list is kept.
				lootboxMetas = saveContainer.metas;
			}
			catch(Exception) {

			}
		}
		// Runs even when nothing was loaded, so callbacks match the current claim times.
		Refresh();
	}

	#endregion



	[Serializable]
	private class SaveContainer {

		public List<LootboxMeta> metas = new List<LootboxMeta>();
	}

	[Serializable]
	private class LootboxMeta {

		public string id; // Lootbox type
		/// <summary>
		/// Set from DateTime.UtcNow and compared with it in GetSecondsUntilLootboxClaim.
		/// </summary>
		public DateTime timeClaimed;
	}
}
