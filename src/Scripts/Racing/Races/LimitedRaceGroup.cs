/// <summary>
/// Limited races accept only the car whose id equals requiredCarId, and the group keeps the
/// progressable step logic with limited map labels.
/// </summary>
[System.Serializable]
public class LimitedRaceData : RestrictionRaceData
{
    public string requiredCarId;

    public override RaceVariant Variant => RaceVariant.Limited;

    /// <summary>
    /// The base checks are not called, so maxRating and allowedTiers play no part here.
    /// </summary>
    public override bool IsCarValid(CarParams carParams)
    {
        return this.requiredCarId == carParams.id;
    }
}

[System.Serializable]
public class LimitedRaceGroup : ProgressableRaceGroup<LimitedRaceData>
{
    public override string MapPicId => base.MapPicId;
    public override string DefaultNameId => "map_label_limited";
    public override string DefaultDescriptionId => "map_desc_limited";
}
