/*
 * Identifies one car setup: car id, upgrade levels, colour, decal, decal colour, part group and
 * boost flag. It is serialized to XML, and DefaultValue attributes mark each field's usual value.
 * IsValid requires only a non-empty id.
 */
using System.Xml.Serialization;
using System.ComponentModel;

[System.Serializable]
public class CarDescriptor
{
    [XmlAttribute]
    public string id;

    public UpgradeVals upgrades;

    [DefaultValue(0)]
    public int colorId;

    [DefaultValue(0)]
    public int decalColorId;

    [DefaultValue(false)]
    public bool usesBoost;

    [DefaultValue("1")]
    public string decalId = "1";

    [DefaultValue("")]
    public string partGroupId = string.Empty;

    public CarDescriptor()
    {
        
    }
    
    public bool IsValid()
    {
        return !string.IsNullOrEmpty(id);
    }

    /// <summary>
    /// Compares every field except the upgrade levels, so two setups that differ only in upgrades
    /// count as the same.
    /// </summary>
    public bool IsSame(CarDescriptor other)
    {
        return id == other.id
            && colorId == other.colorId
            && decalId == other.decalId
            && decalColorId == other.decalColorId
            && partGroupId == other.partGroupId
            && usesBoost == other.usesBoost;
    }
}
