using TapjoyUnity;

public static class TapjoyManager
{
	public static void Init()
	{
		if (Device.IsConnected() && !Tapjoy.IsConnected)
			Tapjoy.Connect();
	}

	// The Tapjoy stand-in has no offerwall call to open it through.
	public static void ShowOffers()
	{
	}
}
