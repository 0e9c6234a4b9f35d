/*
 * Shows a level-up popup. Show fills in the old and new level and reward texts, stores the close
 * callback and registers for the escape button. Start begins an endless glow rotation and parks
 * the button group 200 units lower, and AnimEnded slides it back. Each frame, Update pushes the
 * cutoff heights to the text and sprite materials. Collecting the reward adds premium currency
 * before closing, and Close deregisters, hides the popup and runs the callback once.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class PopupLevel : MonoBehaviour, IEscapeBackable
{
	int reward;
	Action onClose;

	public Transform glow;
	public Transform levelLabel;
	public SpriteRenderer iconPic;
	public TextMesh oldLevelDisplay;
	public TextMesh newLevelDisplay;
	public TextMesh rewardDisplay;

	public Material textCutoffMat;
	Material spriteCutoffMat;

	public Transform botCutoffPoint;
	public Transform topCutoffPoint;

	Vector3 initialLevelLabelScale;

	public Transform buttonGroup;
	Vector3 initialButtonGroupPos;

	int shareLevel;
	bool shared;

	void Start()
	{
		// Reading iconPic.material gives the renderer its own material instance, so cutoff values
		// set on spriteCutoffMat affect only this sprite.
		iconPic.material.name += "Copy";
		spriteCutoffMat = iconPic.material;
		initialLevelLabelScale = levelLabel.localScale;
		glow.DORotate(new Vector3(0f, 0f, 360f), 5f, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);

		initialButtonGroupPos = buttonGroup.localPosition;
		buttonGroup.SetLocalPositionY(initialButtonGroupPos.y - 200f);
	}

	private void Update()
	{
		// The vector packs the top and bottom world y of the cutoff points, then 20 and 0. Update
		// relies on Start having already set spriteCutoffMat.
		Vector4 cutoffVector = new Vector4(topCutoffPoint.position.y, botCutoffPoint.position.y, 20f, 0f);
		textCutoffMat.SetVector("_CutoffY", cutoffVector);
		spriteCutoffMat.SetVector("_CutoffY", cutoffVector);
	}

	public void Show(int level, PlayerLevelData levelData, Action onCloseAction)
	{
		SetActive(true);

		shareLevel = level;
		onClose = onCloseAction;

		// The old level is shown as level - 1, so callers pass the newly reached level.
		oldLevelDisplay.text = (level - 1).ToString();
		newLevelDisplay.text = level.ToString();
		rewardDisplay.text = "+" + levelData.reward;
		reward = levelData.reward;

		EscapeButtonHandler.Register(this);
	}

	private void PlayParticles()
	{

	}

	private void StartMovingLevelUp()
	{
		Sequence animLoop = DOTween.Sequence();
		animLoop.Append(levelLabel.DOScale(1.1f * initialLevelLabelScale, 0.25f).SetEase(Ease.OutSine));
		animLoop.Append(levelLabel.DOScale(0.9f * initialLevelLabelScale, 0.50f).SetEase(Ease.InOutSine));
		animLoop.Append(levelLabel.DOScale(initialLevelLabelScale, 0.25f).SetEase(Ease.InSine));
		// SetLoops(-1) repeats the one-second pulse without end: up to 110%, down to 90%, then
		// back to the start scale.
		animLoop.SetLoops(-1);
	}

	private void AnimEnded()
	{
		buttonGroup.DOLocalMoveY(initialButtonGroupPos.y, 0.5f);
	}

	private void CollectReward()
	{
		PlayerData.AddCurrency(CurrencyType.Premium, reward);
		ProfileData.AddPremium(reward);

		Close();
	}

	private void PlaySound1()
	{
		MenuAudio.instance.PlayWinImpact();
	}

	private void PlaySound2()
	{
		MenuAudio.instance.PlayGratification();
	}

	private void PlaySound3()
	{
		MenuAudio.instance.PlayWoosh2();
	}

	public void EscapeButtonAction()
	{
		Close();
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	private void Close()
	{
		EscapeButtonHandler.Deregister(this);
		SetActive(false);

		shared = false;

		// The callback is cleared before it runs, so a second Close, or a Show called from inside
		// it, doesn't run it twice or have its new callback wiped.
		Action action = onClose;
		onClose = null;
		if (action != null)
			action();
	}

	private void CollectRewardAction()
	{
		CollectReward();
	}

	private void ShareAction()
	{
		// Without internet, a no-connection notice appears and shared stays false, so the player
		// can try again.
		if (!Connectivity.IsInternetConnected())
		{
			Popup popup = PopupManager.GetCleanPopup();
			popup.Init(null);
			popup.SetLabel("popup_no_net_label");
			popup.SetBody("popup_no_net");
			popup.SetButtons(new PopupButtonParams(PopupButton.Variant.Green, null, true, "popup_ok"));
			popup.transform.localPosition = new Vector3(0f, 0f, -240f);
			return;
		}

		// Blocks repeat shares until Close resets the flag.
		if (shared)
			return;

		shared = true;

		string[] parameters = new string[] { shareLevel.ToString() };
		const string priceText = "0";
		const string rewardText = "500";
		ShareList.UpdateShareParameters(ShareList.ShareName.LevelUp, null, parameters, priceText, rewardText);
		SocialMedia.TryShare(ShareList.shares[ShareList.ShareName.LevelUp], Share.ShareType.Facebook);
	}
}
