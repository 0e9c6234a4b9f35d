/// <summary>
/// Three daily task states declared in the order Active, Completed, RewardCollected; Active is the
/// default.
/// </summary>
public enum DailyTaskStatus
{
    Active,
    Completed,
    RewardCollected
}
