using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using StandIn;
using Xunit;

public class DevelopmentScenesTests
{
    [Fact]
    public void ProtoRace_Start_RacesTheDebugAssetsCarsToTheLine()
    {
        string output = PlayerSession.RunScene(PlayerSession.NewSaveFolder(), "ProtoRace", null,
            "click Start", "wait 20", "show", "quit");

        Match times = Regex.Match(output, @"Car 1 time:\\n(\d+\.\d{3}) \| Car 2 time:\\n(\d+\.\d{3})");
        Assert.True(times.Success, output);
        double player = double.Parse(times.Groups[1].Value, CultureInfo.InvariantCulture);
        double opponent = double.Parse(times.Groups[2].Value, CultureInfo.InvariantCulture);
        // The player's second car is quicker over the quarter mile than the opponent's first.
        Assert.InRange(player, 8.0, opponent - 0.001);
        Assert.InRange(opponent, player, 18.0);
        Assert.DoesNotContain("error", output);
    }

    [Fact]
    public void GameSimulator_SimulatesItsCarsUpgradeMapRaces_AndTheGameLoadsTheSavedData()
    {
        string data = PlayerSession.NewDataFolder();
        string sim = PlayerSession.RunScene(PlayerSession.NewSaveFolder(), "GameSimulatorGUI", data,
            @"click SIM\nUPG\nMAP SPECIFIC", @"click Save\nXML", "quit");
        GameData shipped = ReadGameData(AppContext.BaseDirectory);
        GameData saved = ReadGameData(data);
        string menu = PlayerSession.RunScene(PlayerSession.NewSaveFolder(), null, data,
            PlayerMoves.Join(PlayerMoves.BuyStreetFox, "show", "quit"));

        // The map balances the first two boss races for Street Fox at upgrades 1 and 2; another car's row stays.
        BossRaceData[] boss = saved.tiers[0].bossRaceGroup.races;
        Assert.InRange(boss[0].targetTime, 10000, shipped.tiers[0].bossRaceGroup.races[0].targetTime - 1);
        Assert.InRange(boss[1].targetTime, 10000, boss[0].targetTime - 1);
        Assert.Equal(shipped.tiers[0].influenceRaceGroup.races[0].targetTime,
            saved.tiers[0].influenceRaceGroup.races[0].targetTime);
        // A stock Street Fox cannot reach the first boss race's new time.
        Assert.Contains("difficultyDisplay=Impossible", menu);
        Assert.DoesNotContain("error", sim + menu);
    }

    [Fact]
    public void RawImport_StartingCurrencySheet_ChangesTheGameData()
    {
        string data = PlayerSession.NewDataFolder();
        string output = PlayerSession.RunScene(PlayerSession.NewSaveFolder(), "GameSimulatorGUI", data,
            @"click Get starting c\nfrom raw", @"click Save\nXML", "quit");

        Price start = ReadGameData(data).startingCurrency;
        Assert.Equal(new[] { 5000, 25, 0 }, new[] { start.Cash, start.PremiumCurrency, start.VersusCurrency });
        Assert.DoesNotContain("error", output);
    }

    [Fact]
    public void StreetRaceSheet_MakesARaceOfEachRanksRows_EachRowAnOpponent()
    {
        UseSheets("zoneRaces", "tier\trank\ttargetTime\topponent.carParams.id\topponent.rating\n" +
            "2\tPro\t13000\t3\t90\n2\tRookie\t15000\t1\t30\n2\tRookie\t\t2\t35");
        var data = new GameData();

        data.LoadZoneRaces();

        RaceTier tier = Assert.Single(data.tiers);
        ZoneRaceData[] races = tier.zoneRaceGroup.races;
        Assert.Equal(2, tier.Tier);
        Assert.Equal(new[] { ZoneRaceData.Rank.Rookie, ZoneRaceData.Rank.Pro }, races.Select(r => r.rank));
        Assert.Equal(15000, races[0].targetTime);
        Assert.Equal(new[] { "1", "2" }, races[0].opponents.Select(o => o.carParams.id));
        Assert.Equal(new[] { 30, 35 }, races[0].opponents.Select(o => o.rating));
        // A tier the sheets bring in holds only the races they give it.
        Assert.Empty(tier.bossRaceGroup.races);
        Host.Reset();
    }

    [Fact]
    public void CarSheets_FillTheCarsTheyName_AddNewOnes_AndLeaveTheRestAsItWas()
    {
        UseSheets("cars", "id\tdisplayName\tprice.cash\tstats.power\n1\tStreet Fox II\t1200\t220\n9\tNew One\t\t300",
            "carDecals", "carId\tdecalId\tprice.premiumCurrency\n9\t2\t5\n77\t1\t1");
        var fox = new CarData { id = "1", displayName = "Street Fox", price = new Price(1000, 0, 0) };
        var data = new GameData { cars = new[] { fox }, opponentNames = new[] { "Mike" } };

        data.LoadCarBases();
        data.LoadDecalConnections();
        data.LoadNames();

        Assert.Equal(new[] { "1", "9" }, data.cars.Select(c => c.id));
        Assert.Equal("Street Fox II", data.cars[0].displayName);
        Assert.Equal(1200, data.cars[0].price.Cash);
        Assert.Equal(220, data.cars[0].stats.power);
        Assert.Equal(0, data.cars[1].price.Cash);
        Assert.Equal("1", Assert.Single(data.cars[0].decals).decalId);
        CarDecalData decal = Assert.Single(data.cars[1].decals);
        Assert.Equal("2", decal.decalId);
        Assert.Equal(5, decal.price.PremiumCurrency);
        // No names sheet: the names stay.
        Assert.Equal(new[] { "Mike" }, data.opponentNames);
        Host.Reset();
    }

    private static GameData ReadGameData(string dataFolder)
    {
        using (FileStream file = File.OpenRead(Path.Combine(dataFolder, "Resources", "GameData.xml")))
            return (GameData)new XmlSerializer(typeof(GameData)).Deserialize(file);
    }

    private static void UseSheets(params string[] namesAndTexts)
    {
        string folder = PlayerSession.NewSaveFolder();
        string tsv = Path.Combine(folder, "MIVEFEN", "GoogleDriveAccess", "TSV");
        Directory.CreateDirectory(tsv);
        var entries = new string[namesAndTexts.Length / 2];
        for (int i = 0; i < entries.Length; i++) {
            string name = namesAndTexts[2 * i], text = namesAndTexts[2 * i + 1];
            string title = name + new string('\t', text.Split('\n')[0].Split('\t').Length - 1);
            File.WriteAllText(Path.Combine(tsv, name + ".txt"), title + "\n" + text);
            entries[i] = "\"" + name + "\": { \"gid\": \"" + i + "\", \"descriptorRow\": 2 }";
        }
        File.WriteAllText(Path.Combine(tsv, "tsvcfg.json"), "{ \"tsvs\": { " + string.Join(", ", entries) + " } }");
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
        Host.Reset();
    }
}
