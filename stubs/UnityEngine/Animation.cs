// Stand-in for UnityEngine.Animation and AnimationState (Unity engine): plays nothing; keeps its clips, the clip
// last played and each state's speed and time. A state asked for by a name it has no clip of is made blank
// (the clip is missing art).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }

        internal string playing { get; private set; }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
                return s;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            this[newName].clip = clip;
        }

        public bool Play()
        {
            if (!clip) return false;
            playing = clip.name;
            return true;
        }

        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }
    }

    public class AnimationState
    {
        internal AnimationClip clip;

        public float speed { get; set; } = 1f;
        public float time { get; set; }
    }
}
