/*
 * Modified races keep RestrictionRaceData's rating cap unchanged, and the group supplies
 * restriction map labels.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class ModifiedRaceData : RestrictionRaceData
{
}


[Serializable]
public class ModifiedRaceGroup : ProgressableRaceGroup<ModifiedRaceData>
{
    public override string DefaultNameId => "map_label_restriction";
    public override string DefaultDescriptionId => "map_desc_restriction";
}
