/// <summary>
/// A RaceData subclass whose only change is reporting the Debug race variant.
/// </summary>
public class DebugRaceData : RaceData {
	
	public override RaceVariant Variant { get { return RaceVariant.Debug; } }
}
