/*
 * Central lookup for menu art. A single instance, spawned from a prefab under a persistent anchor,
 * holds sprites, colors and tables assigned in the inspector. Static helpers build Resources paths
 * from ids or enum values and load sprites or prefabs. GetSprite substitutes the instance's
 * errorSprite when a load fails, so sprite lookups through it give a placeholder rather than null,
 * while GameObject loaders return null. Index-based getters read the serialized arrays directly,
 * so array order must match the enum order. CleanUp destroys the instance, and the next Instance
 * access creates it again.
 */
using System;
using System.Linq;
using UnityEngine;

public class MenuSprites : MonoBehaviour
{
    /// <summary>
    /// Pairs a bracketed text tag with a currency and a variant index. The table below holds
    /// variants 0, 1 and 2 for each currency.
    /// </summary>
    private struct CurrencyTextTag
    {
        public CurrencyType currency;

        public int variant;

        public string name;

        public CurrencyTextTag(string name, CurrencyType currency, int variant)
        {
            this.name = name;
            this.currency = currency;
            this.variant = variant;
        }
    }

    public enum CurrencySpriteType
    {
        CashColor,
        PremiumColor,
        VersusColor
    }
    private const string PrefabPath = "MenuSprites";

    private static MenuSprites instance;

    public Sprite cashIcon;

    public Sprite premiumCurrencyIcon;

    public Sprite errorSprite;

    public Sprite arrowUp;

    public Sprite arrowDown;

    public Sprite[] upgradeIcons;

    public Sprite distanceQuarter;

    public Sprite distanceHalf;

    public Sprite[] difficultySprites;

    public Sprite[] currencySprites;

    public Sprite checkSprite;

    public Sprite crossSprite;

    public Sprite iconUnlock;

    public Sprite[] tierLoaderBackgrounds;

    public Sprite[] tierIcons;

    public Sprite[] dailyCharacters;

    public Sprite policeBadge;

    [SerializeField]
    private Color currencyCashColor;

    [SerializeField]
    private Color currencyPremiumColor;

    [SerializeField]
    private Color currencyVersusColor;

    public Color lockedSocketColor = new Color(0.3f, 0.3f, 0.3f);

    // By SubPartRarity: none, common, uncommon, rare, epic.
    public Color[] rarityColors = { new Color(0.5f, 0.5f, 0.5f), Color.white, Color.green, new Color(0.2f, 0.5f, 1f), new Color(0.7f, 0.3f, 1f) };

    /// <summary>
    /// Indexed the same way as rarityColors. It differs only in the first entry, which is white
    /// rather than grey.
    /// </summary>
    public Color[] dropRarityColors = { Color.white, Color.white, Color.green, new Color(0.2f, 0.5f, 1f), new Color(0.7f, 0.3f, 1f) };

    public Sprite blueprintIcon;

    public GameObject carPreviewQuad;

    public Color normalCarTextColor = Color.white;
    public Color specialCarTextColor = new Color(1f, 0.8f, 0.2f);

    /// <summary>
    /// Each (currency, variant) pair appears once, so the first match found by FindIndex is the
    /// only one.
    /// </summary>
    private MenuSprites.CurrencyTextTag[] currencyTextTags = new MenuSprites.CurrencyTextTag[]
    {
        new MenuSprites.CurrencyTextTag("[vers]", CurrencyType.Versus, 0),
        new MenuSprites.CurrencyTextTag("[gold]", CurrencyType.Premium, 0),
        new MenuSprites.CurrencyTextTag("[cash]", CurrencyType.Cash, 0),
        new MenuSprites.CurrencyTextTag("[vswh]", CurrencyType.Versus, 1),
        new MenuSprites.CurrencyTextTag("[gowh]", CurrencyType.Premium, 1),
        new MenuSprites.CurrencyTextTag("[cawh]", CurrencyType.Cash, 1),
        new MenuSprites.CurrencyTextTag("[vsbl]", CurrencyType.Versus, 2),
        new MenuSprites.CurrencyTextTag("[gobl]", CurrencyType.Premium, 2),
        new MenuSprites.CurrencyTextTag("[cabl]", CurrencyType.Cash, 2)

    };

