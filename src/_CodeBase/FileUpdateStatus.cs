/*
 * Enumerates four states a file update can be in; the default value is Working.
 */
namespace MIVEFEN.GoogleDriveAccess
{
	public enum FileUpdateStatus
	{
		Working,
		Ready,
		Error,
		Missing
	}
}
