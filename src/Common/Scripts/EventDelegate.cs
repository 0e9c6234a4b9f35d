/*
 * Parameterless handler type used with the Fire helper.
 */
namespace EventExtensions
{
	public delegate void EventDelegate();
}
