// Engine stand-in: Animator, its controller and clips. Nothing is animated: the Animator keeps
// what it is told (the state played, its float parameters) so it can be read back, and the controller
// holds the clips, each a name and a length.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        /// <summary>In seconds.</summary>
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        [System.NonSerialized] Dictionary<string, float> floats;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>The state of the last Play, null before any.</summary>
        [field: System.NonSerialized] public string playedState { get; private set; }
        [field: System.NonSerialized] public int playCount { get; private set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            playedState = stateName;
            playCount++;
        }

        public void SetFloat(string name, float value)
        {
            if (floats == null) floats = new Dictionary<string, float>();
            floats[name] = value;
        }

        /// <summary>0 for a parameter never set.</summary>
        public float GetFloat(string name)
        {
            float value;
            return floats != null && floats.TryGetValue(name, out value) ? value : 0f;
        }
    }
}
