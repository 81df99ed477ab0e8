// Engine stand-in: Random, one seedable generator shared by all callers.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>Restarts the sequence from seed: the same seed gives the same values.</summary>
        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>A float in 0..1.</summary>
        public static float value { get { return (float)generator.NextDouble(); } }

        /// <summary>A float between min and max.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>An int from min up to, not including, max; min when max is not above it.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }
    }
}
