// The kinds of pack the promo pack window offers.
public enum PromoOfferType
{
    StarterPack,
    OneTimeOffer
}
