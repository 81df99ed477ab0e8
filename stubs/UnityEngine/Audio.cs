// Engine stand-in: audio. Nothing is heard: every play is listed in AudioSource.played so a test
// can read what sounded and how loud.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>A silent clip of that name (the game's sounds are missing art).</summary>
        public static AudioClip Blank(string name)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            return clip;
        }
    }

    /// <summary>One play of a clip, at the source's volume.</summary>
    public struct AudioPlay
    {
        public AudioClip clip;
        public float volume;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Every play of every source, oldest first.</summary>
        public static readonly List<AudioPlay> played = new List<AudioPlay>();

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        /// <summary>0 is 2D, 1 is fully 3D.</summary>
        public float spatialBlend { get; set; }

        public void Play()
        {
            played.Add(new AudioPlay { clip = clip, volume = volume });
        }
    }

    public class AudioListener : Behaviour
    {
    }
}
