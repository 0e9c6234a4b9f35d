/// <summary>
/// Four reward kinds for a daily task; Soft is the default zero value.
/// </summary>
public enum DailyTaskReward
{
    Soft,
    Hard,
    Fuel,
    Subparts
}
