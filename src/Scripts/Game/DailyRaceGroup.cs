/*
 * Race group whose current race, step, step count, race permission and finish handling are all
 * forwarded to the DailyManager singleton, so the group itself keeps only its map position and
 * label ids.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class DailyRaceGroup : RaceGroup<DailyRaceData>
{
    public DailyRaceGroup()
    {
        mapPosition = new Vector2(-200f, -50f);
    }

    public override DailyRaceData GetCurrentRace()
    {
        return DailyManager.Instance.GetCurrentRace();
    }

    [XmlIgnore] public int CurrentStep { get { return DailyManager.Instance.CurrentRaceIndex; } }
    public int MaxStep { get { return DailyManager.Instance.GetMaxStep(); } }

    public override bool CanRace()
    {
        // A race is allowed only when both the base group checks and DailyManager permit it.
        return base.CanRace() && DailyManager.Instance.CanRace();
    }

    public void RaceFinished(bool won)
    {
        DailyManager.Instance.RaceFinished(won);
    }

    public override string DefaultNameId
    {
        get
        {
            return "map_label_daily";
        }
    }

    public override string DefaultDescriptionId
    {
        get
        {
            return "map_desc_daily";
        }
    }
}
