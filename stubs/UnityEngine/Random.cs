// Stand-in for Unity's Random (global game random numbers).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        // Integer range excludes max (returns min when max <= min); float range includes both ends.
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }
}
