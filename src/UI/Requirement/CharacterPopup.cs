/*
 * A popup whose picture is either a plain sprite or a newly instantiated big character object,
 * placed under pic with a fixed offset and scale.
 */
using UnityEngine;

/// <summary>
/// LEGACY: 260x420: Has only one overall pic
/// </summary>
public class CharacterPopup : Popup
{
	public SpriteRenderer pic;

	public void SetPic(string spriteName)
	{
		// Destroy previous pic
		foreach (Transform t in pic.transform.GetComponentsInChildren<Transform>(true))
		{
			// GetComponentsInChildren also returns pic's own transform, so that one is skipped to
			// keep the holder.
			if (t != pic.transform)
				Destroy(t.gameObject);
		}

		GameObject go = Instantiate(MenuSprites.GetBigCharacterGameObject(spriteName));
		go.transform.parent = pic.transform;
		go.transform.localPosition = new Vector3(0f, -42f, 0f);
		go.transform.localScale = Vector3.one * 1.6f;
	}

	public void SetPic(Sprite sprite)
	{
		pic.sprite = sprite;
	}
}
