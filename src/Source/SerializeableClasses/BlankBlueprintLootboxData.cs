/// <summary>
/// Serializable record linking a place id, lootbox id and required blueprint count.
/// </summary>
[System.Serializable]
public class BlankBlueprintLootboxData
{
    public string placeId;
    public string lootboxId;
    public int reqBlueprintCount;
}
