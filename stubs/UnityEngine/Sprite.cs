// Stand-in for Unity's Sprite: a rectangle of a texture with a pivot; nothing is drawn.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public Sprite() { pixelsPerUnit = 100f; }

        // pivot is relative to the rect (0..1), as Unity takes it.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.pixelsPerUnit = pixelsPerUnit;
            return s;
        }

        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(rect.width, rect.height, 0f) / pixelsPerUnit;
                Vector3 center = new Vector3(rect.width / 2f - pivot.x, rect.height / 2f - pivot.y, 0f) / pixelsPerUnit;
                return new Bounds(center, size);
            }
        }
    }
}
