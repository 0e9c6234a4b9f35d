/// <summary>
/// Stages of the mechanic tutorial, compared by order in TutorialManager.
/// </summary>
public enum MechanicTutorialStep
{
	Nothing,
	Started,
	Explained,
	TapAccept
}
