/*
 * Shows a rating number, optionally with an upgradeGroup holding the rating it will become. The
 * plain overloads put the number at x 0 and hide the group. The upgrade overloads shift it to
 * upgradePosition, show the group and put newRating in toDisplay. Animate pops the group to 1.3x,
 * lights the underlay and counts from one rating to the other, holds, then settles back.
 */
using UnityEngine;
using DG.Tweening;

public class RatingDisplay : MonoBehaviour {
	public TextMesh display;
	public SpriteRenderer underlay;
	public Transform displayGroup;
	public Color litColor;

	Sequence seq;

	public GameObject upgradeGroup;
	public TextMesh toDisplay;

	public float upgradePosition;
	
	public void Set(int rating) {
		display.transform.SetLocalPositionX(0);

		display.text = rating.ToString();
		
		if(upgradeGroup) {
			upgradeGroup.SetActive(false);
		}
	}

	public void Set(int oldRating, int newRating) {
		display.transform.SetLocalPositionX(upgradePosition);

		if(upgradeGroup) {
			upgradeGroup.SetActive(true);
		}

		display.text = oldRating.ToString();
		toDisplay.text = newRating.ToString();
	}

	public void SetAnimated(int ratingFrom, int ratingTo) {
		display.transform.SetLocalPositionX(0);
		
		if(upgradeGroup) {
			upgradeGroup.SetActive(false);
		}

		Animate(ratingFrom, ratingTo);
	}

	public void SetAnimated(int ratingFrom, int ratingTo, int newRating) {
		display.transform.SetLocalPositionX(upgradePosition);

		if(upgradeGroup) {
			upgradeGroup.SetActive(true);
		}

		Animate(ratingFrom, ratingTo);
		toDisplay.text = newRating.ToString();
	}

	void Animate(int ratingFrom, int ratingTo) {
		// A sequence still playing is killed so two animations don't both drive the scale, colour
		// and text.
		if(seq != null && seq.IsActive() && seq.IsPlaying()) {
			seq.Kill();
		}

		display.text = ratingFrom.ToString();

		seq = DOTween.Sequence();
		seq.Append(displayGroup.DOScale(1.3f * Vector3.one, 0.2f));
		seq.Join(underlay.DOColor(litColor, 0.2f));
		// The 0.3 s count runs alongside the 0.2 s pop, and rounding keeps the shown text whole.
		seq.Join(DOTween.To(x => {
			display.text = Mathf.RoundToInt(x).ToString();
		}, ratingFrom, ratingTo, 0.3f));
		// The hold starts after the longest joined tween, at 0.3 s; with the 0.2 s return the
		// whole sequence takes about 0.8 s.
		seq.AppendInterval(0.3f);
		seq.Append(displayGroup.DOScale(Vector3.one, 0.2f));
		seq.Join(underlay.DOColor(Color.white, 0.2f));

	}
}
