namespace EventExtensions
{
	public static class EventExtensions
	{
		/// <summary>
		/// Raises the event if anyone listens to it.
		/// </summary>
		public static void Fire(EventDelegate handler)
		{
			if (handler != null)
				handler();
		}
	}
}
