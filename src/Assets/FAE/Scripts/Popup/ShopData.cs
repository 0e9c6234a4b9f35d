/*
 * XML-serializable shop catalogue of currency items and per-tier boss-car entries, with lookups by
 * id, tier and currency type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
public class ShopData
{
    [Serializable]
    public class Item
    {
        public string id;
        public string titleId;
        public CurrencyType type;
        public Price amount;
        public Price freeAmount;
    }

    [XmlArrayItem("item")]
    public Item[] items = new Item[0];

    [Serializable]
    public class BossCarShopItem
    {
        public string id;
        public string carId;
        public int tier;
    }

    [XmlArrayItem("bossCar")]
    public BossCarShopItem[] bossCars = new BossCarShopItem[0];

    public BossCarShopItem GetBossCar(int tier)
    {
        // Returns the first entry for the tier, or null when there is none.
        return Array.Find(bossCars, b => b.tier == tier);
    }

    public Item GetItem(string id)
    {
        // Returns the first item with the id, or null.
        return Array.Find(items, i => i.id == id);
    }

    public List<Item> GetItemsByType(CurrencyType type)
    {
        return new List<Item>(Array.FindAll(items, i => i.type == type));
    }

    public Item[] GetNormalItemsByType(CurrencyType type)
    {
        // The same items as GetItemsByType, returned as an array.
        return GetItemsByType(type).ToArray();
    }
}
