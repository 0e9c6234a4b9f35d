/*
 * Serializable settings made of a list of MechanicHelpData entries, written as helpData XML items,
 * and integer values whose initializers serve as defaults when they are not loaded.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class MechanicData
{
    [XmlArrayItemAttribute("helpData")]
    public MechanicHelpData[] boosts = new MechanicHelpData[0];
    public int fullRefillCost = 6;
    public int helpPowerMultiplierPercent = 105;
    public int fuelPerVidAd = 1;

}

[Serializable]
public class MechanicHelpData
{
    public int premiumCost;
    public int raceCount;

    public MechanicHelpData()
    {

    }

    public MechanicHelpData(int premiumCost, int raceCount)
    {
        this.premiumCost = premiumCost;
        this.raceCount = raceCount;
    }
}
