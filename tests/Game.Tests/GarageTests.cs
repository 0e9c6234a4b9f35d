using Xunit;

public class GarageTests
{
    [Fact]
    public void BuyingCars_OneArrivesAtOnce_TheOtherAfterItsDeliveryIsSkipped_AndTheGarageChoosesBetweenThem()
    {
        string save = PlayerSession.NewSaveFolder();

        string output = PlayerSession.Run(save,
            "press CarInfoDisplay PressedAction", "wait 1", "press GaragePane DealerAction", "wait 1",
            "press DealerPane BuyWithCashAction", "press Popup ButtonAction 1", "wait 1", "press DeliveryWindow EscapeButtonAction",
            "press DealerPane NextCarAction", "press DealerPane BuyWithCashAction", "press Popup ButtonAction 1", "wait 1", "show",
            "press DeliveryWindow SkipAction", "wait 1", "show",
            "press MenuControl GoBack", "wait 1", "press GaragePane NextCarAction", "press GaragePane ChooseAction", "wait 1", "show",
            "quit");
        string[] shows = output.Split("scene ");

        Assert.Contains("carNameDisplay=Street Fox | carDisplay/rankDisplay=100 | fundsDisplay/cashDisplay/display=0 |", shows[1]);
        Assert.Contains("Window DeliveryWindow: skipPriceDisplay=5", shows[1]);
        Assert.Contains("carNameDisplay=Road Viper | carDisplay/rankDisplay=112 | fundsDisplay/cashDisplay/display=0 | fundsDisplay/premiumDisplay/display=15", shows[2]);
        Assert.Contains("InfoBar infoBar: carDisplay/carNameDisplay=Street Fox", shows[3]);
        Assert.DoesNotContain("error", output);
    }

    [Fact]
    public void Upgrade_ChangesTheCarsStatsAndRating_AndStaysAfterARestart()
    {
        string save = PlayerSession.NewSaveFolder();
        string[] toUpgrades = { "press CarInfoDisplay PressedAction", "wait 1", "press GaragePane UpgradesAction", "wait 1" };

        string bought = PlayerSession.Run(save, PlayerMoves.Join(PlayerMoves.BuyStreetFox, toUpgrades,
            "press UpgradePane BuyWithCashAction", "press Popup ButtonAction 1", "wait 1", "show", "quit"));
        string restart = PlayerSession.Run(save, PlayerMoves.Join(toUpgrades, "show", "quit"));

        foreach (string output in new[] { bought, restart }) {
            Assert.Contains("grip/valueDisplay=3234", output);
            Assert.Contains("carDisplay/rankDisplay=103", output);
        }
        Assert.Contains("cashDisplay/display=1 700", bought);
    }

    [Fact]
    public void Customising_PaintDecalAndPlate_AreBoughtAndKept()
    {
        string save = PlayerSession.NewSaveFolder();

        string output = PlayerSession.Run(save,
            "press CarInfoDisplay PressedAction", "wait 1", "press GaragePane DealerAction", "wait 1",
            "press DealerPane BuyWithCashAction", "press Popup ButtonAction 1", "wait 1",
            "press DeliveryWindow ShowMeAction", "wait 1",
            "press CustomizeDecalsWindow NextPaintAction", "press CustomizeDecalsWindow NextDecalAction",
            "press CustomizeDecalsWindow BuyWithCashAction", "press Popup ButtonAction 1", "wait 1",
            "press CustomizeCarPane ChoosePlateAction", "press PlateWindow OpenWithText FAST1",
            "press PlateWindow ConfirmAction", "press PlateWindow BuyAction", "wait 1", "show", "quit");
        string car = SaveFile.Entry(save, "PC_1");

        Assert.Contains("cashDisplay/display=1 500 | fundsDisplay/premiumDisplay/display=10", output);
        Assert.Contains(";2;", car);
        Assert.EndsWith("FAST1", car);
    }

    [Fact]
    public void Mechanic_SellsABoostAndARefill_ForPremium()
    {
        string save = PlayerSession.NewSaveFolder();

        string output = PlayerSession.Run(save, PlayerMoves.Join(PlayerMoves.BuyStreetFox,
            "press MapPane ForceSelect RaceZone", "press MapPane RaceAction", PlayerMoves.DriveBadly,
            "press RaceControl ContinueAction", "wait 1",
            "press MenuControl ShowMechanic Race", "wait 1", "press MechanicPane MechanicHelp1Action", "press Popup ButtonAction 1", "wait 1",
            "press MenuControl GoBack", "wait 1", "press MenuControl ShowMechanic Fuel", "wait 1", "press MechanicPane FullRefillAction", "wait 1", "show", "quit"));

        Assert.Contains("premiumDisplay/display=9 |", output);
        Assert.Contains("fuelDisplay/countDisplay=10", output);
        Assert.Contains("\"mechanicRaces\":1", SaveFile.Entry(save, "PD"));
    }

    [Fact]
    public void Purchases_WithoutTheMoney_EndInTheGamesOwnPopup()
    {
        string save = PlayerSession.NewSaveFolder();

        string output = PlayerSession.Run(save,
            "press CarInfoDisplay PressedAction", "wait 1", "press GaragePane DealerAction", "wait 1",
            "press DealerPane NextTierAction", "press DealerPane BuyWithPremiumAction", "wait 1", "show", "quit");

        Assert.Contains("labelDisplay=Not enough gold", output);
        Assert.Contains("premiumDisplay/display=20", output);
    }

    [Fact]
    public void SubPart_FittedInAnOpenSocket_AddsItsBonus_AndIsUsedUp()
    {
        string save = PlayerSession.NewSaveFolder();
        string[] toUpgrades = { "press CarInfoDisplay PressedAction", "wait 1", "press GaragePane UpgradesAction", "wait 1" };
        PlayerSession.Run(save, PlayerMoves.Join(PlayerMoves.BuyStreetFox, toUpgrades,
            "press UpgradePane BuyWithCashAction", "press Popup ButtonAction 1", "wait 1", "quit"));
        SaveFile.EditEntry(save, "PD", player => player["items"]["sp_1_2_1"] = 1);   // a grip part won earlier

        string output = PlayerSession.Run(save, PlayerMoves.Join(toUpgrades,
            "press UpgradePane SubPartSocketSelected 0", "press SubPartDisplay PressedAction", "press UpgradePane FitSubPartAction",
            "wait 1", "show", "quit"));

        Assert.Contains("grip/valueDisplay=3384", output);
        Assert.Contains("carDisplay/rankDisplay=105", output);
        Assert.Contains("\"items\":{\"sp_1_2_1\":0}", SaveFile.Entry(save, "PD"));
    }
}
