/*
 * Shows an owned-out-of-maximum count, such as 3 owned of 10 giving "3/10", and toggles the
 * group's visibility.
 */
using UnityEngine;

public class BlueprintButtonGroup : MonoBehaviour
{
	[SerializeField] private TextMesh countDisplay;
	[SerializeField] private SpriteRenderer buttonColorRenderer;

	public void Show(int ownedCount, int maxCount)
	{
		countDisplay.text = ownedCount + "/" + maxCount;
		SetActive(true);
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
}
