/// <summary>
/// Adds a saved step index to a race and an unsaved Progress fraction that the group's Setup fills
/// in. The generic group counts CurrentStep up as races are won and returns the last race again
/// once finished. It allows racing only while unlocked, unfinished and holding more than one race.
/// It saves and loads that step as plain number text.
/// </summary>
public class ProgressableRaceData : RaceData
{
    [System.Xml.Serialization.XmlIgnore]
    public float Progress { get; set; }
    public int step;
}

public class ProgressableRaceGroup<T> : RaceGroup<T> where T : ProgressableRaceData, new()
{
    public ProgressableRaceGroup()
    {
        this.mapPosition = new UnityEngine.Vector2(200f, -50f);
    }

    [System.Xml.Serialization.XmlIgnore]
    public int CurrentStep { get; set; }

    public int MaxStep => races.Length;
    public float Progress => CurrentStep / (float)MaxStep;

    public override void Setup(int tier)
    {
        base.Setup(tier);
        foreach (T race in races)
        {
            // Example: step 2 in a group of 4 races gives Progress 0.5.
            race.Progress = race.step / (float)MaxStep;
        }
    }

    public override T GetCurrentRace()
    {
        if (CurrentStep >= MaxStep)
        {
            // Once finished, CurrentStep equals MaxStep, so the last race keeps being returned.
            return races[UnityEngine.Mathf.Min(CurrentStep, MaxStep - 1)];
        }
        else
        {
            return races[CurrentStep];
        }
    }

    public bool Advance()
    {
        if (CurrentStep < MaxStep)
        {
            CurrentStep++;
            return true;
        }
        
        return false;
    }

    public bool IsCompleted() => CurrentStep >= MaxStep;

    public override string DefaultNameId => "map_label_influence";

    public override string DefaultDescriptionId => "map_desc_influence";

    public override bool CanRace()
    {
        // A group with a single race or none can never be raced.
        return MaxStep > 1 && isUnlocked && !IsCompleted();
    }

    public override string GetSaveString() => CurrentStep.ToString();

    /// <summary>
    /// Text that is not a number makes int.Parse throw.
    /// </summary>
    public override void LoadFromString(string savedString) => CurrentStep = int.Parse(savedString);

    public void SetDebugAlmostWon()
    {
        CurrentStep = MaxStep - 1;
    }

    string GetTag()
    {
        return "[ProgressableRaceGroup/" + Variant + "] ";
    }
}
