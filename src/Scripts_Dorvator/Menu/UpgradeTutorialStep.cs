/// <summary>
/// The upgrade tutorial's steps.
/// </summary>
public enum UpgradeTutorialStep
{
	Nothing,
	Explained
}
