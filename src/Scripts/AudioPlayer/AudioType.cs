namespace TB.Core
{
    // Which volume setting of Options an audio source follows.
    public enum AudioType
    {
        MUSIC,
        SOUND
    }
}
