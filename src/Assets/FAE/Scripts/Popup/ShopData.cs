using System;
using System.Xml.Serialization;

// What the shop sells: the boss car offered (as an in-app purchase) to a player who has beaten a tier.
[Serializable]
public class ShopData
{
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
}
