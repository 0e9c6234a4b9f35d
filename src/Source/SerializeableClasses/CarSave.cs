/*
 * Holds one car's saved state: version, colours, decal, part group, delivery time, best times,
 * owned decals and part groups, and per-upgrade levels. ToJson and FromJson convert it with
 * LitJson's JsonMapper, and the JsonAlias attributes tie most fields to short key names. FromJson
 * catches any mapping exception and returns null, so callers must check for null rather than
 * catch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using MIVEFEN.LitJson;

public class CarSave
{
    #region [Structure]

    public class Upgrade
    {
        [JsonAlias("t")]
        public UpgradeType type;
        [JsonAlias("us")]
        public int usedLevel;
        [JsonAlias("unl")]
        public int unlockedLevel;
        [JsonAlias("dt")]
        public long deliveryTicks;
        [JsonAlias("sp")]
        public SubPartRarity[] subPartRarities = new SubPartRarity[0];
    }

    #endregion
    #region [Fields]

    [JsonAlias("v")]
    public int version;
    public string id;
    [JsonAlias("cc")]
    public int currentColor;
    [JsonAlias("dc")]
    public int currentDecalColor;
    [JsonAlias("cd")]
    public string currentDecal;
    [JsonAlias("cpg")]
    public string currentPartGroup;
    /// <summary>
    /// Nullable: LegacySaveParser stores null here when the legacy value is 0.
    /// </summary>
    [JsonAlias("dt")]
    public long? deliveryTicks;
    [JsonAlias("bt")]
    public string bestTimes;

    [JsonAlias("od")]
    public List<string> ownedDecals = new List<string>();
    [JsonAlias("opg")]
    public List<string> ownedPartGroups = new List<string>();
    [JsonAlias("u")]
    public List<Upgrade> upgrades = new List<Upgrade>();

    #endregion
    #region [Methods]

    public string ToJson()
    {
        return JsonMapper.ToJson(this);
    }

    public static CarSave FromJson(string jsonString)
    {
        try
        {
            CarSave carSave = JsonMapper.ToObject<CarSave>(jsonString);
            return carSave;
        }
        catch (Exception)
        {
            return null;
        }


    }

    #endregion
}
