/*
 * Serializable betting settings that pick the AI's bet range from the gap between player and
 * replay ratings.
 */
using UnityEngine;

[System.Serializable]
public class VersusBetData 
{
	public IntRange ratingRange;

	public IntRange betRange;

	public IntRange playerBetterBetRange;

	public IntRange opponentBetterBetRange;

	public IntRange ratingsCloseBetRange;

	public int ratingsCloseLimit;

	public int buttonDelta;

	public int maxBetChangeCount;

	public IntRange allowedChange;

	public IntRange GetAIBetRange(int playerRating, int replayRating)
	{
		// The closeness check comes first: with limit 50, ratings 1200 and 1230 give
		// ratingsCloseBetRange, while 1300 and 1200 give playerBetterBetRange.
		if (Mathf.Abs(playerRating - replayRating) <= ratingsCloseLimit)
		{
			return ratingsCloseBetRange;
		}
		else if (playerRating > replayRating)
		{
			return playerBetterBetRange;
		}
		else
		{
			return opponentBetterBetRange;
		}
	}
}
