using UnityEngine;

/// <summary>
/// This will call the plugin that asks for the permissions the application needs.
/// </summary>
public class PermissionCheckManager : MonoBehaviour
{
    /// <summary>
    /// Static, so each instance's Awake replaces this reference and sends the permission request
    /// again.
    /// </summary>
    private static AndroidJavaClass javaClass;

    private void Awake()
    {
        //As soon as the script is initiated, we store the javaClass into a local variable.
        javaClass = new AndroidJavaClass("com.syrivex.permissionplugin.UnityPlugin");

        //And then immediately call the grantMeAllDangerousPermissions method to get approval for as many
        //permissions as possible.
        javaClass.CallStatic("grantMeAllDangerousPermissions");
    }

    //Marks the permissions as checked so that startup can continue.
    public void ShouldBeOkayToStartTheApplicationNow()
    {
        // Static flag, so any instance reading it sees the change.
        DownloadObbExample.permissionsChecked = true;
    }
}
