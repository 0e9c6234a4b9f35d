/// <summary>
/// Where the popups and windows that handle the Android back button register (in OnEnable / Show) and deregister
/// (when they go away). Nothing presses the back button here, so it keeps none of them.
/// </summary>
public static class EscapeButtonHandler
{
	public static void Init()
	{
	}

	public static void Register(IEscapeBackable backable)
	{
	}

	public static void Deregister(IEscapeBackable backable)
	{
	}
}
