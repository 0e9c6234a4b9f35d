/*
 * Sizes an arrow graphic: SetLength clamps a length to [minWidth, maxWidth], scales mainBlock in x
 * and places arrowBlock at its end, and SetProgress maps 0–1 onto that range.
 */
using UnityEngine;

public class ResultsArrow : MonoBehaviour
{
	public Transform mainBlock;
	public Transform arrowBlock;

	public float mainWidth;
	public float arrowWidth;
	public float minWidth;
	public float maxWidth;
	public float start;

	public void SetLength(float length)
	{
		length = Mathf.Clamp(length, minWidth, maxWidth);
		float scaleX = (length - arrowWidth) / mainWidth;
		Vector3 vect = mainBlock.localScale;
		// The x-scale works out to length minus arrowWidth: length 100 with arrowWidth 20 gives
		// 80, and the arrow sits at start + 80.
		vect.x = mainWidth * scaleX;
		mainBlock.localScale = vect;
		mainBlock.SetLocalPositionX(start);
		arrowBlock.SetLocalPositionX(start + vect.x);
	}

	public void SetProgress(float progress)
	{
		SetLength(minWidth + ((maxWidth - minWidth) * progress));
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
}
