/*
 * Plays scripted player sessions through versus races and bets, the versus killswitch, the ranking
 * window and the versus login, then checks the text each "show" prints along with the saved
 * entries. Input lists are built with PlayerMoves.Join. OpenVersus gets a player with no versus
 * coins as far as the versus pane, and ChooseReplay and BackToVersus pick an opponent and return
 * to the pane. Output is split on "scene ", so each index after 0 is one shown screen in order.
 * Several tests run two sessions on one save to see what survives a restart.
 */
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

public class VersusTests
{
    // The game server has no other players: the game's dummy replays (Dave, Lena, Marco) are listed.
    private static readonly string[] OpenVersus = PlayerMoves.Join(PlayerMoves.BuyStreetFox,
        "press CarInfoDisplay PressedAction", "wait 1", "press GaragePane UpgradesAction", "wait 1",
        "press UpgradePane NextUpgradeAction", "press UpgradePane NextUpgradeAction",
        "press UpgradePane BuyWithCashAction", "press Popup ButtonAction 1", "wait 1",
        "press MenuControl GoBack", "wait 1", "press MenuControl GoBack", "wait 1",
        PlayerMoves.WinBossRace, PlayerMoves.WinBossRace, "press VersusMapItem ButtonAction", "wait 2");

    /// <summary>
    /// Opens the named replay item, then waits 8 before the bet window is used.
    /// </summary>
    private static string[] ChooseReplay(string item)
    {
        return new[] { "press " + item + " PressedAction", "wait 8" };
    }

    /// <summary>
    /// Continues from the race result, goes back to the map and reopens the versus pane.
    /// </summary>
    private static readonly string[] BackToVersus = {
        "press RaceControl ContinueAction", "wait 1", "press MenuControl GoBack", "wait 1",
        "press VersusMapItem ButtonAction", "wait 2"
    };

    private static int Cash(string show)
    {
        // Takes the digits and spaces between "cashDisplay/display=" and " |" and removes the
        // spaces, so "1 250 |" gives 1250.
        return int.Parse(Regex.Match(show, "cashDisplay/display=([0-9 ]+) \\|").Groups[1].Value.Replace(" ", ""));
    }

    [Fact]
    public void VersusRace_WonMovesTheStreakOn_LostEndsIt_AndThePointsAddUpAcrossARestart()
    {
        string save = PlayerSession.NewSaveFolder();

        // shows[1] is the versus pane, [2] the bet window, [3] the won race and [4] the pane
        // again; the second session adds the pane after the restart [5], the lost race [6] and the
        // pane after it [7].
        string first = PlayerSession.Run(save, PlayerMoves.Join(OpenVersus, "show",
            ChooseReplay("VersusReplayItem"), "show", "press VersusBetWindow AcceptBetAction", PlayerMoves.DriveWell, "show",
            BackToVersus, "show", "quit"));
        // Read between the sessions, so this entry holds only the points from the win.
        string won = SaveFile.Entry(save, "VS");
        // Past the tutorial, the daily reward's pane opens by itself at the start, and the tasks' after a race.
        string second = PlayerSession.Run(save, PlayerMoves.Join("wait 1", "press MenuControl GoBack", "wait 1",
            "press VersusMapItem ButtonAction", "wait 2", "show",
            ChooseReplay("VersusReplayItem"), "press VersusBetWindow AcceptBetAction", PlayerMoves.DriveBadly, "show",
            BackToVersus, "show", "quit"));
        string[] shows = (first + second).Split("scene ");

        Assert.Contains("VersusReplayItem(Clone)/nameDisplay=Dave", shows[1]);
        Assert.Contains("VersusReplayItem(Clone)/nameDisplay=Marco", shows[1]);
        // The bet window opens at 0 for this replay, which a player without versus coins can
        // accept.
        Assert.Contains("betChooseGroup/lastBetDisplay=<sprite name=\"vers\"> 0 | betChooseGroup/betDisplay=<sprite name=\"vers\"> 0", shows[2]);
        Assert.Contains("opponentDisplay/timeDisplay=14.864 | opponentDisplay/resultDisplay=Loser", shows[3]);
        Assert.Contains("totalVersusReward/rewardDisplay=43", shows[3]);
        // The first step of the streak pays its 100 cash when the player sees it.
        Assert.Equal(Cash(shows[2]) + 100, Cash(shows[4]));
        Assert.Contains("versusDisplay/display=43 |", shows[4]);
        Assert.Contains("streakDisplay/streakDisplay=1/5", shows[4]);
        Assert.Contains("\"points\":{\"1\":43}", won);
        // The streak is still 1/5 after the restart. The lost race then sets it back to 0/5, while
        // the points still rise from 43 to 53.
        Assert.Contains("streakDisplay/streakDisplay=1/5", shows[5]);
        Assert.Contains("playerDisplay/resultDisplay=Loser", shows[6]);
        Assert.Contains("streakDisplay/streakDisplay=0/5", shows[7]);
        Assert.Contains("versusDisplay/display=53", shows[7]);
        Assert.Contains("\"points\":{\"1\":53}", SaveFile.Entry(save, "VS"));
        Assert.DoesNotContain("error", first + second);
    }

