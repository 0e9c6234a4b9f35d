/// <summary>
/// Events passed to TutorialManager.TutorialEventCompleted to advance or recheck tutorial state.
/// </summary>
public enum TutorialEvent
{
	FreeMechanicUsed,
	CustomizeLeft
}
