/*
 * Holds one player-owned car's progress (ownership, delivery timer, per-type upgrade levels,
 * fitted sub-parts, decals, colors, part groups, plate text and best times) and persists it as one
 * semicolon-separated string under a key built from the car id. Static car data comes lazily from
 * CarManager through Data. Ratings, stats and sim parameters are derived by combining that data
 * with the used upgrade levels and sub-parts. Most mutators set hasChanges or force a write and
 * call Save, which writes only when something changed or a write is forced. A cached simulated
 * quarter time is cleared by the methods here that change used levels or sub-parts, and recomputed
 * on the next request.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

	public class PlayerCar
	{
		/// <summary>
		/// Separates the top-level fields of the save string; LoadFromString splits into at most 14
		/// parts, so a separator inside the final plate text stays part of that field.
		/// </summary>
		private const char SaveSeparator = ';';
		/// <summary>
		/// Separates items inside one field: upgrade type and status tokens, owned decal and part
		/// group ids, and the per-upgrade sub-part digit groups.
		/// </summary>
		private const char UpgradeSaveSeparator = ',';

		/// <summary>
		/// Prefix of the SaveManager key, so car "01" is stored under "PC_01".
		/// </summary>
		private const string BasePrefsKey = "PC_";

		/// <summary>
		/// Written as field 0 of the save string; LoadFromString never reads data[0].
		/// </summary>
		private const int SaveVersion = 1;

		public bool owned;
		public string carId = "01";

		public int currentDecalColorId;
		public int currentColorId;

		/// <summary>
		/// SetupUpgrades fills this with one entry per UpgradeType value, so indexing by any enum
		/// value succeeds.
		/// </summary>
		public Dictionary<UpgradeType, CarUpgradeStatus> upgradeStatuses;

		/// <summary>
		/// Absolute end of the car delivery; it is saved as ticks only while IsBeingDelivered,
		/// otherwise as 0.
		/// </summary>
		private DateTime deliveryDate;

		/// <summary>
		/// Dirty flag checked by Save and cleared after each write.
		/// </summary>
		public bool hasChanges = false;

		private string currentDecalId;
		private string currentPartGroupId;

		public List<string> ownedDecals = new List<string>();
		public List<string> ownedPartGroups = new List<string>();

		public SubPartGroup fittedSubParts = new SubPartGroup();

		public int decalPromptCounter = 1;

		/// <summary>
		/// Cache behind the Data property.
		/// </summary>
		private CarData data;

		public string customPlateText;

		public bool isNew;
		public bool deliveryWasActive;
		public bool reportToAnalytics;

	    public BestTimePair bestTime = new BestTimePair();
		
		/// <summary>
		/// Cached simulated time from GetParams; null means GetSimdQuarterTime must recompute it.
		/// </summary>
		public int? simdQuarterTime;

		public int DeliverySeconds
		{
			get
			{
				// Remaining seconds, clamped so an elapsed date gives 0; e.g. 90.7 s left yields
				// 90, and a date in the past yields 0.
				float clamppedSeconds = Mathf.Clamp((float)(deliveryDate - DateTimeStore.Now).TotalSeconds, 0, int.MaxValue);
				return Mathf.FloorToInt(clamppedSeconds);
			}
			set 
			{
				// Setting 0 puts the end at the current time, which ends the delivery at once.
				deliveryDate = DateTimeStore.Now.AddSeconds(value);
			}
		}

		public bool IsBeingDelivered
		{
			get { return DeliverySeconds > 0; }
		}

		public CarData Data 
		{
			get 
			{
				if (data == null) {
					// Fetched from CarManager on first access and then reused, so it reflects
					// carId as it was at that moment.
					data = CarManager.Instance.GetCar(carId);
				}
				return data;
			}
		}

	    public PlayerCar()
		{
			Init();
		}

		public PlayerCar(string savedCarData)
		{
			Init();
			// With an empty string and no id, LoadFromString changes nothing and the car keeps
			// carId "01".
			LoadFromString(savedCarData, string.Empty);
		}


		public PlayerCar(string savedCarData, string id)
		{
			Init();
			LoadFromString(savedCarData, id);
		}

		public void Init()
		{
			SetupUpgrades();
		}

		private void SetupUpgrades()
		{
			upgradeStatuses = new Dictionary<UpgradeType, CarUpgradeStatus>();
			// One fresh status per enum value; this must run before LoadUpgradeStatuses, which
			// only fills types already present.
			foreach (UpgradeType t in Enum.GetValues(typeof(UpgradeType))){
				upgradeStatuses.Add(t, new CarUpgradeStatus());
			}
		}

		public int GetRating()
		{
			CarData cd = Data;
			// Base rating plus sub-part rating plus each upgrade type's rating at its used level.
			int rating = cd.ratingBase + cd.GetSubPartRating(fittedSubParts);
			foreach (var pair in upgradeStatuses) {
				rating += cd.GetUpgradeRating(pair.Key, pair.Value.UsedLevel);
			}

			return rating;
		}

		/// <summary>
		/// Same sum as GetRating, except the given type is rated at overrideLevel instead of its
		/// used level; no state is changed.
		/// </summary>
		public int GetRating(UpgradeType overrideUpgradeType, int overrideLevel)
		{
			CarData cd = Data;
			int rating = cd.ratingBase + cd.GetSubPartRating(fittedSubParts);
			foreach (var pair in upgradeStatuses) {
				if (pair.Key == overrideUpgradeType) {
					rating += cd.GetUpgradeRating(pair.Key, overrideLevel);
				} else {
					rating += cd.GetUpgradeRating(pair.Key, pair.Value.UsedLevel);
				}
			}
			
			return rating;
		}

		public int GetMaxAvailableUpgradeStage(UpgradeType upgradeType)
		{
			CarUpgradeStatus status = upgradeStatuses[upgradeType];
			int level = status.UnlockedLevel;
			if (status.DeliverySeconds == 0) {
				// With no upgrade delivery pending, the next level is offered: unlocked 2 gives 3,
				// unlocked 5 stays 5, and a pending delivery keeps 2.
				level = Mathf.Clamp(level + 1, 0, 5);
			}
			return level;
		}

		public int GetUsedUpgradeStage(UpgradeType upgradeType)
		{
			return upgradeStatuses[upgradeType].UsedLevel;
		}

		public int GetMaxOwnedStage(UpgradeType upgradeType, bool withDelivered = true) 
		{
			// By default a level still in delivery counts as owned.
			if (withDelivered) return upgradeStatuses[upgradeType].UnlockedLevel;

			CarUpgradeStatus status = upgradeStatuses[upgradeType];
			int level = status.UnlockedLevel;
			if (status.DeliverySeconds != 0)
			{
				// A level still arriving is left out; e.g. unlocked 3 in delivery gives 2.
				level = Mathf.Clamp(level - 1, 0, 5);
			}
			return level;
		}

		public void SetOwnedUpgradeStage(UpgradeType upgradeType, int newLevel, bool forceNoDelivery = false)
		{
			upgradeStatuses[upgradeType].UnlockedLevel = newLevel;
			// newLevel indexes the upgrades array directly, so it must be a valid index in this
			// car's group for the type.
			Upgrade upgrade = Data.upgradeGroups[upgradeType].upgrades[newLevel];
			// A level with a delivery delay is only unlocked here; the used level is not raised
			// and the sim-time cache is kept, because the fitted stats have not changed.
			if (upgrade.HasDelivery() && !forceNoDelivery)
			{
				upgradeStatuses[upgradeType].SetDelivery(upgrade.deliveryDelay);
			}
			else 
			{
				upgradeStatuses[upgradeType].UsedLevel = newLevel;
				ResetSimdQuarterTime();
			}

		    if (newLevel == 5)
		    {
		        // Reported whether or not level 5 still waits for delivery.
		        AchievementManager.Instance.MaxLevelUpgradeBought(upgradeType);
		    }

			hasChanges = true;
			Save();
		}

		public void SetAllUpgrades(int level)
		{
			foreach (var pair in upgradeStatuses) {
				pair.Value.UnlockedLevel = level;
				pair.Value.UsedLevel = level;
			}
			ResetSimdQuarterTime();
			hasChanges = true;
			Save();
		}

		public void SetAllUpgrades(UpgradeVals upgradeVals)
		{
			foreach (var pair in upgradeStatuses) {
				pair.Value.UsedLevel = upgradeVals[pair.Key];
			}
			ResetSimdQuarterTime();
			hasChanges = true;
			Save();
		}

		public void SetUsedUpgradeStage(UpgradeType upgradeType, int newLevel)
		{
			upgradeStatuses[upgradeType].UsedLevel = newLevel;
			ResetSimdQuarterTime();
			hasChanges = true;
			Save();
		}

		public void SetUsedUpgradeStageToOwned(UpgradeType upgradeType)
		{
			upgradeStatuses[upgradeType].UsedLevel = upgradeStatuses[upgradeType].UnlockedLevel;
			ResetSimdQuarterTime();
			hasChanges = true;
			Save();
		}

		public void StartDelivery()
		{
			// Only marks the change; the write happens on the next Save call.
			DeliverySeconds = Data.deliveryTime;
			deliveryWasActive = true;
			hasChanges = true;
		}

		public void SkipDelivery()
		{
			DeliverySeconds = 0;
			deliveryWasActive = false;
			hasChanges = true;
			Save();
		}

		public bool IsUpgradeBeingDelivered(UpgradeType upgradeType, int level)
		{
			return upgradeStatuses[upgradeType].DeliverySeconds > 0;
		}

		public int UpgradeDeliverySeconds(UpgradeType upgradeType, int level)
		{
			return upgradeStatuses[upgradeType].DeliverySeconds;
		}

		public void SkipUpgradeDelivery(UpgradeType upgradeType)
		{
			upgradeStatuses[upgradeType].DeliverySeconds = 0;
			hasChanges = true;
			Save();
		}

		public bool CanAffordAnyUpgrade()
		{
			CarData cd = Data;
			bool canAfford = false;
			foreach (var pair in cd.upgradeGroups) {
				CarUpgradeStatus status = upgradeStatuses[pair.Key];
				// Only types below level 5 with no delivery in progress can be bought, and the
				// price checked is that of the next level.
				if (status.UnlockedLevel < 5 && !status.IsBeingDelivered)
				{
					Price price = cd.GetUpgrade(pair.Key, status.UnlockedLevel + 1).price;
					// Counts as affordable if either the cash price or the premium price can be
					// paid.
					if ( PlayerData.CanSpendCurrency(CurrencyType.Cash, price.Cash)
						|| PlayerData.CanSpendCurrency(CurrencyType.Premium, price.PremiumCurrency)
					) 
					{
						canAfford = true;
						break;
					}
				}
			}
			return canAfford;
		}

		public bool IsUpgradedToMax()
		{
			bool isMaxed = true;
			foreach (var pair in upgradeStatuses) {
				if ( pair.Value.UnlockedLevel != 5 ) isMaxed = false;
			}

			return isMaxed;
		}

		public CarParams GetParams()
		{
			CarParams p = new CarParams();
			p.SetColorId(currentColorId);
			p.id = carId;
			p.decalId = currentDecalId;
			p.decalColorId = currentDecalColorId;
			p.upgradeLevels = GetUsedUpgrades();
			p.subParts = fittedSubParts.Clone();
			p.partGroupId = currentPartGroupId;
			// Boosted whenever PlayerData.MechanicRaces is positive.
			p.isBoosted = PlayerData.MechanicRaces > 0;
			return p;
		}

		public StatGroup GetCurrentStats()
		{
			CarData cd = Data;
			StatGroup stats = cd.stats + cd.GetSubPartStats(fittedSubParts);
			foreach (var pair in upgradeStatuses) {
				// Upgrade stat changes add up level by level: a used level of 2 adds the changes
				// of levels 0, 1 and 2.
				for (int tempLevel = 0; tempLevel <= pair.Value.UsedLevel; tempLevel++) {
					stats += cd.upgradeGroups [pair.Key].upgrades [tempLevel].statChange;
				}
			}
			return stats;
		}

		public SubPartTemplate.Socket[] GetSubPartSockets(UpgradeType upgradeType)
		{
			return GameData.instance.subPartTemplate.GetSockets(upgradeType);
		}

		public bool IsSubPartSocketLocked(UpgradeType upgradeType, int socket)
		{
			// A socket unlocks once the owned level, counting a level still in delivery, reaches
			// the socket's required level.
			return GetMaxOwnedStage(upgradeType) < GetSubPartSockets(upgradeType)[socket].requiredLevel;
		}

		public SubPart GetFittedSubPart(UpgradeType upgradeType, int socket)
		{
			return Data.GetSubPart(fittedSubParts, upgradeType, socket);
		}

		public void FitSubPart(UpgradeType upgradeType, int socket, SubPart subPart)
		{
			fittedSubParts.SetPartRarity(upgradeType, socket, subPart.rarity);
			ResetSimdQuarterTime();
			Save(true);
		}

		public int[][] GetCurrentGearThresholds()
		{
			// The gearbox level is expected to be a GearboxUpgrade; the as-cast yields null for
			// any other Upgrade.
			GearboxUpgrade upgrade = Data.GetUpgrade(UpgradeType.Gearbox, GetUsedUpgradeStage(UpgradeType.Gearbox)) as GearboxUpgrade;
			return upgrade.GetThresholds();
		}

		public EngineProfile GetCurrentEngineProfile()
		{
			return Data.GetEngineProfile(GetUsedUpgradeStage(UpgradeType.Engine));
		}

		public UpgradeVals GetUsedUpgrades()
		{
			UpgradeVals vals = new UpgradeVals();
			foreach (var pair in upgradeStatuses) 
			{
				vals[pair.Key] = pair.Value.UsedLevel;
			}
			return vals;
		}

		public bool HasAnyNewUpgrades()
		{
			bool hasNewUpgrades = false;
			foreach (var pair in upgradeStatuses) {
				if (pair.Value.isNew) hasNewUpgrades = true;
			}
			return hasNewUpgrades;
		}

		public UpgradeType? GetNewUpgrade()
		{
			UpgradeType? newUpgrade = null;
			foreach (var pair in upgradeStatuses) {
				// If several types are new, the last one in dictionary enumeration order is
				// returned.
				if (pair.Value.isNew) newUpgrade = pair.Key;
			}
			return newUpgrade;
		}

		public void FitNewUpgrades()
		{
			foreach (var pair in upgradeStatuses) 
			{
				if (pair.Value.isNew)
				{
					// A new upgrade is fitted by raising its used level to the unlocked level.
					pair.Value.UsedLevel = pair.Value.UnlockedLevel;
					hasChanges = true;
				}
			}
			ResetSimdQuarterTime();
			Save();
		}

		/// <summary>
		/// Snapshot of one pending upgrade delivery: car id, upgrade type and the seconds left when
		/// it was taken.
		/// </summary>
		[System.Serializable]
		public class DeliveryGroup 
		{
			public string id;
			public UpgradeType type;
			public int time;

			public DeliveryGroup(string id, UpgradeType type, int time)
			{
				this.id = id;
				this.type = type;
				this.time = time;
			}

			public DeliveryGroup() {}

			public string GetNotifId()
			{
				return "upgnotif " + id + " " + type;
			}

			public override string ToString ()
			{
				return string.Format ("[DeliveryGroup: id={0}, type={1}, time={2}]", id, type, time);
			}
		}

		public void AddPendingDeliveriesTo(List<DeliveryGroup> pendingDeliveries)
		{
			foreach (var pair in upgradeStatuses)
			{
				if (pair.Value.IsBeingDelivered)
				{
					// The seconds are captured at call time and do not count down inside the
					// group.
					pendingDeliveries.Add(new DeliveryGroup(carId, pair.Key, pair.Value.DeliverySeconds));
				}
			}
		}

		public string GetCurrentDecalId()
		{
			return currentDecalId;
		}

		public string[] GetOwnedDecals()
		{
			return ownedDecals.ToArray();
		}

		public int GetOwnedDecalCount()
		{
			return ownedDecals.Count;
		}

		public CarDecalData GetDefaultDecal()
		{
			return Data.decals[0];
		}

		//Decal unlocked
		public void UnlockDecal(string id)
		{
			// Duplicate ids are ignored, and no save happens in that case.
			if (!ownedDecals.Contains(id))
			{
				ownedDecals.Add(id);
				Save(true);
			}
		}

		public void SetCurrentDecal(string id)
		{
			// Only an owned decal or the car's first decal is applied; the save is forced even
			// when the id is rejected.
			if (ownedDecals.Contains(id) || Data.decals[0].decalId == id)
			{
				currentDecalId = id;
			}
			Save(true);
		}

		public void SetCurrentDecalToDefault()
		{
			SetCurrentDecal(Data.decals[0].decalId);
		}

		public bool IsDecalOwned(string id)
		{
			return ownedDecals.Contains(id) || Data.decals[0].decalId == id;
		}

		public void SetColorId(int id)
		{
			currentColorId = id;
			Save(true);
		}

		public void SetDecalColorId(int id)
		{
			currentDecalColorId = id;
			Save(true);
		}

		public CarColorPreset GetColor()
		{
			return CarManager.Instance.GetColor(currentColorId);
		}

		public void SetCustomPlateText(string text)
		{
			customPlateText = text;
			Save(true);
		}

		public bool NeedsCustomization()
		{
			// True when the player owns no decals and the car offers more than the first decal.
			return (GetOwnedDecalCount() == 0 && Data.decals.Length > 1);
		
		}

		public string GetDefaultPartGroupId()
		{
			return Data.GetDefaultPartGroupId ();
		}

		public string GetCurrentPartGroupId()
		{
			return currentPartGroupId;
		}

		public bool IsPartGroupOwned(string id) 
		{
			// The default part group always counts as owned, even if it is not in the list.
			return ownedPartGroups.Contains(id) || id == GetDefaultPartGroupId();
		}

		public void UnlockPartGroup(string id)
		{
			ownedPartGroups.Add(id);
			Save(true);
		}

		public void SetCurrentPartGroup (string id) {
			currentPartGroupId = id;
			Save (true);
		}

		public void SetCurrentPartGroupToDefault()
		{
			// Cars without part groups keep their current id.
			if (Data.HasPartGroups()) {
				SetCurrentPartGroup(GetDefaultPartGroupId());
			}
		}

		public int GetSimdQuarterTime() 
		{
			if (!simdQuarterTime.HasValue)
			{
				// Computed from the current params on the first request after a reset, then
				// reused.
				simdQuarterTime = GetParams().GetSimTime(false);
			}
			
			return simdQuarterTime.Value;
		}

		private void ResetSimdQuarterTime()
		{
			simdQuarterTime = null;
		}

		public bool TrySettingBestTime(RaceDistance distance, int time)
		{
			// Written only when the time became a new best.
			bool result = bestTime.TrySetBest(distance, time);
			if (result)
			{
				Save(true);
			}
			return result;
		}

		public static PlayerCar Load(string id)
		{
			// If the stored string is empty, the id still produces an owned car with the none
			// decal.
			return new PlayerCar(SaveManager.Instance.GetString(GetPrefsKey(id)), id);
		}

		private void LoadFromString(string savedCarData, string id = "")
		{
			if (!string.IsNullOrEmpty(savedCarData))
			{
				// Field order: 0 version, 1 id, 2 owned, 3 color, 4 upgrades, 5 delivery ticks, 6
				// decal, 7 owned decals, 8 decal color, 9 owned part groups, 10 part group, 11
				// best times, 12 sub-parts, 13 plate text.
				string[] data = savedCarData.Split(new[] { SaveSeparator }, 14);
				carId = data[1];
				owned = data[2] == "1";
				currentColorId = int.Parse(data[3]);
				LoadUpgradeStatuses(data[4]);

				// "0" means no delivery; the date is then set to now, so DeliverySeconds reads 0.
				bool isBeingDelivered = data[5] != "0";
				deliveryDate = isBeingDelivered ?  new DateTime(long.Parse(data[5])) : DateTimeStore.Now;
				// A delivery whose end had already passed when loaded marks the car as new and
				// flags it for analytics reporting.
				if (isBeingDelivered && DeliverySeconds <= 0) {
					isNew = true;	
					reportToAnalytics = true;
				}

				currentDecalId = data[6];

				ownedDecals = !string.IsNullOrEmpty(data[7]) ? new List<string>(data[7].Split(UpgradeSaveSeparator)) : new List<string>();
				currentDecalColorId = int.Parse(data[8]);

				ownedPartGroups = !string.IsNullOrEmpty(data[9]) ? new List<string>(data[9].Split(UpgradeSaveSeparator)) : new List<string>();
				currentPartGroupId = data[10];
				
				// An empty field keeps the default BestTimePair.
				if (!string.IsNullOrEmpty(data[11]))
				    bestTime = new BestTimePair(data[11]);

				// Strings with 12 or 13 fields keep the default sub-parts and plate text; fields
				// up to index 11 are read in every case.
				if (data.Length > 13) {
					LoadSubParts(data[12]);
					customPlateText = data[13];
				}
			}
			else if (!string.IsNullOrEmpty(id))
			{
				carId = id;
				owned = true;
				currentDecalId = DecalData.NoneId;
			}
		}

		private void LoadUpgradeStatuses(string saveString)
		{
			string[] vals = saveString.Split(UpgradeSaveSeparator);
			// Tokens come in type and status pairs, with the type written as the enum's integer;
			// types not in the dictionary are skipped.
			for (int i = 0; i < vals.Length; i += 2) {
				UpgradeType type = (UpgradeType)int.Parse(vals[i]);
				if (upgradeStatuses.ContainsKey(type)) {
					upgradeStatuses[type].Load(vals[i + 1]);
				}
			}
		}

		public void Save(bool force = false)
		{
			if (hasChanges || force) {
				SaveManager.Instance.SetString(GetPrefsKey(), GetSaveString());
				hasChanges = false;
			}
		}

		public string GetSaveString()
		{
			StringBuilder sb = new StringBuilder();
			
			// version
			sb.Append(SaveVersion).Append(SaveSeparator);
			// car id
			sb.Append(carId).Append(SaveSeparator);
			// owned
			sb.Append(owned.ToBit()).Append(SaveSeparator);
			// color id
			sb.Append(currentColorId).Append(SaveSeparator);
			// upgrades
			AppendUpgradeStatuses(sb);
			// AppendUpgradeStatuses ends without a separator, so the field separator is added
			// here.
			sb.Append(SaveSeparator);
			// delivery date
			sb.Append((IsBeingDelivered ? deliveryDate.Ticks : 0)).Append(SaveSeparator);
			// decal id
			sb.Append(currentDecalId).Append(SaveSeparator);
			// An empty list writes an empty field, which LoadFromString reads back as an empty
			// list.
			if (ownedDecals.Count > 0)
			{
				for (int i = 0; i < ownedDecals.Count; i++) {
					sb.Append(ownedDecals[i]).Append(UpgradeSaveSeparator);
				}
				sb.RemoveLast();
			}
			sb.Append(SaveSeparator);
			// decal color id
			sb.Append(currentDecalColorId).Append(SaveSeparator);
			if (ownedPartGroups.Count > 0)
			{
				for (int i = 0; i < ownedPartGroups.Count; i++) {
					sb.Append(ownedPartGroups[i]).Append(UpgradeSaveSeparator);
				}
				sb.RemoveLast();
			}
			sb.Append(SaveSeparator);
			sb.Append(currentPartGroupId).Append(SaveSeparator);

			sb.Append(bestTime.ToSaveString()).Append(SaveSeparator);
			// fitted sub-parts, then the plate text (last: it may hold any character)
			AppendSubParts(sb);
			// The plate text goes last with no trailing separator; a null text appends nothing and
			// so reads back as an empty string.
			sb.Append(SaveSeparator).Append(customPlateText);
			return sb.ToString();
		}

		private void AppendUpgradeStatuses(StringBuilder builder)
		{
			if (upgradeStatuses.Count <= 0) return;

			foreach (var pair in upgradeStatuses) 
			{
				// Each entry is written as the type number, a comma, the status text and a comma,
				// matching the pairs LoadUpgradeStatuses reads.
				builder.Append((int)pair.Key).Append(UpgradeSaveSeparator).AppendExtended(pair.Value).Append(UpgradeSaveSeparator);
			}
			builder.RemoveLast();
		}

		// One digit (the rarity) per socket, five sockets per upgrade, the upgrades in their enum order.
		private void AppendSubParts(StringBuilder builder)
		{
			foreach (UpgradeType type in Enum.GetValues(typeof(UpgradeType))) {
				// MaxSlot is inclusive, so each type writes MaxSlot + 1 digits.
				for (int socket = 0; socket <= SubPart.MaxSlot; socket++) {
					builder.Append((int)fittedSubParts.GetPartRarity(type, socket));
				}
				builder.Append(UpgradeSaveSeparator);
			}
			builder.RemoveLast();
		}

		private void LoadSubParts(string saveString)
		{
			string[] vals = saveString.Split(UpgradeSaveSeparator);
			Array types = Enum.GetValues(typeof(UpgradeType));
			for (int i = 0; i < vals.Length && i < types.Length; i++) {
				for (int socket = 0; socket < vals[i].Length; socket++) {
					// Each character becomes a rarity by subtracting '0', so a socket holds one
					// digit; groups beyond the enum count are ignored, and sockets beyond a
					// group's length keep their values.
					fittedSubParts.SetPartRarity((UpgradeType)types.GetValue(i), socket, (SubPartRarity)(vals[i][socket] - '0'));
				}
			}
		}

    public string GetNotifId()
    {
      // No separator between the prefix and the id, unlike DeliveryGroup.GetNotifId.
      return "carnotif" + carId;
    }
		
		public string GetPrefsKey()
		{
			// Must match GetPrefsKey(string) so that Load finds what Save wrote.
			return BasePrefsKey + carId;
		}

		public static string GetPrefsKey(string id)
		{
			return BasePrefsKey + id;
		}

		public static string GetTag()
		{
			return "[PlayerCar] ";
		}

		public static string GetTag(string index)
		{
			return "[PlayerCar (" + index + ")] ";
		}
	}
