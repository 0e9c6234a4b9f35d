// Nothing presses the back button here, so no handler is kept.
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
