/*
 * A button in the promo pack list. It holds a pack type and id, shows a localized name and a
 * countdown, and passes the type and id back to its PromoPackWindow when pressed. Both setup
 * methods fill the same fields, and SetFocused switches the focus indicator and the text colors.
 */
using MIVEFEN.Localization;
using UnityEngine;

public class PromoPackButton : MonoBehaviour {
    public PromoPackWindow control;
    [SerializeField] private TMProLocalizedLabel nameDisplay;
    [SerializeField] private TimerDisplay timerDisplay;
    [SerializeField] private GameObject focusIndicator;
    public PromoOfferType packType;
    public string packId;
    [SerializeField] private Color activeColor;

    public int height = 100;

    public void SetForStarterPack(string id, string name, int secondsToGo) {
        packType = PromoOfferType.StarterPack;
        packId = id;
        // Starter packs use the fixed key starter_pack_label rather than a name id supplied by the
        // caller.
        nameDisplay.Refresh("starter_pack_label");
        timerDisplay.Set(secondsToGo);
    }

    public void SetForOneTimeOffer(string id, string nameId, int secondsToGo) {
        packType = PromoOfferType.OneTimeOffer;
        packId = id;
        nameDisplay.Refresh(nameId);
        timerDisplay.Set(secondsToGo);
    }

    public void SetFocused(bool focused) {
        focusIndicator.SetActive(focused);
        // Focused: both texts take activeColor. Unfocused: the name turns white and the timer
        // takes the premium currency color.
        if (focused) {
            nameDisplay.Display.color = activeColor;
            timerDisplay.display.color = activeColor;
        } else {
            nameDisplay.Display.color = Color.white;
            timerDisplay.display.color = MenuSprites.Instance.GetCurrencyColor(CurrencyType.Premium);
        }
    }

    public int GetSecondsRemaining() {
        // The remaining time is read from the timer display rather than stored on the button.
        return timerDisplay.SecondsRemaining;
    }

    void PressedAction() {
        control.ButtonPressed(packType, packId);
    }

}
