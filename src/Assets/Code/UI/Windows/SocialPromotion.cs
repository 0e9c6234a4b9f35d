using UnityEngine;

/// <summary>
/// The social promotion: a car the player gets for free once enough Facebook friends have sent a key for it (their key
/// requests, SocialMedia.receivedKeys). Its window (SocialPromotionWindow) shows the keys the player has.
/// </summary>
public class SocialPromotion : MonoBehaviour
{
	public static SocialPromotion instance;

	public TextMesh keysDisplay;
	// Shows there is news (a key received, a friend asking) the player has not seen.
	public GameObject indicator;

	void Awake()
	{
		instance = this;
	}

	public static bool CheckIfRewardAlreadyOwned()
	{
		return CarManager.Instance.IsCarOwned(GameData.instance.socialPromotionCarId);
	}

	// Shows the keys received so far; once there are enough, the car is the player's.
	public void Init()
	{
		int needed = GameData.instance.socialPromotionKeys;
		int keys = Mathf.Min(SocialMedia.instance.receivedKeys.Count, needed);
		keysDisplay.text = keys + "/" + needed;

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

	// The player has the car already, so friends' keys are no longer needed: the popup says so.
	public void CreateRewardAlreadyOwnedPopup()
	{
		if (CheckIfRewardAlreadyOwned())
			PopupManager.CreateInfoPopup(null, null, "social_promo_won_label", "social_promo_owned");
	}
}
