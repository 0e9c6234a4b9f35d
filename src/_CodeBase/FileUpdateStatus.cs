namespace MIVEFEN.GoogleDriveAccess
{
	/// <summary>
	/// Where a TSV file's download stands.
	/// </summary>
	public enum FileUpdateStatus
	{
		Working,
		Ready,
		Error,
		Missing
	}
}
