namespace MIVEFEN.PlayFabPhotonPlugin
{
    // Linking Facebook failed; with the data of the account the Facebook id already belongs to, if any.
    public delegate void LinkFacebookError(ErrorType errorType, string msg, FacebookUserData? userData);
}
