/// <summary>
/// Restriction races add a rating cap on top of the base tier check, and the group reuses
/// progressable stepping with restriction labels.
/// </summary>
[System.Serializable]
public class RestrictionRaceData : ProgressableRaceData
{
    public int maxRating;

    public override RaceVariant Variant => RaceVariant.Modified;

    public override bool IsCarValid(CarParams carParams)
    {
        bool result = base.IsCarValid(carParams);
        // A rating equal to maxRating passes; if maxRating is left at 0, any car rated above zero
        // is rejected.
        if (carParams.Rating > this.maxRating)
        {
            result = false;
        }
        return result;
    }
}
[System.Serializable]
public class RestrictionRaceGroup : ProgressableRaceGroup<RestrictionRaceData>
{
    public RestrictionRaceGroup()
    {
        this.mapPosition = new UnityEngine.Vector2(200f, -50f);
    }

    public override string DefaultNameId => "map_label_restriction";

    public override string DefaultDescriptionId => "map_desc_restriction";
}
