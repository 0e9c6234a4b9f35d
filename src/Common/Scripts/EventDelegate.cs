namespace EventExtensions
{
	/// <summary>
	/// A parameterless game event (Options' volume changes).
	/// </summary>
	public delegate void EventDelegate();
}
