/*
 * Serializable pairing of a Facebook id with a car replay.
 */
using System;

[Serializable]
public class VersusReplay
{
    public string facebookId;
    public SimCarReplay replay;
}
