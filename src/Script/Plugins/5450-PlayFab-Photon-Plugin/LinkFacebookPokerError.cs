namespace MIVEFEN.PlayFabPhotonPlugin
{
    // Linking Facebook failed (poker); with the data of the account the Facebook id already belongs to, if any.
    public delegate void LinkFacebookPokerError(ErrorType errorType, string msg, FacebookUserPokerData? userData);
}
