/// <summary>
/// Something on screen that the Android back button can close or step back from.
/// </summary>
public interface IEscapeBackable
{
	void EscapeButtonAction();
}
