/*
 * Holds the game's static configuration: Init reads the XML text asset from Resources once into
 * the shared instance, and SaveToXML writes that instance back to Assets/Resources/GameData.xml.
 * Each array field is a wrapper element whose children use the XmlArrayItem name, so cars holds
 * <car> entries. XmlSerializer builds the object with its default constructor, so any element
 * missing from the file keeps the initializer value shown here, and missing arrays stay empty
 * rather than null. Code that reads instance needs Init to have run first.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
[XmlRoot("gameData")]
public partial class GameData
{
    /// <summary>
    /// Resources.Load takes this name without an extension, while SaveToXML appends ".xml" to build
    /// the file path, so both refer to the same asset.
    /// </summary>
    private const string ResourcePath = "GameData";

    public static GameData instance;

    [XmlArrayItem("car")]
    public CarData[] cars = new CarData[0];
    [XmlArrayItem("color")]
    public CarColorPreset[] colors = new CarColorPreset[0];
    [XmlArrayItem("decalColor")]
    public Color[] decalColors = new Color[0];
    [XmlArrayItem("tier")]
    public RaceTier[] tiers = new RaceTier[0];
    [XmlArrayItem("level")]
    public PlayerLevelData[] levels = new PlayerLevelData[0];
    public Price startingCurrency;
    public int maxFuel = 10;
    public int fuelTankExtension = 5;
    public int fuelRefillSeconds = 600;
    public int freeFuelReward = 1;
    public MechanicData mechanic = new MechanicData();
    public int customPlateCost = 10;
    public ShopData shopData = new ShopData();
    [XmlArrayItem("subPart")]
    public SubPart[] subParts = new SubPart[0];
    public SubPartTemplate subPartTemplate = new SubPartTemplate();
    [XmlArrayItem("offer")]
    public OneTimeOfferData[] oneTimeOffers = new OneTimeOfferData[0];
    [XmlArrayItem("iap")]
    public IAPData[] iaps = new IAPData[0];
    [XmlArrayItem("name")]
    public string[] opponentNames = new string[0];
    [XmlArrayItem("visibility")]
    public VersusVisibilityData[] versusVisibility = new VersusVisibilityData[0];
    [XmlArrayItem("bet")]
    public VersusBetData[] versusBets = new VersusBetData[0];
    [XmlArrayItem("reward")]
    public VersusRaceRewardData[] versusRaceRewards = new VersusRaceRewardData[0];
    [XmlArrayItem("streak")]
    public VersusStreakData[] versusStreaks = new VersusStreakData[0];
    [XmlArrayItem("leaderboard")]
    public VersusLeaderboardData[] versusLeaderboards = new VersusLeaderboardData[0];
    [XmlArrayItem("search")]
    public VersusSearchData[] versusSearches = new VersusSearchData[0];
    public int facebookLoginReward;
    public int socialDailyCash;
    public string socialPromotionCarId = string.Empty;
    public int socialPromotionKeys;
    [XmlArrayItem("lootbox")]
    public LootboxData[] lootboxes = new LootboxData[0];
    [XmlArrayItem("drop")]
    public LootboxCurrencyDropData[] lootboxCurrencyDrops = new LootboxCurrencyDropData[0];
    [XmlArrayItem("drop")]
    public LootboxSubPartTierDropData[] lootboxSubPartDropsByTier = new LootboxSubPartTierDropData[0];
    [XmlArrayItem("drop")]
    public LootboxSubPartTypeDropData[] lootboxSubPartDropsByType = new LootboxSubPartTypeDropData[0];
    [XmlArrayItem("drop")]
    public LootboxBlueprintDropData[] lootboxBlueprintDrops = new LootboxBlueprintDropData[0];
    [XmlArrayItem("blueprint")]
    public BlueprintData[] blueprints = new BlueprintData[0];
    [XmlArrayItem("exchange")]
    public BlankBlueprintLootboxData[] blankBlueprintLootboxes = new BlankBlueprintLootboxData[0];
    [XmlArrayItem("offer")]
    public SpecialLootboxOfferData[] specialLootboxOffers = new SpecialLootboxOfferData[0];
    [XmlArrayItem("set")]
    public DailyRewardSet[] dailyRewardSets = new DailyRewardSet[0];
    [XmlArrayItem("task")]
    public DailyTaskData[] dailyTasks = new DailyTaskData[0];
    public string creditsJoined = string.Empty;

    /// <summary>
    /// A new serializer is built on each access; Init and SaveToXML both use it.
    /// </summary>
    private static XmlSerializer Serializer
    {
        get { return new XmlSerializer(typeof(GameData)); }
    }

    public static void Init()
    {
        // Init does nothing once instance is set, so repeated calls do not reload the file.
        if (instance == null) {
            // Resources.Load returns null when no asset has this name, and then file.text throws.
            TextAsset file = Resources.Load<TextAsset>(ResourcePath);
            using (var reader = new StringReader(file.text)) {
                instance = (GameData)Serializer.Deserialize(reader);
            }
        }
    }

    public static void SaveToXML(bool indent)
    {
        // In the editor Application.dataPath is the Assets folder, so this writes the same file
        // that Init loads.
        string path = Path.Combine(Application.dataPath, "Resources", ResourcePath + ".xml");
        // Indent true writes nested, line-broken XML; false writes it all compactly.
        var settings = new System.Xml.XmlWriterSettings { Indent = indent };
        using (var writer = System.Xml.XmlWriter.Create(path, settings)) {
            Serializer.Serialize(writer, instance);
        }
    }
}
