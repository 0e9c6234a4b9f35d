/// <summary>
/// The shapes a house ad takes.
/// </summary>
public enum HauseAdType
{
	Interstitial
}
