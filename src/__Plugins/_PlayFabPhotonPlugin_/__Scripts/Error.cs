/*
 * Error callback with an error type and a message; unlike CustomDataError, it carries no custom
 * data.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void Error(ErrorType errorType, string msg);
}
