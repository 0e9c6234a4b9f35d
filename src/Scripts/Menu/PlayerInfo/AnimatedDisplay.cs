/*
 * Shows an integer in a TextMesh and either sets it at once or counts from the old value to a new
 * one over one second; Update runs only while a count is active.
 */
using UnityEngine;

namespace Menu.PlayerInfo {
	public class AnimatedDisplay : NamespacedMonoBehaviour {
		public TextMesh display;

		private int val;

		private int prevVal;
		private int nextVal;
		private float animProgress;
		private bool isBeingAnimated;
		private float speed = 1.0f;
		
		private void Awake()
		{
			enabled = isBeingAnimated;
		}

		public void SetImmediate(int newVal) {
			enabled = false;
			val = newVal;

			Refresh();
		}

		public void SetAnimated(int newVal) {
			if (val != newVal) {
				animProgress = 0;

				nextVal = newVal;
				prevVal = val;

				enabled = true;
			}
		}

		private void Update() {
			if(animProgress < 1f)
			{
				animProgress += Time.deltaTime * speed;
				// Lerp clamps progress at 1 and the cast truncates; 100 to 200 at progress 0.505
				// shows 150.
				val = (int)Mathf.Lerp (prevVal, nextVal, animProgress);

				Refresh ();
			}
			else
			{
				val = nextVal;
				Refresh();

				enabled = false;
			}
		}

		public void StopAnimation()
		{
			if(enabled)
			{
				val = nextVal;
				enabled = false;
				Refresh();
			}
		}

		private void Refresh() {
			display.text = val.ToString("n0", FormatHelper.numberFormatter);
		}
	}
}
