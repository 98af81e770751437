// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout) and the GUIText/GUITexture components.
// Nothing is drawn here and no GUI control is ever clicked.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text) { return false; }
    }

    public static class GUILayout
    {
        public static int SelectionGrid(int selected, string[] texts, int xCount) { return selected; }
        public static int SelectionGrid(int selected, Texture[] images, int xCount) { return selected; }
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture { get; set; }
    }
}
