/*
 * Describes one car as read by XML serialization: base stats, price and delivery values, rating
 * limits, upgrade tables for each upgrade type, colours, decals, engine profiles and part groups.
 * Init must run after loading, because every upgrade query goes through the upgradeGroups
 * dictionary that it builds from the serialized array. The upgraded stats and rating add the
 * contribution of every UpgradeType value to the base values. Sub-part stats and rating walk the
 * socket layout in GameData and look up matching parts of this car's tier in CarManager.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Extensions.Printables;


[Serializable]
[XmlType("car")]
public class CarData
{
    [XmlAttribute("id")]
    public string id = "0";
    public StatGroup stats = new StatGroup();
    [XmlElement("name")]
    public string displayName = "DefaultName";
    [XmlElement("model")]
    public string modelId = "0";
    [XmlElement("icon")]
    public string iconId;
    public string manufacturerId;
    public bool buyable;
    public bool upgradable = true;
    public int tier;
    public Price price;
    public int xpForBuying;
    public int deliveryTime;
    public int deliverySkipCost;

    public int ratingBase;
    public int ratingMax;

    public DriveType driveType;

    /// <summary>
    /// Null until Init fills it from upgradeGroupsRaw.
    /// </summary>
    [XmlIgnore]
    public Dictionary<UpgradeType,UpgradeGroup> upgradeGroups;

    /// <summary>
    /// Holds one group for each of seven types by default; the upgraded stats and rating look up
    /// every UpgradeType value, so each value needs a group here.
    /// </summary>
    [XmlArray("upgradeGroups")]
    public UpgradeGroup[] upgradeGroupsRaw = new UpgradeGroup[]
    {
        new UpgradeGroup(UpgradeType.Engine),
        new UpgradeGroup(UpgradeType.Turbo),
        new UpgradeGroup(UpgradeType.Intake),
        new UpgradeGroup(UpgradeType.Nitro),
        new UpgradeGroup(UpgradeType.Body),
        new UpgradeGroup(UpgradeType.Tires),
        new UpgradeGroup(UpgradeType.Gearbox)
    };

    public int[] colorIds = new int[1];

    public CarDecalData[] decals = new CarDecalData[]
    {
        new CarDecalData()
    };

    /// <summary>
    /// GetEngineProfile scans from the end, so profiles must be listed by ascending upgradeLevel.
    /// </summary>
    [XmlArrayItem("engineProfile")]
    public EngineProfile[] engineProfiles = new EngineProfile[]
    {
        new EngineProfile(),
        new EngineProfile()
    };

    public CarPartGroupData[] partGroups = new CarPartGroupData[] { };

    public void Init()
    {
        upgradeGroups = new Dictionary<UpgradeType, UpgradeGroup>();
        foreach (UpgradeGroup group in upgradeGroupsRaw)
        {
            // A type that appears twice in the raw array makes Add throw.
            upgradeGroups.Add(group.type, group);
        }
        
    }

    public int GetUpgradeRating(UpgradeType type,int level)
    {
        // The level indexes straight into the group's upgrades array, so level 0 is its first
        // entry.
        return upgradeGroups[type].upgrades[level].rankModifier;
    }

    public Upgrade GetUpgrade(UpgradeType type, int upgradeLevel)
    {
        return upgradeGroups[type].upgrades[upgradeLevel];
    }

    public StatGroup GetDifferenceBetweenUpgrades(UpgradeType upgradeType, int startLevel, int endLevel)
    {
        return upgradeGroups[upgradeType].DifferenceBetween(startLevel, endLevel);
    }

    public StatGroup GetUpgradedStats(UpgradeVals upgradeLevels)
    {
        StatGroup buff = stats;

        Array types = Enum.GetValues(typeof(UpgradeType));

        foreach (UpgradeType type in types)
        {
            // Adds each type's change from level 0 to its current level: with Engine at 2 and the
            // rest at 0, only the engine's gains from 0 to 2 are added.
            buff += upgradeGroups[type].DifferenceBetween(0, upgradeLevels[type]);
        }

        return buff;
    }

    public int GetUpgradedRating(UpgradeVals upgradeLevels)
    {
        int rating = 0;

        Array types = Enum.GetValues(typeof(UpgradeType));

        foreach (UpgradeType type in types)
        {
            rating += GetUpgrade(type, upgradeLevels[type]).rankModifier;
        }

        // With ratingBase 100, an engine upgrade whose rankModifier is 15 and all other selected
        // upgrades at modifier 0, the result is 115.
        return ratingBase + rating;
    }

    // The sub-part in that socket: one of the car's tier, of the socket's type and the fitted rarity; null if empty.
    public SubPart GetSubPart(SubPartGroup subParts, UpgradeType upgradeType, int socket)
    {
        SubPartRarity rarity = subParts.GetPartRarity(upgradeType, socket);
        // Rarity None marks an empty socket.
        if (rarity == SubPartRarity.None) return null;
        SubPartType type = GameData.instance.subPartTemplate.GetSockets(upgradeType)[socket].type;
        // Find returns null when CarManager holds no part of that tier, type and rarity.
        return CarManager.Instance.subParts.Find(p => p.tier == tier && p.type == type && p.rarity == rarity);
    }

    public StatGroup GetSubPartStats(SubPartGroup subParts)
    {
        StatGroup buff = new StatGroup();
        foreach (SubPart part in GetSubParts(subParts))
        {
            buff += part.GetStats();
        }
        return buff;
    }

    public int GetSubPartRating(SubPartGroup subParts)
    {
        int rating = 0;
        foreach (SubPart part in GetSubParts(subParts))
        {
            rating += part.rating;
        }
        return rating;
    }

    // The sub-parts fitted (an opponent's car has none: null).
    private List<SubPart> GetSubParts(SubPartGroup subParts)
    {
        List<SubPart> parts = new List<SubPart>();
        // A null group yields an empty list, so the sub-part stats and rating come out as zero.
        if (subParts == null) return parts;
        foreach (UpgradeType type in Enum.GetValues(typeof(UpgradeType)))
        {
            for (int socket = 0; socket < GameData.instance.subPartTemplate.GetSockets(type).Length; socket++)
            {
                SubPart part = GetSubPart(subParts, type, socket);
                if (part != null) parts.Add(part);
            }
        }
        return parts;
    }

    public EngineProfile GetEngineProfile(int engineLevel)
    {
        EngineProfile profile = null;

        // With profiles at levels 0 and 3, engine level 2 picks the first and level 5 the second;
        // if no profile is at or below the level, null is returned.
        for (int i = engineProfiles.Length - 1; i >= 0 ; i--)
        {
            if (engineProfiles[i].upgradeLevel <= engineLevel)
            {
                profile = engineProfiles[i];
                break;
            }
        }

        return profile;
    }

    public CarDecalData GetCarDecal(string id)
    {
        // Null when no decal has that id.
        return Array.Find(decals, (d) => { return d.decalId == id; });
    }

    public CarDecalData GetDefaultCarDecal()
    {
        // The first decal is the default, so decals needs at least one entry.
        return decals[0];
    }


    public bool IsDecalAvailable(string id)
    {
        return Array.Exists(decals, (d) => { return d.decalId == id; });
    }

    public string GetDefaultPartGroupId()
    {
        return partGroups.Length > 0 ? partGroups[0].id : null;
    }

    public bool HasPartGroups()
    {
        return partGroups.Length > 0;
    }

    public CarDescriptor GetDescriptor()
    {
        // A fresh descriptor with default upgrade levels and the first colour id, or 0 when
        // colorIds is empty.
        return new CarDescriptor { id = id, upgrades = new UpgradeVals(), colorId = colorIds.Length > 0 ? colorIds[0] : 0 };
    }

    public bool HasBlueprintPrice()
    {
        return Array.Exists(GameData.instance.blueprints, b => b.carId == id);
    }

    public override string ToString()
    {
        return string.Format("[CarData: id={0}, stats={1}, displayName={2}, modelId={3}, iconId={4}, buyable={5}, tier={6}, price={7}, colorIds={8}, engineProfiles={9}]", id, stats, displayName, modelId, iconId, buyable, tier, price, colorIds.ToPrintableString(), engineProfiles.ToPrintableString());
    }
}
