/*
 * Replaces the lootbox picture at the spawn point and shows the guaranteed epic and rare counts.
 * Each count label shows only when its count is above zero.
 */
using UnityEngine;
using MIVEFEN.Localization;

public class StarterPackLootboxGroup : MonoBehaviour {
    [SerializeField] private Transform lootboxSpawnPoint;
    private GameObject lootboxPic;

    [SerializeField] private TMProLocalizedLabel guaranteedEpicDisplay;
    [SerializeField] private TMProLocalizedLabel guaranteedRareDisplay;

    public void SetActive(bool active) {
        gameObject.SetActive(active);
    }

    public void SpawnLootboxPic(LootboxData lootboxData) {
        if (lootboxPic) {
            Destroy(lootboxPic);
        }
        var prefab = MenuSprites.Instance.GetLootboxObject(lootboxData.spriteId);
        var display = CreationHelper.SpawnLocal<LootboxDisplay>(prefab, lootboxSpawnPoint);
        display.SetMaskColor(FormatHelper.HexToColor(lootboxData.colorHex));
        lootboxPic = display.gameObject;
        var epicCount = lootboxData.guaranteedEpicCount;
        guaranteedEpicDisplay.gameObject.SetActive(epicCount > 0);
        // Each label is refreshed with its own localization id and the count as its argument, e.g.
        // 2 epics fill the argument with "2".
        guaranteedEpicDisplay.Refresh(guaranteedEpicDisplay.localizationId, new string[] { epicCount.ToString() });
        var rareCount = lootboxData.guaranteedRareCount;
        guaranteedRareDisplay.gameObject.SetActive(rareCount > 0);
        guaranteedRareDisplay.Refresh(guaranteedRareDisplay.localizationId, new string[] { lootboxData.guaranteedRareCount.ToString() });
        // The new picture is reset to the spawn point's origin once it is set up.
        display.transform.ResetLocal();
    }
}
