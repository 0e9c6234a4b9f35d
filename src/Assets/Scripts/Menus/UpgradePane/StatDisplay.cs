/*
 * Base stat row: prints a value and fills a ColoredBar with its position between minValue and
 * maxValue. The two-argument Set does nothing here and is overridden by ChangeableStatDisplay.
 */
using UnityEngine;

public class StatDisplay : MonoBehaviour {
	public TextMesh valueDisplay;

	public int minValue;
	public int maxValue;

	public ColoredBar bar;

	public void Set(int currentValue) {
		valueDisplay.text = currentValue.ToString();
		SetBarProgress(Helper.ProgressWithinBounds(currentValue, minValue, maxValue));
	}

	public virtual void Set (int currentValue, int changeValue) {

	}

	public void SetBounds(int min, int max) {
		minValue = min;
		maxValue = max;
	}

	void SetBarProgress(float progress) {
        bar.Set(progress, 0, 0);
    }
}
