// Stand-in for UnityEngine.Application (and NetworkReachability): scene loading through
// Engine (the host builds each scene), quit flag, data folder under the temp dir, an Android
// phone on Wi-Fi that opens no URLs and has no camera permission.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public class Application
    {
        public static void LoadLevel(string name) { Engine.RequestLoad(name, false); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(name, false); }
        public static void LoadLevelAdditive(string name) { Engine.RequestLoad(name, true); }
        public static string loadedLevelName { get { return Engine.loadedLevel; } }

        public static void Quit() { Engine.QuitRequested = true; }

        public static bool isEditor { get { return false; } }
        public static int targetFrameRate { get; set; }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "unity-game", "persistent")).FullName; }
        }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { return new AsyncOperation { done = true }; }
        public static bool HasUserAuthorization(UserAuthorization mode) { return false; }

        // Nothing is drawn: the screenshot is a blank 1x1 PNG, written where Unity writes it.
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
        }
    }
}
