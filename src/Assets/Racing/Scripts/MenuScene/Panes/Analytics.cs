using System.Collections.Generic;

/// <summary>
/// The game's analytics events. No analytics SDK is in the game, so a reported event is kept in memory.
/// A pending event belongs to the session: it is sent when the session ends (the app goes to the background or quits),
/// once, with the parameters added to it during the session.
/// </summary>
public static class Analytics
{
	public class EventParams : Dictionary<string, object>
	{
		public EventParams() { }

		public EventParams(IDictionary<string, object> parameters) : base(parameters) { }
	}

	private static readonly List<KeyValuePair<string, EventParams>> reported = new List<KeyValuePair<string, EventParams>>();
	private static readonly List<string> pendingOrder = new List<string>();
	private static readonly Dictionary<string, EventParams> pending = new Dictionary<string, EventParams>();
	private static bool initialized;

	/// <summary>
	/// The events sent so far, oldest first.
	/// </summary>
	public static IList<KeyValuePair<string, EventParams>> Reported
	{
		get { return reported.AsReadOnly(); }
	}

	public static void Init()
	{
		if (!initialized)
		{
			AppStateEventDispatcher.WillPause += SendPendingEvents;
			AppStateEventDispatcher.WillQuit += SendPendingEvents;

			initialized = true;
		}
	}

	public static void ReportEvent(string eventName, Dictionary<string, object> parameters)
	{
		var copy = parameters == null ? new EventParams() : new EventParams(parameters);
		reported.Add(new KeyValuePair<string, EventParams>(eventName, copy));
	}

	/// <summary>
	/// Adds an event to send at the end of the session; adding one of the same name again adds to its parameters.
	/// </summary>
	public static void AddPendingEvent(string eventName, Dictionary<string, object> parameters)
	{
		EventParams eventParams;
		if (!pending.TryGetValue(eventName, out eventParams))
		{
			eventParams = new EventParams();
			pending.Add(eventName, eventParams);
			pendingOrder.Add(eventName);
		}

		if (parameters != null)
		{
			foreach (KeyValuePair<string, object> parameter in parameters)
				eventParams[parameter.Key] = parameter.Value;
		}
	}

	private static void SendPendingEvents()
	{
		foreach (string eventName in pendingOrder)
			ReportEvent(eventName, pending[eventName]);

		pendingOrder.Clear();
		pending.Clear();
	}
}
