// Where a daily task's "go to" button takes the player to work on it.
public enum DailyTaskRedir
{
    Map,
    Upgrades,
    Customize,
    MainMenu
}
