// What a lootbox costs in the shop: a currency, time (a free box that comes back after a wait), or nothing on sale.
public enum LootboxPurchaseCurrency
{
    CurrencySoft,
    CurrencyPremium,
    CurrencyVersus,
    Time,
    Unbuyable
}
