// Stand-in for Unity's renderers (Renderer, SpriteRenderer, LineRenderer, ParticleRenderer):
// nothing is drawn; they keep the state the code sets and reads.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material mat;

        public bool enabled { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; }

        public Renderer() { enabled = true; sortingLayerName = "Default"; }

        public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }

        /// <summary>
        /// A plain renderer here has a zero-size box at the object's position, whereas Unity's
        /// bounds enclose the drawn geometry.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; }

        public SpriteRenderer() { color = Color.white; }

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Bounds b = sprite.bounds;
                Vector3 s = transform.lossyScale;
                // Rotation is ignored here, while Unity's world box encloses the rotated sprite.
                return new Bounds(transform.position + Vector3.Scale(b.center, s), Vector3.Scale(b.size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))));
            }
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class ParticleRenderer : Renderer
    {
    }
}
