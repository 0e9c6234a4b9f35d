using System;
using System.Collections.Generic;
using System.Xml.Serialization;

// What the shop sells: the currency packs (in-app purchases, each with its IAP id), and the boss car offered (as an
// in-app purchase) to a player who has beaten a tier.
[Serializable]
public class ShopData
{
    // A currency pack: the amount it gives of its currency, and a free bonus on top.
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
        return Array.Find(bossCars, b => b.tier == tier);
    }

    public Item GetItem(string id)
    {
        return Array.Find(items, i => i.id == id);
    }

    // The packs of a currency, in the shop's order.
    public List<Item> GetItemsByType(CurrencyType type)
    {
        return new List<Item>(Array.FindAll(items, i => i.type == type));
    }

    public Item[] GetNormalItemsByType(CurrencyType type)
    {
        return GetItemsByType(type).ToArray();
    }
}
