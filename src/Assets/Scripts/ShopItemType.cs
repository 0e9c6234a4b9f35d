/// <summary>
/// Kinds of item a shop entry can sell: currency, fuel or car.
/// </summary>
public enum ShopItemType
{
    Currency,
    Fuel,
    Car
}
