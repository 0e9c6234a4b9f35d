/*
 * Shows a tier's name label and highlights its marker in a row of tier indicators.
 */
using UnityEngine;

public class MapTierDisplay : MonoBehaviour
{

    public StringLabel label;
    public Transform[] tierIndicators;
    private Vector3 initialIndicatorScale;

    /// <summary>
    /// Must run before SetTier, which scales every indicator from the first one's cached scale.
    /// </summary>
    public void Init() {
        initialIndicatorScale = tierIndicators[0].localScale;
    }

    /// <summary>
    /// Tiers count from 1. Example: tier 2 enlarges index 1 by 1.5 at full alpha and leaves the
    /// others at 0.6 alpha. An out-of-range tier highlights none.
    /// </summary>
    public void SetTier(int tier) {
        label.Init();
        label.RefreshWithId(GetTierStringId(tier));
        for (int i = 0; i < tierIndicators.Length; i++) {
            tierIndicators[i].localScale = i == tier-1 ? initialIndicatorScale * 1.5f : initialIndicatorScale;
            tierIndicators[i].GetComponent<SpriteRenderer>().SetSpriteAlpha(i == tier-1 ? 1f : 0.6f);
        }
	}

	public string GetTierStringId(int tier) {
        return "tier_" + tier + "_label";
	}
}
