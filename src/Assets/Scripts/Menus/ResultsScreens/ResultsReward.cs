/*
 * Shows one reward amount on a results screen, either set at once or animated. SetAnimated slides
 * the icon in from posOffset to the right while spinning it, counts the number up from zero,
 * pulses the text scale and fades in the divider. While the slide runs, RefreshIcon feeds the
 * icon's world x into the `_CutoffX` material value of the text and label and toggles the currency
 * icon, and the component disables itself when the slide ends. SetCurrency picks the sprite and
 * text colour for one currency.
 */
using UnityEngine;
using DG.Tweening;

public class ResultsReward : MonoBehaviour {

	public TextMesh rewardDisplay;
	public TextMesh label;
	public Transform icon;
	public GameObject currencyIcon;
	public SpriteRenderer glow;
	/// <summary>
	/// animTime is the slide length in seconds; currentCount holds the shown amount as a float so
	/// the count tween can pass fractional values.
	/// </summary>
	float animTime = 1, currentCount;
	public Renderer divider;
    public float posOffset = 600;

	public void SetCurrency(CurrencyType currencyType) {
		Sprite currencySprite = MenuSprites.Instance.GetCurrencySprite(currencyType); 
		SpriteRenderer currencyIconRenderer = currencyIcon.GetComponent<SpriteRenderer>();

		if(currencyIconRenderer) {
			currencyIconRenderer.sprite = currencySprite;
		}

		rewardDisplay.color = MenuSprites.Instance.GetCurrencyColor(currencyType);
	}

	public void Set(int reward) {
		currentCount = reward;
		RefreshText();
	}

	public void SetAnimated(int reward, float delay) {
		Vector3 pos = this.icon.localPosition;


		// The icon starts posOffset units right of its rest position; pos keeps the rest position
		// as the move target.
		icon.SetLocalPositionX(pos.x + posOffset);
       
        if (divider)
        {
            divider.SetMaterialAlpha(0);
        }

		Sequence seq = DOTween.Sequence();
		seq.Append(this.icon.DOLocalMove(pos, animTime).SetDelay(delay));
		// Join runs the spin alongside the move; 1080 degrees added on the local axis is three
		// full turns.
		seq.Join(icon.DOLocalRotate(new Vector3(0, 0, 360 * 3), animTime, RotateMode.LocalAxisAdd));
		seq.OnUpdate(RefreshIcon).OnComplete(AnimationCompleted);
		seq.Play();

		UpdateCount(0);

		// With animTime 1 the count lasts 0.5 s and starts 0.5 s after delay, so it ends together
		// with the slide at delay + 1.
		float countDuration = animTime - 0.5f;

		DOTween.To(UpdateCount, 0, reward, countDuration).SetDelay(delay + 0.5f);

		Vector3 initialScale = rewardDisplay.transform.localScale;
		Sequence seq2 = DOTween.Sequence();
		// The text grows to 1.5x over the first 75% of the count time and shrinks back over the
		// last 25%.
		seq2.Append(rewardDisplay.transform.DOScale(initialScale * 1.5f, countDuration * 0.75f).SetDelay(delay + 0.5f));
		seq2.Append(rewardDisplay.transform.DOScale(initialScale, countDuration * 0.25f));

        if (divider)
        {
            seq2.Insert(delay + 0.5f, DOTween.To((float x) =>
            {
                divider.SetMaterialAlpha(x);
            }, 0, 1, 0.75f));
        }

        enabled = true;
	}

    private void AnimationCompleted()
    {
        this.enabled = false;
    }

	private void UpdateCount(float count) {
		currentCount = count;
		RefreshText();
	}

	void RefreshText() {
		// The cast truncates, so a count of 99.9 shows 99.
		rewardDisplay.text = ((int) currentCount).ToString("n0", FormatHelper.numberFormatter);
	}

	void Show() {
		SetActive(true);
	}

	public void SetActive(bool active) {
		gameObject.SetActive(active);
	}

	private void RefreshIcon() {
		rewardDisplay.GetComponent<Renderer>().material.SetFloat("_CutoffX", icon.position.x);

		if(label) {
			label.GetComponent<Renderer>().material.SetFloat("_CutoffX", icon.position.x);
		}

		if(currencyIcon) {
			// The currency icon is visible only while it sits right of the moving icon in local x.
			currencyIcon.SetActive(currencyIcon.transform.localPosition.x > icon.localPosition.x);

		}
	}
}
