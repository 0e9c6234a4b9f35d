/*
 * Serializable reward entry of type, id and amount; ToString prints all three fields.
 */
using System;

using MIVEFEN.LitJson;

[Serializable]
public class DailyReward
{
    public DailyRewardType type;
    public string id;
    public int amount;
    
    public override string ToString()
    {
        return string.Format("Type: {0}, Id: {1}, Amount: {2}", type, id, amount);
    }
}
