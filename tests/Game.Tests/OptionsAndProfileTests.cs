using Xunit;

public class OptionsAndProfileTests
{
    [Fact]
    public void MusicTurnedOff_StaysOffAfterARestart()
    {
        string save = PlayerSession.NewSaveFolder();

        string first = PlayerSession.Run(save, "press MenuControl ShowOptions", "wait 1", "show",
            "press OptionsPane MusicAction", "show", "quit");
        string second = PlayerSession.Run(save, "press MenuControl ShowOptions", "wait 1", "show", "quit");

        string[] shows = first.Split("scene Menu");
        Assert.Contains("musicLabel=Music: on | soundLabel=Sound: on", shows[1]);
        Assert.Contains("musicLabel=Music: off | soundLabel=Sound: on", shows[2]);
        Assert.Contains("musicLabel=Music: off", second);
        Assert.DoesNotContain("error", first + second);
    }

    [Fact]
    public void LanguageButton_SwitchesFromTheDevicesLanguageToEnglish_AndReloadsTheMenu()
    {
        string save = PlayerSession.NewSaveFolder();

        string output = PlayerSession.RunInLanguage(save, "German",
            "press MenuControl ShowOptions", "wait 1", "show",
            "press OptionsPane LanguageAction", "wait 1", "show",
            "press MenuControl ShowOptions", "wait 1", "show", "quit");

        string[] shows = output.Split("scene Menu");
        Assert.Contains("musicLabel=Musik: an | soundLabel=Ton: an | notificationLabel=Mitteilungen: an | languageLabel=English", shows[1]);
        Assert.Contains("Pane MapPane", shows[2]);
        Assert.Contains("tierDisplay/label=Tier 1", shows[2]);
        Assert.Contains("musicLabel=Music: on | soundLabel=Sound: on | notificationLabel=Notifications: on | languageLabel=German", shows[3]);
        Assert.DoesNotContain("error", output);
    }

    [Fact]
    public void NameTypedOnTheProfile_IsTheNameTheProfileShowsNextTime()
    {
        string save = PlayerSession.NewSaveFolder();

        string first = PlayerSession.Run(save, "press MenuControl ShowProfile", "wait 1",
            "press ProfilePane NameAction", "type Speedy Joe", "press MenuControl GoBack", "wait 1", "quit");
        string second = PlayerSession.Run(save, "press MenuControl ShowProfile", "wait 1", "show", "quit");

        Assert.Contains("Pane ProfilePane: playerNameField/display=Speedy Joe | carsOwnedDisplay=0", second);
        Assert.Contains("\"name\":\"Speedy Joe\"", SaveFile.Entry(save, "PD"));
        Assert.DoesNotContain("error", first + second);
    }

    [Fact]
    public void RestoringPurchasesOffline_IsRefusedWithTheNoConnectionPopup()
    {
        string save = PlayerSession.NewSaveFolder();

        string output = PlayerSession.Run(save, "press MenuControl ShowOptions", "wait 1", "net off",
            "press OptionsPane RestoreAction", "wait 1", "show", "quit");

        Assert.Contains("Popup NoNetPopup(Clone): labelDisplay=Connection error", output);
        Assert.Contains("Pane OptionsPane", output);
        Assert.DoesNotContain("error:", output);
    }

    [Fact]
    public void TwoLevelsReachedAtOnce_ShowTwoLevelPopupsOneAfterTheOther_EachPayingItsReward()
    {
        string save = PlayerSession.NewSaveFolder();
        PlayerSession.Run(save, "quit");
        SetXp(save, 240);

        string output = PlayerSession.Run(save, PlayerMoves.Join(PlayerMoves.BuyStreetFox, "show",
            "press PopupLevel CollectRewardAction", "wait 1", "show",
            "press PopupLevel CollectRewardAction", "wait 1", "show", "quit"));

        string[] shows = output.Split("scene Menu");
        Assert.Contains("PopupLevel levelPopup: oldLevelDisplay=1 | newLevelDisplay=2 | rewardDisplay=+5", shows[1]);
        Assert.Contains("premiumDisplay/display=20 |", shows[1]);
        Assert.Contains("PopupLevel levelPopup: oldLevelDisplay=2 | newLevelDisplay=3 | rewardDisplay=+6", shows[2]);
        Assert.Contains("premiumDisplay/display=25 |", shows[2]);
        Assert.DoesNotContain("PopupLevel", shows[3]);
        Assert.Contains("premiumDisplay/display=31 |", shows[3]);
        Assert.DoesNotContain("error", output);
    }

    [Fact]
    public void LevelUpShared_PaysThe500CashTheShareOffers()
    {
        string save = PlayerSession.NewSaveFolder();
        PlayerSession.Run(save, "quit");
        SetXp(save, 90);

        string output = PlayerSession.Run(save, PlayerMoves.Join(PlayerMoves.BuyStreetFox, "show",
            "press PopupLevel ShareAction", "wait 2", "show", "quit"));

        string[] shows = output.Split("scene Menu");
        Assert.Contains("cashDisplay/display=2 000 |", shows[1]);
        Assert.Contains("cashDisplay/display=2 500 |", shows[2]);
        Assert.DoesNotContain("error", output);
    }

    [Fact]
    public void PlayGames_SignsInAtTheStart_AndItsSignOutKeepsThePlayerSignedOutOnTheNextStart()
    {
        string save = PlayerSession.NewSaveFolder();
        // The options' Google button holds no label: a press on its object finds it only while it shows.
        string[] pressGoogleButton = { "press MenuControl ShowOptions", "wait 1", "press Transform@googleButton GetEnumerator" };

        string first = PlayerSession.Run(save, PlayerMoves.Join(pressGoogleButton, "show", "press OptionsPane GooglePlayServicesAction",
            "wait 2", "press Transform@googleButton GetEnumerator", "quit"));
        string next = PlayerSession.Run(save, PlayerMoves.Join(pressGoogleButton, "quit"));

        string[] signedInThenOut = first.Split("scene Menu");
        Assert.DoesNotContain("no active Transform", signedInThenOut[0]);
        Assert.Contains("no active Transform", signedInThenOut[1]);
        Assert.Contains("no active Transform", next);
        Assert.DoesNotContain("error", first + next);
    }

    // The player is that much XP into level 1, as an earlier session left them.
    private static void SetXp(string saveFolder, int xp)
    {
        SaveFile.EditEntry(saveFolder, "PD", player => player["xp"] = xp);
    }
}
