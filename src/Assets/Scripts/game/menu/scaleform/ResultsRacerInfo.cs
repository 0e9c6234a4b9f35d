/*
 * Drives a racer's results panel. Badge setters forward to RacerInfoBadge, SetRaceResult fills the
 * time, speed and acceleration texts and picks the win or lose plate, and StartAnimation plays the
 * reveal. StartAnimation must come after SetRaceResult, because it counts the time text up from 0
 * to the stored totalTime. Init runs at the start of each animation. It records the groups'
 * current position and scale as tween targets and writes the divider's world y into each text
 * material's _CutoffY.
 */
using DG.Tweening;
using UnityEngine;

public class ResultsRacerInfo : MonoBehaviour
{
	public RacerInfoBadge infoBadge;
	public TextMesh totalTimeDisplay;
	public TextMesh finishSpeedDisplay;
	public TextMesh timeTo60Display;
	public TextMesh timeTo100Display;

	public Renderer[] labelRenderers;

	public SpriteRenderer clockPic;

	public SpriteRenderer resultPlate;
	public Sprite winnerPlateSprite;
	public Sprite loserPlateSprite;


	public Transform divider;

	public Transform timeGroup;
	/// <summary>
	/// Captured by Init on every StartAnimation call and used as the tween target.
	/// </summary>
	private Vector3 timeGroupInitialPosition;

	public Transform statsGroup;
	private Vector3 statsGroupInitialPosition;

	public Transform resultGroup;
	private Vector3 resultGroupInitialScale;

	/// <summary>
	/// Stored by SetRaceResult so StartAnimation can count up to it; it stays 0 if no result was
	/// set.
	/// </summary>
	private int totalTime = 0;

	private void Init()
	{
		timeGroupInitialPosition = timeGroup.localPosition;
		statsGroupInitialPosition = statsGroup.localPosition;
		resultGroupInitialScale = resultGroup.localScale;

		UpdateCutoffThreshold();
	}

	public void SetRacer(string name, string carName, int rating, int tier)
	{
		infoBadge.Set(name, carName, rating, tier);
	}

	public void SetPolice()
	{
		infoBadge.SetForPolice();
	}

	public void SetCriminal(int index)
	{
		infoBadge.SetForCriminal(index);
	}

	private void SetBoss(Sprite sprite)
	{
		infoBadge.SetForBoss(sprite);
	}

	private void SetBoss(GameObject go)
	{
		infoBadge.SetForBoss(go);
	}

	public void SetBoss(string id)
	{
		// Instantiates the mapped prefab so that the badge re-parents its own copy rather than the
		// prefab.
		GameObject go = Object.Instantiate(MenuSprites.Instance.GetMapGameObject(id));
		SetBoss(go);
	}

	public void SetMultiplayerAvatar(Texture2D tex)
	{
		infoBadge.SetForMultiplayer(tex);
	}

	public void SetMultiplayerAvatar(Sprite sprite)
	{
		infoBadge.SetForMultiplayer(sprite);
	}

	private void UpdateCutoffThreshold()
	{
		float cutoff = divider.position.y;

		totalTimeDisplay.GetComponent<Renderer>().material.SetFloat("_CutoffY", cutoff);
		clockPic.material.SetFloat("_CutoffY", cutoff);

		finishSpeedDisplay.GetComponent<Renderer>().material.SetFloat("_CutoffY", cutoff);
		timeTo60Display.GetComponent<Renderer>().material.SetFloat("_CutoffY", cutoff);
		timeTo100Display.GetComponent<Renderer>().material.SetFloat("_CutoffY", cutoff);

		foreach (var renderer in labelRenderers)
		{
			renderer.material.SetFloat("_CutoffY", cutoff);
		}
	}

	public void SetRaceResult(bool hasWon, int totalTime, float finishSpeed, int? timeTo60, int? timeTo100)
	{
		this.totalTime = totalTime;
		totalTimeDisplay.text = FormatHelper.FormatTimeMillis(totalTime, false);
		finishSpeedDisplay.text = finishSpeed.ToString("f2");
		// A missing split shows --.--- instead of a time.
		timeTo60Display.text = timeTo60.HasValue ? (FormatHelper.FormatTimeMillis(timeTo60.Value, false) + "s") : "--.---";
		timeTo100Display.text = timeTo100.HasValue ? (FormatHelper.FormatTimeMillis(timeTo100.Value, false) + "s") : "--.---";
		resultPlate.sprite = hasWon ? winnerPlateSprite : loserPlateSprite;
	}

	public void StartAnimation(float delay)
	{
		Init();

		infoBadge.PrepareForAnimation();

		Renderer dividerRenderer = divider.GetComponent<Renderer>();
		dividerRenderer.material.SetAlpha(0f);
		DOTween.To(x => dividerRenderer.material.SetAlpha(x), 0f, 1f, 0.2f).SetDelay(delay);

		Sequence s = DOTween.Sequence();

		// The time group starts 100 units below its place and slides up after delay + 0.1 s, then
		// punch-scales by 0.25. The stats group does the same from 100 units above.
		timeGroup.SetLocalPositionY(timeGroupInitialPosition.y - 100f);
		s.Append(timeGroup.DOLocalMoveY(timeGroupInitialPosition.y, 0.5f).SetDelay(delay + 0.1f));
		s.Append(timeGroup.DOPunchScale(new Vector3(0.25f, 0.25f, 0.25f), 0.5f, 0, 2f));
		// Overwrites the text SetRaceResult wrote, counting from 0 to totalTime over 0.75 s with
		// the float truncated to int. It uses the true formatting flag rather than false.
		DOTween.To(x => SetTime((int) x), 0, totalTime, 0.75f).SetDelay(delay);

		statsGroup.SetLocalPositionY(statsGroupInitialPosition.y + 100f);
		statsGroup.DOLocalMoveY(statsGroupInitialPosition.y, 0.5f).SetDelay(delay + 0.1f);

		// The result plate starts at double scale and transparent, then shrinks back and fades in
		// after delay + 0.5 s. After that, its material's _Progress runs from 0 to 1 over 0.5 s.
		resultGroup.localScale = 2f * resultGroupInitialScale;
		SetResultAlpha(0f);

		Sequence s2 = DOTween.Sequence();
		s2.Append(resultGroup.DOScale(resultGroupInitialScale, 0.25f).SetDelay(delay + 0.5f));
		s2.Join(DOTween.To(SetResultAlpha, 0f, 1f, 0.25f));
		s2.Append(DOTween.To(x => resultPlate.material.SetFloat("_Progress", x), 0f, 1f, 0.5f));

		// The badge animation uses the same delay; PrepareForAnimation above has already set its
		// alpha to 0.
		infoBadge.StartAnimation(delay);
	}

	private void SetTime(int time)
	{
		totalTimeDisplay.text = FormatHelper.FormatTimeMillis(time, true);
	}

	private void SetResultAlpha(float alpha)
	{
		resultPlate.SetSpriteAlpha(alpha);
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
}
