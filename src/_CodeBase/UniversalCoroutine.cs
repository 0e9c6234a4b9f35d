/*
 * Runs an IEnumerator on an anchor MonoBehaviour and calls an optional action when it ends. Start
 * launches a proxy coroutine that waits on the routine as a nested coroutine, then Finish runs the
 * action and stops the proxy; Stop alone halts it without the action. WaitForRealSeconds waits in
 * unscaled real time.
 */
using System.Collections;
using System;
using UnityEngine;

namespace MIVEFEN.GoogleDriveAccess.Internal {

	public class UniversalCoroutine {
		private readonly IEnumerator routine;
		private MonoBehaviour anchorBehaviour;
		private Coroutine coro;
		private Action finishAction;



		private UniversalCoroutine(MonoBehaviour anchorBehaviour, IEnumerator _routine, Action finishAction) {
			this.routine = _routine;
			this.anchorBehaviour = anchorBehaviour;
			this.finishAction = finishAction;
		}

		public static UniversalCoroutine Start(MonoBehaviour anchorBehaviour, IEnumerator _routine, Action finishAction=null) {
			UniversalCoroutine usedCoro = new UniversalCoroutine(anchorBehaviour, _routine, finishAction);
			usedCoro.Start();
			return usedCoro;
		}

		private void Start() {
			coro = anchorBehaviour.StartCoroutine(GetProxyRoutine());
		}

		private IEnumerator GetProxyRoutine() {
			yield return anchorBehaviour.StartCoroutine(routine);
			Finish();
		}

		public void Stop() {
			// A destroyed anchor tests false, so stopping after its GameObject is gone does
			// nothing.
			if (coro != null && anchorBehaviour) {
				anchorBehaviour.StopCoroutine(coro);
			}
		}

		public void Finish() {
			if (finishAction != null) {
				finishAction();
			}
			Stop();
		}

		private void EditorUpdate() {
			if(!routine.MoveNext()) {
				Finish();
			}
		}


		public static IEnumerator WaitForRealSeconds(float time) {
			float start = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup < start + time) {
				yield return null;
			}
		}
	}
}
