// What an in-app purchase gives.
public enum ShopItemType
{
    Currency,
    Fuel,
    Car
}
