/// <summary>
/// Single-method contract: implementers supply what EscapeButtonAction does.
/// </summary>
public interface IEscapeBackable
{
	void EscapeButtonAction();
}
