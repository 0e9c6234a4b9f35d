/*
 * Frames the finish by scrubbing a frozen clip according to how far the target car is from the end
 * marker plus endOffset, and writes Time.timeScale every LateUpdate. The target is chosen once:
 * the player, or, unless playerOnly is set, whichever car has the smaller z. Start places the
 * camera at the end marker's z, finds a RaceUI if none is assigned and samples the clip once.
 */
using System;
using UnityEngine;

public class RaceEndCamera : MonoBehaviour
{
	private void Start()
	{
		this.anim[this.clipName].speed = 0f;
		base.transform.SetLocalPositionZ(this.end.position.z);
		if (!this.ui)
		{
			this.ui = UnityEngine.Object.FindObjectOfType<RaceUI>();
		}
		this.Animate();
	}

	public float GetDistance(Transform car)
	{
		// Positive while the car is short of the end point; the result is clamped to
		// [-minDistance, maxDistance].
		return Mathf.Clamp(this.end.position.z + this.endOffset - car.position.z, -this.minDistance, this.maxDistance);
	}

	private void Update()
	{
		this.Animate();
	}

	private void LateUpdate()
	{
		// Overwrites the global time scale every frame while this object is active.
		Time.timeScale = this.timeScale;
	}

	private void Animate()
	{
		if (!this.target)
		{
			this.target = (this.playerOnly ? this.player : ((this.player.position.z < this.opponent.position.z) ? this.player : this.opponent));
		}
		float distance = this.GetDistance(this.target);
		// With minDistance 10 and maxDistance 20, a car 10 short gives 0.5, then 0.75; a car 5
		// past gives -0.5, then 0.25.
		float progress = (distance <= 0f) ? (distance / this.minDistance) : (distance / this.maxDistance);
		progress /= 2f;
		progress += 0.5f;
		this.currentProgress = progress;
		float time = 0f;
		if (this.currentProgress <= 0.5f)
		{
			time = Mathf.Lerp(this.timeMin, this.timeMid, this.currentProgress / 0.5f);
		}
		else
		{
			time = Mathf.Lerp(this.timeMid, this.timeEnd, (this.currentProgress - 0.5f) / 0.5f);
		}
		// The fade runs only once per instance.
		if (this.playFade && !this.fadePlayed)
		{
			this.fadePlayed = true;
			this.FadeOut(this.fadeTime);
		}
		this.anim[this.clipName].time = time;
		this.anim.Play(this.clipName);
	}

	public void Flash(float time)
	{
		if (this.ui)
		{
			this.ui.Flash(time);
		}
	}

	public void FadeOut(float time)
	{
		if (this.ui)
		{
			this.ui.FadeOut(time);
		}
	}

	public void ForceTimescale()
	{
		Time.timeScale = 0.1733f;
	}

	public bool IsActive()
	{
		return base.gameObject.activeSelf;
	}

	public void SetActive(bool active)
	{
		base.gameObject.SetActive(active);
	}

	public Camera cam;

	public Animation anim;

	public string clipName;

	public float minDistance;

	public float maxDistance;

	public float timeMin;

	public float timeMid;

	public float timeEnd;

	public Transform player;

	public Transform opponent;

	public Transform end;

	public bool playerOnly;

	private Transform target;

	public float endOffset;

	private float currentProgress;

	public RaceUI ui;

	public bool playFade;

	private bool fadePlayed;

	public float fadeTime;

	public float speed = 6f;

	public float timeScale = 1f;
}
