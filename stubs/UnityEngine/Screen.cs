// Stand-ins for UnityEngine.Screen and SystemInfo: a 640x1136 Android phone.
using System;

namespace UnityEngine
{
    public class Screen
    {
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
    }

    public class SystemInfo
    {
        public static string deviceModel { get { return "Generic Android Phone"; } }
        public static string operatingSystem { get { return "Android OS 4.4.2 / API-19 (KOT49H/1)"; } }
    }
}