    /// <summary>
    /// Unity's overloaded == treats a destroyed object as null, so access after the object is
    /// destroyed spawns a new one.
    /// </summary>
    public static MenuSprites Instance
    {
        get
        {
            if (instance == null)
            {
                Create();
            }
            return instance;
        }
    }

    /// <summary>
    /// Replaces any existing instance: the old game object is destroyed before the prefab is
    /// spawned again.
    /// </summary>
    public static void Create()
    {
        if (instance != null)
        {
            CleanUp();
        }
        instance = CreationHelper.SpawnLocal<MenuSprites>("MenuSprites", PersistentAnchor.Get(), default(Vector3));
    }

    public static Sprite GetSprite(string path)
    {
        // Resources.Load returns null when no asset exists at the path. Reading errorSprite here
        // creates the instance if needed.
        Sprite val = Resources.Load<Sprite>(path);
        if (val == null)
        {
            val = Instance.errorSprite;
        }
        return val;
    }

    /// <summary>
    /// Unlike GetSprite, a missing prefab comes back as null with no fallback.
    /// </summary>
    public static GameObject GetGameObject(string path)
    {
        GameObject val = Resources.Load<GameObject>(path);
        return val;
    }

    public static Sprite GetTierSprite(int tierNum)
    {
		// For example, tier 3 gives the path Sprites/Tiers/tier_3.
		string path = "Sprites/Tiers/tier_" + tierNum;
        return GetSprite(path);
    }

    public static Sprite GetTierSprite(string id)
    {
        string path = "Sprites/Tiers/tier_" + id;
        return GetSprite(path);
    }

    public Sprite GetTierIcon(int tierNum)
    {
        // Tier numbers are 1-based: tier 1 reads index 0, and tier 0 or one past Length is out of
        // range.
        return this.tierIcons[tierNum - 1];
    }

    public Sprite GetUpgradeIcon(UpgradeType upgradeType)
    {
        // Indexed by the enum's integer value, so upgradeIcons must follow the UpgradeType
        // declaration order.
        return this.upgradeIcons[(int)upgradeType];
    }

    public Sprite GetCarSprite(string carId)
    {
        return GetSprite("Sprites/Cars/" + CarManager.Instance.GetCar(carId).iconId);
    }

    public Sprite GetSubPartIcon(SubPartType type)
    {
        // The enum member name is lower-cased, so a member named X loads subpart_x.
        return GetSprite("Sprites/SubParts/subpart_" + type.ToString().ToLowerInvariant());
    }

    public Sprite GetSubPartBackground(SubPartRarity rarity)
    {
        // Uses the numeric rarity: a rarity whose value is 2 loads subpart_bg_2.
        return GetSprite("Sprites/SubParts/subpart_bg_" + (int)rarity);
    }

    public Color GetRarityColor(SubPartRarity rarity)
    {
        // A rarity value beyond the five entries throws IndexOutOfRangeException.
        return rarityColors[(int)rarity];
    }

    public Color GetDropRarityColor(SubPartRarity rarity)
    {
        return dropRarityColors[(int)rarity];
    }

    public static Sprite GetManufacturerSprite(string id)
    {
        return GetSprite("Sprites/Manufacturers/" + id);
    }

    /// <summary>
    /// The path is a per-type prefix followed by the stage: Engine at stage 3 gives
    /// Sprites/Upgrades/engine_3, and Intake uses the exhaust_ prefix. A type not listed leaves the
    /// prefix empty, so only the stage number remains.
    /// </summary>
    public static Sprite GetUpgradeSprite(UpgradeType upgrade, int stage)
    {
        string text = string.Empty;
        switch (upgrade)
        {
            case UpgradeType.Engine:
                {
                    text = "engine_";
                    break;
                }
            case UpgradeType.Turbo:
                {
                    text = "turbo_";
                    break;
                }
            case UpgradeType.Intake:
                {
                    text = "exhaust_";
                    break;
                }
            case UpgradeType.Nitro:
                {
                    text = "nitro_";
                    break;
                }
            case UpgradeType.Body:
                {
                    text = "body_";
                    break;
                }
            case UpgradeType.Tires:
                {
                    text = "tires_";
                    break;
                }
            case UpgradeType.Gearbox:
                {
                    text = "gearbox_";
                    break;
                }
        }
        text += stage;
        return GetSprite("Sprites/Upgrades/" + text);
    }

