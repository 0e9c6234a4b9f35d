/*
 * Builds and manages the items of one map tier from its RaceTier data. Init must supply the
 * MapPane before presses arrive, and CreateItems must run before Refresh or any press, because
 * both read tierData. Each item is parented under itemsAnchor, wired back to this tier, and stored
 * by its type. Refresh then sets each item's visibility and clickability from global unlock state.
 * Presses come back through ItemPressed and go to the MapPane, the mechanic or versus screens, or
 * a boss-requirement popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapTier : MonoBehaviour
{
    private const string MechanicPrefabPath = "Prefabs/MapItems/MechanicItem";
    private const string VersusPrefabPath = "Prefabs/MapItems/VersusMapItem";

	private MapPane control;
	 
    public Transform itemsAnchor;
    /// <summary>
    /// One item per type. Dictionary.Add throws on a duplicate type, so calling CreateItems twice
    /// on the same tier fails.
    /// </summary>
    private Dictionary<MapItem.Type, MapItem> items = new Dictionary<MapItem.Type, MapItem>();

    private RaceTier tierData;

	public void Init(MapPane control) {
		this.control = control;
	}

	/// <summary>
	/// A race item is made only for a group that is present. The mechanic and versus items are
	/// always made, so the Versus lookup in Refresh always finds its item.
	/// </summary>
	public void CreateItems(RaceTier tierData) {
		this.tierData = tierData;
		if (tierData.bossRaceGroup != null) {
			CreateRaceItem<BossRaceData>(MapItem.Type.RaceBoss, tierData.bossRaceGroup);
		}
		if (tierData.zoneRaceGroup != null) {
			CreateRaceItem<ZoneRaceData>(MapItem.Type.RaceZone, tierData.zoneRaceGroup);
		}
		if (tierData.influenceRaceGroup != null) {
			CreateRaceItem<InfluenceRaceData>(MapItem.Type.RaceInfluence, tierData.influenceRaceGroup);
		}
        if (tierData.dailyRaceGroup != null) {
            CreateRaceItem<DailyRaceData>(MapItem.Type.RaceDaily, tierData.dailyRaceGroup);
        }
        if (tierData.modifiedGroup != null) {
            CreateRaceItem<ModifiedRaceData>(MapItem.Type.RaceModified, tierData.modifiedGroup);
        }
		if (tierData.limitedRaceGroup != null) {
			CreateRaceItem<LimitedRaceData>(MapItem.Type.RaceLimited, tierData.limitedRaceGroup);
		}
		if (tierData.masterRaceGroup != null) {
			CreateRaceItem<MasterRaceData>(MapItem.Type.RaceMaster, tierData.masterRaceGroup);
		}
        
        CreateMechanic(tierData.mechanicPosition, tierData.mechanicUnlocked, tierData.mechanicScale);
        // Passing true means the versus item is never hidden here. Refresh decides its visibility
        // from VersusManager.
        CreateVersus(tierData.versusPosition, true, tierData.versusScale);

        Refresh();
	}

    /// <summary>
    /// T is passed through unchanged to the item's Setup. The boss item is the only race item not
    /// scaled by mapScale. The Mechanic and Versus types match no case and create nothing.
    /// </summary>
    private void CreateRaceItem<T>(MapItem.Type type, RaceGroup<T> raceGroup) where T : RaceData, new()
	{
        switch (type) {
            case MapItem.Type.RaceBoss:
                var bossItem = BossRaceMapItem.Create();
                this.AddItem(bossItem);
                bossItem.Setup<T>(raceGroup);
                if (!raceGroup.isUnlocked) bossItem.SetActive(false);
                break;
            case MapItem.Type.RaceInfluence:
                var influenceItem = RankingRaceMapItem.Create();
                this.AddItem(influenceItem);
                influenceItem.Setup<T>(raceGroup);
                influenceItem.transform.localScale = new Vector3(raceGroup.mapScale, raceGroup.mapScale, raceGroup.mapScale);
                influenceItem.SetMultiplayer();
                if (!raceGroup.isUnlocked) influenceItem.SetActive(false);
                break;
            case MapItem.Type.RaceZone:
                var zoneItem = StreetRaceMapItem.Create();
                this.AddItem(zoneItem);
                zoneItem.Setup<T>(raceGroup);
                zoneItem.transform.localScale = new Vector3(raceGroup.mapScale, raceGroup.mapScale, raceGroup.mapScale);
                zoneItem.SetMultiplayer();
                if (!raceGroup.isUnlocked) zoneItem.SetActive(false);
                break;
            case MapItem.Type.RaceModified:
            case MapItem.Type.RaceDaily:
            case MapItem.Type.RaceLimited:
            case MapItem.Type.RaceMaster:
                // These four types share one creation path. Of the four, only the daily item gets
                // no SetMultiplayer call.
                var item = RaceMapItem.Create(type);
                this.AddItem(item);
                item.Setup<T>(raceGroup);
                item.transform.localScale = new Vector3(raceGroup.mapScale, raceGroup.mapScale, raceGroup.mapScale);
                if (type == MapItem.Type.RaceLimited || type == MapItem.Type.RaceModified || type == MapItem.Type.RaceMaster)
                    item.SetMultiplayer();
                if (!raceGroup.isUnlocked) item.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Parenting under itemsAnchor is what lets SetLocked hide every item at once. The roller is
    /// the nearest MapTierList above this tier.
    /// </summary>
    private void AddItem(MapItem item) {
        item.transform.parent = itemsAnchor;
        item.SetControl(this);
        items.Add(item.type, item);
        item.SetRoller(GetComponentInParent<MapTierList>());
    }

    /// <summary>
    /// Returns null when the type is absent or when the stored item is not a RaceMapItem. GetItem
    /// below throws KeyNotFoundException instead.
    /// </summary>
    public RaceMapItem GetRaceItem(MapItem.Type type) {
        if (!items.ContainsKey(type))
            return null;
        return items[type] as RaceMapItem;
    }

    public MapItem GetItem(MapItem.Type type) {
        return items[type];
    }

    private void CreateMechanic(Vector2 position, bool unlocked, float scale)
    {
        var item = CreationHelper.Spawn<MapItem>(MechanicPrefabPath, Vector3.zero);
        AddItem(item);
        // Position is set after parenting, so it is read in itemsAnchor's space.
        item.transform.localPosition = new Vector3(position.x, position.y, 0);
        item.transform.localScale = new Vector3(scale, scale, scale);
        if (!unlocked)
            item.SetActive(false);
    }

    private void CreateVersus(Vector2 position, bool unlocked, float scale)
    {
        var item = CreationHelper.Spawn<MapItem>(VersusPrefabPath, Vector3.zero);
        item.nameDisplay.RefreshWithId("versus_mode");
        AddItem(item);
        item.transform.localPosition = new Vector3(position.x, position.y, 0);
        item.transform.localScale = new Vector3(scale, scale, scale);
    }

	/// <summary>
	/// Hides the whole anchor, so each item keeps its own active flag for when the tier unlocks.
	/// </summary>
	public void SetLocked(bool locked) {
		itemsAnchor.gameObject.SetActive(!locked);
    }

    public void ItemPressed(MapItem item) {
        switch (item.type) {
            case MapItem.Type.RaceInfluence:
            case MapItem.Type.RaceBoss:
            case MapItem.Type.RaceZone:
            case MapItem.Type.RaceModified:
            case MapItem.Type.RaceDaily:
            case MapItem.Type.RaceLimited:
            case MapItem.Type.RaceMaster:
                control.PlayerSelectedRace(item as RaceMapItem);
                break;
            case MapItem.Type.Mechanic:
                MenuControl.instance.ShowMechanic(MechanicPane.Mode.Race);
                break;
            case MapItem.Type.Versus:
                // Versus opens only when this tier's mode is unlocked. Otherwise the item stays
                // pressable and shows which boss is required.
                if (VersusManager.Instance.IsModeUnlocked(tierData.Tier))
                    MenuControl.instance.ShowVersus(tierData.Tier);
                else
                    ShowRequiredBossPopup();
                break;
        }
    }

	/// <summary>
	/// A tier is locked when its number exceeds the unlocked tier. Example: with UnlockedTier 3,
	/// tier 4 is hidden.
	/// </summary>
	public void Refresh() {
        SetLocked(tierData.Tier > RaceManager.Instance.UnlockedTier);
        MapItem dailyItem;
        if (items.TryGetValue(MapItem.Type.RaceDaily, out dailyItem)) {
            // The daily item stays clickable even when grayed out because DailyManager reports no
            // race available.
            dailyItem.SetClickable(true);
            dailyItem.SetGrayedOut(!DailyManager.Instance.CanRace());
        }
        var debugUnlockRaces = RaceManager.Instance.debugUnlockRaces;
        // The modified race appears only with the debug flag, or with the global unlock plus a
        // completed boss group on this tier. It is clickable only while its group can race.
        var modifiedUnlocked = debugUnlockRaces || (RaceManager.Instance.IsModifiedUnlocked() && tierData.bossRaceGroup != null && tierData.bossRaceGroup.IsCompleted());
        if (items.ContainsKey(MapItem.Type.RaceModified)) {
            items[MapItem.Type.RaceModified].SetActive(modifiedUnlocked);
            if (modifiedUnlocked)
                items[MapItem.Type.RaceModified].SetClickable(tierData.modifiedGroup.CanRace());
        }
        var limitedUnlocked = debugUnlockRaces || RaceManager.Instance.IsLimitedUnlocked();
        if (items.ContainsKey(MapItem.Type.RaceLimited))
            items[MapItem.Type.RaceLimited].SetActive(limitedUnlocked);

        if (items.ContainsKey(MapItem.Type.RaceZone))
            items[MapItem.Type.RaceZone].Refresh();

        // Master races appear once the unlocked tier is 6 or more. Showing one hides this tier's
        // boss item, and nothing here shows the boss again.
        var masterUnlocked = RaceManager.Instance.UnlockedTier > 5;
        if (items.ContainsKey(MapItem.Type.RaceMaster)) {
            items[MapItem.Type.RaceMaster].SetActive(masterUnlocked);
            if (masterUnlocked && items.ContainsKey(MapItem.Type.RaceBoss))
                items[MapItem.Type.RaceBoss].SetActive(false);
        }

        var modeEnabled = VersusManager.Instance.modeEnabled;
        var versusItem = items[MapItem.Type.Versus];
        if (modeEnabled) {
            var isUnlocked = VersusManager.Instance.IsModeUnlocked(tierData.Tier);
            versusItem.SetGrayedOut(!isUnlocked);
            // The versus item stays clickable while grayed out so a press can show the requirement
            // popup.
            versusItem.SetClickable(true);
            versusItem.SetActive(true);
        } else {
            versusItem.SetActive(false);
        }
	}

    /// <summary>
    /// The state string is ignored. Any connection change reapplies the multiplayer state.
    /// </summary>
    private void ConnectionState(string state) {
        RefreshMultiplayerStatus();
    }

    /// <summary>
    /// The boss and daily items are left out, matching the items that CreateRaceItem marks as
    /// multiplayer.
    /// </summary>
    public void RefreshMultiplayerStatus() {
        var item = GetRaceItem(MapItem.Type.RaceInfluence);
        if (item != null) item.SetMultiplayer();
        item = GetRaceItem(MapItem.Type.RaceZone);
        if (item != null) item.SetMultiplayer();
        item = GetRaceItem(MapItem.Type.RaceLimited);
        if (item != null) item.SetMultiplayer();
        item = GetRaceItem(MapItem.Type.RaceModified);
        if (item != null) item.SetMultiplayer();
        item = GetRaceItem(MapItem.Type.RaceMaster);
        if (item != null) item.SetMultiplayer();
    }

    /// <summary>
    /// Fills the popup with the required boss's picture and name sprite for this tier, after
    /// pushing it and calling Init.
    /// </summary>
    private void ShowRequiredBossPopup() {
        var bossRace = VersusManager.Instance.GetRequiredBossRace(tierData.Tier);
        var popup = CreationHelper.Spawn<BossRequirementPopup>("Prefabs/Popups/BossReqPopup", PopupManager.popupPosition);
        PopupManager.PushPopup(popup);
        popup.Init();
        popup.HideLabel();
        popup.SetBody("to_unlock_this_mode_vs");
        popup.SetPic(bossRace.picIdOverride);
        popup.SetBossNamePic(MenuSprites.GetCharacterNameSprite(bossRace.picIdOverride));
        popup.SetButtons(new PopupButtonParams(PopupButton.Variant.Green, null, true, "popup_ok"));
    }
}
