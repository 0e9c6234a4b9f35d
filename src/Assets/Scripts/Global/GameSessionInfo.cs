/*
 * Tracks per-session race statistics in static fields and persists only the session count in
 * PlayerPrefs. Init is meant to run once per launch: it loads the stored count, increments it and
 * saves it back. RaceCompleted sends each result to RaceWon or RaceLost. These update the totals,
 * the win streak, the balance and a ring buffer of recent outcomes. GetWonRaceCountIn and
 * IsLastRaceWon read that buffer.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;


public class GameSessionInfo
{
	private const string PrefsKey = "SessionCount";	

	public static int sessionNumber;
	/// <summary>
	/// Ring buffer of the last 10 outcomes, where true is a win and false a loss; null marks a slot
	/// never written.
	/// </summary>
	public static bool? [] lastRaceStates = new bool? [10];
	public static bool askedAboutLowFuel;
	public static RaceData lastRaceData;
	public static int timesLostLastRace;
	public static bool isViewingPromotion;
	public static int winCount;
	public static int totalWinCount;
	public static int totalLoseCount;
	public static int totalGameCount;
	public static int gameBalance;
	public static int gamesWonInRow;
	
	/// <summary>
	/// Next slot to write; after each write it advances and wraps, so after slot 9 it returns to 0.
	/// </summary>
	private static int lastRaceIndex;
	
	//results offer
	public static int resultsOfferShownTimes;
	public static int resultsOfferClicks;
	public static bool resultsOfferIAPClicked;
	public static bool manuallyEnteredIntoStarter;
	public static int iapsBought;

	/// <summary>
	/// PlayerPrefs.GetInt yields 0 for a missing key, so the first launch stores 1 and IsFirst
	/// holds.
	/// </summary>
	public static void Init()
	{
		Load();
		sessionNumber++;		
		Save();
	}


	public static void RaceCompleted(RaceData raceData, bool playerWon)
	{
		totalGameCount ++;
		if(playerWon)
		{
			RaceWon(raceData);
		}
		else
		{
			RaceLost(raceData);
		}
	}


	static void RaceWon(RaceData raceData)
	{
		winCount ++;
		totalWinCount ++;
		ResetLostRaces();		
		lastRaceStates[lastRaceIndex] = true;
		
		lastRaceIndex ++;
		if(lastRaceIndex >= lastRaceStates.Length)
		{
			lastRaceIndex = 0;
		}

		gamesWonInRow ++;
		gameBalance++;
	}


	static void RaceLost(RaceData raceData)
	{
		totalLoseCount ++;
		// Counts consecutive losses on the same RaceData; a different race restarts the count at
		// 1.
		if(lastRaceData == null || lastRaceData != raceData)
		{
			lastRaceData = raceData;
			timesLostLastRace = 1;
		}
		else
		{
			timesLostLastRace ++;
		}

		lastRaceStates[lastRaceIndex] = false;
		
		lastRaceIndex ++;
		if(lastRaceIndex >= lastRaceStates.Length)
		{
			lastRaceIndex = 0;
		}
		
		gamesWonInRow = 0;
		gameBalance--;
		// Balance never drops below 0: at 0, a loss leaves it at 0.
		if(gameBalance < 0)
		{
			gameBalance = 0;
		}
	}


	/// <summary>
	/// Walks backward from the newest slot through Helper.ClampRepeat; with newest outcomes win,
	/// loss, win and itemCount 3 it returns 2, and any null slot met gives null.
	/// </summary>
	public static int? GetWonRaceCountIn(int itemCount)
	{
		int raceCount = 0;
		int wonCount = 0;
		for(int i=0; i<itemCount; i++)
		{
			int index = Helper.ClampRepeat(lastRaceIndex-i-1, 0, lastRaceStates.Length-1);
			if(lastRaceStates[index] != null)
			{
				raceCount ++;
				if(lastRaceStates[index].Value)
				{
					wonCount ++;
				}
			}
		}

		return raceCount < itemCount ? null : (int?)wonCount;
	}


	public static bool IsFirst()
	{
		return sessionNumber == 1;
	}


	public static bool IsLastRaceWon()
	{
		int index = Helper.ClampRepeat(lastRaceIndex-1, 0, lastRaceStates.Length-1);
		// An unwritten slot counts as not won.
		return lastRaceStates[index] == null ? false : lastRaceStates[index].Value;
	}


	public static void ResetLostRaces()
	{
		lastRaceData = null;
		timesLostLastRace = 0;
	}


	private static void Load()
	{
		sessionNumber = PlayerPrefs.GetInt(PrefsKey);
	}


	private static void Save()
	{
		PlayerPrefs.SetInt(PrefsKey, sessionNumber);
	}
}
