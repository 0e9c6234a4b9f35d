using System;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

// Token: 0x020001CF RID: 463
public class RaceCameraTweens : MonoBehaviour
{
	// Token: 0x06000D9C RID: 3484 RVA: 0x000424E0 File Offset: 0x000408E0
	private void Start()
	{
		if (!this.followedCam)
		{
			this.followedCam = base.GetComponent<RaceCamera>();
		}
		if (!this.car && this.followedCam)
		{
			this.car = this.followedCam.player.GetComponent<CarHolder>();
		}
		if (!this.pointMove.tf)
		{
			this.pointMove.tf = this.car.transform.Find("FollowPoint");
		}
		this.pointMove.initialVal = this.pointMove.tf.localPosition.z;
		this.cameraMove.initialVal = this.cameraMove.tf.localPosition.z;
		this.cameraRootRotation.initialVal = this.cameraRootRotation.tf.localEulerAngles.y;
		this.pointMove.Setup(new Action<float>(this.AnimMovePoint), this.shiftAmplitude);
		this.cameraMove.Setup(new Action<float>(this.AnimMoveCamera), this.shiftAmplitude);
		this.cameraRootRotation.Setup(new Action<float>(this.AnimRotRoot), this.shiftAmplitude);
		this.closeFactorRegainTween = DOTween.To(delegate(float x)
		{
			this.closeShiftFactor = this.closeShiftFactorRegainCurve.Evaluate(x);
		}, 0f, 1f, this.closeShiftFactorRegainTime);
		this.closeFactorRegainTween.Pause<DG.Tweening.Tweener>();
		this.closeFactorRegainTween.SetAutoKill(false);
	}

	// Token: 0x06000D9D RID: 3485 RVA: 0x000425FC File Offset: 0x000409FC
	private void Update()
	{
		if (this.car)
		{
			if (this.followedCam.IsActive() && !this.startedAcceptingGears)
			{
				this.startedAcceptingGears = true;
				this.lastGear = this.car.GearNum;
			}
			if (this.lastGear != this.car.GearNum && !this.car.IsShifting && this.startedAcceptingGears)
			{
				this.AnimateForGearShift(this.closeShiftFactor);
				this.closeFactorRegainTween.Restart(true, -1f);
				this.lastGear = this.car.GearNum;
			}
			if (!this.nitroUsed && this.car.NitroOn)
			{
				this.AnimateForGearShift(this.closeShiftFactor * this.nitroFactor);
				this.closeFactorRegainTween.Restart(true, -1f);
				this.nitroUsed = true;
			}
			this.pointMove.Tick();
			this.cameraMove.Tick();
			this.cameraRootRotation.Tick();
		}
	}

	// Token: 0x06000D9E RID: 3486 RVA: 0x000426E8 File Offset: 0x00040AE8
	private void AnimateForGearShift(float factor = 1f)
	{
		this.pointMove.StartAnim(this.shiftTime, this.shiftCurve, factor);
		this.cameraMove.StartAnim(this.shiftTime, this.shiftCurve, factor);
		this.cameraRootRotation.StartAnim(this.shiftTime, this.shiftCurve, factor);
	}

	// Token: 0x06000D9F RID: 3487 RVA: 0x00011D99 File Offset: 0x0000FF99
	private void AnimMovePoint(float val)
	{
		this.pointMove.tf.SetLocalPositionZ(this.pointMove.initialVal + val);
	}

	// Token: 0x06000DA0 RID: 3488 RVA: 0x00011DB7 File Offset: 0x0000FFB7
	private void AnimMoveCamera(float val)
	{
		float distanceFactor = Mathf.Lerp(this.lastDistanceVal, this.GetDistanceFactor(), Time.deltaTime * this.shiftSpeed);
		this.lastDistanceVal = distanceFactor;
		this.cameraMove.tf.SetLocalPositionZ(this.cameraMove.initialVal + val * distanceFactor);
	}

	// Token: 0x06000DA1 RID: 3489 RVA: 0x00011DDB File Offset: 0x0000FFDB
	private void AnimRotRoot(float val)
	{
		this.cameraRootRotation.tf.SetLocalEulerY(this.cameraRootRotation.initialVal + val);
	}

	// Token: 0x06000DA2 RID: 3490 RVA: 0x0004277C File Offset: 0x00040B7C
	private float GetDistanceFactor()
	{
		float z = Mathf.Clamp(this.cameraMove.tf.position.z - this.followedCam.followPoint.position.z, -this.maxDistance, this.maxDistance);
		float num = z / this.maxDistance;
		return this.distanceCurve.Evaluate((num + 1f) / 2f);
	}

	// Token: 0x040009FE RID: 2558
	public CarHolder car;

	// Token: 0x040009FF RID: 2559
	public RaceCamera followedCam;

	// Token: 0x04000A00 RID: 2560
	public float shiftTime = 0.5f;

	// Token: 0x04000A01 RID: 2561
	public float shiftAmplitude = 1f;

	// Token: 0x04000A02 RID: 2562
	public float shiftSpeed = 1f;

	// Token: 0x04000A03 RID: 2563
	public float maxDistance = 10f;

	// Token: 0x04000A04 RID: 2564
	public float minDistanceFactor = 0.3f;

	// Token: 0x04000A05 RID: 2565
	private int lastGear;

	// Token: 0x04000A06 RID: 2566
	public AnimationCurve shiftCurve;

	// Token: 0x04000A07 RID: 2567
	public AnimationCurve distanceCurve;

	// Token: 0x04000A08 RID: 2568
	public RaceCameraTweens.TweenData pointMove;

