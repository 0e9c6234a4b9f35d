/*
 * Shows a timed sequence of countdown sprites against a race clock supplied by the caller, then
 * hides itself and runs a completion callback. Play arms the sequence. Each frame, Update checks
 * the next entry's time against the clock and, once that time is reached, shows the entry's sprite
 * with a growing, fading copy. It calls Finish after the last entry.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class RaceCountdown : MonoBehaviour
{
    public SpriteRenderer display;

    public CountGroup[] countGroups;
    private int currentCount;

    /// <summary>
    /// Starts true, so Update does nothing until Play is called.
    /// </summary>
    private bool finished = true;
    private Action onCompleteAction;
    private Func<int> timeGetter;

    public void Play(Action onComplete, Func<int> timeGetter)
    {
        gameObject.SetActive(true);
        currentCount = 0;
        onCompleteAction = onComplete;
        this.timeGetter = timeGetter;
        finished = false;
    }

    private int GetRaceTime()
    {
        return timeGetter();
    }

    private void Update()
    {
        if (!finished)
        {
            // Only one entry can advance per frame, so entries should be in ascending time order,
            // and Play needs at least one entry.
            var current = countGroups[currentCount];
            if (current.time <= GetRaceTime())
            {
                SetNewSprite(current.sprite);
                currentCount++;
                if (currentCount >= countGroups.Length)
                {
                    Finish();
                }
            }
        }
    }

    private void Finish()
    {
        // Set before the callback runs, so IsPlaying already returns false inside it.
        finished = true;
        onCompleteAction();
        gameObject.SetActive(false);
    }

    public bool IsPlaying()
    {
        return !finished;
    }

    private void SetNewSprite(Sprite sprite)
    {
        display.sprite = sprite;
        var go = Instantiate(display.gameObject);
        go.transform.position = display.transform.position;
        go.transform.DOScale(go.transform.localScale * 2, 0.5f);
        var duplicateRenderer = go.GetComponent<SpriteRenderer>();
        DOTween.To(x => { duplicateRenderer.SetSpriteAlpha(x); }, 1, 0, 0.5f).OnComplete(() =>
        {
            Destroy(go);
        });
    }

    private string GetTag()
    {
        return "[RaceCountdown]";
    }

    [Serializable]
    public class CountGroup
    {
        public Sprite sprite;
        public int time;
    }
}