    /// <summary>
    /// Uses the same key as GetUpgradeSprite but under the Prefabs folder. A loaded prefab gets
    /// that key as its name, for example engine_3.
    /// </summary>
    public static GameObject GetUpgradeGameObject(UpgradeType upgrade, int stage)
    {
        string text = string.Empty;
        switch (upgrade)
        {
            case UpgradeType.Engine:
                {
                    text = "engine_";
                    break;
                }
            case UpgradeType.Turbo:
                {
                    text = "turbo_";
                    break;
                }
            case UpgradeType.Intake:
                {
                    text = "exhaust_";
                    break;
                }
            case UpgradeType.Nitro:
                {
                    text = "nitro_";
                    break;
                }
            case UpgradeType.Body:
                {
                    text = "body_";
                    break;
                }
            case UpgradeType.Tires:
                {
                    text = "tires_";
                    break;
                }
            case UpgradeType.Gearbox:
                {
                    text = "gearbox_";
                    break;
                }
        }
        text += stage;
        GameObject val = Resources.Load<GameObject>("Sprites/Upgrades/Prefabs/" + text);
        if (val != null)
        {
            val.name = text;
        }
        return val;
    }

    public static Sprite GetDecalIcon(string iconName)
    {
        if (string.IsNullOrEmpty(iconName))
        {
            return Instance.errorSprite;
        }
        // Loads the whole sheet on every call and scans it for an exact name match. A name not
        // found returns null, while an empty or null name returns errorSprite.
        Sprite[] array = Resources.LoadAll<Sprite>("Sprites/spritesheet_decals_icons");
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].name == iconName)
            {
                return array[i];
            }
        }
        return null;
    }

    public Sprite GetDistanceSprite(RaceDistance distance)
    {
        if (distance == RaceDistance.Quarter)
        {
            return distanceQuarter;
        }
        // Any distance other than Quarter gets the half sprite.
        return distanceHalf;
    }

    public Sprite GetDifficultySprite(RaceDifficulty difficulty)
    {
        switch (difficulty)
        {
            case RaceDifficulty.Easy:
                return difficultySprites[0];
            case RaceDifficulty.Challenging:
                return difficultySprites[1];
            case RaceDifficulty.Difficult:
                return difficultySprites[2];
            case RaceDifficulty.Impossible:
                return difficultySprites[3];
            default:
                // Difficulties not listed fall back to the first sprite.
                return difficultySprites[0];
        }
    }

    public Sprite GetCurrencySprite(CurrencyType type)
    {
        switch (type)
        {
            case CurrencyType.Cash:
                return this.currencySprites[0];
            case CurrencyType.Premium:
                return this.currencySprites[1];
            case CurrencyType.Versus:
                return this.currencySprites[2];
            default:
                // Unlike the difficulty lookup, an unlisted currency throws.
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Maps to the same three currencySprites slots as the CurrencyType overload.
    /// </summary>
    public Sprite GetCurrencySprite(CurrencySpriteType type)
    {
        switch (type)
        {
            case CurrencySpriteType.CashColor:
                return this.currencySprites[0];
            case CurrencySpriteType.PremiumColor:
                return this.currencySprites[1];
            case CurrencySpriteType.VersusColor:
                return this.currencySprites[2];
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public Color GetCurrencyColor(CurrencyType type)
    {
        switch (type)
        {
            case CurrencyType.Cash:
                return this.currencyCashColor;
            case CurrencyType.Premium:
                return this.currencyPremiumColor;
            case CurrencyType.Versus:
                return this.currencyVersusColor;
            default:
                // An unlisted currency gets red instead of throwing.
                return Color.red;
        }
    }

    public Sprite GetMapSprite(string id)
    {
        if (!string.IsNullOrEmpty(id))
        {
            // Ids containing boss or rivalrace use the _big art: boss_1 loads
            // Sprites/Map/boss_1_big, and any other id loads _small. A null or empty id returns
            // null.
            if (id.Contains("boss") || id.Contains("rivalrace"))
            {
                return GetSprite("Sprites/Map/" + id + "_big");
            }
            return GetSprite("Sprites/Map/" + id + "_small");
        }
        return null;
    }

    public GameObject GetMapGameObject(string id)
    {
        GameObject val = null;
        string text = string.Empty;
        // Needs a non-null id, because Contains is called on it without the empty check that
        // GetMapSprite has.
        if (id.Contains("boss") || id.Contains("rivalrace"))
        {
            text = id + "_big";
            val = Resources.Load<GameObject>("Sprites/Map/Prefabs/" + text);
        }
        else
        {
            text = id + "_small";
            val = Resources.Load<GameObject>("Sprites/Map/Prefabs/" + text);
        }
        if (val != null)
        {
            val.name = text;
        }
        return val;
    }

    public static Sprite GetBigCharacterSprite(string id)
    {
        if (!string.IsNullOrEmpty(id))
        {
            return GetSprite("Sprites/Map/" + id + "_big");
        }
        return Instance.errorSprite;
    }

    public static GameObject GetBigCharacterGameObject(string id)
    {
        if (!string.IsNullOrEmpty(id))
        {
            return GetGameObject("Sprites/Map/Prefabs/" + id + "_big");
        }
        return null;
    }

    public static Sprite GetCharacterNameSprite(string id)
    {
        if (!string.IsNullOrEmpty(id))
        {
            Sprite[] array = Resources.LoadAll<Sprite>("Sprites/spritesheet_name_boss");
            // Takes the first sprite whose name starts with the id, so a short id can match a
            // longer name and sheet order decides ties. !val relies on Unity's bool conversion,
            // which is false for null.
            Sprite val = Array.Find(array, (Sprite s) => s.name.StartsWith(id));
            if (!val)
            {
                val = Instance.errorSprite;
            }
            return val;
        }
        return Instance.errorSprite;
    }

    public static Sprite GetIAPSprite(string id)
    {
        // Every occurrence of cash is replaced: cash_pack_1 loads Sprites/Shop/silver_pack_1.
        string text = id.Replace("cash", "silver");
        return GetSprite("Sprites/Shop/" + text);
    }

    public static GameObject GetIAPGameObject(string id)
    {
        string id2 = id.Replace("cash", "silver");
        return GetGameObject("Sprites/Shop/Prefabs/" + id2);
    }

    public GameObject GetLootboxObject(int spriteId)
    {
        return GetGameObject("Sprites/Lootboxes/Prefabs/lootbox_" + spriteId);
    }

    public GameObject GetLootboxAnimObject(int spriteId)
    {
        return GetGameObject("Sprites/Lootboxes/Prefabs/lootbox_open_" + spriteId);
    }

    public GameObject GetBigCurrencyPrefab(CurrencyType type)
    {
        // For example, Premium loads currency_big_premium.
        return GetGameObject("Sprites/Shop/Prefabs/currency_big_" + type.ToString().ToLowerInvariant());
    }

    public Sprite GetTierLoaderSprite(int tier)
    {
        // Tiers are 1-based and only the upper bound is checked: with four backgrounds, tier 5
        // gets errorSprite and tier 4 reads index 3.
        if (tier > this.tierLoaderBackgrounds.Length)
        {
            return this.errorSprite;
        }
        return this.tierLoaderBackgrounds[tier - 1];
    }

    public string GetCurrencyTextTag(CurrencyType currency)
    {
        return GetCurrencyTextTag(currency, 0);
    }

    public string GetCurrencyTextTag(CurrencyType currency, int variant)
    {
        // For example, Premium with variant 1 gives [gowh]. A pair not in the table gives an empty
        // string.
        int index = Array.FindIndex(this.currencyTextTags, t => t.currency == currency && t.variant == variant);
        if (index == -1)
        {
            return string.Empty;
        }
        return this.currencyTextTags[index].name;
    }

    public static void CleanUp()
    {
        // The casts select Unity's null test, so an instance that is already destroyed is skipped.
        // Clearing the field lets Instance spawn a fresh one.
        if ((UnityEngine.Object)instance != (UnityEngine.Object)null)
        {
            UnityEngine.Object.Destroy(instance.gameObject);
            instance = null;
        }
    }

    private static string GetTag()
    {
        return "[MenuSprites] ";
    }
}
