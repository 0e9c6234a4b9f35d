/*
 * Shows one player's result row: it passes progress to the arrow, picks a winner or loser label
 * id, and formats the time given in milliseconds.
 */
using UnityEngine;

public class ResultsPlayerDisplay : MonoBehaviour
{
	public ResultsArrow arrow;
	public TextMesh timeDisplay;
	public StringLabel resultDisplay;
	public SpriteRenderer pic;

	public void Set(float progress, string name, int time, bool won)
	{
		arrow.SetProgress(progress);
		resultDisplay.RefreshWithId(won ? "results_winner" : "results_loser");
		timeDisplay.text = FormatHelper.FormatTimeMillis(time, true);
	}


	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
}
