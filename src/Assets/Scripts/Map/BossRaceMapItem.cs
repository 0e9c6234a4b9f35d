/*
 * Map entry for a boss race group that also shows the group's current boss progress in a checkbox
 * row.
 */
using UnityEngine;

public class BossRaceMapItem : RaceMapItem {

    private const string PrefabPath = "Prefabs/MapItems/BossRaceMapItem";
    public CheckboxGroup checkboxes;

    public static BossRaceMapItem Create() {
        return CreationHelper.Spawn<BossRaceMapItem>(PrefabPath, Vector3.zero);
    }

    /// <summary>
    /// After the shared race setup, the group is treated as a BossRaceGroup, and its total and
    /// current step counts are passed to the checkboxes.
    /// </summary>
    public override void Setup<BossRaceData>(RaceGroup<BossRaceData> raceGroup) {
        base.Setup<BossRaceData>(raceGroup);
        var bossRaceGroup = raceGroup as BossRaceGroup;
        var completion = bossRaceGroup.GetCurrentBossCompletion();
        checkboxes.Set(completion.totalSteps, completion.currentStep);
    }
}
