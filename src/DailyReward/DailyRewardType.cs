// What a day of the daily login rewards gives.
public enum DailyRewardType
{
    CurrencyCash,
    CurrencyPremium,
    CurrencyVersus,
    SubPart,
    Blueprint,
    Lootbox,
    Car
}
