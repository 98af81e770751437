// Stand-in for UnityEngine.Camera: an orthographic view of 2 world units over the screen height,
// centred on the camera. Camera.main is the first enabled camera tagged "MainCamera" (or named
// "Main Camera"); when there is none, a blank one is made.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static Camera current;

        public Rect rect { get; set; }

        public Camera() { rect = new Rect(0f, 0f, 1f, 1f); }

        public static Camera main
        {
            get
            {
                if (current != null && current.enabled && current.gameObject.activeInHierarchy) return current;
                current = null;
                foreach (GameObject go in Engine.AllObjects())
                {
                    if (!go.activeInHierarchy || (go.tag != "MainCamera" && go.name != "Main Camera")) continue;
                    foreach (Camera c in go.GetComponents<Camera>())
                        if (c.enabled) return current = c;
                }
                GameObject made = new GameObject("Main Camera");
                made.tag = "MainCamera";
                made.blank = true;
                return current = made.AddComponent<Camera>();
            }
        }

        static float Unit { get { return 2f / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * Unit, c.y + (p.y - Screen.height / 2f) * Unit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / Unit + Screen.width / 2f, (p.y - c.y) / Unit + Screen.height / 2f, p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), Vector3.forward); }

        // Where an object appears on the screen (the centre when it is gone).
        internal static Vector2 ScreenPointOf(GameObject go)
        {
            if (!go) return new Vector2(Screen.width / 2f, Screen.height / 2f);
            return main.WorldToScreenPoint(go.transform.position);
        }
    }
}
