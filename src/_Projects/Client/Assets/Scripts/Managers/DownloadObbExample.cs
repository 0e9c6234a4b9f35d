/// <summary>
/// Holds one static flag that any code can read or set; it is false until something sets it.
/// </summary>
public static class DownloadObbExample
{
    public static bool permissionsChecked;
}
