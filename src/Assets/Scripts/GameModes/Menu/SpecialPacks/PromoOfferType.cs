/// <summary>
/// Offer kinds that PromoPackWindow switches its pack groups between.
/// </summary>
public enum PromoOfferType
{
    StarterPack,
    OneTimeOffer
}
