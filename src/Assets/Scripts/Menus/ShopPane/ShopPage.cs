/*
 * One page of shop items. It hands each data entry to the child ShopItem at the same index, sets
 * up the optional roller, and forwards item clicks to the ShopPane. The page indicators mark the
 * current page in yellow.
 */
using UnityEngine;

public class ShopPage : MonoBehaviour {
	public ShopPane control;
    public ShopItem.Variant variant;
    public PagedHorizontalRoller roller;
    public SpriteRenderer[] pageIndicators;
    ShopItem[] shopItems;

	public void InitItems(ShopData.Item[] itemData) {
		// Inactive children are included. itemData must not have more entries than there are
		// items; extra items are left unset.
		shopItems = GetComponentsInChildren<ShopItem>(true);

		for(int i = 0; i < itemData.Length; i++) {
			shopItems[i].Setup(this, itemData[i], roller);
		}

        if (roller)
        {
            roller.Init();
            roller.SetOnPageChange(OnPageChange);
			roller.MoveToEnd();
        }
	}

    public void RefreshIAPPrices() {
        foreach (ShopItem item in shopItems) {
            item.RefreshIAPPrices();
        }
    }

    void OnPageChange(int currentPage) {
        for (int i = 0; i < pageIndicators.Length; i++) {
            // currentPage is 1-based here: page 1 lights indicator 0.
            pageIndicators[i].color = (i == currentPage - 1) ? Color.yellow : Color.white;
        }
    }

	public void ItemClicked(ShopItem item) {
		control.ItemClicked(item);
	}
}
