public enum PaneType
{
    Map,
    Garage,
    CarShop,
    Upgrades,
    Customize,
    Mechanic,
    Daily,
    DailyRewards,
    DailyTasks,
    Shop,
    Versus,
    BossCar,
    Options,
    Profile,
    SocialRewards
}
