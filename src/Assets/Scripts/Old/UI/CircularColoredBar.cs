/*
 * Passes progress values to the shader on the sprite's material as the _ColorThresholds vector,
 * and sets its three colors. Each progress value is mapped into the baseStart..baseEnd range.
 */
using UnityEngine;

public class CircularColoredBar : MonoBehaviour 
{
	public float baseStart;
	public float baseEnd;

	public SpriteRenderer pic;

	public void Set(float startProgress, float endProgress)
	{
		// Mathf.Lerp clamps progress to 0..1. With baseStart 0.2 and baseEnd 0.8, progress 0.5
		// gives 0.5. The last two thresholds are fixed at 1.
		Vector4 thresholds = new Vector4(Mathf.Lerp(baseStart, baseEnd, startProgress), Mathf.Lerp(baseStart, baseEnd, endProgress), 1, 1);

		pic.material.SetVector("_ColorThresholds", thresholds);
	}
	
	public void Set(float startProgress, float threshold1, float threshold2, float endProgress)
	{
		Vector4 thresholds = new Vector4(Mathf.Lerp(baseStart, baseEnd, startProgress),
		                                 Mathf.Lerp(baseStart, baseEnd, threshold1),
										 Mathf.Lerp(baseStart, baseEnd, threshold2),
		                                 Mathf.Lerp(baseStart, baseEnd, endProgress));
		
		pic.material.SetVector("_ColorThresholds", thresholds);
	}

	public void SetColors(Color color1, Color color2, Color color3)
	{
		// Renderer.material gives this renderer its own material instance, so other bars are
		// unaffected.
		Material mat = pic.material;

		mat.SetColor("_Color1", color1);
		mat.SetColor("_Color2", color2);
		mat.SetColor("_Color3", color3);
	}
}
