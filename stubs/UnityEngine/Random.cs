// Stand-in for the game engine's Random (UnityEngine): seeded pseudo-random numbers.
namespace UnityEngine
{
    public static class Random
    {
        internal static System.Random rng = new System.Random(1);

        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }
}
