/*
 * Callback that receives a UserData value, which is passed by copy because UserData is a struct.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void UserDataResult(UserData userData);
}
