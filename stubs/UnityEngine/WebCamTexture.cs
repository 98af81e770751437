// Stand-in for Unity's WebCamTexture and WebCamDevice: one camera whose frame is all one colour,
// the setting CAMERA_COLOR (hex RRGGBB; default 000000, black).
using System;

namespace UnityEngine
{
    public struct WebCamDevice
    {
        public string name { get; internal set; }
    }

    public enum UserAuthorization { WebCam = 1, Microphone = 2 }

    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices { get { return new[] { new WebCamDevice { name = "Camera 0" } }; } }

        public bool isPlaying { get; private set; }

        static readonly int rgb = Convert.ToInt32(Environment.GetEnvironmentVariable("CAMERA_COLOR") ?? "000000", 16);
        static readonly Color32 frame = new Color32((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb, 255);

        public WebCamTexture(int requestedWidth, int requestedHeight, int requestedFPS)
            : this(devices[0].name, requestedWidth, requestedHeight, requestedFPS) { }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            // The requested size is used exactly, and the device name and FPS are ignored; Unity
            // may pick the nearest size the camera supports.
            width = requestedWidth;
            height = requestedHeight;
        }

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }

        public Color GetPixel(int x, int y) { return frame; }

        public Color[] GetPixels()
        {
            Color[] p = new Color[width * height];
            for (int i = 0; i < p.Length; i++) p[i] = frame;
            return p;
        }

        public Color32[] GetPixels32()
        {
            Color32[] p = new Color32[width * height];
            for (int i = 0; i < p.Length; i++) p[i] = frame;
            return p;
        }
    }
}
