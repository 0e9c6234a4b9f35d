using UnityEngine;

/// <summary>
/// Used for Boss Battle, gets a pic (130x130) with a milestone character.
/// </summary>
public class BossRequirementPopup : CharacterPopup
{
	[SerializeField] private SpriteRenderer bossNamePic;

	/// <summary>
	/// This only swaps the name sprite. The character pic still goes through the inherited SetPic.
	/// </summary>
	public void SetBossNamePic(Sprite bossNameSprite)
	{
		bossNamePic.sprite = bossNameSprite;
	}
}
