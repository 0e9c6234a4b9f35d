using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A group of price buttons, one per currency type.
/// </summary>
public class PriceButtonGroup : MonoBehaviour {

    /// <summary>
    /// The control that owns this button.
    /// </summary>
    public MonoBehaviour control;

    /// <summary>
    /// The cash price button
    /// </summary>
    public PriceButton cashButton;

    /// <summary>
    /// The premium currency price button
    /// </summary>
    public PriceButton premiumButton;

    /// <summary>
    /// The versus currency price button
    /// </summary>
    public PriceButton versusButton;

    /// <summary>
    /// The "or" separator.
    /// </summary>
    public GameObject orGameobject;

    /// <summary>
    /// These stay zero vectors until Init runs. SetPrice needs Init first, or buttons jump to the
    /// local origin.
    /// </summary>
    private Vector3 initialFirstButtonPosition;
    private Vector3 initialSecondButtonPosition;

    public void Init()
    {
        initialFirstButtonPosition = cashButton.transform.localPosition;
        initialSecondButtonPosition = premiumButton.transform.localPosition;
    }

    /// <summary>
    /// Sets the displayed price to that specified.
    /// </summary>
    /// <param name="price">The price to be set.</param>
    public void SetPrice(Price price)
    {
        // Everything is hidden first, so buttons this price does not use stay hidden.
        cashButton.SetActive(false);
        premiumButton.SetActive(false);
        versusButton.SetActive(false);
        orGameobject.SetActive(false);

        List<PriceButton> priceButtons = new List<PriceButton>();

        if (price.HasCashPrice())
        {
            priceButtons.Add(cashButton);
        }
        if (price.HasPremiumPrice())
        {
            priceButtons.Add(premiumButton);
        }
        // The versus price is shown only while versus mode is enabled.
        if (price.HasVersusPrice() && VersusManager.Instance.modeEnabled)
        {
            priceButtons.Add(versusButton);
        }

        // At most two buttons are shown. Because of the add order (cash, premium, versus), versus
        // is the one dropped when all three apply.
        if (priceButtons.Count > 2) { priceButtons.RemoveRange(2, priceButtons.Count - 2); }

        if (priceButtons.Count == 0)
        {
            //Free
            cashButton.SetActive(true);
            // With no price at all, the cash button is reused as a "free" button.
            cashButton.SetFree(string.Empty);
            cashButton.transform.localPosition = initialFirstButtonPosition;
        }
        else if (priceButtons.Count == 1)
        {
            //Only one currency type is available
            priceButtons[0].SetActive(true);
            priceButtons[0].Set(price);
            // A single button always takes the first slot, whatever its currency.
            priceButtons[0].transform.localPosition = initialFirstButtonPosition;
        }
        else
        {
            //Two buttons available
            priceButtons[0].SetActive(true);
            priceButtons[0].Set(price);
            priceButtons[0].transform.localPosition = initialFirstButtonPosition;
            orGameobject.SetActive(true);
            priceButtons[1].SetActive(true);
            priceButtons[1].Set(price);
            priceButtons[1].transform.localPosition = initialSecondButtonPosition;
        }
    }

    /// <summary>
    /// Sets whether this button is active.
    /// </summary>
    /// <param name="active">Whether the button should be active</param>
    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    /// <summary>
    /// These forward to control by method name through Unity's Invoke, so control must define a
    /// method with exactly that name.
    /// </summary>
    private void BuyWithCashAction()
    {
        control.Invoke("BuyWithCashAction", 0);
    }

    private void BuyWithPremiumAction()
    {
        control.Invoke("BuyWithPremiumAction", 0);
    }

    private void BuyWithVersusAction()
    {
        control.Invoke("BuyWithVersusAction", 0);
    }
}
