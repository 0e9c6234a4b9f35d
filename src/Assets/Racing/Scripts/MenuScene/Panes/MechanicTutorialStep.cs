/// <summary>
/// The mechanic tutorial's steps, in order: the first mechanic boost is free until it is used (TapAccept).
/// </summary>
public enum MechanicTutorialStep
{
	Nothing,
	Started,
	Explained,
	TapAccept
}
