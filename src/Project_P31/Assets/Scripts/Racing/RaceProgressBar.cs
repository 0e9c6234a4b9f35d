/*
 * Moves an indicator and scales a bar to show a progress value from 0 to 1. Init places both at
 * the start only once, whether it is called early or from Awake.
 */
using UnityEngine;

public class RaceProgressBar : MonoBehaviour
{
    public Transform indicator;
    public Transform bar;
    public float start;
    public float end;
    public float maxBarLength;

    private bool initialized;

    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        if (!initialized)
        {
            indicator.SetLocalPositionX(start);
            bar.SetScaleX(0);

            initialized = true;
        }
    }

    public void Set(float progress)
    {
        // Mathf.Lerp clamps the indicator to the span from start to end, but the bar scale below
        // is not clamped.
        indicator.SetLocalPositionX(Mathf.Lerp(start, end, progress));
        bar.SetScaleX(progress * maxBarLength);
    }

    public void SetBarColor(Color color)
    {
        bar.GetComponent<Renderer>().material.color = color;
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
