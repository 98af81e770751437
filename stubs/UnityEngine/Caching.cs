// Stand-in for Unity's Caching (the asset bundle cache). Downloads are not kept between runs here,
// so the cache is always ready and cleaning it has nothing to remove.
namespace UnityEngine
{
    public static class Caching
    {
        public static bool ready { get { return true; } }

        public static bool CleanCache() { return true; }
    }
}
