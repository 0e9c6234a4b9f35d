/*
 * Holds one kind of race for a tier, together with map display data. Setup stamps the tier and the
 * default name and description ids onto every race, once. Derived groups override how the current
 * race is chosen, whether racing is allowed and what text is saved.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

[Serializable]
public class RaceGroup<T> where T : RaceData, new()
{
    public string mapPicId;

    private string mapNameOverrideId;

    public Vector2 mapPosition;

    //  Whether SetUp has been called
    private bool isSetup;

    /// <summary>
    /// Starts with one default race, so Variant and GetCurrentRace have an element before data is
    /// loaded; each element is written as a "race" XML element.
    /// </summary>
    [XmlArrayItem("race")]
    public T[] races = new T[] {
        new T()
    };

    [XmlIgnore]
    public int Tier { get; set; }

    // Whether the player has won all the races before
    public bool isBeaten;

    public float mapScale = 1;

    [XmlIgnore]
    public bool isUnlocked = true;

    [XmlIgnore]
    public virtual string MapPicId => mapPicId;

    public RaceVariant Variant
    {
        get
        {
            // A group with no races reports Influence.
            if (this.races.Length > 0)
                return this.races[0].Variant;

            return RaceVariant.Influence;
        }
    }

    public virtual string DefaultNameId => "map_label_default";
    public virtual string DefaultDescriptionId => "map_description_default";

    public string MapNameId => DefaultNameId + "_maponly";
    
    public virtual T GetCurrentRace() => this.races[0];

    public virtual string GetCurrentNameId() => this.GetCurrentRace().NameId;

    public virtual void Setup(int tier)
    {
        // Later calls are ignored, so a different tier passed afterwards has no effect.
        if (!this.isSetup)
        {
            this.Tier = tier;
            foreach (T raceData in races)
            {
                raceData.Tier = tier;
                raceData.SetDefaultStrings(this.DefaultNameId, this.DefaultDescriptionId);
            }
            this.isSetup = true;
        }
    }

    public virtual bool CanRace() => isUnlocked;

    /// <summary>
    /// The base group saves nothing and loads nothing.
    /// </summary>
    public virtual string GetSaveString() => string.Empty;

    public virtual void LoadFromString(string savedString)
    {
    }
}
