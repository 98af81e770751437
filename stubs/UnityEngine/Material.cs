// Stand-in for Unity's Material: keeps the texture and colour the code sets.
namespace UnityEngine
{
    public class Material : Object
    {
        public Texture mainTexture { get; set; }
        public Color color { get; set; }

        public Material() { color = Color.white; }
    }
}
