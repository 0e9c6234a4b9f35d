/*
 * Holds one gear's RPM thresholds and speed range. SetData takes perfectMaxRPM from OverRPM and
 * divides both speeds by 100, so 4550 becomes 45.5.
 */
using System;

[Serializable]
public class CarGear
{
    public FInt minRPM;
    public FInt earlyRPM;
    public FInt goodRPM;
    public FInt perfectRPM;
    public FInt perfectMaxRPM;
    public FInt maxRPM;
    public FInt minSpeed;
    public FInt maxSpeed;

    public void SetData(EngineProfile.GearData data)
    {
        minRPM = (FInt)data.minRPM;
        earlyRPM = (FInt)data.EarlyRPM;
        goodRPM = (FInt)data.GoodRPM;
        perfectRPM = (FInt)data.PerfectRPM;
        perfectMaxRPM = (FInt)data.OverRPM;
        maxRPM = (FInt)data.maxRPM;
        minSpeed = (FInt)data.minSpeed / 100;
        maxSpeed = (FInt)data.maxSpeed / 100;
    }
}
