/*
 * Static store for the player profile: name, PlayFab id, three currencies, fuel, level and XP,
 * flags and item counts, all held in one SaveData serialized as JSON under one save key. Until
 * Load runs, data is a default SaveData with zero currencies and fuel. Load reads the save, or on
 * first run seeds currencies from GameData's starting price and fills the fuel. Most mutators save
 * and then raise ChangedEvent through Changed. The PlayFab id, level announcement, item changes
 * and AddCurrency with refresh false only save, and the fuel tank, unlimited fuel and fuel use
 * also raise their own events.
 */
using System;
using System.Collections.Generic;
using MIVEFEN.LitJson;

public static class PlayerData
{
    private const string PrefsKey = "PD";

    private class SaveData
    {
        public string name = string.Empty;
        public string playfabCustomId = string.Empty;
        public int cash;
        public int premium;
        public int versus;
        public int fuel;
        public int level = 1;
        public int xp;
        public int announcedLevel = 1;
        public int mechanicRaces;
        public bool unlimitedFuel;
        public bool fuelTankExtension;
        public bool receivedRewardForFacebook;
        public Dictionary<string, int> items = new Dictionary<string, int>();
    }

    private static SaveData data = new SaveData();

    public static event Action ChangedEvent;
    public static event Action FuelTankExtendedEvent;
    public static event Action UnlimitedFuelBoughtEvent;
    public static event Action<int> FuelUsedEvent;

    public static string Name { get { return data.name; } }
    public static string PlayfabCustomId { get { return data.playfabCustomId; } }
    public static int Cash { get { return data.cash; } }
    public static int PremiumCurrency { get { return data.premium; } }
    public static int VersusCurrency { get { return data.versus; } }
    public static int Fuel { get { return data.fuel; } }
    public static int Level { get { return data.level; } }
    public static int MechanicRaces { get { return data.mechanicRaces; } }
    public static bool UnlimitedFuel { get { return data.unlimitedFuel; } }
    public static bool FuelTankExtension { get { return data.fuelTankExtension; } }
    public static bool ReceivedRewardForFacebook { get { return data.receivedRewardForFacebook; } }

    public static int UnannouncedLevel
    {
        // Next level to announce, one at a time: announced 2 with level 5 gives 3; 0 means nothing
        // is left to announce.
        get { return data.announcedLevel < data.level ? data.announcedLevel + 1 : 0; }
    }

    public static void LevelAnnounced(int level)
    {
        data.announcedLevel = level;
        Save();
    }

    public static int MaxFuel
    {
        // Base tank from GameData, plus the extension amount once the extension is owned.
        get { return GameData.instance.maxFuel + (data.fuelTankExtension ? GameData.instance.fuelTankExtension : 0); }
    }

    public static float LevelProgress
    {
        get
        {
            PlayerLevelData[] levels = GameData.instance.levels;
            // Past the last level entry, progress reports full; otherwise it is XP over the
            // current threshold, so 150 of 600 gives 0.25.
            if (data.level > levels.Length)
                return 1f;
            return (float)data.xp / levels[data.level - 1].xpToNextLevel;
        }
    }

    public static void Load()
    {
        string json = SaveManager.Instance.GetString(PrefsKey);
        // First run: currencies come from GameData's starting price, fuel starts full and the new
        // data is saved at once.
        if (string.IsNullOrEmpty(json)) {
            data = new SaveData();
            Price start = GameData.instance.startingCurrency;
            data.cash = start.Cash;
            data.premium = start.PremiumCurrency;
            data.versus = start.VersusCurrency;
            // MaxFuel is read after data is replaced, so the fresh false extension flag gives the
            // base tank.
            data.fuel = MaxFuel;
            Save();
        } else {
            data = JsonMapper.ToObject<SaveData>(json);
        }
        // ChangedEvent is raised after both a fresh start and a load.
        Refresh();
    }

    private static void Save()
    {
        SaveManager.Instance.SetString(PrefsKey, JsonMapper.ToJson(data));
    }

    public static void Refresh()
    {
        if (ChangedEvent != null)
            ChangedEvent();
    }

    private static void Changed()
    {
        Save();
        Refresh();
    }

    public static void SetName(string name)
    {
        data.name = name;
        Changed();
    }

    public static void SetPlayfabCustomId(string id)
    {
        data.playfabCustomId = id;
        Save();
    }

