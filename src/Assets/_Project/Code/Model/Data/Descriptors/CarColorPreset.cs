/*
 * Serializable pair of a body colour and a specular colour; serializers use the empty constructor.
 */
using System;
using UnityEngine;

[Serializable]
public class CarColorPreset
{
    public Color bodyColor;
    public Color specColor;

    public CarColorPreset() { }
    
    public CarColorPreset(Color bodyColor, Color specColor)
    {
        this.bodyColor = bodyColor;
        this.specColor = specColor;
    }
}
