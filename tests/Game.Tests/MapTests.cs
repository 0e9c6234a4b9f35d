using Xunit;

public class MapTests
{
    [Fact]
    public void Map_ShowsTheFirstTiersRaces_AndTheChosenRaceInItsInfoBar()
    {
        string save = PlayerSession.NewSaveFolder();

        string output = PlayerSession.Run(save,
            "show",
            "press MapPane ForceSelect RaceZone",
            "show",
            "press MapPane ZoneRankChosen Pro",
            "show",
            "press MapPane TierChanged 2",
            "show",
            "quit");
        string[] shows = output.Split("scene Menu");

        Assert.Contains("raceInfoBar/raceNameDisplay=Boss Race", shows[1]);
        Assert.Contains("tiers0/itemsAnchor/StreetRaceMapItem(Clone)/nameDisplay=Street Race", shows[1]);
        Assert.Contains("tiers0/itemsAnchor/VersusMapItem(Clone)/nameDisplay=Versus", shows[1]);
        Assert.DoesNotContain("tiers1/", shows[1]);
        Assert.Contains("tierDisplay/label=Tier 1", shows[1]);
        Assert.Contains("raceInfoBar/raceNameDisplay=Street Race", shows[2]);
        Assert.Contains("cashRewardDisplay=300", shows[2]);
        Assert.Contains("cashRewardDisplay=650", shows[3]);
        Assert.Contains("tierDisplay/label=Tier 2", shows[4]);
        Assert.DoesNotContain("error", output);
    }

    [Fact]
    public void ReachingTier2_RollsTheMapToItOnce_AndTellsOfLimitedRaces()
    {
        string save = PlayerSession.NewSaveFolder();
        PlayerSession.Run(save, "press RaceManager UnlockTier 2", "quit");

        string first = PlayerSession.Run(save,
            "wait 6",
            "show",
            "press Popup ButtonAction 0",
            "wait 1",
            "show",
            "quit");
        string second = PlayerSession.Run(save, "wait 6", "show", "quit");

        Assert.Contains("tierDisplay/label=Tier 2", first);
        Assert.Contains("tiers1/itemsAnchor/StreetRaceMapItem(Clone)/nameDisplay=Street Race", first);
        Assert.Contains("bodyDisplay=You made it out of the suburbs.", first);
        Assert.Contains("bodyDisplay=Limited races are now open!", first);
        Assert.DoesNotContain("Popup", second);
        Assert.DoesNotContain("error", first + second);
    }

    [Fact]
    public void Versus_IsClosedUntilTheTiersFirstBossIsBeaten()
    {
        string save = PlayerSession.NewSaveFolder();

        string output = PlayerSession.Run(save, "press VersusMapItem ButtonAction", "show", "quit");

        Assert.Contains("Popup BossRequirementPopup: bodyDisplay=Beat this boss to unlock Versus mode!", output);
        Assert.DoesNotContain("error", output);
    }
}
