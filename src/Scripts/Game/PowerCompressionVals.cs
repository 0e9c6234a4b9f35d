/*
 * Linearly maps a value from the start-end range onto start-target using a factor cached by
 * Refresh, so Refresh must run after the fields change.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class PowerCompressionVals
{
    public int start;
    public int end;
    public int target;

    public FInt factor;

    public PowerCompressionVals(int start, int end, int target)
    {
        this.start = start;
        this.end = end;
        this.target = target;

        Refresh();
    }

    public PowerCompressionVals() { }

    /*
     *  Factor = (target - start) / (end - start)
     *  targetVal = (val - start) * factor + start
     */
    public int GetCompressedValue(int inputVal)
    {
        // The input is clamped first; with start 100, end 200 and target 150 the factor is 0.5, so
        // 180 maps to 140 and 250 maps to 150.
        return ((MathFInt.Clamp((FInt)inputVal, start, end) - start) * factor + start).ToInt();
    }

    public void Refresh()
    {
        factor = ((FInt)(target - start)) / (end - start);
    }
}
