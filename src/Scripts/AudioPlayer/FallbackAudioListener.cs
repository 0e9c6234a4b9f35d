/*
 * Enables a persistent fallback AudioListener only while no scene listener has reported itself
 * enabled. Reports go into a static list that exists before the instance does. Create spawns the
 * component, and Start adds the listener and applies the current count.
 */
using System.Collections.Generic;
using UnityEngine;

//Listens to the change of listener state - main audio listener and spawns or removes the fallback audio listener
public class FallbackAudioListener : MonoBehaviour
{
	static List<SceneAudioListener> listeners = new List<SceneAudioListener>();
	private AudioListener fallbackListener;
    private static FallbackAudioListener instance;

    public static void Create()
    {
        instance = CreationHelper.SpawnScriptInstance<FallbackAudioListener>(PersistentAnchor.Get());
    }

    private void Start()
	{
		fallbackListener = gameObject.AddComponent<AudioListener>();
		RefreshListener();
	}
	
	private void RefreshListener()
	{
		// Reports that arrive before Start find no listener yet; Start applies them once it adds
		// one.
		if (fallbackListener)
			fallbackListener.enabled = listeners.Count == 0;
	}
	
	public static void ListenerStateChanged(SceneAudioListener listener, bool isEnabled)
	{
		if (isEnabled)
		{
			if (!listeners.Contains(listener))
				listeners.Add(listener);
		}
		else
		{
			listeners.Remove(listener);
		}
		
		if (instance)
			instance.RefreshListener();
	}
}
