/// <summary>
/// Serializable record of a blueprint's numeric id, inventory id and car id.
/// </summary>
[System.Serializable]
public class BlueprintData
{
    public int id;
    public string invId;
    public string carId;
}
