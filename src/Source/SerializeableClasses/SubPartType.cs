/// <summary>
/// Sub-part types; LocalizationHelper lowercases these names into ids such as subpart_type_gearbox.
/// </summary>
public enum SubPartType
{
    Power,
    Weight,
    Grip,
    Gearbox,
    NitroPower,
    Locked
}
