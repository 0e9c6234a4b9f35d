/*
 * Two audio categories, music and sound; MUSIC is the default value zero.
 */
namespace TB.Core
{
    public enum AudioType
    {
        MUSIC,
        SOUND
    }
}
