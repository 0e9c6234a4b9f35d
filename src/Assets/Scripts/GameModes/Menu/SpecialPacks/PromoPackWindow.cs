using UnityEngine;

// The window of promotional packs: a tab button for each pack on offer (the starter pack, one-time offers); the
// pressed tab is focused and its pack shown.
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
