/*
 * Per-upgrade state: owned and used levels, a new flag and a delivery end time, saved as
 * "unlocked.used.ticks" by AppendTo and read back by Load. Remaining delivery seconds count from
 * DateTimeStore.Now and never go below 0.
 */
using System;
using System.Text;
using UnityEngine;

public class CarUpgradeStatus : IAppendable
{
    private const char SaveSeparator = '.';

    public int UnlockedLevel { get; set; }
    public int UsedLevel { get; set; }
    public bool isNew;

    private DateTime deliveryDate;

    public int DeliverySeconds
    {
        get { return Mathf.FloorToInt(Mathf.Clamp((float)(deliveryDate - DateTimeStore.Now).TotalSeconds, 0, int.MaxValue)); }
        set { deliveryDate = DateTimeStore.Now.AddSeconds(value); }
    }

    public bool IsBeingDelivered
    {
        get { return DeliverySeconds > 0; }
    }

    public void SetDelivery(int seconds)
    {
        DeliverySeconds = seconds;
    }

    public void Load(string saveString)
    {
        string[] parts = saveString.Split(SaveSeparator);
        UnlockedLevel = int.Parse(parts[0]);
        UsedLevel = int.Parse(parts[1]);
        long ticks = long.Parse(parts[2]);
        deliveryDate = new DateTime(ticks);
        // Flags the upgrade new when a stored delivery has since finished and the used level
        // trails the owned one.
        if (ticks != 0 && !IsBeingDelivered && UsedLevel < UnlockedLevel)
            isNew = true;
    }

    public StringBuilder AppendTo(StringBuilder builder)
    {
        // Writes 0 ticks once delivery is over, so a later Load does not flag the upgrade new
        // again.
        return builder.Append(UnlockedLevel).Append(SaveSeparator).Append(UsedLevel).Append(SaveSeparator).Append(IsBeingDelivered ? deliveryDate.Ticks : 0);
    }
}
