/// <summary>
/// Three stages of a race: not started, started and finished.
/// </summary>
public enum RaceState
{
    NotStarted,
    Started,
    Finished
}
