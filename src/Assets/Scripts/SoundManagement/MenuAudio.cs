/*
 * Keeps one menu sound player reachable through a static reference, picks the menu music, and
 * plays effects on their own sources. Entering and leaving the garage crossfade the garage and
 * ambient sources over one second through a shared tween. Afterwards the garage source is stopped
 * if it is near silent, and the ambient source is asked to stop if mute.
 */
using UnityEngine;
using DG.Tweening;

public class MenuAudio : MonoBehaviour
{
	public AudioClip music1;
	public AudioClip music2;
	
	public ImprovedAudioSource musicSource;
	public ImprovedAudioSource garageSource;
	public ImprovedAudioSource currencyUpSource;
	public ImprovedAudioSource gratifSource;
	public ImprovedAudioSource kaChingSource;
	public ImprovedAudioSource buttonSoundSource;
	public ImprovedAudioSource resultsRollSource;
	public ImprovedAudioSource swishSource;
	public ImprovedAudioSource woosh2Source;
	public ImprovedAudioSource winImpactSource;

	public static MenuAudio instance;
	
	private static AmbientAudio ambient;
	/// <summary>
	/// Static, so it outlives this object; each later Start switches to the other track.
	/// </summary>
	private static int? musicIndex;
	
	private Tweener currentTween;
	
	private void Awake()
	{
		instance = this;
		AmbientAudio.EnsureCreated();
	}

	private void Start()
	{
		if (musicIndex != null)
		{
			musicIndex = (musicIndex == 1) ? 0 : 1;
		}
		else
		{
			musicIndex = Random.Range(0, 2);
		}
		
		musicSource.Clip = (musicIndex == 0) ? music1 : music2;
		musicSource.Play();
	}

	public void PlayCurrencyUp()
	{
		currencyUpSource.Play();
		// The counting sound is cut off one second after it starts.
		this.Reinvoke(StopCurrencyUp,1);
	}

	private void StopCurrencyUp()
	{
		currencyUpSource.Stop();
	}

	public void PlayShopGratification()
	{
		// Stopping first lets a repeated purchase restart both sounds; the ka-ching follows half a
		// second later.
		if (gratifSource.IsPlaying || kaChingSource.IsPlaying)
		{
			gratifSource.Stop();
			kaChingSource.Stop();
		}
		
		gratifSource.Play();
		this.Reinvoke(PlayKaChing,0.5f);
	}
	
	public void PlayGratification()
	{
		gratifSource.Play();
	}

	private void PlayKaChing()
	{
		kaChingSource.Play();
	}

	public void PlayResultsRoll()
	{
		resultsRollSource.Play();
	}

	public void PlayButtonSound()
	{
		buttonSoundSource.Play();
	}

	public void PlaySwish()
	{
		swishSource.Play();
	}

	public void PlayWoosh2()
	{
		woosh2Source.Play();
	}

	public void PlayWinImpact()
	{
		winImpactSource.Play();
	}
	
	public void SwitchToGarage()
	{
		// Only one crossfade runs at a time; a new switch kills the old one.
		if (currentTween != null && currentTween.IsActive())
        {
            currentTween.Kill();
		}
		
		currentTween = DOTween.To(ChangeSource, 1, 0, 1).OnComplete(StopMuteSources);
		garageSource.Play();
	}

	public void SwitchFromGarage()
	{
		if (currentTween != null && currentTween.IsActive())
        {
            currentTween.Kill();
		}
		
		currentTween = DOTween.To(ChangeSource, 0, 1, 1).OnComplete(StopMuteSources);
		AmbientAudio.Instance.Play();
	}

	/// <summary>
	/// Progress is the ambient volume and the garage gets the rest, e.g. 0.25 gives ambient 0.25
	/// and garage 0.75.
	/// </summary>
	private void ChangeSource(float progress)
	{
		AmbientAudio.Instance.SetVolume(progress);
		garageSource.Volume = 1 - progress;
	}

	private void StopMuteSources()
	{
		if (garageSource.Volume < 0.01f)
		{
			garageSource.Stop();
		}
		
		AmbientAudio.Instance.StopIfMute();
	}
	
	private void OnDestroy()
	{
		instance = null;
	}
}
