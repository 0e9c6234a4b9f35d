/*
 * Describes one tick of driver input: throttle, shift and nitro flags plus the frame number.
 * XmlSerializer writes these as short attributes and omits false flags. frameTime is skipped by
 * both XML and JSON, so replay matches on frame alone. IsSame and SetFrom compare and copy only
 * the three flags.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using MIVEFEN.LitJson;

[Serializable]
public class CarInputFrame
{
    [XmlAttribute("f")]
    public int frame;

    [JsonIgnore]
    [XmlIgnore]
    public FInt frameTime;

    [XmlAttribute("t")]
    [DefaultValue(false)]
    public bool throttle;

    [XmlAttribute("s")]
    [DefaultValue(false)]
    public bool shift;

    [XmlAttribute("n")]
    [DefaultValue(false)]
    public bool nitro;

    public bool IsSame(CarInputFrame other)
    {
        return throttle == other.throttle && shift == other.shift && nitro == other.nitro;
    }

    public void SetFrom(CarInputFrame other)
    {
        throttle = other.throttle;
        shift = other.shift;
        nitro = other.nitro;
    }

    public CarInputFrame Clone()
    {
        return (CarInputFrame)MemberwiseClone();
    }

    public override string ToString ()
    {
        return string.Format ("[CarInputFrame: f={0}, ft={1}, t={2}, s={3}, n={4}]", frame, frameTime, throttle, shift, nitro);
    }
}
