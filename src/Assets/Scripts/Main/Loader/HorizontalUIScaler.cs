/*
 * Stretches this object's width by Device.UIRange divided by designRatio, once at Awake.
 */
using UnityEngine;

public class HorizontalUIScaler : MonoBehaviour {
	public float designRatio = 1.3333334f;

	private void Awake()
	{
		var scale = transform.localScale;
		scale.x *= Device.UIRange / designRatio;
		transform.localScale = scale;
	}
}
