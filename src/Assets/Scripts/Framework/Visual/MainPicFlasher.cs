/*
 * Flickers three sets of scene lights by toggling their GameObjects from DOTween sequences that
 * contain only timed callbacks. The garage light, each neon light and the window light each have
 * their own sequence. Each sequence's OnComplete builds a fresh sequence with new random times, so
 * each light loops forever on its own schedule. The stored Sequence fields hold the latest
 * sequence of each loop.
 */
using UnityEngine;
using DG.Tweening;

public class MainPicFlasher : MonoBehaviour {

    public GameObject garageLight;
    public GameObject[] neonLights;
    public GameObject windowLight;

    private Sequence garageSeq;
    private Sequence[] neonSeq;
    private Sequence windowSeq;

	
    void Start () {
	}
	
    /// <summary>
    /// Random.Range with ints excludes the maximum, so the interval is 10 to 19 seconds. It only
    /// bounds the two blink starts. The sequence ends at the later blink's switch-on. Example:
    /// interval 14, starts 3.1 and 9.7 give blinks at 3.1–3.3 and 9.7–9.9, and the loop restarts at
    /// 9.9.
    /// </summary>
    private void StartGarage() {
        int garageInterval = Random.Range(10, 20);
        var startTime = Random.Range(0f, garageInterval - .5f);
        var startTime2 = Random.Range(0f, garageInterval - .5f);
        garageSeq = DOTween.Sequence()
            .InsertCallback(startTime, ()=>{
                garageLight.SetActive(false);
            })
            .InsertCallback(startTime + .2f, ()=>{
                garageLight.SetActive(true);
            })
            .InsertCallback(startTime2, ()=>{
                garageLight.SetActive(false);
            })
            .InsertCallback(startTime2 + .2f, ()=>{
                garageLight.SetActive(true);
            })
            .OnComplete(StartGarage);
        garageSeq.Play();
    }

    private void StartNeons() {
        // The array must be sized before any StartNeon call, because each call writes its own
        // slot.
        neonSeq = new Sequence[neonLights.Length];
        for (int i = 0; i < neonLights.Length; i++) {
            StartNeon(i);
        }
    }

    /// <summary>
    /// Each neon flickers off and on three times within 0.9 s of a random start between 0 and 19 s.
    /// It then waits a further 3 to 9 whole seconds and rebuilds with new times. The index and the
    /// captured light stay fixed for that neon's loop.
    /// </summary>
    private void StartNeon(int index) {
        var startTime = Random.Range(0f, 19f);
        var light = neonLights[index];
        neonSeq[index] = DOTween.Sequence()
            .InsertCallback(startTime, ()=>{light.SetActive(false);})
            .InsertCallback(startTime+.2f, ()=>{light.SetActive(true);})
            .InsertCallback(startTime+.3f, ()=>{light.SetActive(false);})
            .InsertCallback(startTime+.5f, ()=>{light.SetActive(true);})
            .InsertCallback(startTime+.7f, ()=>{light.SetActive(false);})
            .InsertCallback(startTime+.9f, ()=>{light.SetActive(true);})
            .AppendInterval(Random.Range(3, 10))
            .OnComplete(()=>{StartNeon(index);});
        neonSeq[index].Play();
    }

    /// <summary>
    /// The light goes dark after 25 to 34 s and comes back 25 to 34 s later. Both delays are drawn
    /// once, when the sequence is built. The loop restarts as soon as the light is back on.
    /// </summary>
    private void StartWindows() {
        float startTime = Random.Range(25, 35);
        windowSeq = DOTween.Sequence()
            .InsertCallback(startTime, ()=>{
                windowLight.SetActive(false);
            })
            .InsertCallback(startTime+Random.Range(25, 35), ()=>{
                windowLight.SetActive(true);
            })
            .OnComplete(StartWindows);
        windowSeq.Play();
    }
}
