/*
 * Fills GameData from named TSV sheets loaded through TSVManager. The sheets hold race groups per
 * tier; cars with their upgrades, colors, decals, engines, gears and part groups; and shop, level,
 * name, credit, starting currency and versus tables. Each loader returns when its sheet is missing
 * and leaves earlier data in place. Rows map onto objects by reflection: each non-empty cell's
 * column name is a dot path to a public field or property, matched without case, and its text is
 * parsed by that member's type. Tiers are found or created by number. Most car sheets fill only
 * cars that already exist, and simulation sets race target times.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Data.Utils;
using MIVEFEN.GoogleDriveAccess;
using UnityEngine;

public partial class GameData
{
    #region Races

    /// <summary>
    /// Empties every race group of every tier but keeps the tiers themselves.
    /// </summary>
    public void ClearRaces()
    {
        foreach (RaceTier tier in tiers)
        {
            ClearRaces(tier);
        }
    }

    /// <summary>
    /// Gives each of the seven groups an empty array. GetOrAddTier calls this on every new tier.
    /// </summary>
    private static void ClearRaces(RaceTier tier)
    {
        tier.influenceRaceGroup.races = new InfluenceRaceData[0];
        tier.zoneRaceGroup.races = new ZoneRaceData[0];
        tier.bossRaceGroup.races = new BossRaceData[0];
        tier.dailyRaceGroup.races = new DailyRaceData[0];
        tier.modifiedGroup.races = new ModifiedRaceData[0];
        tier.limitedRaceGroup.races = new LimitedRaceData[0];
        tier.masterRaceGroup.races = new MasterRaceData[0];
    }

    public void LoadInfluenceRaces()
    {
        LoadRaces("influenceRaces", tier => tier.influenceRaceGroup);
    }

    public void LoadBossRaces()
    {
        LoadRaces("bossRaces", tier => tier.bossRaceGroup);
    }

    public void LoadDailyRaces()
    {
        LoadRaces("dailyRaces", tier => tier.dailyRaceGroup);
    }

    public void LoadModifiedRaces()
    {
        LoadRaces("modifiedRaces", tier => tier.modifiedGroup);
    }

    public void LoadMasterRaces()
    {
        LoadRaces("masterRaces", tier => tier.masterRaceGroup);
    }

    public void LoadLimitedRaces()
    {
        LoadRaces("limitedRaces", tier => tier.limitedRaceGroup);
    }

    public void LoadZoneRaces()
    {
        TSVData sheet = TSVManager.Instance.LoadTSV("zoneRaces");
        if (sheet == null)
        {
            return;
        }

        // Zone races are one per rank: the rows of a rank share race settings and each row adds
        // one opponent. Three rows with rank B give one B race with three opponents.
        foreach (KeyValuePair<int, List<TSVData.Row>> tierRows in sheet.GetGroupedRows(row => row["tier"].ToInt()))
        {
            List<ZoneRaceData> races = new List<ZoneRaceData>();
            var byRank = tierRows.Value.GetGroupedRows(row => row["rank"].ToEnum<ZoneRaceData.Rank>());
            foreach (KeyValuePair<ZoneRaceData.Rank, List<TSVData.Row>> rankRows in byRank)
            {
                // Race fields come from the first row only, and the other fields of later rows are
                // ignored.
                ZoneRaceData race = ReadRow<ZoneRaceData>(rankRows.Value[0]);
                race.opponents = rankRows.Value.ConvertAll(row => ReadRow<ZoneRaceData>(row).opponent).ToArray();
                races.Add(race);
            }
            // Sorted by rank value, so array order does not depend on sheet order.
            races.Sort((a, b) => a.rank.CompareTo(b.rank));
            GetOrAddTier(tierRows.Key).zoneRaceGroup.races = races.ToArray();
        }
    }

    public void LoadMapInfo()
    {
        TSVData sheet = TSVManager.Instance.LoadTSV("mapInfo");
        if (sheet == null)
        {
            return;
        }

        foreach (TSVData.Row row in sheet)
        {
            // Writes tier-level fields straight onto the RaceTier and creates the tier when it is
            // missing.
            FillFromRow(GetOrAddTier(row["tier"].ToInt()), row);
        }
    }

    public void LoadDifficulties()
    {
        TSVData sheet = TSVManager.Instance.LoadTSV("difficulties");
        if (sheet == null)
        {
            return;
        }

        foreach (TSVData.Row row in sheet)
        {
            // Rows that name no existing race are skipped, so this tunes only races that were
            // loaded before it.
            RaceData race = FindRace(row);
            if (race != null)
            {
                FillFromRow(race, row);
            }
        }
    }

    /// <summary>
    /// Shared loader for race kinds stored one row per race, grouped by tier.
    /// </summary>
    private void LoadRaces<T>(string sheetName, Func<RaceTier, RaceGroup<T>> groupOf) where T : RaceData, new()
    {
        TSVData sheet = TSVManager.Instance.LoadTSV(sheetName);
        if (sheet == null)
        {
            return;
        }

        foreach (KeyValuePair<int, List<TSVData.Row>> tierRows in sheet.GetGroupedRows(row => row["tier"].ToInt()))
        {
            // Replaces that tier's whole group. Tiers absent from the sheet keep their old races.
            groupOf(GetOrAddTier(tierRows.Key)).races = ReadRows<T>(tierRows.Value);
        }
    }

    private RaceTier GetOrAddTier(int tierNumber)
    {
        // After an append the tiers are re-sorted by number, so adding 2 to [1,3] gives [1,2,3].
        RaceTier tier = Array.Find(tiers, t => t.Tier == tierNumber);
        if (tier == null)
        {
            tier = new RaceTier { Tier = tierNumber };
            ClearRaces(tier);
            DataLoaderUtils.AddArrayElement(ref tiers, tier);
            Array.Sort(tiers, (a, b) => a.Tier.CompareTo(b.Tier));
        }
        return tier;
    }

    private RaceData FindRace(TSVData.Row row)
    {
        // Finds a race by the row's tier, variant and zero-based race index. A missing tier, an
        // unknown variant or an index outside the array gives null.
        RaceTier tier = Array.Find(tiers, t => t.Tier == row["tier"].ToInt());
        if (tier == null)
        {
            return null;
        }

        RaceData[] races;
        switch (row["variant"].ToEnum<RaceVariant>())
        {
            case RaceVariant.Influence: races = tier.influenceRaceGroup.races; break;
            case RaceVariant.Zone: races = tier.zoneRaceGroup.races; break;
            case RaceVariant.Boss: races = tier.bossRaceGroup.races; break;
            case RaceVariant.Daily: races = tier.dailyRaceGroup.races; break;
            case RaceVariant.Modified: races = tier.modifiedGroup.races; break;
            case RaceVariant.Limited: races = tier.limitedRaceGroup.races; break;
            case RaceVariant.Master: races = tier.masterRaceGroup.races; break;
            default: return null;
        }

        int index = row["race"].ToInt(-1);
        return index >= 0 && index < races.Length ? races[index] : null;
    }

    #endregion

    #region Cars

    public void ClearCars()
    {
        cars = new CarData[0];
    }

    public void LoadAllCars()
    {
        // Bases go first because most other car sheets fill only existing cars. Engines precede
        // gears because LoadCarEngines replaces the whole profile array and would drop gear data
        // read earlier.
        LoadCarBases();
        LoadCarUpgrades();
        LoadColorConnections();
        LoadDecalConnections();
        LoadCarEngines();
        LoadCarGears();
        LoadPartGroups();
    }

    public void LoadCarBases()
    {
        TSVData sheet = TSVManager.Instance.LoadTSV("cars");
        if (sheet == null)
        {
            return;
        }

        foreach (TSVData.Row row in sheet)
        {
            // A car with the same id is updated in place, so only non-empty cells overwrite it,
            // and new ids are appended.
            CarData car = Array.Find(cars, c => c.id == row["id"]);
            if (car == null)
            {
                car = new CarData();
                DataLoaderUtils.AddArrayElement(ref cars, car);
            }
            FillFromRow(car, row);
            car.Init();
        }
    }

    public void LoadCarUpgrades()
    {
        ForEachCarRows("carUpgrades", (car, rows) =>
        {
            var byType = rows.GetGroupedRows(row => row["type"].ToEnum<UpgradeType>());
            foreach (KeyValuePair<UpgradeType, List<TSVData.Row>> typeRows in byType)
            {
                // Reuses the car's group of that type or appends one, then replaces its upgrade
                // list. Types absent from the sheet keep their upgrades.
                UpgradeGroup group = Array.Find(car.upgradeGroupsRaw, g => g.type == typeRows.Key);
                if (group == null)
                {
                    group = new UpgradeGroup(typeRows.Key);
                    DataLoaderUtils.AddArrayElement(ref car.upgradeGroupsRaw, group);
                }
                group.upgrades = ReadRows<Upgrade>(typeRows.Value);
            }
            car.Init();
        });
    }

    public void LoadColorConnections()
    {
        TSVData sheet = TSVManager.Instance.LoadTSV("carColors");
        if (sheet == null)
        {
            return;
        }

        foreach (TSVData.Row row in sheet)
        {
            // Only fills cars that already exist, and unknown ids are ignored.
            CarData car = Array.Find(cars, c => c.id == row["id"]);
            if (car != null)
            {
                FillFromRow(car, row);
            }
        }
    }

    public void LoadDecalConnections()
    {
        ForEachCarRows("carDecals", (car, rows) => car.decals = ReadRows<CarDecalData>(rows));
    }

    public void LoadCarEngines()
    {
        ForEachCarRows("carEngines", (car, rows) => car.engineProfiles = ReadRows<EngineProfile>(rows));
    }

    public void LoadCarGears()
    {
        ForEachCarRows("carGears", (car, rows) =>
        {
            var byProfile = rows.GetGroupedRows(row => row["upgradeLevel"].ToInt());
            foreach (KeyValuePair<int, List<TSVData.Row>> profileRows in byProfile)
            {
                // Gear rows are grouped by upgradeLevel and attached to the engine profile of that
                // level. A missing profile is created and the array kept sorted by level.
                EngineProfile profile = Array.Find(car.engineProfiles, p => p.upgradeLevel == profileRows.Key);
                if (profile == null)
                {
                    profile = new EngineProfile { upgradeLevel = profileRows.Key };
                    DataLoaderUtils.AddArrayElement(ref car.engineProfiles, profile);
                    Array.Sort(car.engineProfiles, (a, b) => a.upgradeLevel.CompareTo(b.upgradeLevel));
                }
                profile.gearData = ReadRows<EngineProfile.GearData>(profileRows.Value);
            }
        });
    }

    public void LoadPartGroups()
    {
        ForEachCarRows("carPartGroups", (car, rows) => car.partGroups = ReadRows<CarPartGroupData>(rows));
    }

    public void LoadColors()
    {
        TSVData sheet = TSVManager.Instance.LoadTSV("colors");
        if (sheet != null)
        {
            colors = ReadRows<CarColorPreset>(sheet);
        }
    }

    public void LoadDecals()
    {
        TSVData sheet = TSVManager.Instance.LoadTSV("decalColors");
        if (sheet != null)
        {
            // Each row's columns are matched to Color's fields, as with any other type.
            decalColors = ReadRows<Color>(sheet);
        }
    }

    private void ForEachCarRows(string sheetName, Action<CarData, List<TSVData.Row>> load)
    {
        TSVData sheet = TSVManager.Instance.LoadTSV(sheetName);
        if (sheet == null)
        {
            return;
        }

        // Rows are grouped by carId, and groups for ids not in cars are dropped.
        foreach (KeyValuePair<string, List<TSVData.Row>> carRows in sheet.GetGroupedRows(row => row["carId"]))
        {
            CarData car = Array.Find(cars, c => c.id == carRows.Key);
            if (car != null)
            {
                load(car, carRows.Value);
            }
        }
    }

    #endregion

    #region Shop, levels, names, credits, starting currency, versus

    public void LoadAllShopData()
    {
        TSVData items = TSVManager.Instance.LoadTSV("shopItems");
        if (items != null)
        {
            shopData.items = ReadRows<ShopData.Item>(items);
        }
        TSVData bossCars = TSVManager.Instance.LoadTSV("shopBossCars");
        if (bossCars != null)
        {
            shopData.bossCars = ReadRows<ShopData.BossCarShopItem>(bossCars);
        }
        TSVData iapSheet = TSVManager.Instance.LoadTSV("iaps");
        if (iapSheet != null)
        {
            iaps = ReadRows<IAPData>(iapSheet);
        }
    }

    public void LoadLevels()
    {
        TSVData sheet = TSVManager.Instance.LoadTSV("levels");
        if (sheet != null)
        {
            levels = ReadRows<PlayerLevelData>(sheet);
        }
    }

    public void LoadNames()
    {
        TSVData sheet = TSVManager.Instance.LoadTSV("names");
        if (sheet != null)
        {
            // Only non-empty name cells are kept.
            opponentNames = ReadColumn(sheet, "name");
        }
    }

    public void LoadCredits()
    {
        TSVData sheet = TSVManager.Instance.LoadTSV("credits");
        if (sheet != null)
        {
            // Credit lines are joined with newlines into one string.
            creditsJoined = string.Join("\n", ReadColumn(sheet, "credit"));
        }
    }

    public void LoadStartingCurrency()
    {
        TSVData sheet = TSVManager.Instance.LoadTSV("startingCurrency");
        if (sheet != null && sheet.Count > 0)
        {
            // Only the first row is read, and an empty sheet leaves the value unchanged.
            startingCurrency = (Price)FillFromRow(startingCurrency, sheet[0]);
        }
    }

    public void LoadAllVersusData()
    {
        TSVData sheet = TSVManager.Instance.LoadTSV("versusBets");
        if (sheet != null)
        {
            versusBets = ReadRows<VersusBetData>(sheet);
        }
        sheet = TSVManager.Instance.LoadTSV("versusRaceRewards");
        if (sheet != null)
        {
            versusRaceRewards = ReadRows<VersusRaceRewardData>(sheet);
        }
        sheet = TSVManager.Instance.LoadTSV("versusStreaks");
        if (sheet != null)
        {
            versusStreaks = ReadRows<VersusStreakData>(sheet);
        }
        sheet = TSVManager.Instance.LoadTSV("versusLeaderboards");
        if (sheet != null)
        {
            versusLeaderboards = ReadRows<VersusLeaderboardData>(sheet);
        }
        sheet = TSVManager.Instance.LoadTSV("versusSearches");
        if (sheet != null)
        {
            versusSearches = ReadRows<VersusSearchData>(sheet);
        }
        sheet = TSVManager.Instance.LoadTSV("versusVisibility");
        if (sheet != null)
        {
            versusVisibility = ReadRows<VersusVisibilityData>(sheet);
        }
    }

    #endregion

    #region Simulation

    public void SimulateFromData(TSVData upgradeMap)
    {
        SimulateFromDataForCar(upgradeMap, null);
    }

    /// <summary>
    /// For each row that names a race and a known car, simulates that car over the race distance
    /// and stores the time as the race's target time. A non-null carId limits this to that car's
    /// rows.
    /// </summary>
    public void SimulateFromDataForCar(TSVData upgradeMap, string carId)
    {
        if (upgradeMap == null)
        {
            return;
        }

        foreach (TSVData.Row row in upgradeMap)
        {
            RaceData race = FindRace(row);
            CarParams carParams = ReadRow<CarParams>(row);
            if (race == null || (carId != null && carParams.id != carId)
                || CarManager.Instance.GetCar(carParams.id) == null)
            {
                continue;
            }

            // A fresh simulator for each row, so no state carries between races.
            GameSimulator simulator = new GameSimulator();
            simulator.Setup(carParams, race.distance);
            race.targetTime = simulator.SimulateCompletionTime();
        }
    }

    #endregion

    #region Rows

    private static T[] ReadRows<T>(IEnumerable<TSVData.Row> rows) where T : new()
    {
        List<T> result = new List<T>();
        foreach (TSVData.Row row in rows)
        {
            result.Add(ReadRow<T>(row));
        }
        return result.ToArray();
    }

    private static T ReadRow<T>(TSVData.Row row) where T : new()
    {
        // For a struct, new T() is boxed on the way in, reflection fills the box, and the cast
        // unboxes the filled value.
        return (T)FillFromRow(new T(), row);
    }

    private static string[] ReadColumn(TSVData sheet, string key)
    {
        List<string> result = new List<string>();
        foreach (TSVData.Row row in sheet)
        {
            string value;
            // Skips rows that lack the column or have an empty cell.
            if (row.TryGetValue(key, out value) && !value.IsNullOrEmpty())
            {
                result.Add(value);
            }
        }
        return result.ToArray();
    }

    private static object FillFromRow(object target, TSVData.Row row)
    {
        foreach (KeyValuePair<string, string> cell in row)
        {
            // Empty cells are skipped, so they keep the target's existing value.
            if (!cell.Value.IsNullOrEmpty())
            {
                // A column "a.b" sets member b on the object held in member a.
                target = SetRawValue(target, cell.Key.Split('.'), 0, cell.Value);
            }
        }
        return target;
    }

    private static object SetRawValue(object target, string[] path, int depth, string rawValue)
    {
        // Unknown member names are ignored, so extra columns have no effect.
        MemberInfo member = FindRawMember(target.GetType(), path[depth]);
        if (member == null)
        {
            return target;
        }

        FieldInfo field = member as FieldInfo;
        PropertyInfo property = member as PropertyInfo;
        Type type = field != null ? field.FieldType : property.PropertyType;
        object value;
        if (depth == path.Length - 1)
        {
            // At the last path segment the text is parsed by member type. Types ParseRawValue does
            // not handle give null, and the member is left alone.
            value = ParseRawValue(rawValue, type);
            if (value == null)
            {
                return target;
            }
        }
        else
        {
            // At an inner segment it takes the current value, or builds one with the default
            // constructor when null, fills it deeper and writes it back. Writing back is what
            // keeps changes made to struct members.
            value = field != null ? field.GetValue(target) : property.GetValue(target, null);
            value = SetRawValue(value ?? Activator.CreateInstance(type), path, depth + 1, rawValue);
        }

        if (field != null)
        {
            field.SetValue(target, value);
        }
        else
        {
            property.SetValue(target, value, null);
        }
        return target;
    }

    private static MemberInfo FindRawMember(Type type, string name)
    {
        // Public instance members matched case-insensitively, so a column "Tier" matches a field
        // tier.
        const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
        FieldInfo field = type.GetField(name, flags);
        // Readonly fields are passed over and a property of that name is tried. Only writable,
        // non-indexed properties count.
        if (field != null && !field.IsInitOnly)
        {
            return field;
        }
        PropertyInfo property = type.GetProperty(name, flags);
        return property != null && property.CanWrite && property.GetIndexParameters().Length == 0 ? property : null;
    }

    private static object ParseRawValue(string rawValue, Type type)
    {
        if (type == typeof(string)) return rawValue;
        if (type == typeof(int)) return rawValue.ToInt();
        if (type == typeof(int?)) return rawValue.ToNullInt();
        if (type == typeof(float)) return rawValue.ToFloat();
        if (type == typeof(bool)) return rawValue.ToBool();
        if (type == typeof(FInt)) return rawValue.ToFInt();
        if (type == typeof(IntRange)) return rawValue.ToIntRange();
        // Array items are separated by ';', such as "1;2;3".
        if (type == typeof(int[])) return rawValue.ToIntArray(';');
        if (type == typeof(string[])) return rawValue.Split(';');
        if (type.IsEnum)
        {
            // Enums go through DataLoaderUtils.ToEnum, made generic for the member's type at run
            // time.
            MethodInfo toEnum = typeof(DataLoaderUtils).GetMethod("ToEnum").MakeGenericMethod(type);
            return toEnum.Invoke(null, new object[] { rawValue });
        }
        if (type == typeof(UpgradeVals))
        {
            // Padded or cut to exactly seven levels, so a three-value list leaves the last four at
            // 0.
            int[] levels = rawValue.ToIntArray();
            Array.Resize(ref levels, 7);
            return new UpgradeVals(levels[0], levels[1], levels[2], levels[3], levels[4], levels[5], levels[6]);
        }
        // Vectors and colors read up to four ';'-separated floats and pad missing ones with 0. A
        // color with three values gets alpha 1, so "1;0;0" is opaque red.
        string[] texts = rawValue.Split(';');
        float[] parts = Array.ConvertAll(texts, part => part.ToFloat());
        Array.Resize(ref parts, 4);
        if (type == typeof(Vector2)) return new Vector2(parts[0], parts[1]);
        if (type == typeof(Color)) return new Color(parts[0], parts[1], parts[2], texts.Length > 3 ? parts[3] : 1f);
        return null;
    }

    #endregion
}
