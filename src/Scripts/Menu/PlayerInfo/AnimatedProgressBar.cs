/*
 * Scales a bar's x by a value in [0,1), set at once or lerped over one second. Mathf.Repeat wraps
 * values, so a target above 1 cycles the bar.
 */
using UnityEngine;

namespace Menu.PlayerInfo {
	public class AnimatedProgressBar : NamespacedMonoBehaviour {
		private float val;

		private float prevVal;
		private float nextVal;
		private float targetVal;
		private bool isWrappingAround;
		private float animProgress;
		private bool isBeingAnimated;

		public Transform bar;
		
		private Vector3 barInitialScale;
		private bool initialized;
		private float speed = 1.0f;

		private void Awake() {
			Init ();
		}

		private void Init() {
			if(!initialized) {
				enabled = isBeingAnimated;
				// The full-width scale is captured once; SetImmediate calls Init too, so the width
				// is known even before Awake.
				barInitialScale = bar.localScale;

				initialized = true;
			}
		}

		public void SetImmediate(float newVal) {
			Init ();

			enabled = false;
			val = newVal;

			Refresh ();
		}

		public void SetAnimated(float newVal) {
			animProgress = 0;

			nextVal = newVal;
			prevVal = val;

			enabled = true;
		}

		private void Update() {
			if (animProgress < 1f) {
				animProgress += Time.deltaTime * speed;

				// From 0.8 to 1.3, the bar fills, drops to 0 at progress 0.4 and ends at 0.3.
				val = Mathf.Repeat(Mathf.Lerp(prevVal, nextVal, animProgress), 1.0f);

				Refresh();
			} else {
				StopAnimation(false);
			}
		}

		public void StopAnimation(bool forced = false)
		{
			if(enabled || forced)
			{
				val = Mathf.Repeat(nextVal, 1.0f);
				enabled = false;
				Refresh();
			}
		}

		private void Refresh() {
			bar.localScale = new Vector3(barInitialScale.x * val, barInitialScale.y, barInitialScale.z);
		}
	}
}