    [Fact]
    public void VersusBet_AboveThePlayersVersusCoins_IsRefused()
    {
        string save = PlayerSession.NewSaveFolder();

        // Marco's car is better than the player's: his opening bet is 20, and the player has no versus coins.
        string output = PlayerSession.Run(save, PlayerMoves.Join(OpenVersus,
            ChooseReplay("VersusReplayItem#2"), "show", "press VersusBetWindow AcceptBetAction", "wait 1", "show", "quit"));
        string[] shows = output.Split("scene ");

        // The refused bet brings up a popup, the versus coins stay at 0, and the screen after the
        // split still begins with "Menu".
        Assert.Contains("betChooseGroup/lastBetDisplay=<sprite name=\"vers\"> 20", shows[1]);
        Assert.Contains("item/nameDisplay=Marco", shows[1]);
        Assert.Contains("Popup Popup(Clone): labelDisplay=Not enough Versus coins", shows[2]);
        Assert.Contains("versusDisplay/display=0 |", shows[2]);
        Assert.StartsWith("Menu", shows[2]);
        Assert.DoesNotContain("error", output);
    }

    [Fact]
    public void GoingOffline_WhileBetting_CancelsTheBetting()
    {
        string save = PlayerSession.NewSaveFolder();

        // The network goes off while the bet window is open; the pane stays and no bet group
        // appears anywhere in the output.
        string output = PlayerSession.Run(save, PlayerMoves.Join(OpenVersus,
            ChooseReplay("VersusReplayItem"), "net off", "wait 1", "show", "quit"));

        Assert.Contains("Pane VersusPane", output);
        Assert.DoesNotContain("betChooseGroup", output);
        Assert.DoesNotContain("error", output);
    }

    [Fact]
    public void Killswitch_DownloadedFromTheGamesUrl_TurnsVersusOffFromTheNextStart()
    {
        string save = PlayerSession.NewSaveFolder();
        string first;
        // The local server answers every request with versus disabled, and the first session has
        // to ask it for killswitch.json.
        using (LocalServer server = LocalServer.Start("http://127.0.0.1:47313/versus/", request => "{\"versus_enabled\": false}")) {
            first = PlayerSession.Run(save, "wait 1", "quit");
            Assert.Contains("/versus/killswitch.json", server.Requests);
        }
        // The server is disposed before this session, so versus can only be off because of what
        // the first session saved.
        string second = PlayerSession.Run(save, "show", "quit");

        Assert.DoesNotContain("VersusMapItem", second);
        Assert.Contains("StreetRaceMapItem(Clone)/nameDisplay=Street Race", second);
        Assert.DoesNotContain("error", first + second);
    }