	// Token: 0x04000A09 RID: 2569
	public RaceCameraTweens.TweenData cameraMove;

	// Token: 0x04000A0A RID: 2570
	public RaceCameraTweens.TweenData cameraRootRotation;

	// Token: 0x04000A0B RID: 2571
	private float lastFrameVal;

	// Token: 0x04000A0C RID: 2572
	private Vector3 initialPointPosition;

	// Token: 0x04000A0D RID: 2573
	private float lastDistanceVal;

	// Token: 0x04000A0E RID: 2574
	private bool startedAcceptingGears;

	// Token: 0x04000A0F RID: 2575
	private bool nitroUsed;

	// Token: 0x04000A10 RID: 2576
	public float nitroFactor = 1f;

	// Token: 0x04000A11 RID: 2577
	public float closeShiftFactorRegainTime = 1f;

	// Token: 0x04000A12 RID: 2578
	public AnimationCurve closeShiftFactorRegainCurve;

	// Token: 0x04000A13 RID: 2579
	private float closeShiftFactor = 1f;

	// Token: 0x04000A14 RID: 2580
	private DG.Tweening.Tweener closeFactorRegainTween;

	// Token: 0x04000A15 RID: 2581
	public bool drawGUI;

	// Token: 0x020001D0 RID: 464
	[Serializable]
	public class ValPair
	{
		// Token: 0x06000DA4 RID: 3492 RVA: 0x00011E13 File Offset: 0x00010013
		public void Setup(Action<RaceCameraTweens.ValPair> onComplete)
		{
			this.onComplete = onComplete;
		}

		// Token: 0x06000DA5 RID: 3493 RVA: 0x00011E1C File Offset: 0x0001001C
		public void Anim(float progress)
		{
			this.val = progress * this.factor;
		}

		// Token: 0x06000DA6 RID: 3494 RVA: 0x00011E2C File Offset: 0x0001002C
		public void Completed()
		{
			if (this.onComplete != null)
			{
				this.onComplete(this);
			}
		}

		// Token: 0x04000A16 RID: 2582
		public float val;

		// Token: 0x04000A17 RID: 2583
		public float lastVal;

		// Token: 0x04000A18 RID: 2584
		public float factor = 1f;

		// Token: 0x04000A19 RID: 2585
		private float speed;

		// Token: 0x04000A1A RID: 2586
		private Action<RaceCameraTweens.ValPair> onComplete;
	}

	// Token: 0x020001D1 RID: 465
	[Serializable]
	public class TweenData
	{
		// Token: 0x06000DA8 RID: 3496 RVA: 0x00011E48 File Offset: 0x00010048
		public void Setup(Action<float> setter, float defaultAmp)
		{
			this.setter = setter;
			this.amplitude = (this.overrideVals ? this.overrideAmplitude : defaultAmp);
		}

		// Token: 0x06000DA9 RID: 3497 RVA: 0x00042874 File Offset: 0x00040C74
		public void StartAnim(float time, AnimationCurve curve, float factor = 1f)
		{
			RaceCameraTweens.ValPair valPair = new RaceCameraTweens.ValPair();
			valPair.factor = factor;
			this.vals.Add(valPair);
			DOTween.To(new DOSetter<float>(valPair.Anim), 0f, 1f, time).SetEase(curve).SetUpdate(UpdateType.Late);
		}

		// Token: 0x06000DAA RID: 3498 RVA: 0x00011E69 File Offset: 0x00010069
		public void Tick()
		{
			this.setter(this.GetTotalVal() * this.amplitude);
		}

		// Token: 0x06000DAB RID: 3499 RVA: 0x000428C0 File Offset: 0x00040CC0
		public float GetTotalVal()
		{
			float num = 0f;
			foreach (RaceCameraTweens.ValPair valPair in this.vals)
			{
				num += valPair.val;
			}
			return num;
		}

		// Token: 0x06000DAC RID: 3500 RVA: 0x00011E82 File Offset: 0x00010082
		private void RemoveCompleted(RaceCameraTweens.ValPair valPair)
		{
			this.vals.Remove(valPair);
		}

		// Token: 0x06000DAD RID: 3501 RVA: 0x00042928 File Offset: 0x00040D28
		public void DrawOnGUI(string name, int column, int startRow)
		{
			int num = 0;
			GUIGrid.Box(column, startRow, name);
			while (num < this.vals.Count)
			{
				GUIGrid.Box(column, startRow + num + 1, (this.vals[num].val * this.amplitude).ToString("f2"));
				num++;
			}
			GUIGrid.Box(column, startRow + num + 1, "Total:\n" + (this.GetTotalVal() * this.amplitude).ToString("f2"));
		}

		// Token: 0x04000A1B RID: 2587
		public Transform tf;

		// Token: 0x04000A1C RID: 2588
		public bool overrideVals;

		// Token: 0x04000A1D RID: 2589
		public float overrideAmplitude = 1f;

		// Token: 0x04000A1E RID: 2590
		public Action<float> setter;

		// Token: 0x04000A1F RID: 2591
		public bool log;

		// Token: 0x04000A20 RID: 2592
		public List<RaceCameraTweens.ValPair> vals = new List<RaceCameraTweens.ValPair>();

		// Token: 0x04000A21 RID: 2593
		[NonSerialized]
		public float lastFrameVal;

		// Token: 0x04000A22 RID: 2594
		[NonSerialized]
		public float initialVal;

		// Token: 0x04000A23 RID: 2595
		[NonSerialized]
		public DG.Tweening.Tweener currentTween;

		// Token: 0x04000A24 RID: 2596
		private float amplitude = 1f;
	}
}
