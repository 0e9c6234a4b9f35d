using Xunit;

public class GameStartTests
{
    [Fact]
    public void Start_BeginsWithTheStartingCurrency_AndTheNextStartShowsTheSavedState()
    {
        string save = PlayerSession.NewSaveFolder();

        string first = PlayerSession.Run(save,
            "show",
            "press MenuControl ShowMechanic Race",
            "press MechanicPane MechanicHelp1Action",
            "press Popup ButtonAction 1",
            "quit");
        string second = PlayerSession.Run(save, "show", "quit");

        Assert.Contains("Pane MapPane", first);
        Assert.Contains("cashDisplay/display=3 000 | fundsDisplay/premiumDisplay/display=20 |", first);
        Assert.Contains("levelDisplay/display/display=1 | fuelDisplay/countDisplay=10", first);
        Assert.Contains("cashDisplay/display=3 000 | fundsDisplay/premiumDisplay/display=15 |", second);
        Assert.DoesNotContain("error", first + second);
    }
}
