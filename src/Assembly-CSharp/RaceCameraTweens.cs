/*
 * Adds gear-shift and nitro kicks to a RaceCamera rig by offsetting three transforms: the follow
 * point's local z, the camera's local z and the root's local yaw. Each TweenData holds a list of
 * ValPair contributions; every kick adds one, driven from 0 to 1 by a DOTween eased along
 * shiftCurve and scaled by a factor. Each frame, Tick sums the contributions and passes total ×
 * amplitude to a setter, which adds it to the baseline captured in Start. A reusable paused tween
 * rebuilds closeShiftFactor along a curve after every kick, so kicks that come close together are
 * scaled down by that curve.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

public class RaceCameraTweens : MonoBehaviour
{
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
			// When not assigned, the follow point is looked up as the child named FollowPoint,
			// which requires car to be set.
			this.pointMove.tf = this.car.transform.Find("FollowPoint");
		}
		// Baselines are captured once; every later write is baseline plus offset.
		this.pointMove.initialVal = this.pointMove.tf.localPosition.z;
		this.cameraMove.initialVal = this.cameraMove.tf.localPosition.z;
		this.cameraRootRotation.initialVal = this.cameraRootRotation.tf.localEulerAngles.y;
		this.pointMove.Setup(new Action<float>(this.AnimMovePoint), this.shiftAmplitude);
		this.cameraMove.Setup(new Action<float>(this.AnimMoveCamera), this.shiftAmplitude);
		this.cameraRootRotation.Setup(new Action<float>(this.AnimRotRoot), this.shiftAmplitude);
		// Evaluates the regain curve over 0 to 1; it starts paused and is not auto-killed so each
		// kick can Restart it from the beginning.
		this.closeFactorRegainTween = DOTween.To(delegate(float x)
		{
			this.closeShiftFactor = this.closeShiftFactorRegainCurve.Evaluate(x);
		}, 0f, 1f, this.closeShiftFactorRegainTime);
		this.closeFactorRegainTween.Pause<DG.Tweening.Tweener>();
		this.closeFactorRegainTween.SetAutoKill(false);
	}

	private void Update()
	{
		if (this.car)
		{
			// Gear tracking starts only once the followed camera is active; the gear at that
			// moment is recorded, so earlier changes cause no kick.
			if (this.followedCam.IsActive() && !this.startedAcceptingGears)
			{
				this.startedAcceptingGears = true;
				this.lastGear = this.car.GearNum;
			}
			// Waits until the shift finishes, then kicks at the current closeShiftFactor; with a
			// regain curve running from 0 to 1, a second shift right after the first gets a factor
			// near 0.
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
			// Runs every frame even with no kicks active, so all three transforms are rewritten
			// from their baselines each frame.
			this.pointMove.Tick();
			this.cameraMove.Tick();
			this.cameraRootRotation.Tick();
		}
	}

	private void AnimateForGearShift(float factor = 1f)
	{
		this.pointMove.StartAnim(this.shiftTime, this.shiftCurve, factor);
		this.cameraMove.StartAnim(this.shiftTime, this.shiftCurve, factor);
		this.cameraRootRotation.StartAnim(this.shiftTime, this.shiftCurve, factor);
	}

	private void AnimMovePoint(float val)
	{
		this.pointMove.tf.SetLocalPositionZ(this.pointMove.initialVal + val);
	}

	private void AnimMoveCamera(float val)
	{
		// The camera offset is scaled by a distance factor that is smoothed toward its target at
		// shiftSpeed × deltaTime.
		float distanceFactor = Mathf.Lerp(this.lastDistanceVal, this.GetDistanceFactor(), Time.deltaTime * this.shiftSpeed);
		this.lastDistanceVal = distanceFactor;
		this.cameraMove.tf.SetLocalPositionZ(this.cameraMove.initialVal + val * distanceFactor);
	}

	private void AnimRotRoot(float val)
	{
		this.cameraRootRotation.tf.SetLocalEulerY(this.cameraRootRotation.initialVal + val);
	}

	private float GetDistanceFactor()
	{
		// With maxDistance 10 and the camera 5 units ahead of the follow point, the relative
		// distance is 0.5 and the curve is sampled at 0.75; 10 or more behind samples 0.
		float z = Mathf.Clamp(this.cameraMove.tf.position.z - this.followedCam.followPoint.position.z, -this.maxDistance, this.maxDistance);
		float relativeDistance = z / this.maxDistance;
		return this.distanceCurve.Evaluate((relativeDistance + 1f) / 2f);
	}

	public CarHolder car;

	public RaceCamera followedCam;

	public float shiftTime = 0.5f;

	public float shiftAmplitude = 1f;

	public float shiftSpeed = 1f;

	public float maxDistance = 10f;

	public float minDistanceFactor = 0.3f;

	private int lastGear;

	public AnimationCurve shiftCurve;

	public AnimationCurve distanceCurve;

	public RaceCameraTweens.TweenData pointMove;

	public RaceCameraTweens.TweenData cameraMove;

	public RaceCameraTweens.TweenData cameraRootRotation;

	private float lastFrameVal;

	private Vector3 initialPointPosition;

	private float lastDistanceVal;

	private bool startedAcceptingGears;

	private bool nitroUsed;

	public float nitroFactor = 1f;

	public float closeShiftFactorRegainTime = 1f;

	public AnimationCurve closeShiftFactorRegainCurve;

	private float closeShiftFactor = 1f;

	private DG.Tweening.Tweener closeFactorRegainTween;

	public bool drawGUI;

	[Serializable]
	public class ValPair
	{
		public void Setup(Action<RaceCameraTweens.ValPair> onComplete)
		{
			this.onComplete = onComplete;
		}

		public void Anim(float progress)
		{
			// progress is the eased tween value, so val follows shiftCurve times factor.
			this.val = progress * this.factor;
		}

		public void Completed()
		{
			if (this.onComplete != null)
			{
				this.onComplete(this);
			}
		}

		public float val;

		public float lastVal;

		public float factor = 1f;

		private float speed;

		private Action<RaceCameraTweens.ValPair> onComplete;
	}

	[Serializable]
	public class TweenData
	{
		public void Setup(Action<float> setter, float defaultAmp)
		{
			this.setter = setter;
			// The per-axis amplitude replaces shiftAmplitude only when overrideVals is set.
			this.amplitude = (this.overrideVals ? this.overrideAmplitude : defaultAmp);
		}

		public void StartAnim(float time, AnimationCurve curve, float factor = 1f)
		{
			RaceCameraTweens.ValPair valPair = new RaceCameraTweens.ValPair();
			valPair.factor = factor;
			this.vals.Add(valPair);
			// The pair stays in vals after its tween ends, so its final val keeps counting in
			// GetTotalVal; a shiftCurve that ends at zero makes finished kicks contribute nothing.
			DOTween.To(new DOSetter<float>(valPair.Anim), 0f, 1f, time).SetEase(curve).SetUpdate(UpdateType.Late);
		}

		public void Tick()
		{
			this.setter(this.GetTotalVal() * this.amplitude);
		}

		public float GetTotalVal()
		{
			float total = 0f;
			foreach (RaceCameraTweens.ValPair valPair in this.vals)
			{
				total += valPair.val;
			}
			return total;
		}

		private void RemoveCompleted(RaceCameraTweens.ValPair valPair)
		{
			this.vals.Remove(valPair);
		}

		public void DrawOnGUI(string name, int column, int startRow)
		{
			int i = 0;
			// Draws the name, then one row per contribution, then the total, all scaled by
			// amplitude to two decimals.
			GUIGrid.Box(column, startRow, name);
			while (i < this.vals.Count)
			{
				GUIGrid.Box(column, startRow + i + 1, (this.vals[i].val * this.amplitude).ToString("f2"));
				i++;
			}
			GUIGrid.Box(column, startRow + i + 1, "Total:\n" + (this.GetTotalVal() * this.amplitude).ToString("f2"));
		}

		public Transform tf;

		public bool overrideVals;

		public float overrideAmplitude = 1f;

		public Action<float> setter;

		public bool log;

		public List<RaceCameraTweens.ValPair> vals = new List<RaceCameraTweens.ValPair>();

		[NonSerialized]
		public float lastFrameVal;

		[NonSerialized]
		public float initialVal;

		[NonSerialized]
		public DG.Tweening.Tweener currentTween;

		private float amplitude = 1f;
	}
}
