using TapjoyUnity;

/// <summary>
/// Tapjoy's offerwall ("free gold" in the shop): the SDK connects when the game starts online; the shop connects it
/// later when it did not.
/// </summary>
public static class TapjoyManager
{
	public static void Init()
	{
		if (Device.IsConnected() && !Tapjoy.IsConnected)
			Tapjoy.Connect();
	}

	// Opens the offerwall of the connected SDK. The Tapjoy stand-in of this build has no offerwall (placement) call,
	// so there is nothing to open it through yet.
	public static void ShowOffers()
	{
	}
}
