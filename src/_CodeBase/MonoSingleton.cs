/*
 * Gives each subclass T one lazily created component on a hidden GameObject named "." plus the
 * type name, reusing an object of that name if the scene has one and calling Init only on objects
 * it creates itself.
 */
using UnityEngine;

namespace MIVEFEN.GoogleDriveAccess.Internal {
	public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T> {
		private static T instance;
		private static bool applicationIsQuitting = false;

		public static T Instance {
			get {
				// Unity's overloaded check treats a destroyed instance as missing; once
				// OnDestroyInternal has set the quitting flag, Instance stops creating and returns
				// whatever instance holds.
				if (!instance && !applicationIsQuitting) {
					Create();
				}
				return instance;
			}
		}


		public static bool HasInstance() {
			return instance;
		}


		public static void Create() {
			if (instance) return;
			
			ConnectInstanceIfExists();
			if (instance) return;

			GameObject go = new GameObject(GetObjectName());
			instance = go.AddComponent<T>();
			instance.Init();
			go.hideFlags = HideFlags.DontSave;
		}
		
		public static void ConnectInstanceIfExists() {
			GameObject go = GameObject.Find(GetObjectName());
			if (go) {
				instance = go.GetComponent<T>();
			}
		}

		public void SetParent(Transform parent) {
			if (instance) {
				instance.transform.parent = parent;
			}
		}

		protected virtual void Init() {
		}

		private static string GetName() {
			return typeof(T).Name;
		}

		private static string GetObjectName() {
			return "." + GetName();
		}

		protected static string GetTag() {
			return "[" + GetName() + "] ";
		}


		private void OnDestroy() {
			OnDestroyInternal();
		}
		protected virtual void OnDestroyInternal() {
			applicationIsQuitting = true;
		}
	}

}
