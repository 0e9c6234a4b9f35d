/// <summary>
/// Ways a lootbox is paid for, including Time and Unbuyable.
/// </summary>
public enum LootboxPurchaseCurrency
{
    CurrencySoft,
    CurrencyPremium,
    CurrencyVersus,
    Time,
    Unbuyable
}
