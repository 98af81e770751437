// Stand-in for Unity's WebCamTexture and WebCamDevice: one camera that gives a blank (black) frame.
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

        public WebCamTexture(int requestedWidth, int requestedHeight, int requestedFPS)
            : this(devices[0].name, requestedWidth, requestedHeight, requestedFPS) { }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            width = requestedWidth;
            height = requestedHeight;
        }

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }

        public Color GetPixel(int x, int y) { return Color.black; }

        public Color[] GetPixels()
        {
            Color[] p = new Color[width * height];
            for (int i = 0; i < p.Length; i++) p[i] = Color.black;
            return p;
        }

        public Color32[] GetPixels32()
        {
            Color32[] p = new Color32[width * height];
            for (int i = 0; i < p.Length; i++) p[i] = new Color32(0, 0, 0, 255);
            return p;
        }
    }
}
