/// <summary>
/// Four popup kinds; a default PopupType value is Normal.
/// </summary>
public enum PopupType
{
	Normal,
	Character,
	CharacterBig,
	Custom
}
