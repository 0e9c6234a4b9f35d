/*
 * Map mechanic entry that shows the stored mechanic race count each time it becomes active, hiding
 * the count group when the count is zero or less.
 */
using UnityEngine;

public class MechanicMapItem : MapItem
{
    public GameObject raceGroup;
    public TextMesh raceDisplay;

    void OnEnable()
    {
        raceGroup.SetActive(PlayerData.MechanicRaces > 0);
        raceDisplay.text = PlayerData.MechanicRaces.ToString();
    }
}
