/// <summary>
/// The start-up's download of the Google Play expansion files (OBB): it waits until the permission plugin says the
/// permissions it asked for are settled.
/// </summary>
public static class DownloadObbExample
{
    public static bool permissionsChecked;
}
