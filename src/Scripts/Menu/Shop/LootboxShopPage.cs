using UnityEngine;

using System;
using System.Collections.Generic;

using MIVEFEN.Localization;

/// <summary>
/// Builds the lootbox shop items, lays them out in a row and drives the paging roller and offer
/// indicators.
/// </summary>
public class LootboxShopPage : MonoBehaviour
{
	const int ItemsPerPage = 3;

	[SerializeField] private ShopPane control;
	[SerializeField] private CompactList compactList;
	[SerializeField] private PagedHorizontalRoller roller;
	[SerializeField] private GameObject shopItemPrefab;
	[SerializeField] private GameObject specialOfferShopItemPrefab;

	[SerializeField] private float shopItemWidth;
	[SerializeField] private float shopItemPadding;
	[SerializeField] private Transform shopItemParent;
	[SerializeField] private Transform initialItemPoint;

	[SerializeField] GameObject bestLootIndicator;
	[SerializeField] GameObject mostPopularIndicator;

	List<LootboxShopItem> lootboxShopItems = new List<LootboxShopItem>();

	bool itemsInitialized;
	bool hasSpecialOfferItem;

	// Creates the items so they can be presented in the shop. Subsequent updates use the stored items unless the special offer state changes.
	private void InitItems()
	{
		// Assemble the lootboxes in the order the shop must present
        int playerTier = RaceManager.Instance.ClampedUnlockedTier;
		// An active special offer is added first, so it is always the first item in the row.
		bool isSpecialOfferActive = PromotionManager.Instance.IsSpecialLootboxOfferActive();
		if (isSpecialOfferActive)
		{
			var status = PromotionManager.Instance.GetActiveSpecialLootboxOffer();
			var offerData = status.GetData();
			var lootboxData = LootboxManager.Instance.GetLootboxData(offerData.lootboxId);

			var specialOfferShopItem = CreationHelper.SpawnLocal<SpecialOfferLootboxShopItem>(specialOfferShopItemPrefab, shopItemParent);
			specialOfferShopItem.Init(this, roller);
			specialOfferShopItem.Set(lootboxData, LootboxPurchaseCurrency.CurrencyPremium, offerData.priceHard);
			specialOfferShopItem.SetLootboxNameForTier(offerData.conditionValue);

			lootboxShopItems.Add(specialOfferShopItem);
		}

		var unorderedLootboxData = GameData.instance.lootboxes.FindAll(lb => lb.VisibleInShop());
		// Ascending shopOrder; Array.Sort is not stable, so boxes with equal shopOrder may appear
		// in either order.
		Array.Sort(unorderedLootboxData, (d1, d2) => d1.shopOrder.CompareTo(d2.shopOrder));

		// Generate the shop items
		foreach (LootboxData lootboxData in unorderedLootboxData)
		{
			LootboxShopItem display = CreationHelper.SpawnLocal<LootboxShopItem>(shopItemPrefab, shopItemParent);
			display.Init(this, roller);
			display.Set(lootboxData, playerTier);

			lootboxShopItems.Add(display);
		}

		// Must run before RefreshOfferIndicators, which reads the items' final positions.
		RefreshPositionsAndRoller();

		RefreshOfferIndicators();

		itemsInitialized = true;
		// Stored so RefreshItems can tell when the offer has started or ended.
		hasSpecialOfferItem = isSpecialOfferActive;
	}

	// Called when the items are created to lay them out as expected and start them at the right place/size.
	private void RefreshPositionsAndRoller()
	{
		// Rounds up, e.g. 7 items at 3 per page give 3 pages; no items give no pages.
		int targetItemPages = Mathf.CeilToInt(lootboxShopItems.Count / ((float)ItemsPerPage));

		// Create the paging display
		string[] itemPageNames = new string[targetItemPages];

		for (int i = 0; i < itemPageNames.Length; i++)
		{
			itemPageNames[i] = (i + 1).ToString();
		}

		compactList.Create(itemPageNames);
		compactList.SetFirstItemActive();

		// Position the items
		Vector3 currentItemPosition = initialItemPoint.localPosition;

		foreach (LootboxShopItem display in lootboxShopItems)
		{
			display.transform.localPosition = currentItemPosition;
			// Each item sits one width plus padding to the right of the previous; after the loop x
			// is one step past the last item.
			currentItemPosition.x += shopItemWidth + shopItemPadding;
		}

		// Setup the roller
		if (roller != null)
		{
			roller.Init();
			roller.start = -currentItemPosition.x;
			roller.pageCount = targetItemPages;
			roller.MoveToEnd();
			// The page list is named "1" to n, so PageChanged only finds an entry when page
			// numbers start at 1.
			roller.SetOnPageChange(PageChanged);
		}
	}

	public void RefreshItems()
	{
		if (itemsInitialized)
		{
			// If the special item is on/off, recreate everything
			if (hasSpecialOfferItem ^ PromotionManager.Instance.IsSpecialLootboxOfferActive())
			{
				ClearItems();
				InitItems();
			}
			else
			{
				// Simply update the items for price changing
				foreach (var item in lootboxShopItems)
				{
					item.Refresh();
				}
			}
		}
		else
		{
			InitItems();
		}
	}

	private void RefreshOfferIndicators()
	{
		// Find takes the first match, so only one item per offer type gets an indicator.
		LootboxShopItem mostPopularItem = lootboxShopItems.Find(i => i.offerType == LootboxData.ShopOfferType.MostPopular);
		if (mostPopularItem != null)
		{
			mostPopularIndicator.SetActive(true);

			// Copies the item's world X, so the indicator lines up with the item wherever its
			// parent is.
			mostPopularIndicator.transform.SetPositionX(mostPopularItem.transform.position.x);
		}
		else
		{
			mostPopularIndicator.SetActive(false);
		}

		LootboxShopItem bestLootItem = lootboxShopItems.Find(i => i.offerType == LootboxData.ShopOfferType.BestLoot);
		if (bestLootItem != null)
		{
			bestLootIndicator.SetActive(true);

			bestLootIndicator.transform.SetPositionX(bestLootItem.transform.position.x);
		}
		else
		{
			bestLootIndicator.SetActive(false);
		}
	}

	// The roller calls this when scrolling close to a new page
	private void PageChanged(int pageNumber)
	{
		compactList.SetItemActive(pageNumber.ToString());
	}

	public void ItemPressed(LootboxShopItem item)
	{
		// Tells the shop pane whether the pressed item is the special offer variant.
		control.BuyLootbox(item.lootboxId, item is SpecialOfferLootboxShopItem);
	}

	private void ClearItems()
	{
		// Destroy takes effect at the end of the frame; the list is emptied right away so
		// InitItems starts from nothing.
		foreach (var item in lootboxShopItems)
		{
			Destroy(item.gameObject);
		}
		lootboxShopItems.Clear();
	}
}
