// Stand-in for UnityEngine.Time: game time advances 1/60 s a frame (Engine.Frame);
// realtimeSinceStartup is the real clock.
using System.Diagnostics;

namespace UnityEngine
{
    public class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();

        public static float time { get; internal set; }
        public static float deltaTime { get { return 1f / 60f; } }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
    }
}
