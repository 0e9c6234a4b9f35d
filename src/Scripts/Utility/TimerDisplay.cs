/*
 * Counts down a whole number of seconds once per second into a text mesh, with options to keep
 * counting below zero or to hide once it passes zero.
 */
using UnityEngine;

public class TimerDisplay : MonoBehaviour
{
	public bool allowNegative;
	public bool hideWhenNegative;
	public TextMesh display;

	private int secondsRemaining;

	public int SecondsRemaining
	{
		get
		{
			return secondsRemaining;
		}
	}

	public void Set(int seconds)
	{
		secondsRemaining = seconds;

		SetActive(true);
		this.ReinvokeRepeating(TickDown, 1, 1);
		// The immediate tick decrements once, so Set(10) shows 9 at once.
		TickDown();
	}

	public void Stop()
	{
		this.CancelInvoke(TickDown);
	}

	public void Resume()
	{
	    if (secondsRemaining > 0 || allowNegative)
	    {
            this.ReinvokeRepeating(TickDown, 1, 1);
	    }
	}

	private void RefreshDisplay()
	{
		display.text = FormatHelper.FormatSeconds(secondsRemaining);
	}

	private void TickDown()
	{
		secondsRemaining--;
		// Without allowNegative, a timer that passes zero either hides and stops, or stays at 0
		// and keeps ticking.
		if (secondsRemaining < 0 && !allowNegative)
		{
			if (hideWhenNegative)
			{
				SetActive(false);
				this.CancelInvoke(TickDown);
			}
			else
			{
				secondsRemaining = 0;
			}
		}

		RefreshDisplay();
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
}
