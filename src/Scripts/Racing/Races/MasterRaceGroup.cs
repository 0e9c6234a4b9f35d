/*
 * Master races differ from other progressable races only by reporting the Master variant and using
 * master labels.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class MasterRaceData : ProgressableRaceData
{
    public override RaceVariant Variant => RaceVariant.Master;
}


[Serializable]
public class MasterRaceGroup : ProgressableRaceGroup<MasterRaceData>
{
    public override string DefaultNameId => "map_label_master";
    public override string DefaultDescriptionId => "map_desc_master";
}
