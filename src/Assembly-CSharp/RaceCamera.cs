using System;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

// Token: 0x020001C0 RID: 448
public class RaceCamera : MonoBehaviour
{
	// Token: 0x06000D48 RID: 3400 RVA: 0x00041334 File Offset: 0x0003F734
	private void Start()
	{
		this.anim[this.clipName].speed = 0f;
		this.playerCar = this.player.GetComponent<CarHolder>();
		this.StartCoroutine(new MonoBehExtensions.CoroutineTask(this.AnimateRandomFOVs));
		if (!this.root)
		{
			this.root = base.transform;
		}
	}

	// Token: 0x06000D49 RID: 3401 RVA: 0x00002E4F File Offset: 0x0000104F
	public void Init()
	{
	}

	// Token: 0x06000D4A RID: 3402 RVA: 0x000013CE File Offset: 0x0000B7CE
	public float GetDistance()
	{
		return -Mathf.Clamp(this.player.position.z - this.opponent.position.z, this.minDistance, this.maxDistance);
	}

	// Token: 0x06000D4B RID: 3403 RVA: 0x000413A0 File Offset: 0x0003F7A0
	private void Update()
	{
		this.moveSpeed = (this.followPoint.position.z - this.root.position.z) / Time.deltaTime;
		this.root.position = this.followPoint.position;
		this.cam.fieldOfView = this.fov + this.currentShiftFOV + this.currentRandomFOV;
		if (this.playerCar)
		{
			if (this.lastPlayerGear != this.playerCar.GearNum)
			{
				this.AnimateForGearShift();
				this.lastPlayerGear = this.playerCar.GearNum;
			}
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

	// Token: 0x06000D4C RID: 3404 RVA: 0x000414A0 File Offset: 0x0003F8A0
	private void LateUpdate()
	{
		float distance = this.GetDistance();
		float num = (distance >= 0f) ? (distance / this.minDistance) : (-distance / this.maxDistance);
		num /= 2f;
		num += 0.5f;
		this.currentProgress = Mathf.Lerp(this.lastProgress, num, Time.deltaTime * this.speed);
		this.lastProgress = this.currentProgress;
		float time = 0f;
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

	// Token: 0x06000D4D RID: 3405 RVA: 0x000415A4 File Offset: 0x0003F9A4
	public void AnimateForGearShift()
	{
		DG.Tweening.Sequence sequence = DOTween.Sequence();
		sequence.Append(DOTween.To(new DOGetter<float>(this.GetPunchFOV), new DOSetter<float>(this.SetPunchFOV), this.shiftFOV.strength, this.shiftFOV.time).SetEase(Ease.OutBack));
		sequence.Append(DOTween.To(new DOGetter<float>(this.GetPunchFOV), new DOSetter<float>(this.SetPunchFOV), 0f, this.shiftFOV.backTime).SetEase(Ease.OutSine));
		sequence.Play<DG.Tweening.Sequence>();
	}

	// Token: 0x06000D4E RID: 3406 RVA: 0x0000FFB8 File Offset: 0x0000E3B8
	private System.Collections.IEnumerator AnimateRandomFOVs()
	{
		for (;;)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(this.randomFOVChange.time.min, this.randomFOVChange.time.max));
			if (this.randomFOVChange.enabled)
			{
				DOTween.To(new DOGetter<float>(this.GetRandomFOV), new DOSetter<float>(this.SetRandomFOV), UnityEngine.Random.Range(this.randomFOVChange.delta.min, this.randomFOVChange.delta.max), UnityEngine.Random.Range(this.randomFOVChange.duration.min, this.randomFOVChange.duration.max));
			}
		}
	}

	// Token: 0x06000D4F RID: 3407 RVA: 0x00002E01 File Offset: 0x00001001
	private void SetRandomFOV(float fov)
	{
		this.currentRandomFOV = fov;
	}

	// Token: 0x06000D50 RID: 3408 RVA: 0x00002DF8 File Offset: 0x00000FF8
	private float GetRandomFOV()
	{
		return this.currentRandomFOV;
	}

	// Token: 0x06000D51 RID: 3409 RVA: 0x00002E01 File Offset: 0x00001001
	private void SetPunchFOV(float fov)
	{
		this.currentShiftFOV = fov;
	}

	// Token: 0x06000D52 RID: 3410 RVA: 0x00002DF8 File Offset: 0x00000FF8
	private float GetPunchFOV()
	{
		return this.currentShiftFOV;
	}

	// Token: 0x06000D53 RID: 3411 RVA: 0x00011B5E File Offset: 0x0000FD5E
	private void DisableNitroShake()
	{
		if (this.nitroShake)
		{
			this.nitroShake.enabled = false;
		}
	}

	// Token: 0x06000D54 RID: 3412 RVA: 0x00041694 File Offset: 0x0003FA94
	public void SpawnEndCamera()
	{
		GameObject gameObject = new GameObject("EndingCamera");
		Camera cam = gameObject.AddComponent<Camera>();
		cam.CopyFrom(this.cam);
		this.cam.enabled = false;
		gameObject.SetActive(false);
		gameObject.AddComponent<FlashOnEnable>().time = this.endFlashTime;
		gameObject.AddComponent<AudioListener>();
		gameObject.SetActive(true);
		cam.transform.position = this.cam.transform.position;
		cam.transform.rotation = this.cam.transform.rotation;
		DOTween.To(delegate(float x)
		{
			this.MoveEndCam(cam.transform, x);
		}, this.moveSpeed, 0f, this.endSpeedFadeTime).SetEase(this.endSpeedFade).SetUpdate(UpdateType.Late);
	}

	// Token: 0x06000D55 RID: 3413 RVA: 0x000417E8 File Offset: 0x0003FBE8
	public void SpawnEndListener()
	{
		GameObject go = new GameObject("EndingListener");
		go.AddComponent<AudioListener>();
		go.transform.position = this.cam.transform.position;
		go.transform.rotation = this.cam.transform.rotation;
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

	// Token: 0x06000D56 RID: 3414 RVA: 0x00011B7A File Offset: 0x0000FD7A
	private void MoveEndCam(Transform endCamTransform, float speed)
	{
		endCamTransform.SetPositionZ(endCamTransform.position.z + speed * Time.deltaTime);
	}

	// Token: 0x06000D57 RID: 3415 RVA: 0x00011BA8 File Offset: 0x0000FDA8
	public bool IsActive()
	{
		return this.cam.enabled;
	}

	// Token: 0x06000D58 RID: 3416 RVA: 0x00011BB5 File Offset: 0x0000FDB5
	public void SetActive(bool active)
	{
		this.cam.enabled = active;
		this.cam.GetComponent<AudioListener>().enabled = active;
	}

	// Token: 0x040009CE RID: 2510
	public float endFlashTime = 0.5f;

	// Token: 0x040009CF RID: 2511
	public Animation anim;

	// Token: 0x040009D0 RID: 2512
	public float minDistance;

	// Token: 0x040009D1 RID: 2513
	public float maxDistance;

	// Token: 0x040009D2 RID: 2514
	public float timeMin;

	// Token: 0x040009D3 RID: 2515
	public float timeMid;

	// Token: 0x040009D4 RID: 2516
	public float timeEnd;

	// Token: 0x040009D5 RID: 2517
	public Transform player;

	// Token: 0x040009D6 RID: 2518
	public Transform opponent;

	// Token: 0x040009D7 RID: 2519
	public Transform followPoint;

	// Token: 0x040009D8 RID: 2520
	public string clipName;

	// Token: 0x040009D9 RID: 2521
	private float currentProgress;

	// Token: 0x040009DA RID: 2522
	private float lastProgress;

	// Token: 0x040009DB RID: 2523
	public float speed;

	// Token: 0x040009DC RID: 2524
	public Camera cam;

	// Token: 0x040009DD RID: 2525
	public float fov;

	// Token: 0x040009DE RID: 2526
	public RaceCamera.ShiftFOVData shiftFOV;

	// Token: 0x040009DF RID: 2527
	private float currentShiftFOV;

	// Token: 0x040009E0 RID: 2528
	public RaceCamera.RandomFOVChangeData randomFOVChange;

	// Token: 0x040009E1 RID: 2529
	private float currentRandomFOV;

	// Token: 0x040009E2 RID: 2530
	private CarHolder playerCar;

	// Token: 0x040009E3 RID: 2531
	private int lastPlayerGear;

	// Token: 0x040009E4 RID: 2532
	private bool nitroUsed;

	// Token: 0x040009E5 RID: 2533
	public SteadyCam nitroShake;

	// Token: 0x040009E6 RID: 2534
	public float nitroShakeTime;

	// Token: 0x040009E7 RID: 2535
	public Transform root;

	// Token: 0x040009E8 RID: 2536
	private float moveSpeed;

	// Token: 0x040009E9 RID: 2537
	public AnimationCurve endSpeedFade;

	// Token: 0x040009EA RID: 2538
	public float endSpeedFadeTime;

	// Token: 0x020001C1 RID: 449
	[Serializable]
	public class ShiftFOVData
	{
		// Token: 0x040009EB RID: 2539
		public float strength;

		// Token: 0x040009EC RID: 2540
		public float time;

		// Token: 0x040009ED RID: 2541
		public float backTime;
	}

	// Token: 0x020001C2 RID: 450
	[Serializable]
	public class RandomFOVChangeData
	{
		// Token: 0x040009EE RID: 2542
		public bool enabled;

		// Token: 0x040009EF RID: 2543
		public RaceCamera.MinMaxPair time;

		// Token: 0x040009F0 RID: 2544
		public RaceCamera.MinMaxPair duration;

		// Token: 0x040009F1 RID: 2545
		public RaceCamera.MinMaxPair delta;
	}

	// Token: 0x020001C3 RID: 451
	[Serializable]
	public struct MinMaxPair
	{
		// Token: 0x040009F2 RID: 2546
		public float min;

		// Token: 0x040009F3 RID: 2547
		public float max;
	}
}
