/*
 * Fire invokes a handler only when it is not null.
 */
namespace EventExtensions
{
	public static class EventExtensions
	{
		public static void Fire(EventDelegate handler)
		{
			if (handler != null)
				handler();
		}
	}
}
