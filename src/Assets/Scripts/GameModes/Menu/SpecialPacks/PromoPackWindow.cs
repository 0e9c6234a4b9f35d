/*
 * Switches between promo pack views. Pressing a pack focuses only the matching button, shows
 * either the starter pack group or the one-time offer group by type, and sets up the offer group
 * for the chosen pack id.
 */
using UnityEngine;

public class PromoPackWindow : Window
{
    [SerializeField] private PromoPackButton[] buttons;
    [SerializeField] private GameObject starterPackGroup;
    [SerializeField] private OneTimeOfferPackGroup oneTimeOfferGroup;

    public void ButtonPressed(PromoOfferType packType, string packId)
    {
        foreach (PromoPackButton button in buttons)
            button.SetFocused(button.packType == packType && button.packId == packId);

        starterPackGroup.SetActive(packType == PromoOfferType.StarterPack);
        oneTimeOfferGroup.SetActive(packType == PromoOfferType.OneTimeOffer);
        if (packType == PromoOfferType.OneTimeOffer)
            oneTimeOfferGroup.SetupFor(packId);
    }
}
