/*
 * Owns the player's car list and current car, and saves both in one string together with the first
 * bought car id. It raises events when an upgrade is bought, a car is customized, a car arrives or
 * a blueprint is received. Init prepares every CarData and the sub-part list before Load rebuilds
 * the owned cars by id through PlayerCar.Load. Update watches deliveries: it fires the delivered
 * event when a car's delivery ends and flags finished upgrade deliveries as new. Unless
 * suppressAutomaticFitting is set, it also fits new upgrades. Purchases, tier-based car choice and
 * pre-race upgrade snapshots also live here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CarManager : MonoSingleton<CarManager>
{
    private const string PrefsKey = "CM";
    private const char SaveSeparator = ';';
    private const char IdSeparator = ',';

    /// <summary>
    /// Owned cars in purchase order. Save stores only their ids.
    /// </summary>
    private readonly List<PlayerCar> playerCars = new List<PlayerCar>();
    private string currentPlayerCarId = string.Empty;

    public string firstBoughtCar = string.Empty;

    public bool suppressAutomaticFitting;

    public List<SubPart> subParts = new List<SubPart>();

    public static event Action PlayerCarUpgradePurchasedEvent;
    public static event Action PlayerCarCustomizedEvent;
    public static event Action<PlayerCar> PlayerCarDeliveredEvent;
    public static event Action BlueprintReceivedEvent;

    /// <summary>
    /// Upgrade deliveries still running, which Update watches and removes as each one finishes.
    /// </summary>
    private readonly List<PlayerCar.DeliveryGroup> pendingUpgrades = new List<PlayerCar.DeliveryGroup>();
    /// <summary>
    /// Snapshot taken by RecordPreRaceUpgrades and used by RestorePreRaceUpgrades.
    /// </summary>
    private string preRaceCarId;
    private UpgradeVals preRaceUpgrades;

    protected override void Init()
    {
        base.Init();
        SetParent(PersistentAnchor.Get());
        foreach (CarData car in GameData.instance.cars)
            car.Init();
        foreach (SubPart part in GameData.instance.subParts) {
            // The inventory id is set before the part is added, so GetSubPart can match on it.
            part.invId = SubPart.GenerateInvId(part);
            subParts.Add(part);
        }
        Load();
    }

    public void Load()
    {
        // Cleared first so a second Load does not duplicate cars. An empty save leaves no cars but
        // keeps the current and first ids held before.
        playerCars.Clear();
        pendingUpgrades.Clear();
        string saved = SaveManager.Instance.GetString(PrefsKey);
        if (string.IsNullOrEmpty(saved))
            return;

        // Parses "current;first;ids". For "a;a;a,b" that gives current car a, first car a and two
        // owned cars, while an empty id list gives no cars.
        string[] parts = saved.Split(SaveSeparator);
        currentPlayerCarId = parts[0];
        firstBoughtCar = parts[1];
        foreach (string id in parts[2].Split(new[] { IdSeparator }, StringSplitOptions.RemoveEmptyEntries))
            playerCars.Add(PlayerCar.Load(id));
        foreach (PlayerCar car in playerCars) {
            // Remembers an active delivery so Update can notice when it ends and raise the
            // delivered event.
            car.deliveryWasActive = car.IsBeingDelivered;
            car.AddPendingDeliveriesTo(pendingUpgrades);
        }
    }

    private void Save()
    {
        var ids = playerCars.ConvertAll(c => c.carId);
        // Car ids are joined by ',' after the current and first ids, in the layout Load expects.
        SaveManager.Instance.SetString(PrefsKey, currentPlayerCarId + SaveSeparator + firstBoughtCar + SaveSeparator + string.Join(IdSeparator.ToString(), ids));
    }

    public CarData GetCar(string id)
    {
        return Array.Find(GameData.instance.cars, c => c.id == id);
    }

    public CarColorPreset GetColor(int colorId)
    {
        CarColorPreset[] colors = GameData.instance.colors;
        // Out-of-range ids are clamped: with 10 presets, -3 gives the first and 99 gives the last.
        return colors[Mathf.Clamp(colorId, 0, colors.Length - 1)];
    }

    public Color GetDecalColor(int decalColorId)
    {
        Color[] colors = GameData.instance.decalColors;
        // Clamped the same way as GetColor.
        return colors[Mathf.Clamp(decalColorId, 0, colors.Length - 1)];
    }

    public CarPartGroupData GetPartGroup(string carId, string partGroupId)
    {
        return Array.Find(GetCar(carId).partGroups, p => p.id == partGroupId);
    }

    public string CurrentPlayerCarId
    {
        get { return currentPlayerCarId; }
        // Every assignment saves, even when the value is unchanged.
        set
        {
            currentPlayerCarId = value;
            Save();
        }
    }

    public PlayerCar CurrentPlayerCar
    {
        get { return GetPlayerCar(currentPlayerCarId); }
    }

    public CarData CurrentPlayerCarData
    {
        get { return GetCar(currentPlayerCarId); }
    }

    public int CurrentPlayerCarTier
    {
        // Falls back to tier 1 when no owned car matches the current id.
        get { return CurrentPlayerCar != null ? CurrentPlayerCarData.tier : 1; }
    }

    public PlayerCar GetPlayerCar(string id)
    {
        return playerCars.Find(c => c.carId == id);
    }

    public PlayerCar[] GetPlayerCars()
    {
        return playerCars.ToArray();
    }

    public int GetPlayerCarCount()
    {
        return playerCars.Count;
    }

    public bool IsCarOwned(string id)
    {
        return GetPlayerCar(id) != null;
    }

    public bool PlayerHasAnyCars()
    {
        return playerCars.Count > 0;
    }

    public PlayerCar[] GetPlayerCarsByTier(int tier)
    {
        return playerCars.FindAll(c => c.Data.tier == tier).ToArray();
    }

    public int GetPlayerCarCountForTiers(int[] tiers)
    {
        return playerCars.FindAll(c => Array.IndexOf(tiers, c.Data.tier) >= 0).Count;
    }

    public string GetBestPlayerCarForTiers(int[] tiers)
    {
        PlayerCar best = null;
        foreach (PlayerCar car in playerCars) {
            // Cars still being delivered are skipped, and on equal ratings the earlier car in the
            // list is kept. Null is returned when no car fits.
            if (Array.IndexOf(tiers, car.Data.tier) >= 0 && !car.IsBeingDelivered && (best == null || car.GetRating() > best.GetRating()))
                best = car;
        }
        return best != null ? best.carId : null;
    }

    public void SelectBestPlayerCarForTiers(int[] tiers)
    {
        string id = GetBestPlayerCarForTiers(tiers);
        // Leaves the selection unchanged when no car fits.
        if (!string.IsNullOrEmpty(id))
            CurrentPlayerCarId = id;
    }

    public SubPart GetSubPart(string invId)
    {
        return subParts.Find(p => p.invId == invId);
    }

    public BlueprintData GetBlueprintData(int id)
    {
        return Array.Find(GameData.instance.blueprints, b => b.id == id);
    }

    public BlueprintData GetBlueprintData(Func<BlueprintData, bool> match)
    {
        return Array.Find(GameData.instance.blueprints, b => match(b));
    }

    public CarData[] GetCars(Func<CarData, bool> match, bool excludeOwned)
    {
        return Array.FindAll(GameData.instance.cars, c => match(c) && !(excludeOwned && IsCarOwned(c.id)));
    }

    public void AddBlueprint(string invId)
    {
        PlayerData.AddItem(invId, 1);
        if (BlueprintReceivedEvent != null)
            BlueprintReceivedEvent();
    }

    public int GetBlankBlueprintCount()
    {
        int count = 0;
        // Sums quantities over all inventory items that map to a blueprint with no car id.
        foreach (Game.Item item in Array.FindAll(PlayerData.GetItems(), i => IsBlankBlueprint(i.id)))
            count += item.quantity;
        return count;
    }

    public bool TrySpendingBlankBlueprints(int count)
    {
        // The total is checked first, so nothing is spent unless the whole count is covered.
        if (GetBlankBlueprintCount() < count)
            return false;
        foreach (Game.Item item in Array.FindAll(PlayerData.GetItems(), i => IsBlankBlueprint(i.id))) {
            // Takes from items in order: stacks of 2 and 5 with count 4 spend 2, then 2. Later
            // items are still visited with a spend of 0.
            int spent = Math.Min(item.quantity, count);
            PlayerData.AddItem(item.id, -spent);
            count -= spent;
        }
        return true;
    }

    private bool IsBlankBlueprint(string invId)
    {
        BlueprintData blueprint = GetBlueprintData(b => b.invId == invId);
        return blueprint != null && string.IsNullOrEmpty(blueprint.carId);
    }

    public PlayerCar BuyCar(string id, bool skipDelivery = false)
    {
        PlayerCar car = PlayerCar.Load(id);
        // Only cars with a positive delivery time start a delivery, and skipDelivery bypasses it.
        if (!skipDelivery && car.Data.deliveryTime > 0)
            car.StartDelivery();
        car.Save(true);
        playerCars.Add(car);
        if (string.IsNullOrEmpty(firstBoughtCar))
            firstBoughtCar = id;
        PlayerData.AddXP(car.Data.xpForBuying);
        // A car still in delivery becomes current only when there is no current car. Otherwise the
        // list is saved without switching, and since the setter saves too, both branches persist
        // the new car.
        if (CurrentPlayerCar == null || !car.IsBeingDelivered)
            CurrentPlayerCarId = id;
        else
            Save();
        return car;
    }

    public void BuyUpgrade(PlayerCar car, UpgradeType type)
    {
        // Buys the stage after the highest owned one, so owned stage 2 buys stage 3.
        int level = car.GetMaxOwnedStage(type) + 1;
        car.SetOwnedUpgradeStage(type, level);
        // Upgrades that are delivered rather than instant are queued, so Update can flag them new
        // when they arrive.
        if (car.IsUpgradeBeingDelivered(type, level))
            pendingUpgrades.Add(new PlayerCar.DeliveryGroup(car.carId, type, car.UpgradeDeliverySeconds(type, level)));
        PlayerData.AddXP(car.Data.GetUpgrade(type, level).xp);
        if (PlayerCarUpgradePurchasedEvent != null)
            PlayerCarUpgradePurchasedEvent();
    }

    public void PlayerCarCustomized()
    {
        if (PlayerCarCustomizedEvent != null)
            PlayerCarCustomizedEvent();
    }

    public void RecordPreRaceUpgrades()
    {
        PlayerCar car = CurrentPlayerCar;
        // With no current car the id becomes null and the earlier upgrade snapshot is left as it
        // was.
        preRaceCarId = car != null ? car.carId : null;
        if (car != null)
            preRaceUpgrades = car.GetUsedUpgrades();
    }

    public void RestorePreRaceUpgrades()
    {
        PlayerCar car = GetPlayerCar(preRaceCarId);
        if (car != null)
            car.SetAllUpgrades(preRaceUpgrades);
        // Cleared so the snapshot is applied for one recorded race only.
        preRaceCarId = null;
    }

    public void LowerUpgradesToRating(PlayerCar car, int maxRating)
    {
        CarData data = car.Data;
        UpgradeVals levels = car.GetUsedUpgrades();
        // Greedy: while the upgrade rating plus the fitted sub-part rating exceeds maxRating, it
        // lowers by one the upgrade whose top stage adds the least. If Engine's top stage adds 5
        // and Tires' adds 2, Tires drops first, and ties go to the earlier UpgradeType.
        while (data.GetUpgradedRating(levels) + data.GetSubPartRating(car.fittedSubParts) > maxRating) {
            UpgradeType? cheapest = null;
            int cheapestLoss = int.MaxValue;
            foreach (UpgradeType type in Enum.GetValues(typeof(UpgradeType))) {
                // Upgrades at level 0 cannot be lowered further.
                if (levels[type] == 0)
                    continue;
                int loss = data.GetUpgradeRating(type, levels[type]) - data.GetUpgradeRating(type, levels[type] - 1);
                if (loss < cheapestLoss) {
                    cheapest = type;
                    cheapestLoss = loss;
                }
            }
            // All upgrades are at 0, so sub-parts alone exceed the cap. Stopping here ends the
            // loop instead of spinning.
            if (cheapest == null)
                break;
            levels[cheapest.Value]--;
        }
        // The lowered levels are applied once, after the loop.
        car.SetAllUpgrades(levels);
    }

    private void Update()
    {
        // Iterates a copy, so a handler that changes the car list does not break the loop.
        foreach (PlayerCar car in playerCars.ToArray()) {
            if (car.deliveryWasActive && !car.IsBeingDelivered) {
                car.deliveryWasActive = false;
                car.isNew = true;
                if (PlayerCarDeliveredEvent != null)
                    PlayerCarDeliveredEvent(car);
            }
        }
        // Walks backwards so RemoveAt does not skip the entry after a removed one.
        for (int i = pendingUpgrades.Count - 1; i >= 0; i--) {
            PlayerCar car = GetPlayerCar(pendingUpgrades[i].id);
            CarUpgradeStatus status = car.upgradeStatuses[pendingUpgrades[i].type];
            if (!status.IsBeingDelivered) {
                status.isNew = true;
                pendingUpgrades.RemoveAt(i);
            }
        }
        // While fitting is suppressed, isNew flags stay set and are fitted on a later Update
        // without suppression.
        if (suppressAutomaticFitting)
            return;
        foreach (PlayerCar car in playerCars) {
            foreach (var pair in car.upgradeStatuses) {
                // isNew is cleared before fitting, so each new upgrade is fitted once.
                if (pair.Value.isNew) {
                    pair.Value.isNew = false;
                    car.SetUsedUpgradeStageToOwned(pair.Key);
                }
            }
        }
    }

    public void DebugSetPlayerCar()
    {
        // Uses the first car in GameData. When it is not owned, it is added without delivery, XP
        // or any event.
        string id = GameData.instance.cars[0].id;
        if (!IsCarOwned(id)) {
            PlayerCar car = PlayerCar.Load(id);
            car.Save(true);
            playerCars.Add(car);
        }
        CurrentPlayerCarId = id;
    }

    public void ReportCarDeliveriesToAnalytics()
    {
        foreach (PlayerCar car in playerCars) {
            // Each car is reported once, because the flag is cleared after its event.
            if (car.reportToAnalytics) {
                Analytics.ReportEvent("car_delivered", new Dictionary<string, object> { { "car_id", car.carId } });
                car.reportToAnalytics = false;
            }
        }
    }
}
