using System.Collections.Generic;

public static class PlayerMoves
{
    // From the map: buys Street Fox (1 000 cash) at the dealer and comes back to the map with it.
    public static readonly string[] BuyStreetFox = {
        "press CarInfoDisplay PressedAction", "wait 1",
        "press GaragePane DealerAction", "wait 1",
        "press DealerPane BuyWithCashAction", "press Popup ButtonAction 1", "wait 1",
        "press DeliveryWindow EscapeButtonAction",
        "press MenuControl GoBack", "wait 1",
        "press MenuControl GoBack", "wait 1"
    };

    // In the race scene: a perfect launch, the nitro and perfect shifts, then the results.
    public static readonly string[] DriveWell = {
        "press RaceControl ThrottleDownAction", "wait 2.75", "press RaceControl ThrottleUpAction",
        "wait 2.51667", "press RaceControl NitroAction", "press RaceControl ShiftAction",
        "wait 1.65", "press RaceControl ShiftAction",
        "wait 2.18333", "press RaceControl ShiftAction",
        "wait 4.66667", "press RaceControl ShiftAction",
        "wait 20"
    };

    // In the race scene: holds the gas through the countdown and never shifts.
    public static readonly string[] DriveBadly = { "press RaceControl ThrottleDownAction", "wait 45" };

    // From the map: races the tier's boss race, wins it and comes back to the map.
    public static readonly string[] WinBossRace = Join(
        "press MapPane ForceSelect RaceBoss", "press MapPane RaceAction", DriveWell,
        "press RaceControl ContinueAction", "wait 1");

    public static string[] Join(params object[] parts)
    {
        var commands = new List<string>();
        foreach (object part in parts) {
            if (part is string)
                commands.Add((string)part);
            else
                commands.AddRange((string[])part);
        }
        return commands.ToArray();
    }
}
