namespace MIVEFEN.Rater.Controller
{
	/// <summary>
	/// What the player answered the rater window (each can be reported to analytics).
	/// </summary>
	public enum RaterResult
	{
		NotShown,
		Later,
		Low,
		High,
		CameBackAfterHigh
	}
}