    [Fact]
    public void RankingWindow_AfterARankingWin_ListsTheLadderWithThePlayerOnePlaceUp()
    {
        string save = PlayerSession.NewSaveFolder();

        // Forces the RaceInfluence race, wins it, then selects the same race again and opens its
        // ranking window.
        string output = PlayerSession.Run(save, PlayerMoves.Join(PlayerMoves.BuyStreetFox,
            "press MapPane ForceSelect RaceInfluence", "press MapPane RaceAction", PlayerMoves.DriveWell,
            "press RaceControl ContinueAction", "wait 1",
            "press MapPane ForceSelect RaceInfluence", "press RaceInfoBar ShowRankWindowAction", "wait 1", "show", "quit"));

        Assert.Contains("Window RankingWindow: items0/positionDisplay=2nd", output);
        // The ladder starts at 2nd, so items3 is 5th, where the player's Street Fox sits, just
        // above 6th.
        Assert.Contains("items3/positionDisplay=5th | items3/carDisplay=Street Fox | items4/positionDisplay=6th", output);
        Assert.DoesNotContain("error", output);
    }

    [Fact]
    public void VersusLogin_PaysTheFacebookRewardOnce_AndTheGameServerKeepsTheAccountAndItsScoreAcrossARestart()
    {
        string save = PlayerSession.NewSaveFolder();
        string[] logIn = { "press VersusPane LoginFBAction", "wait 7", "show" };

        string first = PlayerSession.Run(save, PlayerMoves.Join(OpenVersus, logIn,
            ChooseReplay("VersusReplayItem"), "press VersusBetWindow AcceptBetAction", PlayerMoves.DriveWell,
            BackToVersus, "show", "quit"));
        // The custom id is read after the first session and compared after the second to show that
        // the game server account is kept.
        string customId = JsonDocument.Parse(SaveFile.Entry(save, "PD")).RootElement.GetProperty("playfabCustomId").GetString();
        string second = PlayerSession.Run(save, PlayerMoves.Join("press MenuControl GoBack", "wait 1", "press VersusMapItem ButtonAction", "wait 2", logIn,
            "press VersusPane ShowLeaderboardsAction", "wait 1", "show", "quit"));
        // shows[1] follows the first login, [2] the pane after the race, [3] the second login and
        // [4] the leaderboard.
        string[] shows = (first + second).Split("scene ");

        // The first login pays the 10 gold once; the versus pane stays, with no Facebook window left over it.
        Assert.Contains("premiumDisplay/display=30 |", shows[1]);
        Assert.Contains("Pane VersusPane", shows[1]);
        Assert.DoesNotContain("Window fbWindow", shows[2]);
        // The second login pays nothing more, and the leaderboard lists the player with the 43
        // points won in the first session.
        Assert.Contains("premiumDisplay/display=30 |", shows[4]);
        Assert.Contains("nameDisplay=Player | leaderboardItemParent/VersusLeaderboardItem(Clone)/pointsDisplay=43", shows[4]);
        Assert.Equal(customId, JsonDocument.Parse(SaveFile.Entry(save, "PD")).RootElement.GetProperty("playfabCustomId").GetString());
        Assert.DoesNotContain("NoNetPopup", first + second);
        Assert.DoesNotContain("error", first + second);
    }

    [Fact]
    public void VersusLogin_FailedOffline_ShowsTheConnectionError_AndTheNextLoginOnlineGoesThrough()
    {
        // Button 0 closes the offline popup. With the network back on, the pane is reopened and
        // the login is tried again.
        string output = PlayerSession.Run(PlayerSession.NewSaveFolder(), PlayerMoves.Join(OpenVersus,
            "net off", "press VersusPane LoginFBAction", "wait 7", "show", "press Popup ButtonAction 0", "wait 1",
            "net on", "press VersusMapItem ButtonAction", "wait 2", "press VersusPane LoginFBAction", "wait 7", "show", "quit"));
        string[] shows = output.Split("scene ");

        // The failed login shows the no-network popup, the retry pays the gold, and no loading
        // window is left in any shown screen.
        Assert.Contains("Popup NoNetPopup", shows[1]);
        Assert.Contains("premiumDisplay/display=30 |", shows[2]);
        Assert.DoesNotContain("Window loadingWindow", output);
    }
}
