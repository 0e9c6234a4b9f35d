// Stand-in for UnityEngine.AudioListener: the scene's ears; only enabled, as there is no sound.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
    }
}
