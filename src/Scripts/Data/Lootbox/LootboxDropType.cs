// What a lootbox drop gives: cash, gold, a sub-part or a car's blueprint.
public enum LootboxDropType
{
    CurrencyCash,
    CurrencyPremium,
    SubPart,
    Blueprint
}
