// Stand-in for UnityEngine.GameObject: name, active flag, components, Find. A "blank" object
// (a placeholder for scene/prefab content) adds and keeps a component that is asked for and missing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool blank, asset;
        internal bool keepOnLoad;

        public int layer { get; set; }
        public string tag { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            Attach(new Transform());
            Engine.Register(this);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            if (c is MonoBehaviour) ((MonoBehaviour)c).waiting = true;
            components.Add(c);
            return c;
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return !dying && !asset && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // A destroyed object ignores SetActive here, whereas Unity throws a
            // MissingReferenceException.
            if (active == value || destroyed) return;
            Engine.ChangeActivation(this, () => active = value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) { return Engine.AddComponent(this, type, blank); }

        public Component AddComponent(string type)
        {
            Type t = Engine.FindType(type);
            return t != null ? AddComponent(t) : null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            // On a blank object a missing component is added and returned here, whereas Unity's
            // GetComponent returns null.
            return blank && !destroyed ? Engine.AddBlankComponent(this, type) : null;
        }


        public Component GetComponent(string type)
        {
            Type t = Engine.FindType(type);
            return t != null ? GetComponent(t) : null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T && !c.destroyed) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            if (all.Length > 0) return all[0];
            // A blank object with no match in its children falls back to GetComponent, which adds
            // the component, whereas Unity returns null.
            return blank && !destroyed ? GetComponent<T>() : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            list.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform child in t.children.ToArray()) Collect(child, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T[] found = t.gameObject.GetComponents<T>();
                if (found.Length > 0) return found[0];
            }
            // A blank object falls back to the same adding GetComponent, whereas Unity returns
            // null when no parent has the component.
            return blank && !destroyed ? GetComponent<T>() : default(T);
        }

        // Unity 4 shortcuts.
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        // An active object of the loaded scenes by name, or by path "a/b" ("/a" for a root).
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            GameObject found = null;
            foreach (GameObject go in Engine.AllObjects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy) continue;
                if (go.transform.parent == null) { found = go; break; }
                if (found == null && !name.StartsWith("/")) found = go;
            }
            if (found == null || parts.Length == 1) return found;
            Transform t = found.transform.Find(parts[1]);
            return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
        }
    }
}
