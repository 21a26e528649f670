// Stand-in for the Unity engine: the Random number source, plain working code so the game's scripts run on .NET.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        // The host seeds it so runs repeat.
        public static void InitState(int seed) { rng = new System.Random(seed); }

        // 0..1, both ends included.
        public static float value => rng.Next((1 << 24) + 1) / (float)(1 << 24);

        // min and max both included; swapped bounds work too.
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * value;

        // max excluded; equal bounds give min; swapped bounds give (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return rng.Next(minInclusive, maxExclusive);
            if (minInclusive == maxExclusive) return minInclusive;
            return maxExclusive + 1 + rng.Next(minInclusive - maxExclusive);
        }
    }
}
