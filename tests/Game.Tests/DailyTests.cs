using Xunit;

public class DailyTests
{
    [Fact]
    public void DailyReward_OpensByItselfOnceTheBossRaceIsPast_OnceASession_AndIsClaimedOnce()
    {
        string save = PlayerSession.NewSaveFolder();
        string tutorial = PlayerSession.Run(save, PlayerMoves.Join(PlayerMoves.BuyStreetFox,
            "press MenuControl ShowDailyRewards", "wait 1", "show", PlayerMoves.WinBossRace, "quit"));

        string first = PlayerSession.Run(save, "wait 1", "show", "press MenuControl GoBack", "wait 1", "show",
            "press MenuControl ShowDailyRewards", "wait 1", "press DailyRewardsPane ClaimAction", "wait 2", "show", "quit");
        string again = PlayerSession.Run(save, "wait 1", "show", "press MenuControl ShowDailyRewards", "wait 1", "show",
            "press DailyRewardsPane ClaimAction", "wait 2", "show", "quit");
        string[] shows = (first + again).Split("scene ");

        Assert.DoesNotContain("DailyRewardsPane", tutorial);
        Assert.Contains("currentDayRewardDisplay/rewardText=[cash] 500", shows[1]);
        Assert.Contains("Pane MapPane", shows[2]);
        Assert.Contains("cashDisplay/display=3 160", shows[3]);
        Assert.Contains("Pane MapPane", shows[4]);
        Assert.Matches("nextRewardTimer/display=Resets in [0-9]{2}:[0-9]{2}:[0-9]{2}", shows[5]);
        Assert.Contains("cashDisplay/display=3 160", shows[6]);
        Assert.Contains("\"cd\":1", SaveFile.Entry(save, "DailyR"));
        Assert.DoesNotContain("error", tutorial + first + again);
    }

    [Fact]
    public void DailyTask_CompletedByRacing_OpensTheTasksByItself_AndPaysItsRewardWhenCollected()
    {
        string save = PlayerSession.NewSaveFolder();
        PlayerSession.Run(save, PlayerMoves.Join(PlayerMoves.BuyStreetFox, PlayerMoves.WinBossRace, "quit"));

        // The daily reward's pane opens first, at the start.
        string output = PlayerSession.Run(save, PlayerMoves.Join("wait 1", "press MenuControl GoBack", "wait 1",
            "press MapPane ForceSelect RaceZone", "press MapPane RaceAction", PlayerMoves.DriveWell,
            "press RaceControl ContinueAction", "wait 1", "show", "press DailyTasksPane CollectAction", "wait 1", "show", "quit"));
        string[] shows = output.Split("scene ");

        Assert.Contains("titleDisplay/display=Hit the road | scrollList/DailyTaskDisplay(Clone)/descDisplay/display=Race 1 time | scrollList/DailyTaskDisplay(Clone)/progressDisplay=1/1", shows[1]);
        Assert.Contains("cashDisplay/display=3 020", shows[1]);
        Assert.Contains("cashDisplay/display=3 220", shows[2]);
        Assert.Contains("{\"t\":2,\"st\":2,\"c\":1}", SaveFile.Entry(save, "DailyT"));   // AnyRace: reward collected
        Assert.DoesNotContain("error", output);
    }

    [Fact]
    public void DailyTaskRewards_GrowWithTheLevel_AndFuelTurnsToCashWithUnlimitedFuel()
    {
        var data = new DailyTaskData { rewardLevelMult = 0.1f, softPerFuel = 100 };
        var fuel = new DailyTaskData.Reward { type = DailyTaskReward.Fuel, quantity = 2 };
        var cash = new DailyTaskData.Reward { type = DailyTaskReward.Soft, quantity = 200 };

        Assert.Same(fuel, data.GetAdjustedReward(fuel, 5, false));
        DailyTaskData.Reward fuelAsCash = data.GetAdjustedReward(fuel, 5, true);
        Assert.Equal(DailyTaskReward.Soft, fuelAsCash.type);
        Assert.Equal(300, fuelAsCash.quantity);
        Assert.Equal(300, data.GetAdjustedReward(cash, 5, false).quantity);
    }

    [Fact]
    public void DailyTask_CountsUpToItsTarget_AndNoMoreOnceCollected()
    {
        var task = new DailyTask(new DailyTaskData { type = DailyTaskType.AnyRace, requiredCounter = 3 });

        task.IncrementCounter(2);
        Assert.Equal(DailyTaskStatus.Active, task.status);
        task.IncrementCounter(5);
        Assert.Equal(3, task.counter);
        Assert.Equal(DailyTaskStatus.Completed, task.status);
        task.MarkRewardCollected();
        task.IncrementCounter(1);
        Assert.Equal(DailyTaskStatus.RewardCollected, task.status);
        Assert.Equal(3, task.counter);
    }
}
