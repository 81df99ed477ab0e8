// Engine stand-in: audio. Nothing is heard: an AudioSource keeps what it was told to play, and
// every play is also listed in AudioSource.played so a test can read what sounded and how loud.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>In seconds.</summary>
        public float length { get; set; }

        /// <summary>A silent clip of that name and no length (the game's sounds are missing art).</summary>
        public static AudioClip Blank(string name)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            return clip;
        }
    }

    /// <summary>One play of a clip: volume is the source's volume times the one-shot's scale.</summary>
    public struct AudioPlay
    {
        public AudioSource source;
        public AudioClip clip;
        public float volume;
        public float pitch;
        public bool oneShot;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Every play of every source, oldest first.</summary>
        public static readonly List<AudioPlay> played = new List<AudioPlay>();

        [System.NonSerialized] bool playing;
        [System.NonSerialized] float playStart;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        /// <summary>0 is 2D, 1 is fully 3D.</summary>
        public float spatialBlend { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }

        /// <summary>The clip of the last Play or PlayOneShot, null before any.</summary>
        [field: System.NonSerialized] public AudioClip lastPlayedClip { get; private set; }
        /// <summary>The volume that last play had.</summary>
        [field: System.NonSerialized] public float lastPlayedVolume { get; private set; }
        [field: System.NonSerialized] public int playCount { get; private set; }

        /// <summary>
        /// From Play until Stop, or until the clip's length (at this pitch, in unscaled time) has
        /// passed unless it loops.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null)
                {
                    return false;
                }
                return loop || pitch == 0f || Time.realtimeSinceStartup - playStart < clip.length / System.Math.Abs(pitch);
            }
        }

        public void Play()
        {
            playing = true;
            playStart = Time.realtimeSinceStartup;
            Record(clip, volume, false);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            Record(clip, volume * volumeScale, true);
        }

        public void Stop()
        {
            playing = false;
        }

        void Record(AudioClip what, float playedVolume, bool oneShot)
        {
            lastPlayedClip = what;
            lastPlayedVolume = playedVolume;
            playCount++;
            played.Add(new AudioPlay { source = this, clip = what, volume = playedVolume, pitch = pitch, oneShot = oneShot });
        }
    }

    public class AudioListener : Behaviour
    {
        /// <summary>The master volume.</summary>
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
