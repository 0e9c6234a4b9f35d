/*
 * Refills fuel one unit per refill interval while the tank isn't full. The next refill time is
 * kept in saved data, so the countdown continues across sessions. Refresh runs every second and
 * whenever NextRefillSeconds is read. It clears the time when fuel is full, starts a new interval
 * when none is set or the saved one is too far ahead, and otherwise pays out every interval that
 * has passed. The clock is re-read from a stored date on first use and on each resume.
 */
using System;
using UnityEngine;

public class FreeFuelTimer : MonoSingleton<FreeFuelTimer>
{
	private const string PrefsKey = "FFT";

	private DateTime? nextRefill;

	// The date last read, moved on by the game's own running time since then.
	private DateTime anchorDate;
	private float anchorRealtime;
	private bool anchored;

	private DateTime Now
	{
		get
		{
			if (!anchored)
				SetClock();
			return anchorDate.AddSeconds(Time.realtimeSinceStartup - anchorRealtime);
		}
	}

	public int NextRefillSeconds
	{
		get
		{
			Refresh();
			if (!nextRefill.HasValue)
				return -1;
			// Rounds up and never goes negative. For example, 12.3 s left gives 13. A value of -1
			// means no refill is pending.
			return Mathf.Max(0, (int)Math.Ceiling((nextRefill.Value - Now).TotalSeconds));
		}
	}

	public int GetRefillTime()
	{
		return GameData.instance.fuelRefillSeconds;
	}

	protected override void Init()
	{
		base.Init();
		SetParent(PersistentAnchor.Get());
		Load();
	}

	private void Start()
	{
		InvokeRepeating("Refresh", 0f, 1f);
	}

	private void SetClock()
	{
		anchorDate = DateTimeStore.Now;
		anchorRealtime = Time.realtimeSinceStartup;
		anchored = true;
	}

	private void Load()
	{
		string saved = SaveManager.Instance.GetString(PrefsKey);
		long ticks;
		// Text that doesn't parse as a number loads as no refill pending.
		nextRefill = long.TryParse(saved, out ticks) ? new DateTime(ticks) : (DateTime?)null;
	}

	private void Save()
	{
		SaveManager.Instance.SetString(PrefsKey, nextRefill.HasValue ? nextRefill.Value.Ticks.ToString() : string.Empty);
	}

	private void Refresh()
	{
		if (PlayerData.IsFuelFull())
		{
			if (nextRefill.HasValue)
			{
				nextRefill = null;
				Save();
			}
			return;
		}

		DateTime now = Now;
		TimeSpan interval = TimeSpan.FromSeconds(GetRefillTime());

		// With no refill set, or one more than an interval away, the next refill is set to one
		// interval from now.
		if (!nextRefill.HasValue || nextRefill.Value > now + interval)
		{
			nextRefill = now + interval;
			Save();
			return;
		}

		int refills = 0;
		int missing = PlayerData.MaxFuel - PlayerData.Fuel;
		// Catch-up example with a 300 s interval, the next refill 700 s ago, and 5 missing:
		// refills fall at -700, -400 and -100, giving 3, and the next is 200 s ahead.
		while (nextRefill.Value <= now && refills < missing)
		{
			refills++;
			nextRefill = nextRefill.Value + interval;
		}

		if (refills > 0)
		{
			// Once these refills fill the tank, no next refill is kept.
			if (refills >= missing)
				nextRefill = null;
			Save();
			PlayerData.AddFuel(refills);
		}
	}

	private void OnApplicationPause(bool paused)
	{
		if (!paused)
		{
			// On resume, the stored date is re-read before refreshing, so time away is measured
			// from it.
			SetClock();
			Refresh();
		}
	}
}
