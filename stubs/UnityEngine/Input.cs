// Stand-in for UnityEngine.Input (and Touch, TouchPhase, KeyCode): a touch screen with one finger
// that the host puts down over an object (Engine.TouchBegin) and lifts (Engine.TouchEnd). The touch
// is Began on the first frame, Stationary while held and Ended on the frame after it is lifted;
// the mouse buttons mirror it.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Escape = 27, Z = 122 }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        static bool beginAsked, endAsked, held, present;
        static KeyCode keyAsked, key;
        static Touch touch;

        internal static void Begin() { beginAsked = true; }
        internal static void End() { endAsked = beginAsked || held; }
        internal static void Press(KeyCode k) { keyAsked = k; }

        internal static void NextFrame()
        {
            key = keyAsked;
            keyAsked = KeyCode.None;
            present = true;
            if (beginAsked)
            {
                beginAsked = false;
                held = true;
                touch.phase = TouchPhase.Began;
                touch.position = Camera.ScreenPointOf(Engine.touched);
            }
            else if (held && endAsked)
            {
                endAsked = held = false;
                touch.phase = TouchPhase.Ended;
            }
            else if (held) touch.phase = TouchPhase.Stationary;
            else present = false;
        }

        public static int touchCount { get { return present ? 1 : 0; } }
        public static Touch[] touches { get { return present ? new[] { touch } : new Touch[0]; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static Vector3 mousePosition { get { return touch.position; } }

        public static bool GetMouseButtonDown(int button) { return button == 0 && present && touch.phase == TouchPhase.Began; }
        public static bool GetMouseButton(int button) { return button == 0 && present && touch.phase != TouchPhase.Ended; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && present && touch.phase == TouchPhase.Ended; }
        public static bool GetKeyDown(KeyCode k) { return k != KeyCode.None && k == key; }
    }
}
