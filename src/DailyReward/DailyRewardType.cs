/// <summary>
/// Kinds of reward a daily reward can grant, from currencies to cars.
/// </summary>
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
