/// <summary>
/// Four drop kinds; GameAnalytics lowercases these names into drops_ keys.
/// </summary>
public enum LootboxDropType
{
    CurrencyCash,
    CurrencyPremium,
    SubPart,
    Blueprint
}
