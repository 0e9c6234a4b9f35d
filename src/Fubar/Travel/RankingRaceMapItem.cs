/*
 * A race map marker built from its own prefab. For influence race groups it also shows a position
 * ordinal that counts down as steps advance.
 */
using UnityEngine;

public class RankingRaceMapItem : RaceMapItem
{
    public TextMesh positionDisplay;

    private const string PrefabPath = "Prefabs/MapItems/RankingRaceMapItem";

    public static new RankingRaceMapItem Create()
    {
        return CreationHelper.Spawn<RankingRaceMapItem>(PrefabPath, Vector3.zero);
    }

    public override void Setup<T>(RaceGroup<T> raceGroup)
    {
        base.Setup<T>(raceGroup);
        if (raceGroup is InfluenceRaceGroup)
        {
            InfluenceRaceGroup influenceRaceGroup = raceGroup as InfluenceRaceGroup;
            // Position is MaxStep − CurrentStep + 1. With MaxStep 10, step 1 shows the ordinal of
            // 10 and step 10 the ordinal of 1.
            positionDisplay.text = FormatHelper.IntToOrdinal(influenceRaceGroup.MaxStep - influenceRaceGroup.CurrentStep + 1);
        }
    }
}
