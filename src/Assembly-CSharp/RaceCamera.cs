/*
 * Drives a chase camera by scrubbing a frozen Animation clip according to the z gap between player
 * and opponent, while its root snaps to a follow point every frame. Field of view is the base fov
 * plus two offsets tweened by DOTween: a punch on each gear change and random drifts from an
 * endless coroutine started in Start. The first nitro activation enables a SteadyCam shake for a
 * fixed time. At race end, SpawnEndCamera or SpawnEndListener clones the view or listener and lets
 * it coast forward from the speed Update last measured, easing to a stop.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

public class RaceCamera : MonoBehaviour
{
	private void Start()
	{
		// With the clip speed at zero it never advances by itself; LateUpdate places it by setting
		// its time each frame.
		this.anim[this.clipName].speed = 0f;
		this.playerCar = this.player.GetComponent<CarHolder>();
		this.StartCoroutine(new MonoBehExtensions.CoroutineTask(this.AnimateRandomFOVs));
		if (!this.root)
		{
			this.root = base.transform;
		}
	}

	public void Init()
	{
	}

	public float GetDistance()
	{
		// The clamp bounds apply before the negation, so the result lies in [-maxDistance,
		// -minDistance]; with min -10 and max 10, a player 4 units ahead returns -4.
		return -Mathf.Clamp(this.player.position.z - this.opponent.position.z, this.minDistance, this.maxDistance);
	}

	private void Update()
	{
		// Measured before the root moves, so this is the root's z speed in units per second this
		// frame; the end camera and listener tweens start from it.
		this.moveSpeed = (this.followPoint.position.z - this.root.position.z) / Time.deltaTime;
		this.root.position = this.followPoint.position;
		this.cam.fieldOfView = this.fov + this.currentShiftFOV + this.currentRandomFOV;
		if (this.playerCar)
		{
			// Any change of GearNum triggers a punch, including the first frame when the gear is
			// not 0, since lastPlayerGear starts at 0.
			if (this.lastPlayerGear != this.playerCar.GearNum)
			{
				this.AnimateForGearShift();
				this.lastPlayerGear = this.playerCar.GearNum;
			}
			// nitroUsed is never cleared here, so the shake fires at most once per instance.
			if (!this.nitroUsed && this.playerCar.NitroOn)
			{
				this.nitroUsed = true;
				if (this.nitroShake)
				{
					this.nitroShake.enabled = true;
					this.Invoke(new MonoBehExtensions.Task(this.DisableNitroShake), this.nitroShakeTime);
				}
			}
		}
	}

	private void LateUpdate()
	{
		float distance = this.GetDistance();
		// With minDistance -10 and maxDistance 10, distance 5 maps to 5/-10 = -0.5, then -0.25,
		// then 0.25; distance -5 maps to 0.5, then 0.25, then 0.75.
		float progress = (distance >= 0f) ? (distance / this.minDistance) : (-distance / this.maxDistance);
		progress /= 2f;
		progress += 0.5f;
		// Frame-rate-dependent smoothing toward the target progress at a rate of speed ×
		// deltaTime.
		this.currentProgress = Mathf.Lerp(this.lastProgress, progress, Time.deltaTime * this.speed);
		this.lastProgress = this.currentProgress;
		float time = 0f;
		// Piecewise mapping: progress 0, 0.5 and 1 give timeMin, timeMid and timeEnd; progress
		// 0.75 lands halfway between timeMid and timeEnd.
		if (this.currentProgress <= 0.5f)
		{
			time = Mathf.Lerp(this.timeMin, this.timeMid, this.currentProgress / 0.5f);
		}
		else
		{
			time = Mathf.Lerp(this.timeMid, this.timeEnd, (this.currentProgress - 0.5f) / 0.5f);
		}
		this.anim[this.clipName].time = time;
		this.anim.Play(this.clipName);
	}

	public void AnimateForGearShift()
	{
		DG.Tweening.Sequence sequence = DOTween.Sequence();
		// Rises to strength with an OutBack overshoot, then returns to 0 over backTime;
		// overlapping sequences all write the same field.
		sequence.Append(DOTween.To(new DOGetter<float>(this.GetPunchFOV), new DOSetter<float>(this.SetPunchFOV), this.shiftFOV.strength, this.shiftFOV.time).SetEase(Ease.OutBack));
		sequence.Append(DOTween.To(new DOGetter<float>(this.GetPunchFOV), new DOSetter<float>(this.SetPunchFOV), 0f, this.shiftFOV.backTime).SetEase(Ease.OutSine));
		sequence.Play<DG.Tweening.Sequence>();
	}

	private System.Collections.IEnumerator AnimateRandomFOVs()
	{
		for (;;)
		{
			// The wait happens even while disabled, and enabled is checked only after it, so
			// toggling takes effect on the next cycle.
			yield return new WaitForSeconds(UnityEngine.Random.Range(this.randomFOVChange.time.min, this.randomFOVChange.time.max));
			if (this.randomFOVChange.enabled)
			{
				// Tweens to a new absolute random offset rather than adding to the current one.
				DOTween.To(new DOGetter<float>(this.GetRandomFOV), new DOSetter<float>(this.SetRandomFOV), UnityEngine.Random.Range(this.randomFOVChange.delta.min, this.randomFOVChange.delta.max), UnityEngine.Random.Range(this.randomFOVChange.duration.min, this.randomFOVChange.duration.max));
			}
		}
	}

	private void SetRandomFOV(float fov)
	{
		this.currentRandomFOV = fov;
	}

	private float GetRandomFOV()
	{
		return this.currentRandomFOV;
	}

	private void SetPunchFOV(float fov)
	{
		this.currentShiftFOV = fov;
	}

	private float GetPunchFOV()
	{
		return this.currentShiftFOV;
	}

	private void DisableNitroShake()
	{
		if (this.nitroShake)
		{
			this.nitroShake.enabled = false;
		}
	}

	public void SpawnEndCamera()
	{
		GameObject gameObject = new GameObject("EndingCamera");
		Camera cam = gameObject.AddComponent<Camera>();
		cam.CopyFrom(this.cam);
		this.cam.enabled = false;
		// AddComponent on an inactive object defers OnEnable, so FlashOnEnable gets its time
		// before SetActive(true) enables it.
		gameObject.SetActive(false);
		gameObject.AddComponent<FlashOnEnable>().time = this.endFlashTime;
		gameObject.AddComponent<AudioListener>();
		gameObject.SetActive(true);
		cam.transform.position = this.cam.transform.position;
		cam.transform.rotation = this.cam.transform.rotation;
		// Each late-update step moves the clone by the tweened speed, which falls from moveSpeed
		// to 0 along endSpeedFade.
		DOTween.To(delegate(float x)
		{
			this.MoveEndCam(cam.transform, x);
		}, this.moveSpeed, 0f, this.endSpeedFadeTime).SetEase(this.endSpeedFade).SetUpdate(UpdateType.Late);
	}

	public void SpawnEndListener()
	{
		GameObject go = new GameObject("EndingListener");
		go.AddComponent<AudioListener>();
		go.transform.position = this.cam.transform.position;
		go.transform.rotation = this.cam.transform.rotation;
		// The listener coasts at half the measured speed for one second and is then destroyed.
		DOTween.To(delegate(float x)
		{
			this.MoveEndCam(go.transform, x);
		}, this.moveSpeed * 0.5f, 0f, 1f).SetEase(Ease.OutSine).SetUpdate(UpdateType.Late).OnComplete(delegate
		{
			if (go)
			{
				UnityEngine.Object.Destroy(go);
			}
		});
	}

	private void MoveEndCam(Transform endCamTransform, float speed)
	{
		endCamTransform.SetPositionZ(endCamTransform.position.z + speed * Time.deltaTime);
	}

	public bool IsActive()
	{
		return this.cam.enabled;
	}

	public void SetActive(bool active)
	{
		this.cam.enabled = active;
		// Expects an AudioListener on the camera's object.
		this.cam.GetComponent<AudioListener>().enabled = active;
	}

	public float endFlashTime = 0.5f;

	public Animation anim;

	public float minDistance;

	public float maxDistance;

	public float timeMin;

	public float timeMid;

	public float timeEnd;

	public Transform player;

	public Transform opponent;

	public Transform followPoint;

	public string clipName;

	private float currentProgress;

	private float lastProgress;

	public float speed;

	public Camera cam;

	public float fov;

	public RaceCamera.ShiftFOVData shiftFOV;

	private float currentShiftFOV;

	public RaceCamera.RandomFOVChangeData randomFOVChange;

	private float currentRandomFOV;

	private CarHolder playerCar;

	private int lastPlayerGear;

	private bool nitroUsed;

	public SteadyCam nitroShake;

	public float nitroShakeTime;

	public Transform root;

	private float moveSpeed;

	public AnimationCurve endSpeedFade;

	public float endSpeedFadeTime;

	[Serializable]
	public class ShiftFOVData
	{
		public float strength;

		public float time;

		public float backTime;
	}

	[Serializable]
	public class RandomFOVChangeData
	{
		public bool enabled;

		public RaceCamera.MinMaxPair time;

		public RaceCamera.MinMaxPair duration;

		public RaceCamera.MinMaxPair delta;
	}

	[Serializable]
	public struct MinMaxPair
	{
		public float min;

		public float max;
	}
}
