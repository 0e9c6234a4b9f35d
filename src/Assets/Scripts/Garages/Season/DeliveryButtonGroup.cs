/*
 * Shows a skip-delivery price and a countdown that refreshes its text once a second. Deactivating
 * the group cancels the ticking, and a skip request is passed on by name to the control component.
 */
using UnityEngine;

public class DeliveryButtonGroup : MonoBehaviour
{
	public MonoBehaviour control;
	public PriceButton button;
	public TextMesh timeDisplay;
	
	private int secondsToGo;
	
	public void SetDelivery(int skipPremium, int seconds)
	{
		button.Set(new Price(0, skipPremium, 0));
		secondsToGo = seconds;
		RefreshTime();
		
		if (secondsToGo > 0)
		{
			this.ReinvokeRepeating(Tick, 1, 1);
		}
	}

	private void Tick()
	{
		secondsToGo--;
		// Keeps the shown time at zero after the countdown runs out.
		if (secondsToGo < 0)
		{
			secondsToGo = 0;
		}
		RefreshTime();
	}

	private void RefreshTime()
	{
		timeDisplay.text = FormatHelper.FormatSeconds(secondsToGo);
	}
	
	public void SetActive(bool active)
	{
		if (!active)
		{
			this.CancelInvoke(Tick);
		}
		
		gameObject.SetActive(active);
	}

	private void SkipDeliveryAction()
	{
		control.Invoke("SkipDeliveryAction", 0);
	}
}
