using UnityEngine;

public class KeepAppOn : MonoBehaviour {
    AndroidJavaClass keepOn;

    public static KeepAppOn instance;

    public static void Init()
    {
        instance = CreationHelper.SpawnScriptInstance<KeepAppOn>(PersistentAnchor.Get());
        instance.name = "KeepAppOn";
    }

	// Use this for initialization
	void Awake () {
        DontDestroyOnLoad(gameObject);

        // Acquire is called right away so the screen is held from startup.
        keepOn = new AndroidJavaClass("com.tb.keepappon.KeepAppOnUnity");
        Acquire();
	}

    void Acquire()
    {
        keepOn.CallStatic("acquire");
    }

    void Release()
    {
        keepOn.CallStatic("release");
    }

    // As a demo, release screen when app is paused and acquire again when app resumed

    void OnApplicationPause(bool pauseStatus)
    {
        // The hold is released on pause and taken again on resume, so it only applies in the
        // foreground.
        if (pauseStatus)
        {
            Release();
        }
        else
        {
            Acquire();
        }
    }

}
