/*
 * Shows progress toward a social-media key goal and awards the promotion car once it is met. Init
 * displays keys out of the goal, with keys capped at the goal. When the goal is reached and the
 * car isn't owned yet, Init buys the car and shows a popup.
 */
using UnityEngine;

public class SocialPromotion : MonoBehaviour
{
	public static SocialPromotion instance;

	public TextMesh keysDisplay;
	public GameObject indicator;

	void Awake()
	{
		instance = this;
	}

	public static bool CheckIfRewardAlreadyOwned()
	{
		return CarManager.Instance.IsCarOwned(GameData.instance.socialPromotionCarId);
	}

	public void Init()
	{
		int needed = GameData.instance.socialPromotionKeys;
		int keys = Mathf.Min(SocialMedia.instance.receivedKeys.Count, needed);
		keysDisplay.text = keys + "/" + needed;

		// The ownership check stops later Init calls from awarding the car again.
		if (keys >= needed && !CheckIfRewardAlreadyOwned())
		{
			CarManager.Instance.BuyCar(GameData.instance.socialPromotionCarId);
			PopupManager.CreateInfoPopup(null, null, "social_promo_won_label", "social_promo_won");
		}
	}

	public void IndicatorState(bool state)
	{
		indicator.SetActive(state);
	}

	public void CreateRewardAlreadyOwnedPopup()
	{
		if (CheckIfRewardAlreadyOwned())
			PopupManager.CreateInfoPopup(null, null, "social_promo_won_label", "social_promo_owned");
	}
}
