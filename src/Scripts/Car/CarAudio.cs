/*
 * Drives a car's sounds. It picks the nitro clip by nitro level, runs an engine sound event whose
 * RPM and load follow the SetRPM target each frame, plays one-shot gear, wheelspin and exhaust
 * sounds, and owns an optional siren. Init decides useEngine and the RPM mapping, so Update does
 * engine work only after Init has enabled it. Race pause and end events are subscribed in Start
 * and dropped in OnDestroy, and they pause, resume or silence these sounds.
 */
using UnityEngine;

public class CarAudio : MonoBehaviour {
    public string eventName = "V8";
    public CarAudioSource nitroSource;
    public CarAudioSource gearShiftSource;

    public CarAudioSource wheelspinSource1;
    public CarAudioSource wheelspinSource2;

    public CarAudioSource exhaustSource;

    float targetRpm = 1000f;
    float currentRpm;
    public bool useEngine;
    public float rpmSmooth;

    float currentLoad;
    public float loadSmooth;

    public AnimationCurve soundOutCurve;
    public float soundOutTime;

    public AudioClip[] exhaustClips;

    float multRPM = 1f;
    float baseRPM;

    private ImprovedAudioSource siren;

    public void Init(int nitroLevel, int engineVariant = 1) {

        AudioClip nitroClip = null;
        // Level 2 and above gets the longer clip and level 1 the shorter one. At 0 or below, the
        // source keeps whatever clip it already has.
        if (nitroLevel > 1) nitroClip = Resources.Load<AudioClip>("Sounds/snd_nitro3sec");
        else if (nitroLevel > 0) nitroClip = Resources.Load<AudioClip>("Sounds/snd_nitro2sec");

        if (nitroClip != null) nitroSource.SetClip(nitroClip);

        // The engine stays off when sound is disabled in the options, even if the component
        // enables it.
        useEngine = useEngine && Options.SoundEnabled;
        if (useEngine) {
            Fabric.SoundPack.Engine.Start(eventName);
            currentRpm = 0f;
            currentLoad = 0f;
            if (engineVariant == 1) {
                baseRPM = 200f;
                multRPM = 0.8f;
            }
            else {
                baseRPM = 1900f;
                multRPM = 0.6f;
            }
        }
    }

    void Update() {
        if (useEngine) {
            // RPM and load each move toward their target by a fixed fraction per frame. For
            // example, with targetRpm 1000, currentRpm 0 and rpmSmooth 0.1, currentRpm becomes 100
            // and load becomes ((1000-100)*0.01+1)*0.6 = 6, so load stays high while RPM is still
            // climbing.
            currentRpm += (targetRpm - currentRpm) * rpmSmooth;
            float load = ((targetRpm - currentRpm) * 0.01f + 1) * 0.6f;
            currentLoad += (load - currentLoad) * loadSmooth;
            // The time scale is clamped to 0.6–1, so slow motion lowers the sent RPM to no less
            // than 60%.
            Fabric.SoundPack.Engine.SetRPM(eventName, Mathf.Clamp(Time.timeScale, 0.6f, 1f) * (currentRpm * multRPM + baseRPM));
            Fabric.SoundPack.Engine.SetLoad(eventName, currentLoad);
        }
    }

    public void StartNitro() {
        nitroSource.Play();
    }

    public void PlayGearShift() {
        gearShiftSource.Play();
    }

    public void PlayWheelspin2() {
        wheelspinSource2.Play();
    }

    public void PlayExhaust() {
        if (exhaustSource) {
            exhaustSource.SetClip(exhaustClips.GetRandom());
            exhaustSource.Play();
        }
    }

    public void OnPause (bool paused) {
      if (paused) {
		    nitroSource.Pause ();
        if (siren) siren.Pause ();
        if (useEngine) {
          Fabric.SoundPack.Engine.Stop(eventName);
        }
      }
      else {
            nitroSource.Resume();
            if (siren) siren.Play();
            if (useEngine) Fabric.SoundPack.Engine.Start(eventName);
      }
    }

    public void SetRPM(float rpm) {
        targetRpm = rpm;
    }

    public void SpawnSiren() {
        siren = CreationHelper.SpawnLocal<ImprovedAudioSource>("Prefabs/SirenAudio", transform, Vector3.zero);
        siren.Play();
    }

    void Start() {
        RaceControl.WillEndEvent += RaceWillEnd;
        RaceControl.PausedEvent += OnPause;
    }

    void OnDestroy() {
        RaceControl.WillEndEvent -= RaceWillEnd;
        RaceControl.PausedEvent -= OnPause;
    }

    public void RaceWillEnd() {
        if (useEngine) {
            Fabric.SoundPack.Engine.SetVolume(eventName, 0f);
        }
    }
}
