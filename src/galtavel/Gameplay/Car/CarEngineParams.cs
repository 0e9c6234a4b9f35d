/*
 * Bundles what CarEngine.Setup reads: stats, power multiplier, gear profile and rev rate.
 */
using System;

[Serializable]
public class CarEngineParams
{
    public StatGroup stats;
    public FInt powerMultiplier;
    public EngineProfile engineProfile;
    public int revPower;

    public override string ToString ()
    {
        return string.Format ("[CarEngineParams: stats={0}, powerMultiplier={1}, maxOverAccFactor={2}]", stats, powerMultiplier, string.Empty);
    }
}
