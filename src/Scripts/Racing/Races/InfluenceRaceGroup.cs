/// <summary>
/// Groups influence races and gives each opponent the name for the chosen language; the map picture
/// gains "_end" once CurrentStep reaches MaxStep.
/// </summary>
[System.Serializable]
public class InfluenceRaceGroup : ProgressableRaceGroup<InfluenceRaceData>
{
    public InfluenceRaceGroup()
    {
        this.mapPosition = new UnityEngine.Vector2(200f, -50f);
    }

    public void RefreshNames(string langId)
    {
        foreach (var rdata in races)
        {
            // Any language code other than "ko" or "jp", null included, selects defaultName.
            rdata.opponent.name = (langId == "ko")
                ? rdata.koName
                : ((langId == "jp") ? rdata.jpName : rdata.defaultName);
        }
    }
    public override string MapPicId => CurrentStep == MaxStep ? base.MapPicId + "_end" : base.MapPicId;
    public override string DefaultNameId => "map_label_influence";
    public override string DefaultDescriptionId => "map_desc_influence";
}
