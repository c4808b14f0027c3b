// Stand-in for the Unity engine: Random, one seedable generator behind the static calls.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>Seeds the generator, so the same seed gives the same sequence.</summary>
        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value
        {
            get { return (float)generator.NextDouble(); }
        }

        /// <summary>A float in [minInclusive, maxInclusive].</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        /// <summary>An int in [minInclusive, maxExclusive); min itself when the range is empty; as Unity
        /// does, a max below min gives a value in (max, min].</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive > minInclusive)
            {
                return generator.Next(minInclusive, maxExclusive);
            }
            if (maxExclusive == minInclusive)
            {
                return minInclusive;
            }
            return generator.Next(maxExclusive + 1, minInclusive + 1);
        }
    }
}
