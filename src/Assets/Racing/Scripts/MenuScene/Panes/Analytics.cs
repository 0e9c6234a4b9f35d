using System.Collections.Generic;

// No analytics SDK is in the game, so an event goes nowhere.
public static class Analytics
{
	public class EventParams : Dictionary<string, object>
	{
	}

	public static void Init()
	{
	}

	public static void ReportEvent(string eventName, Dictionary<string, object> parameters)
	{
	}

	public static void AddPendingEvent(string eventName, Dictionary<string, object> parameters)
	{
	}
}
