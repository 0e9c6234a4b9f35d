/*
 * Serializable set of VersusReplay entries paired with a rating range.
 */
using System;

[Serializable]
public class VersusReplayGroup
{
	public IntRange ratingRange;

	public VersusReplay[] replays;
}
