/*
 * Plays full race flows in the real game through PlayerSession command scripts and checks the
 * printed screen dumps and the save data. Each test starts from a fresh save folder. Most tests
 * buy the Street Fox first, force-select a race on the map, drive it with a scripted input
 * sequence and read the results. Splitting the output on "scene " gives pieces that the tests
 * index in the order of their show commands. SaveFile reads the stored player data after the
 * sessions end.
 */
using Xunit;

public class RaceTests
{
    /// <summary>
    /// Dumps the results screen, continues to the map and dumps it again, so each race gives two
    /// dumps.
    /// </summary>
    private static readonly string[] ToResultsAndBack = { "show", "press RaceControl ContinueAction", "wait 1", "show" };

    [Fact]
    public void StreetRace_WonOnTheMap_PaysCashAndXp_SpendsFuel_AndTheSaveKeepsThem()
    {
        string save = PlayerSession.NewSaveFolder();

        // The first session races and quits. The second session reopens the same save to check
        // that cash and fuel were kept.
        string race = PlayerSession.Run(save, PlayerMoves.Join(PlayerMoves.BuyStreetFox,
            "press MapPane ForceSelect RaceZone", "press MapPane RaceAction", PlayerMoves.DriveWell, ToResultsAndBack, "quit"));
        string restart = PlayerSession.Run(save, "show", "quit");

        Assert.Contains("playerDisplay/resultDisplay=Winner", race);
        Assert.Contains("totalCashReward/rewardDisplay=360", race);
        // From the 3 000 starting cash that ShopTests checks: 3 000 - 1 000 for the car + 360
        // reward = 2 360.
        Assert.Contains("cashDisplay/display=2 360", race);
        // One race uses one fuel, leaving 9.
        Assert.Contains("fuelDisplay/countDisplay=9", race);
        Assert.Contains("cashDisplay/display=2 360", restart);
        Assert.Contains("fuelDisplay/countDisplay=9", restart);
        Assert.Contains("\"xp\":40", SaveFile.Entry(save, "PD"));   // 20 for buying the car, 20 for the race
        // Output includes stderr, so this also fails on any error the program printed there.
        Assert.DoesNotContain("error", race + restart);
    }

    [Fact]
    public void StreetRace_LostByABadDriver_PaysOnlyTheLosersReward()
    {
        string save = PlayerSession.NewSaveFolder();

        string race = PlayerSession.Run(save, PlayerMoves.Join(PlayerMoves.BuyStreetFox,
            "press MapPane ForceSelect RaceZone", "press MapPane RaceAction", PlayerMoves.DriveBadly, ToResultsAndBack, "quit"));

        Assert.Contains("playerDisplay/resultDisplay=Loser", race);
        Assert.Contains("totalCashReward/rewardDisplay=60", race);
        // 3 000 - 1 000 + 60 = 2 060.
        Assert.Contains("cashDisplay/display=2 060", race);
    }

    [Fact]
    public void RankingRace_Won_MovesThePlayerUpTheLadder()
    {
        string save = PlayerSession.NewSaveFolder();

        string output = PlayerSession.Run(save, PlayerMoves.Join(PlayerMoves.BuyStreetFox, "show",
            "press MapPane ForceSelect RaceInfluence", "press MapPane RaceAction", PlayerMoves.DriveWell, ToResultsAndBack, "quit"));
        // Piece 1 is the map before the race, piece 2 the results and piece 3 the map after.
        string[] shows = output.Split("scene ");

        Assert.Contains("RankingRaceMapItem(Clone)/positionDisplay=6th", shows[1]);
        Assert.Contains("Winner", shows[2]);
        Assert.Contains("RankingRaceMapItem(Clone)/positionDisplay=5th", shows[3]);
    }

    [Fact]
    public void BossRace_Won_OpensTheNextRaceOfTheLadder()
    {
        string save = PlayerSession.NewSaveFolder();

        string output = PlayerSession.Run(save, PlayerMoves.Join(PlayerMoves.BuyStreetFox,
            "press MapPane ForceSelect RaceBoss", "show", "press MapPane RaceAction", PlayerMoves.DriveWell, ToResultsAndBack, "quit"));
        string[] shows = output.Split("scene ");

        // The first dump is taken with the boss race selected, before racing, so its reward is
        // 600. After the win the map shows 750.
        Assert.Contains("raceNameDisplay=Boss Race | raceInfoBar/raceDescriptionDisplay=", shows[1]);
        Assert.Contains("cashRewardDisplay=600", shows[1]);
        Assert.Contains("Winner", shows[2]);
        Assert.Contains("cashRewardDisplay=750", shows[3]);
    }

    [Fact]
    public void DailyRace_IsRacedInItsOwnCar_AndTheNextOneWaitsForTheCooldown()
    {
        string save = PlayerSession.NewSaveFolder();

        // There is no car purchase here: the daily pane starts the race without one. The second
        // attempt, right after the first, only reaches the pane and is dumped.
        string output = PlayerSession.Run(save, PlayerMoves.Join(
            "press MapPane ForceSelect RaceDaily", "press MapPane RaceAction", "wait 1",
            "press DailyPane RaceAction", PlayerMoves.DriveWell, ToResultsAndBack,
            "press MapPane ForceSelect RaceDaily", "press MapPane RaceAction", "wait 1", "show", "quit"));

        Assert.Contains("totalCashReward/rewardDisplay=860", output);
        Assert.Contains("raceCooldownDisplay/label=Next race in", output);
        // Nothing after the last results screen may load the race scene, so the second attempt did
        // not start a race.
        Assert.DoesNotContain("scene Race", output.Substring(output.LastIndexOf("totalCashReward")));
    }

