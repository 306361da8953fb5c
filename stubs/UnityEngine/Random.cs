// Stand-in for Unity's Random (the engine is not available here): the members the scripts call, with Unity's semantics, backed by one seedable System.Random.
namespace UnityEngine
{
    public static class Random
    {
        private const int DefaultSeed = 0;

        private static int s_Seed = DefaultSeed;
        private static global::System.Random s_Rng = new global::System.Random(DefaultSeed);

        public static int seed
        {
            get => s_Seed;
            set => InitState(value);
        }

        public static void InitState(int seed)
        {
            s_Seed = seed;
            s_Rng = new global::System.Random(seed);
        }

        // Called by the engine driver so every run starts from the same sequence.
        internal static void Reset()
        {
            InitState(DefaultSeed);
        }

        // [0, 1], both ends included, in steps of 2^-24.
        public static float value => s_Rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // max excluded; min when max <= min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
                return minInclusive;
            return (int)s_Rng.NextInt64(minInclusive, maxExclusive);
        }
    }
}
