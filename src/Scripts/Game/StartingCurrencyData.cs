/*
 * Serializable holder for three starting currency amounts.
 */
using System; 
using UnityEngine; 

[Serializable]
public class StartingCurrencyData
{
    public int cashAmount;
    public int premiumAmount;
    public int versusAmount; 
}
