/*
 * Spawns one persistent component that calls an Android Java plugin to hide the navigation bar at
 * start and on every resume.
 */
using UnityEngine;

public class HideNavigationBar : MonoBehaviour {

	public static HideNavigationBar instance = null;

	AndroidJavaClass androidClass = null;

	public static void Init(){

			instance = CreationHelper.SpawnScriptInstance<HideNavigationBar>(PersistentAnchor.Get());
			instance.name = "HideNavigationBar";
	}

	void Start()
	{
		DontDestroyOnLoad(gameObject);

		Hide ();
	}
	
	public void Hide()
	{
		androidClass = new AndroidJavaClass("com.tb.hidenavigationbar.UnityPlugin");
		androidClass.CallStatic("hideNavigationBar");
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// pauseStatus is false when the app resumes, which is when the bar is hidden again.
		if (pauseStatus == false)
		Hide();
	}

	/// <summary>
	/// Returns -1 before Init has run. Otherwise it creates the Java class handle if Hide has not
	/// already done so.
	/// </summary>
	public static int GetDeviceApiLevel()
	{
		if (instance != null)
		{
			if (instance.androidClass == null)
			{
				instance.androidClass = new AndroidJavaClass("com.tb.hidenavigationbar.UnityPlugin");
			}
			return instance.androidClass.CallStatic<int>("getDeviceApiLevel");
		}
		return -1;
	}

}