    public static void ReceiveRewardForFacebook(int premium)
    {
        data.receivedRewardForFacebook = true;
        AddCurrency(CurrencyType.Premium, premium);
    }

    private static int GetCurrency(CurrencyType type)
    {
        switch (type) {
            case CurrencyType.Cash: return data.cash;
            case CurrencyType.Premium: return data.premium;
            // Any type other than Cash and Premium reads the versus balance.
            default: return data.versus;
        }
    }

    public static void AddCurrency(CurrencyType type, int amount, bool refresh = true)
    {
        // Negative amounts are how spending works; a type with no matching case changes nothing
        // but the data is still saved.
        switch (type) {
            case CurrencyType.Cash: data.cash += amount; break;
            case CurrencyType.Premium: data.premium += amount; break;
            case CurrencyType.Versus: data.versus += amount; break;
        }
        Save();
        if (refresh)
            Refresh();
    }

    public static bool CanSpendCurrency(CurrencyType type, int amount)
    {
        // Allows spending down to exactly zero: 100 from a balance of 100 passes.
        return amount <= GetCurrency(type);
    }

    public static bool TrySpendingCurrency(CurrencyType type, int amount)
    {
        if (!CanSpendCurrency(type, amount))
            return false;
        // Spending is a negative add, so it saves and raises ChangedEvent.
        AddCurrency(type, -amount);
        return true;
    }

    public static void AddXP(int amount)
    {
        PlayerLevelData[] levels = GameData.instance.levels;
        data.xp += amount;
        // Levels up as long as XP covers the current threshold, carrying leftover XP over: with
        // thresholds 100 and 200, adding 350 at level 1 with 0 XP gives level 3 with 50 XP. Past
        // the last entry, XP only accumulates.
        while (data.level <= levels.Length && data.xp >= levels[data.level - 1].xpToNextLevel) {
            PlayerLevelData levelData = levels[data.level - 1];
            data.xp -= levelData.xpToNextLevel;
            data.level++;
            // Levels flagged refillFuel top the fuel up, but fuel already at or above the maximum
            // is left as it is.
            if (levelData.refillFuel && data.fuel < MaxFuel)
                data.fuel = MaxFuel;
        }
        Changed();
    }

    public static void AddFuel(int amount)
    {
        // There is no cap here, so fuel can exceed MaxFuel.
        data.fuel += amount;
        Changed();
    }

    public static bool HasFuelFor(int fuelCost)
    {
        // Unlimited fuel passes every fuel check.
        return data.unlimitedFuel || data.fuel >= fuelCost;
    }

    public static void UseFuel(int fuelCost)
    {
        // With unlimited fuel nothing is deducted or saved and no event fires.
        if (data.unlimitedFuel)
            return;
        data.fuel -= fuelCost;
        Changed();
        // FuelUsedEvent fires after ChangedEvent, with the amount used.
        if (FuelUsedEvent != null)
            FuelUsedEvent(fuelCost);
    }

    public static void RefillFuel()
    {
        // Fuel above the maximum is kept, not reduced.
        if (data.fuel < MaxFuel)
            data.fuel = MaxFuel;
        Changed();
    }

    public static bool IsFuelFull()
    {
        return data.unlimitedFuel || data.fuel >= MaxFuel;
    }

    public static void ExtendFuelTank()
    {
        data.fuelTankExtension = true;
        // Extending the tank also fills it to the new, larger maximum.
        data.fuel = MaxFuel;
        Changed();
        if (FuelTankExtendedEvent != null)
            FuelTankExtendedEvent();
    }

    public static void SetUnlimitedFuel()
    {
        data.unlimitedFuel = true;
        Changed();
        if (UnlimitedFuelBoughtEvent != null)
            UnlimitedFuelBoughtEvent();
    }

    public static void SetMechanicRaces(int races)
    {
        data.mechanicRaces = races;
        Changed();
    }

    public static void AddItem(string id, int quantity)
    {
        int owned;
        // A new id starts from 0; a negative quantity lowers the count.
        data.items.TryGetValue(id, out owned);
        data.items[id] = owned + quantity;
        Save();
    }

    public static Game.Item[] GetItems()
    {
        var items = new List<Game.Item>();
        foreach (var pair in data.items) {
            // Ids with zero or negative counts stay stored but are left out of the result.
            if (pair.Value > 0)
                items.Add(new Game.Item { id = pair.Key, quantity = pair.Value });
        }
        return items.ToArray();
    }
}
