/// <summary>
/// Display state of a daily race day, from locked to completed.
/// </summary>
public enum DailyState
{
    Locked,
    Active,
    ActiveFailed,
    Completed
}
