// Stand-in for the PlayFab client SDK's error (namespace PlayFab): the code, message and the caller's custom data.
namespace PlayFab
{
    // The codes the stand-in's server answers with, numbered as PlayFab numbers them.
    public enum PlayFabErrorCode
    {
        InvalidParams = 1000,
        AccountNotFound = 1001,
        InvalidUsernameOrPassword = 1003,
        InvalidTitleId = 1004,
        EmailAddressNotAvailable = 1006,
        UsernameNotAvailable = 1009,
        AccountAlreadyLinked = 1011,
        LinkedAccountAlreadyClaimed = 1012,
        AccountNotLinked = 1014,
        InvalidReceipt = 1021,
        InsufficientFunds = 1059,
        NotAuthenticated = 1074
    }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public object CustomData;
    }
}
