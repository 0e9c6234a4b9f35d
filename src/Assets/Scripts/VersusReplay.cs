using System;

// Another player's recorded race, with the player's Facebook id for the avatar.
[Serializable]
public class VersusReplay
{
    public string facebookId;
    public SimCarReplay replay;
}
