/// <summary>
/// What the player did that the tutorial waits for.
/// </summary>
public enum TutorialEvent
{
	FreeMechanicUsed,
	CustomizeLeft
}
