/// <summary>
/// Lists two upgrade tutorial steps, Nothing and Explained.
/// </summary>
public enum UpgradeTutorialStep
{
	Nothing,
	Explained
}