    [Fact]
    public void ModifiedRace_WithACarAboveItsMaxRating_OffersToTuneItDown_ThenRaces()
    {
        string save = PlayerSession.NewSaveFolder();

        // Buying an upgrade after the car pushes it over the modified race's rating. Button 1 of
        // the offer popup accepts the tune-down, which leads into the race.
        string output = PlayerSession.Run(save, PlayerMoves.Join(PlayerMoves.BuyStreetFox,
            "press CarInfoDisplay PressedAction", "wait 1", "press GaragePane UpgradesAction", "wait 1",
            "press UpgradePane BuyWithCashAction", "press Popup ButtonAction 1", "wait 1",
            "press MenuControl GoBack", "wait 1", "press MenuControl GoBack", "wait 1",
            "press MapPane ForceSelect RaceModified", "press MapPane RaceAction", "wait 1", "show",
            "press Popup ButtonAction 1", "wait 1", "show", "quit"));

        Assert.Contains("Max overall", output);
        Assert.Contains("scene Race", output);
    }

    [Fact]
    public void RacesRefused_ForTheWrongCarOrNoFuel_EndInTheGamesPopup_AndNoRace()
    {
        string save = PlayerSession.NewSaveFolder();
        // Button 0 dismisses the wrong-car popup.
        var commands = PlayerMoves.Join(PlayerMoves.BuyStreetFox, "press MapPane ForceSelect RaceLimited", "press MapPane RaceAction", "wait 1", "show",
            "press Popup ButtonAction 0", "wait 1");
        // The first race leaves 9 fuel, so there were 10 at the start, and ten bad races bring it
        // to 0.
        for (int i = 0; i < 10; i++)
            commands = PlayerMoves.Join(commands, "press MapPane ForceSelect RaceZone", "press MapPane RaceAction", PlayerMoves.DriveBadly, "press RaceControl ContinueAction", "wait 1");

        // The last two dumps are the map with no fuel and then the popup shown when racing is
        // tried anyway.
        string output = PlayerSession.Run(save, PlayerMoves.Join(commands, "show", "press MapPane RaceAction", "wait 1", "show", "quit"));
        string[] shows = output.Split("scene ");

        Assert.Contains("bodyDisplay=This race needs a car you don't have yet.", shows[1]);
        Assert.Contains("fuelDisplay/countDisplay=0", shows[shows.Length - 2]);
        Assert.Contains("labelDisplay=Out of fuel", shows[shows.Length - 1]);
        // Split removes the leading "scene ", so it is put back to catch a race scene starting
        // that piece.
        Assert.DoesNotContain("scene Race", "scene " + shows[shows.Length - 1]);
    }

    [Fact]
    public void MechanicBoost_ForOneRace_BoostsOnlyTheNextRace()
    {
        string save = PlayerSession.NewSaveFolder();
        string[] race = PlayerMoves.Join("press MapPane ForceSelect RaceZone", "press MapPane RaceAction", PlayerMoves.DriveBadly, ToResultsAndBack);

        // The same race is run twice after the boost. Piece 1 is the first results screen, piece 2
        // the map and piece 3 the second results screen.
        string output = PlayerSession.Run(save, PlayerMoves.Join(PlayerMoves.BuyStreetFox,
            "press MenuControl ShowMechanic Race", "wait 1", "press MechanicPane MechanicHelp1Action", "press Popup ButtonAction 1", "wait 1",
            "press MenuControl GoBack", "wait 1", race, race, "quit"));
        string[] shows = output.Split("scene ");

        Assert.Contains("playerDisplay/timeDisplay=31.685", shows[1]);
        Assert.Contains("playerDisplay/timeDisplay=31.755", shows[3]);   // unboosted
        // The boosted race count is back to 0 after the two races, and the profile counts a single
        // boost.
        Assert.Contains("\"mechanicRaces\":0", SaveFile.Entry(save, "PD"));
        Assert.Contains("totalBoosts=1", SaveFile.Entry(save, "ProfileData"));
    }

    [Fact]
    public void SubPart_FittedInTheEngine_MakesTheCarFaster()
    {
        string save = PlayerSession.NewSaveFolder();
        // Opens the car's upgrades and steps three upgrades on, to where the sub-part socket is
        // used below.
        string[] toEngineUpgrades = { "press CarInfoDisplay PressedAction", "wait 1", "press GaragePane UpgradesAction", "wait 1",
            "press UpgradePane NextUpgradeAction", "press UpgradePane NextUpgradeAction", "press UpgradePane NextUpgradeAction" };
        // This first session buys the upgrade and quits. The save is then edited between sessions,
        // so the second session loads the added item.
        PlayerSession.Run(save, PlayerMoves.Join(PlayerMoves.BuyStreetFox, toEngineUpgrades,
            "press UpgradePane BuyWithCashAction", "press Popup ButtonAction 1", "wait 1", "quit"));
        SaveFile.EditEntry(save, "PD", player => player["items"]["sp_1_0_1"] = 1);   // a +5 power part won earlier

        // Selects socket 0, picks the sub-part and fits it, then returns to the map and races with
        // DriveWell.
        string output = PlayerSession.Run(save, PlayerMoves.Join(toEngineUpgrades,
            "press UpgradePane SubPartSocketSelected 0", "press SubPartDisplay PressedAction", "press UpgradePane FitSubPartAction", "wait 1",
            "press MenuControl GoBack", "wait 1", "press MenuControl GoBack", "wait 1",
            "press MapPane ForceSelect RaceZone", "press MapPane RaceAction", PlayerMoves.DriveWell, "show", "quit"));

        Assert.Contains("playerDisplay/timeDisplay=14.058", output);   // 14.264 without the part
    }
}
