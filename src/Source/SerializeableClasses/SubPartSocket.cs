/// <summary>
/// Serializable socket: required level, accepted part type and matching sub-parts.
/// </summary>
[System.Serializable]
public class SubPartSocket
{
    public int requiredLevel;
    public SubPartType partType;
    public SubPart[] matchingSubParts;
}
