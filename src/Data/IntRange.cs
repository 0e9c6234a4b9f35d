/*
 * An integer interval, read from XML attributes "min" and "max", that tests, clamps and maps
 * values to and from a 0-1 progress using Unity's Mathf.
 */
using System; 
using System.Xml.Serialization; 
using UnityEngine; 

[Serializable]
public class IntRange
{
    [XmlAttributeAttribute("min")]
    public int min;

    [XmlAttributeAttribute("max")]
    public int max;
    public IntRange() { }
    public IntRange(int min, int max)
    {
        this.min = min;
        this.max = max;
    }

    /// <summary>
    /// Inclusive mode accepts the bounds themselves and exclusive mode rejects them, so for 2-5 the
    /// value 2 passes only when inclusive is true.
    /// </summary>
    public bool ContainsValue(int val, bool inclusive = true)
    {
        if(inclusive)
        {
            return val >= min && val <= max;
        }
        return val > min && val < max;
    }

    public int ClampValue(int val)
    {
        return val > max ? max : val < min ? min : val;
    }

    public float Lerp(float progress)
    {
        return Mathf.Lerp(min, max, progress);
    }

    public int LerpInt(float progress)
    {
        // The cast truncates toward zero, so progress 0.5 over 0-3 gives 1.5 and returns 1.
        return (int)Lerp(progress);
    }

    public float ILerp(int val)
    {
        return Mathf.InverseLerp(min, max, val);
    }

    public override string ToString()
    {
        return "" + min + "-" + max;
    }

    public IntRange Clone()
    {
        return new IntRange(min, max);
    }
}
