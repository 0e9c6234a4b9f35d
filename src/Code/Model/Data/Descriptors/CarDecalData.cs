/*
 * Serializable decal option for a car, with its price and cash bonus.
 */
using System;

[Serializable]
public class CarDecalData
{
    public string decalId = "1";
    public Price price;
    public int cashBonus;
}
