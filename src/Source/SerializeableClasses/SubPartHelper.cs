/*
 * Lists five valid sub-part types and parses rarity strings into SubPartRarity values.
 */
using UnityEngine;

public static class SubPartHelper
{
    #region [Constants]

    public static readonly SubPartType[] validTypes = new SubPartType[] {
        SubPartType.Power,
        SubPartType.Weight,
        SubPartType.Grip,
        SubPartType.Gearbox,
        SubPartType.NitroPower
    };

    public static SubPartRarity ParseRarity(string rarityString)
    {
        int rarityIndex;

        if (!int.TryParse(rarityString, out rarityIndex))
        {
            rarityIndex = 0;
        }

        // Input is shifted up by one and clamped to 1–4: "0" gives 1, "7" gives 4, unparsable text
        // gives 1.
        rarityIndex++;

        return (SubPartRarity)Mathf.Clamp(rarityIndex, 1, 4);
    }

    #endregion
}
