using UnityEngine;

//Each scene can have several audio listeners, but only one AudioListener per scene can be enabled at the same time
public class SceneAudioListener : MonoBehaviour
{
	private AudioListener listener;
	private bool isEnabled;

	private void Start()
	{
		listener = GetComponent<AudioListener>();
		if (listener)
		{
			isEnabled = listener.enabled;
			enabled = true;
			if (isEnabled)
				FallbackAudioListener.ListenerStateChanged(this, isEnabled);
		}
		else
		{
			isEnabled = false;
			// Without an AudioListener this component switches itself off, so Update never runs
			// with a null listener.
			enabled = false;
		}
		
	}

	private void Update()
	{
		if (isEnabled ^ listener.enabled)
		{
			isEnabled = listener.enabled;
			FallbackAudioListener.ListenerStateChanged(this, isEnabled);
		}
	}

	private void OnDisable()
	{
		// Disabling this object gives control back to the fallback.
		isEnabled = false;
		FallbackAudioListener.ListenerStateChanged(this, isEnabled);
	}
}
