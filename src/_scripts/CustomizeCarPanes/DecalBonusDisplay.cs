/*
 * Shows a bonus number with digit grouping through the shared formatter and can show or hide its
 * own GameObject.
 */
using UnityEngine;

public class DecalBonusDisplay : MonoBehaviour 
{
	public TextMesh bonusDisplay;

	public void SetBonus(int bonus)
	{
		bonusDisplay.text = bonus.ToString("n0", FormatHelper.numberFormatter);
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
}
