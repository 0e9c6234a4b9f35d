/*
 * Fills a racer badge with name, car and rating text plus one picture: either the tier picture
 * (tier, police, criminal or boss image) or a multiplayer avatar. Each setter switches which of
 * the two pictures is visible. StartAnimation slides the visible picture and mainBar in from
 * opposite sides by 15 units while SetAlpha fades everything from 0 to 1. PrepareForAnimation is
 * meant to be called first so the badge starts invisible.
 */
using UnityEngine;
using DG.Tweening;

public class RacerInfoBadge : MonoBehaviour
{

	public Transform mainBar;
	public TextMesh playerNameDisplay;
	public TextMesh carNameDisplay;
	public TextMesh ratingDisplay;
	public SpriteRenderer mainUnderlay;
	public SpriteRenderer tierPic;
	public SpriteRenderer multiplayerPic;

	[SerializeField]
	private Sprite defaultMultiSprite;

	[SerializeField]
	private bool animationMirrored;

	/// <summary>
	/// Duration in seconds shared by the slide and fade tweens in StartAnimation.
	/// </summary>
	private float animTime = 0.5f;

	public void Set(string playerName, string carName, int rating, int tier)
	{
		playerNameDisplay.text = playerName.ShortenTo(20);
		carNameDisplay.text = carName;
		ratingDisplay.text = rating.ToString();

		TierPicOn();
		tierPic.sprite = MenuSprites.GetTierSprite(tier);
	}

	/// <summary>
	/// Every setter except the multiplayer ones calls this first, so after any setter only one of
	/// the two pictures is active.
	/// </summary>
	private void TierPicOn()
	{
		multiplayerPic.gameObject.SetActive(false);
		tierPic.gameObject.SetActive(true);
	}

	public void SetForPolice()
	{
		TierPicOn();
		tierPic.sprite = MenuSprites.Instance.policeBadge;
	}

	public void SetForCriminal(int index)
	{
		TierPicOn();
		tierPic.sprite = MenuSprites.Instance.dailyCharacters[index];
		// Criminal and boss sprites are drawn at 80% size; Set and SetForPolice do not change the
		// scale.
		tierPic.transform.localScale = 0.8f * Vector3.one;
	}

	public void SetForBoss(Sprite sprite)
	{
		TierPicOn();
		tierPic.sprite = sprite;
		tierPic.transform.localScale = 0.8f * Vector3.one;
	}

	/// <summary>
	/// The given object is parented under tierPic and tierPic's own renderer is hidden, so the
	/// object replaces the picture; the -23 y offset and 1.87 scale position and size it inside the
	/// badge.
	/// </summary>
	public void SetForBoss(GameObject go)
	{
		TierPicOn();
		go.transform.parent = tierPic.transform;
		tierPic.GetComponent<Renderer>().enabled = false;
		go.transform.localPosition = new Vector3(0f, -23f, 0f);
		go.transform.localScale = Vector3.one * 1.87f;
	}

	public void SetForMultiplayer(Texture2D tex)
	{
		// A null texture becomes a null sprite, which the Sprite overload replaces with
		// defaultMultiSprite.
		SetForMultiplayer(tex != null ? ConvertFromTexture(tex) : null);
	}

	public void SetForMultiplayer(Sprite avatarSprite)
	{
		multiplayerPic.gameObject.SetActive(true);
		tierPic.gameObject.SetActive(false);

		if (avatarSprite != null)
		{
			multiplayerPic.sprite = avatarSprite;
		}
		else
		{
			multiplayerPic.sprite = defaultMultiSprite;
		}
	}

	/// <summary>
	/// Wraps the whole texture in a centre-pivoted sprite at 0.75 pixels per unit, so a
	/// 100-pixel-wide texture ends up about 133 units wide.
	/// </summary>
	private Sprite ConvertFromTexture(Texture2D tex)
	{
		Rect rect = new Rect(0, 0, tex.width, tex.height);
		Sprite sprite = Sprite.Create(tex, rect, new Vector2(0.5f, 0.5f), 0.75f);

		return sprite;
	}

	private void SetAlpha(float alpha)
	{
		playerNameDisplay.SetAlpha(alpha);
		mainUnderlay.SetSpriteAlpha(alpha);
		carNameDisplay.SetAlpha(alpha);
		ratingDisplay.SetAlpha(alpha);
		tierPic.SetSpriteAlpha(alpha);

		// A MeshRenderer under tierPic, such as one on an object placed by SetForBoss(GameObject),
		// has its material alpha faded along with the sprites.
		if (tierPic.GetComponentInChildren<MeshRenderer>() != null)
		{
			tierPic.GetComponentInChildren<MeshRenderer>().SetMaterialAlpha(alpha);
		}

		multiplayerPic.SetSpriteAlpha(alpha);
	}

	public void PrepareForAnimation()
	{
		SetAlpha(0f);
	}

	public void StartAnimation(float delay)
	{
		Vector3 tierPos = tierPic.transform.localPosition;
		Vector3 multiPos = multiplayerPic.transform.localPosition;
		// Both pictures are moved 15 units one way and mainBar 15 the other way, then tweened
		// back; mirroring flips the sign. For example, tier x=40 and bar x=0 start at 25 and 15,
		// or 55 and -15 when mirrored.
		float save = animationMirrored ? -15 : 15;
		tierPic.transform.SetLocalPositionX(tierPos.x - save);
		multiplayerPic.transform.SetLocalPositionX(multiPos.x - save);

		Vector3 pos = mainBar.localPosition;
		mainBar.SetLocalPositionX(pos.x + save);

		Sequence seq = DOTween.Sequence();

		// Only the active picture is tweened back to its position; the hidden one keeps its
		// offset.
		if (tierPic.gameObject.activeSelf)
		{
			seq.Append(tierPic.transform.DOLocalMoveX(tierPos.x, animTime).SetEase(Ease.InOutCubic).SetDelay(delay));
		}
		else
		{
			seq.Append(multiplayerPic.transform.DOLocalMoveX(multiPos.x, animTime).SetEase(Ease.InOutCubic).SetDelay(delay));
		}
		// The bar slide and the 0-to-1 fade are joined to the picture's move, so all three share
		// one sequence slot.
		seq.Join(mainBar.DOLocalMoveX(pos.x, animTime).SetEase(Ease.InOutCubic));
		seq.Join(DOTween.To(SetAlpha, 0f, 1f, animTime));

		seq.Play();
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

}
