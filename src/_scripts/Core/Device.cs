/// <summary>
/// Static facade that forwards UIRange, ScreenAspectRaw and IsConnected to
/// MIVEFEN.Ads.Internal.Device and adds no logic of its own.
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
