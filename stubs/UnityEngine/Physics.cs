// Stand-in for UnityEngine.Physics (with Ray, RaycastHit, Collider, BoxCollider, LayerMask): a ray
// hits the collider under the host's finger (Engine.TouchBegin): the touched object's own collider,
// else its nearest parent's, else a child's; an object without any gets a BoxCollider.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }

        public Ray(Vector3 origin, Vector3 direction) : this()
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; }
        public Collider() { enabled = true; }

        // World-space box of a BoxCollider (a unit box for other colliders).
        public Bounds bounds
        {
            get
            {
                BoxCollider box = this as BoxCollider;
                Vector3 size = Vector3.Scale(transform.lossyScale, box != null ? box.size : Vector3.one);
                return new Bounds(transform.TransformPoint(box != null ? box.center : Vector3.zero), size);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
        public BoxCollider() { size = Vector3.one; }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string name)
        {
            if (string.IsNullOrEmpty(name)) return -1;
            if (!names.Contains(name)) names.Add(name);
            return names.IndexOf(name);
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(origin, direction, out hit, distance, -1); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
        {
            hit = new RaycastHit();
            GameObject go = Engine.touched;
            if (Input.touchCount == 0 || !go || !go.activeInHierarchy) return false;
            Collider c = Hit(go.transform);
            if (c == null)
            {
                c = go.GetComponent<Collider>() ?? go.AddComponent<BoxCollider>();
                if (!c.enabled) return false;
            }
            hit.collider = c;
            return true;
        }

        // The collider Unity would hit over the object: its own, a parent's, else a child's.
        static Collider Hit(Transform t)
        {
            for (Transform p = t; p != null; p = p.parent)
                foreach (Collider c in p.gameObject.GetComponents<Collider>())
                    if (c.enabled) return c;
            foreach (Collider c in t.gameObject.GetComponentsInChildren<Collider>())
                if (c.enabled) return c;
            return null;
        }
    }
}
