using System.Collections.Generic;

/// <summary>
/// Routes the Android back button to whatever registered last and is still on screen
/// (popups and windows register in OnEnable / Show and deregister when they go away).
/// </summary>
public static class EscapeButtonHandler
{
	private static readonly List<IEscapeBackable> backables = new List<IEscapeBackable>();

	public static void Init()
	{
		backables.Clear();
	}

	public static void Register(IEscapeBackable backable)
	{
		backables.Remove(backable);
		backables.Add(backable);
	}

	public static void Deregister(IEscapeBackable backable)
	{
		backables.Remove(backable);
	}

	/// <summary>
	/// The back button was pressed: the top registered one handles it.
	/// </summary>
	public static void EscapePressed()
	{
		// A registered component that was destroyed without deregistering is gone (Unity's destroyed object equals null).
		backables.RemoveAll(b => b is UnityEngine.Object && !(UnityEngine.Object)(object)b);

		if (backables.Count > 0)
			backables[backables.Count - 1].EscapeButtonAction();
	}
}
