/// <summary>
/// The device's screen shape and connection, as the game's UI reads them
/// (handed on to the ads plugin's own copy, MIVEFEN.Ads.Internal.Device).
/// </summary>
public static class Device
{
	public static float UIRange
	{
		get { return MIVEFEN.Ads.Internal.Device.UIRange; }
	}

	public static float ScreenAspectRaw
	{
		get { return MIVEFEN.Ads.Internal.Device.ScreenAspectRaw; }
	}

	public static bool IsConnected()
	{
		return MIVEFEN.Ads.Internal.Device.IsConnected();
	}
}
