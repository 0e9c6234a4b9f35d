using System;
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Zone races normally have 3 ranks (or difficulties), but we can return a default rank
/// so it acts as a normal race
/// </summary>
[Serializable]
public class ZoneRaceData : RaceData
{
    public int targetTimeModMinus;
    public int targetTimeModPlus;

    [XmlAttribute("rank")]
    public Rank rank;

    [XmlArrayItem("opponent")]
    public Opponent[] opponents = { new Opponent() };

	public ZoneRaceData() {}

    public ZoneRaceData(Rank rank)
    {
        this.rank = rank;
    }

    public ZoneRaceData(Rank rank, Opponent[] opponents)
    {
        this.rank = rank;
        this.opponents = opponents;
    }

    /// <summary>
    /// This is an integer average that truncates. For example, ratings 3 and 4 give 3. An empty
    /// opponents array throws DivideByZeroException.
    /// </summary>
    public override int DifficultyRating
    {
        get
        {
			int result = 0;
			foreach (Opponent op in opponents) {
				result += op.rating;
			}
            result /= opponents.Length;

            return result;
        }
    }

    /// <summary>
    /// Each call may return a different opponent.
    /// </summary>
    public override Opponent GetOpponent()
    {
        return opponents.GetRandom();
    }

    public override RaceVariant Variant
    {
        get
        {
            return RaceVariant.Zone;
        }
    }

    public override string ToString()
    {
        return base.ToString() + string.Format(" | [ZoneRaceData: rank={0}, DifficultyRating={1}]", rank, DifficultyRating);
    }

    public enum Rank
    {
        Rookie, Amateur, Pro
    }
}

/// <summary>
/// Zone races normally have 3 ranks (or difficulties), but we can return a default rank
/// so it acts as a normal race
/// </summary>
[Serializable]
public class ZoneRaceGroup : RaceGroup<ZoneRaceData>
{
    /// <summary>
    /// This defaults to Rookie, the first enum value.
    /// </summary>
    private ZoneRaceData.Rank currentRank;

    public ZoneRaceGroup()
    {
        // Array positions must follow the Rank enum order, Rookie=0, Amateur=1, Pro=2, because
        // races are looked up by the rank's integer value.
        races = new[] {
            new ZoneRaceData(ZoneRaceData.Rank.Rookie),
            new ZoneRaceData(ZoneRaceData.Rank.Amateur),
            new ZoneRaceData(ZoneRaceData.Rank.Pro) };

        mapPosition = new Vector2(-200.0f, 200.0f);
    }

    /// <summary>Return current rank</summary>
    public ZoneRaceData.Rank Rank
    {
        get
        {
            return currentRank;
        }
    }

    /// <summary>Set current rank</summary>
    public void SetRank(ZoneRaceData.Rank rank)
    {
        currentRank = rank;
    }

    /// <summary>Get current (default) race</summary>
    public override ZoneRaceData GetCurrentRace()
    {
        return GetRaceForRank(currentRank);
    }

    /// <summary>Get race data for rank</summary>
    public ZoneRaceData GetRace(ZoneRaceData.Rank rank)
    {
        return GetRaceForRank(rank);
    }

    /// <summary>
    /// The index is clamped to the last race. With a single race, Pro (2) falls back to index 0,
    /// which lets a group act as a normal race.
    /// </summary>
    private ZoneRaceData GetRaceForRank(ZoneRaceData.Rank rank)
    {
        int index = Mathf.Clamp((int)rank, 0, races.Length - 1);
        return races[index];
    }

    public override string DefaultNameId
    {
        get
        {
            return "map_label_zone";
        }
    }

    public override string DefaultDescriptionId
    {
        get
        {
            return "map_desc_zone";
        }
    }
}
