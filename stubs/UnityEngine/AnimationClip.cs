// Stand-in for UnityEngine.AnimationClip (Unity engine): a named animation asset.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        internal AnimationClip() { }
    }
}
