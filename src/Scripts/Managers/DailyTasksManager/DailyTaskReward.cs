// What a daily task pays: cash, gold, fuel or sub-parts.
public enum DailyTaskReward
{
    Soft,
    Hard,
    Fuel,
    Subparts
}
