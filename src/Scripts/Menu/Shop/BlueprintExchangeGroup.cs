/*
 * Presents a trade of blank blueprints for a lootbox, with the offer picked from game data by this
 * object's placement id. Refresh runs on enable, on Show and whenever the car manager reports a
 * received blueprint. It re-reads the offer, the owned count and the price, and grays the button
 * when the player owns too few. The lootbox picture is rebuilt only when the offered lootbox id
 * changes. Trading spends the required blueprints first and awards the lootbox only if that spend
 * succeeds.
 */
using UnityEngine;

public class BlueprintExchangeGroup : MonoBehaviour
{
	[SerializeField] private TextMesh ownedCountDisplay;
	[SerializeField] private MIVEFEN.Localization.TMLocalizedLabel priceDisplay;
	[SerializeField] private SpriteRenderer buttonColorRenderer;
	[SerializeField] string placingId;

	BlankBlueprintLootboxData exchangeData;

	[SerializeField] Transform picParent;
	[SerializeField] GameObject currentPic;

	string currentLootboxId;

	void OnEnable()
	{
		Refresh();
		CarManager.BlueprintReceivedEvent += Refresh;
	}

	void OnDisable()
	{
		// Unsubscribing here pairs with the subscription in OnEnable, so a disabled group stops
		// refreshing and the next enable does not add a second handler.
		CarManager.BlueprintReceivedEvent -= Refresh;
	}

	void OnDestroy()
	{
		CarManager.BlueprintReceivedEvent -= Refresh;
	}

	private void Refresh()
	{
		exchangeData = GameData.instance.blankBlueprintLootboxes.Find(b => b.placeId == placingId);
		
		int ownedCount = CarManager.Instance.GetBlankBlueprintCount();
		ownedCountDisplay.text = ownedCount.ToString();

		priceDisplay.localizationParams[0] = exchangeData.reqBlueprintCount.ToString();
		priceDisplay.Refresh();

		// For example, owning 3 with 5 required leaves the button gray, while owning 5 or more
		// shows it white.
		SetClickable(ownedCount >= exchangeData.reqBlueprintCount);

		// Comparing ids avoids destroying and respawning an identical picture on every refresh.
		if (currentLootboxId != exchangeData.lootboxId)
		{
			if (currentPic)
			{
				Destroy(currentPic);
			}

			currentLootboxId = exchangeData.lootboxId;
			var lootboxData = GameData.instance.lootboxes.Find(lb => lb.id == currentLootboxId);
			if (lootboxData != null)
			{
				var pic = CreationHelper.SpawnLocal<LootboxDisplay>(MenuSprites.Instance.GetLootboxObject(lootboxData.spriteId), picParent);
				pic.transform.ResetLocal();
				pic.SetMaskColor(FormatHelper.HexToColor(lootboxData.colorHex));

				currentPic = pic.gameObject;
			}
		}
	}

	private void SetClickable(bool clickable)
	{
		buttonColorRenderer.color = clickable ? Color.white : Color.gray;
	}

	public void Show()
	{
		Refresh();
		SetActive(true);
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	private void TradeBlueprints()
	{
		if (CarManager.Instance.TrySpendingBlankBlueprints(exchangeData.reqBlueprintCount))
		{
			LootboxManager.Instance.AwardLootboxAndPlayAnimation(exchangeData.lootboxId);
		}
	}

	private void PressedAction()
	{
		TradeBlueprints();
	}
}
