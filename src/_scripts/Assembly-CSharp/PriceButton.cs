using UnityEngine;

/// <summary>
/// Behaviour for a price button.
/// </summary>
public class PriceButton : MenuButton
{
    // Price button sprite
    public SpriteRenderer sprite;

    /// <summary>
    /// The currency type.
    /// </summary>
    public CurrencyType currency;

    /// <summary>
    /// The number to be displayed.
    /// </summary>
    public TextMesh display;

    private bool isSetForFree = false;

    private float textInitialX;
    private float iconInitialX;

    private bool initialized = false;

    /// <summary>
    /// Records the original x positions once, lazily, so later shifts are always relative to the
    /// layout as authored.
    /// </summary>
    private void Init()
    {
        textInitialX = display.transform.localPosition.x;
        iconInitialX = sprite.transform.localPosition.x;
        initialized = true;
    }

    /// <summary>
    /// Sets this to be a free button.
    /// </summary>
    public void SetFree(string textOverride = "")
    {
        if(!initialized) Init();
        if (!isSetForFree) { isSetForFree = true; }
        sprite.gameObject.SetActive(false);
        display.text = string.IsNullOrEmpty(textOverride) ? StringManager.Get("upgrades_free") : textOverride;
        // Free text is centred at x 0. Set restores textInitialX only when leaving the free state.
        display.transform.SetLocalPositionX(0);
    }

    /// <summary>
    /// Sets the price.
    /// </summary>
    public void Set(Price price)
    {
        if (!initialized) Init();
        // The text position is restored only when switching back from free, since Set itself never
        // moves the text.
        if (isSetForFree)
        {
            isSetForFree = false;
            display.transform.SetLocalPositionX(textInitialX);
        }

        sprite.gameObject.SetActive(true);
        int number = price.GetCurrency(currency);
        display.text = number.ToString("n0", FormatHelper.numberFormatter);

        // The icon moves left for long numbers. With comma grouping, "1,000,000" has 9 characters
        // and shifts 10 units; "10,000,000" has 10 characters and shifts 20.
        if (display.text.Length >= 10)
        {
            sprite.transform.SetLocalPositionX(iconInitialX - 20);
        }
        else if (display.text.Length >= 9)
        {
            sprite.transform.SetLocalPositionX(iconInitialX - 10);
        }
        else
        {
            sprite.transform.SetLocalPositionX(iconInitialX);
        }
    }
}
