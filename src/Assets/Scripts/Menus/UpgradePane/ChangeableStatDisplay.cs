/*
 * Stat row that shows a current value plus a pending change, coloured and arrowed by whether the
 * change is an improvement. XOR with lowerIsBetter flips that verdict, so a positive change counts
 * as an improvement unless lower is better. The bar splits into a main part and two change
 * segments.
 */
using UnityEngine;

public class ChangeableStatDisplay : StatDisplay {
	public bool lowerIsBetter;
	public GameObject changeGroup;
	public TextMesh changeDisplay;
	public SpriteRenderer changeArrowRenderer;
	public TextMesh labelDisplay;

	Color improvementColor = new Color(0.55f, 0.68f, 0.40f);
	Color regressionColor = new Color(0.910f, 0.34f, 0.25f);

	public override void Set (int currentValue, int changeValue) {
		valueDisplay.text = currentValue.ToString("n0", FormatHelper.numberFormatter);

		changeGroup.SetActive(changeValue != 0);
		if(changeValue != 0) {
			changeDisplay.text = Mathf.Abs(changeValue).ToString();
			changeDisplay.color = ((changeValue > 0) ^ lowerIsBetter) ? improvementColor : regressionColor;
			labelDisplay.color = ((changeValue > 0) ^ lowerIsBetter) ? improvementColor : regressionColor;
			changeArrowRenderer.sprite = ((changeValue > 0) ^ lowerIsBetter) ? MenuSprites.Instance.arrowUp : MenuSprites.Instance.arrowDown;
		}
		else {
			labelDisplay.color = Color.white;
		}

		// The change becomes a fraction of the bar range: with min 0, max 500 and change +50,
		// improvement is 0.1.
		float totalDiff = maxValue - minValue;
		float mainProgress = Helper.ProgressWithinBounds(currentValue, minValue, maxValue);
		float improvement = (changeValue > 0) ? changeValue / totalDiff : 0;
		float regression = (changeValue < 0) ? -changeValue / totalDiff : 0;

		if(!lowerIsBetter) {
			// On a drop the main part ends where the value would land, and the lost span becomes
			// its own segment.
			mainProgress -= (regression);
			SetBarProgress(mainProgress, improvement, regression);
		}
		else {
			mainProgress -= (regression);
			// With lowerIsBetter the second and third bar parts swap, so a drop fills the part an
			// increase would fill otherwise.
			SetBarProgress(mainProgress, regression, improvement);
		}
	}

	void SetBarProgress(float mainProgress, float secondaryProgress, float tertiaryProgress) {
        bar.Set(mainProgress, secondaryProgress, tertiaryProgress);
	}
}
