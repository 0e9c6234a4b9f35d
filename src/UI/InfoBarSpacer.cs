using UnityEngine;

/// <summary>
/// For the items of the info bar, x0 position is defined in prefab.
/// Changing this script will evenly distribute the given (width in units) space between the elements.
/// </summary>
public class InfoBarSpacer : MonoBehaviour
{
	[SerializeField] private Transform startDivider;
	[SerializeField] private Transform endDivider;
	[SerializeField] private float minLength;  // Divider -> coin+premium -> divider

	[SerializeField] private Transform carGroup;
	[SerializeField] private BoxCollider carCollider;

	[SerializeField] private Transform divider1;

	[SerializeField] private float levelMinLength;
	[SerializeField] private Transform levelGroup;

	[SerializeField] private Transform divider2;

	[SerializeField] private float fuelMinLength;
	[SerializeField] private Transform fuelGroup;
	[SerializeField] private BoxCollider fuelCollider;
	[SerializeField] private Transform fuelBg;
	[SerializeField] private float carMinLength;

	[SerializeField] private GameObject shortShopButton;
	[SerializeField] private float shortShopButtonLength;
	[SerializeField] private GameObject normalShopButton;
	[SerializeField] private float normalShopButtonLength;

	[SerializeField] private Transform cashCurrency;
	[SerializeField] private Transform premiumCurrency;
	[SerializeField] private Transform versusCurrency;
	[SerializeField] private float premiumCurrencyWidth;
	[SerializeField] private float versusCurrencyWidth;
	[SerializeField] private float currencyPadding;
	[SerializeField] private Transform currencyBG;
	[SerializeField] private BoxCollider currencyCollider;

	[SerializeField] private int cameraSize;
	[SerializeField] private float endDividerMaxRatioOffset;
	private bool dividerOffsetApplied;

	public void Refresh()
	{
		// Some things not listed as divider children need adjustment too
		UIFloatingElement el = startDivider.GetComponent<UIFloatingElement>();
		if (el)
			el.AdjustPosition();

		el = endDivider.GetComponent<UIFloatingElement>();
		if (el)
			el.AdjustPosition();


		// The offset is added to the current x, so it is applied only once; running it on every
		// Refresh would push the end divider further each time.
		if (!dividerOffsetApplied)
		{
			float aspectRatio = Mathf.Clamp(Device.ScreenAspectRaw, 1.34f, 1.5f);
			// The aspect is clamped to 1.34–1.5 and mapped to 0–1. For example, 1.42 gives 0.08 /
			// 0.16 = 0.5, which is half of endDividerMaxRatioOffset.
			float ratio = (aspectRatio - 1.34f) / (1.5f - 1.34f);
			float offset = ratio * endDividerMaxRatioOffset;
			endDivider.SetLocalPositionX(endDivider.localPosition.x + offset);
			dividerOffsetApplied = true;
		}

		// The shop button length used in the versus layout below depends on this same threshold.
		bool isShortButtonThreshold = Device.ScreenAspectRaw < 1.45f;
		shortShopButton.SetActive(isShortButtonThreshold);
		normalShopButton.SetActive(!isShortButtonThreshold);

		// (Half of totalUnits)  +  (up to endDivider_x = width until the wall)
		float totalUnits = Device.UIRange * cameraSize;
		float widthUntilRightWall = totalUnits - endDivider.localPosition.x;

		float availableSpace = endDivider.localPosition.x - startDivider.localPosition.x;
		// If the space is too small, nothing is moved or resized, and the previous layout stays.
		if (availableSpace < minLength)
		{
			return;
		}

		float carSpace = 0f;
		float levelSpace = 0f;
		float fuelSpace = 0f;

		// Keep carMinLength, then equally divide spare space
		float space = availableSpace - carMinLength;
		// Example: with availableSpace 9 and carMinLength 3, space is 6, so all three groups get
		// 3. With availableSpace 7, space is 4, so car gets 3 and level and fuel get 2 each. The
		// total always equals availableSpace.
		if (space / 2f >= carMinLength)
		{
			// Enough space for every group to not get skinny, just give them all the same space
			carSpace = availableSpace / 3f;
			levelSpace = availableSpace / 3f;
			fuelSpace = availableSpace / 3f;
		}
		else
		{
			// Distribute normally
			carSpace = carMinLength;
			levelSpace = space / 2f;
			fuelSpace = space / 2f;
		}

		// Each group is centred in its slot, and each divider sits on the right edge of the slot
		// before it.
		float x = startDivider.localPosition.x + carSpace / 2f;
		carGroup.SetLocalPositionX(x);

		x += carSpace / 2f;
		divider1.SetLocalPositionX(x);

		x += levelSpace / 2f;
		levelGroup.SetLocalPositionX(x);

		x += levelSpace / 2f;
		divider2.SetLocalPositionX(x);

		x += fuelSpace / 2f;
		fuelGroup.SetLocalPositionX(x);


		ChangeColliderSizeX(carCollider, carSpace);
		ChangeColliderSizeX(fuelCollider, fuelSpace);

		// The background has scale 1 when fuelSpace equals fuelMinLength.
		fuelBg.SetScaleX(fuelSpace / fuelMinLength);

		// Wall width = distance to the wall
		float wallSpace = widthUntilRightWall;
		currencyBG.transform.SetScaleX(wallSpace);

		ChangeColliderSizeX(currencyCollider, wallSpace);
		// With the centre at -wallSpace/2, the collider spans x from -wallSpace to 0.
		ChangeColliderCenterX(currencyCollider, -wallSpace / 2f);

		// Recenter currency strings
		cashCurrency.transform.SetLocalPositionX(-wallSpace + currencyPadding);
		premiumCurrency.transform.SetLocalPositionX(-wallSpace + currencyPadding);

		float premiumWidth = currencyPadding + premiumCurrencyWidth;
		float leftoverWidthAfterButton = wallSpace - (isShortButtonThreshold ? shortShopButtonLength : normalShopButtonLength) - premiumWidth;
		// Versus is centred in the width left after premium and the shop button. The Max(…, 0)
		// keeps it from starting left of premium's end.
		float versusXStart = -wallSpace + premiumWidth + Mathf.Max((leftoverWidthAfterButton - versusCurrencyWidth) / 2f, 0f);
		versusCurrency.SetLocalPositionX(versusXStart);
	}

	/// <summary>
	/// Resize BoxCollider on x dimension without changing center.
	/// </summary>
	private void ChangeColliderSizeX(BoxCollider col, float newX)
	{
		Vector3 size = col.size;
		size.x = newX;
		col.size = size;
	}

	private void ChangeColliderCenterX(BoxCollider col, float newX)
	{
		Vector3 center = col.center;
		center.x = newX;
		col.center = center;
	}

	private string GetTag()
	{
		return "[InfoBarSpacer] ";
	}
}
