/*
 * Serializable per-tier minimum and maximum stat groups used as display bounds.
 */
using System;
using UnityEngine;

[Serializable]
public class StatDisplayBounds
{
    public int tier;
    [Tooltip ("Max 10 per stat, so divide by 10 when doing %, overall / 70 should be 100%"), Space(10)]
    public StatGroup min;
    public StatGroup max;
}
