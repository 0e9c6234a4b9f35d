// Stand-in for UnityEngine.Animation and AnimationState: plays nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
                return s;
            }
        }

        public void AddClip(AnimationClip clip, string newName) { }

        public bool Play()
        {
            if (!clip) return false;
            return true;
        }

        /// <summary>
        /// Always true, even for a name with no clip, where Unity returns false.
        /// </summary>
        public bool Play(string animation)
        {
            return true;
        }
    }

    public class AnimationState
    {
        public float speed { get; set; } = 1f;
        public float time { get; set; }
    }
}
