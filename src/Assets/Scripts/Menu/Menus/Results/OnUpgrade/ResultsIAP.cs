/*
 * Shows a random shop item on the results screen. A coin flip picks cash or premium currency, then
 * a random item of that type supplies the amount, icon and picture; the object starts hidden until
 * SetActive(true).
 */
using UnityEngine;

public class ResultsIAP : MonoBehaviour {
	public GameObject cashIcon;
	public GameObject premiumIcon;
	public TextMesh amountDisplay;
	public SpriteRenderer pic;

	ShopData.Item shopItem;

	// Use this for initialization
	void Start () {
		SetActive(false);
	}
	
	public void SetRandom(){
		CurrencyType currencyType = (Random.Range(0,2) == 0) ? CurrencyType.Cash : CurrencyType.Premium;
		shopItem = GameData.instance.shopData.GetItemsByType(currencyType).GetRandom();
		// Cash wins when positive, otherwise the premium amount is shown: Cash 0 with
		// PremiumCurrency 50 shows 50.
		int amount = shopItem.amount.Cash > 0 ? shopItem.amount.Cash : shopItem.amount.PremiumCurrency;
		amountDisplay.text = amount.ToString("n0", FormatHelper.numberFormatter);
		cashIcon.SetActive(currencyType == CurrencyType.Cash);
		premiumIcon.SetActive(currencyType == CurrencyType.Premium);
		pic.sprite = MenuSprites.GetIAPSprite(shopItem.id);
	}
	
	public void SetActive(bool active){
		gameObject.SetActive(active);
	}
	
	private void ButtonPressedAction(){
	}
}
