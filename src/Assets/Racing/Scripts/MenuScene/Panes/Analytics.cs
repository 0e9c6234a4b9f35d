using System.Collections.Generic;

/// <summary>
/// The game's analytics events. No analytics SDK is in the game, so an event goes nowhere.
/// </summary>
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
