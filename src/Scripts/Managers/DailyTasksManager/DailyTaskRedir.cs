/// <summary>
/// Four redirect targets for a daily task: map, upgrades, customize and main menu.
/// </summary>
public enum DailyTaskRedir
{
    Map,
    Upgrades,
    Customize,
    MainMenu
}
