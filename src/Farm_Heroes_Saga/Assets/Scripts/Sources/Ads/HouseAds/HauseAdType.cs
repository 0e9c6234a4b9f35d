/// <summary>
/// Kinds of house ad; only interstitials exist.
/// </summary>
public enum HauseAdType
{
	Interstitial
}
