// A daily task is counting, done with its reward waiting, or done and paid.
public enum DailyTaskStatus
{
    Active,
    Completed,
    RewardCollected
}
