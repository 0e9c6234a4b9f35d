/*
 * Static helpers that count midnights, calendar-month changes and whole seconds between dates, or
 * until the next midnight.
 */
using System;
using UnityEngine;

public class DateTimeUtils
{
	//Get number of midnights between given dates.
	public static int GetMidnightsBetweenDates(DateTime date1, DateTime date2)
	{
		// Both dates are cut to midnight first, so 23:00 Monday to 01:00 Tuesday gives 1; the
		// result is negative when date2 is earlier.
		return (date2.Subtract(date2.TimeOfDay) - date1.Subtract(date1.TimeOfDay)).Days;
	}

	public static int GetMonthChangesBetweenDates(DateTime date1, DateTime date2)
	{
		int yearDif = date2.Year - date1.Year;
		int monthDif = date2.Month - date1.Month;
		// The sign is dropped, so order doesn't matter: March 2019 to January 2020 gives |12 - 2|
		// = 10.
		return Mathf.Abs(yearDif * 12 + monthDif);
	}

	public static int GetSecondsBetweenDates(DateTime date1, DateTime date2)
	{
		return (int) (date2 - date1).TotalSeconds;
	}

	public static int GetSecondsUntilMidnight(DateTime date)
	{
		DateTime nextDay = date.Subtract(date.TimeOfDay).AddDays(1);
		TimeSpan gap = nextDay - date;
		return (int) gap.TotalSeconds;
	}
}
