/// <summary>
/// The popup prefabs PopupManager spawns.
/// </summary>
public enum PopupType
{
	Normal,
	Character,
	CharacterBig,
	Custom
}
