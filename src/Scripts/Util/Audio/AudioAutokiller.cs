/*
 * Destroys its GameObject once the attached AudioSource has played and then stopped. A source that
 * never starts keeps the object alive.
 */
using UnityEngine;

public class AudioAutokiller : MonoBehaviour 
{
	public AudioAutokiller()
	{
	}

	void Start()
	{
		source = GetComponent<AudioSource>();
	}

	void Update()
	{
		if(!startedPlaying)
		{
			if(source.isPlaying)
				startedPlaying = true;
		}
		else if(!source.isPlaying)
		{
			Destroy(gameObject);
		}
	}

	private AudioSource source;
	private bool startedPlaying = false;
}
