// The daily tasks, each counting one kind of action; Invalid is no task.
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
