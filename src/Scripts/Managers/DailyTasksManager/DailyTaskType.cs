/// <summary>
/// Daily task kinds; Invalid is zero, so an unset value reads as Invalid.
/// </summary>
public enum DailyTaskType
{
    Invalid,
    TasksCompleted,
    AnyRace,
    QuickRace,
    VersusRace,
    SpendFuel,
    Customize,
    Upgrade,
    PerfectStart,
    PerfectShift
}
