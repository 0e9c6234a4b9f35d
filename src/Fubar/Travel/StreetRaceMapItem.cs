/*
 * A zone race map marker showing one to three stars for the highest rank the player's current car
 * can attempt. Refresh rates the car's simulated quarter time against the Pro race, then the
 * Amateur race. It gives three stars if Pro is not Impossible, two if Amateur is not, and one
 * otherwise or when there is no car or the car is from a lower tier. RaceInfoBar applies the same
 * rule to its rank chooser.
 */
using UnityEngine;

public class StreetRaceMapItem : RaceMapItem
{
    private const string PrefabPath = "Prefabs/MapItems/StreetRaceMapItem";

    public GameObject[] stars;
    private ZoneRaceGroup raceGroup;
    private float elemWidth = 20;

    public static new StreetRaceMapItem Create()
    {
        return CreationHelper.Spawn<StreetRaceMapItem>(PrefabPath, Vector3.zero);
    }

    public override void Setup<T>(RaceGroup<T> raceGroup)
    {
        base.Setup<T>(raceGroup);
        // Null unless the group is a ZoneRaceGroup; Refresh reads its tier and races.
        this.raceGroup = raceGroup as ZoneRaceGroup;
    }

    public override void Refresh()
    {
        base.Refresh();
        var playerCar = CarManager.Instance.CurrentPlayerCar;
        if (playerCar == null || playerCar.Data.tier < raceGroup.Tier)
        {
            SetStars(1);
        }
        else
        {
            int time = playerCar.GetSimdQuarterTime();
            RaceData raceData = raceGroup.GetRace(ZoneRaceData.Rank.Pro);
            var relativeDifficulty = RaceManager.Instance.CalcRelativeDifficultyByTime(raceData.Tier, raceData.targetTime, time);
            if (relativeDifficulty == RaceDifficulty.Impossible)
            {
                raceData = raceGroup.GetRace(ZoneRaceData.Rank.Amateur);
                relativeDifficulty = RaceManager.Instance.CalcRelativeDifficultyByTime(raceData.Tier, raceData.targetTime, time);
                if (relativeDifficulty == RaceDifficulty.Impossible)
                {
                    SetStars(1);
                }
                else
                {
                    SetStars(2);
                }
            }
            else
            {
                SetStars(3);
            }
        }
    }

    private void SetStars(int count)
    {
        // Centres the shown stars on x = 0 with 20 units between them: 3 stars sit at -20, 0 and
        // 20, 2 at -10 and 10, 1 at 0. count must not exceed the stars array length.
        float leftX = -elemWidth * Mathf.Max(count - 1, 0) / 2;
        for (int i = 0; i < count; i++)
        {
            stars[i].SetActive(true);
            stars[i].transform.SetLocalPositionX(leftX + i * elemWidth);
        }
        // Stars beyond count are hidden.
        for (int i = count; i < stars.Length; i++)
        {
            stars[i].SetActive(false);
        }
    }
}
