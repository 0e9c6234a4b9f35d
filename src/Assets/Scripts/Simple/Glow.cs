/*
 * Starts transparent, then loops alpha between 0 and 1, each leg lasting glowTime/2, as each
 * iTween completion calls the other fade.
 */
using UnityEngine;

public class Glow : MonoBehaviour {
public float glowTime;

	void Start(){
		GetComponent<Renderer>().material.color = new Color(1f,1f,1f,0f);
		FadeIn();
	}

	void FadeIn(){
		iTween.FadeTo(gameObject, iTween.Hash( "alpha", 1f, "time", glowTime/2, "oncompletetarget", gameObject, "oncomplete", "FadeOut"));
	}
	void FadeOut(){
		iTween.FadeTo(gameObject, iTween.Hash( "alpha", 0f, "time", glowTime/2, "oncompletetarget", gameObject, "oncomplete", "FadeIn"));
	}
}
