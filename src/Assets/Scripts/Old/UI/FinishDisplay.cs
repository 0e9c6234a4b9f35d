/*
 * Play shows this object and spawns a child copy of finishDisplay that grows to scaleFactor times
 * its scale while its alpha fades from 1 to 0 over time seconds.
 */
using UnityEngine;
using DG.Tweening;

public class FinishDisplay : MonoBehaviour
{
	public GameObject finishDisplay;

	public float time = 1f;
	public float scaleFactor = 2f; 

	public void Play()
	{
		gameObject.SetActive(true);
		
		GameObject instantiated = Instantiate(finishDisplay) as GameObject;
		instantiated.transform.parent = transform;
		instantiated.transform.localPosition = finishDisplay.transform.localPosition;
		SpriteRenderer pic = instantiated.GetComponent<SpriteRenderer>();
		instantiated.transform.DOScale(instantiated.transform.localScale * scaleFactor, time);
		// The alpha callback checks pic, so the tween skips a sprite that was destroyed.
		DOTween.To(x => {if (pic) pic.SetSpriteAlpha(x);}, 1, 0, time);
	}
}
