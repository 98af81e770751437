// Stand-in for the Unity player loop (no counterpart in UnityEngine's API): the host program drives
// the engine through this class. Everything runs on the host's thread, one frame per Frame() call.
//
// Host API:
//   SceneBuilder            set by the host; called with a scene name when that scene loads (after
//                           the old scene's objects are destroyed). It creates the roots with
//                           CreateRoot; their Awake/OnEnable run when the builder returns.
//   PrefabBuilder, CreateChild(parent, name, types)  the host fills a blank prefab with its parts.
//   CreateRoot(name, types) a blank root object with those scripts (the scene table's scripts).
//                           Their inspector fields still null get blank placeholders first: a
//                           field typed as a scene table script gets that script, a "...Prefab"
//                           field a blank prefab outside the scene, others blank children (6 for
//                           an array or list; 32 art assets), filled in turn up to MaxFillDepth levels; then
//                           Awake/OnEnable.
//   LoadFirstScene(name)    loads a scene now.
//   Frame()                 one frame: scene loads, Start, Update, coroutines, Invoke, LateUpdate,
//                           end-of-frame coroutines, destroys, then game time advances 1/60 s.
//   Busy                    an HTTP request (WWW) is in flight.
//   QuitRequested / Quit()  Application.Quit was called / run OnApplicationQuit.
//   Pause(paused)           OnApplicationPause(paused) and OnApplicationFocus(!paused).
//   TouchBegin(go), TouchEnd(), PressKey(key)  the finger over an object (see Input, Physics).
//   FindActive(name)        an active object of that name (most recently created first).
//   AllObjects()            every live object of the loaded scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        class Invocation { public MonoBehaviour owner; public string method; public float at; }
        class Load { public string name; public bool additive; public AsyncOperation op; }

        const int MaxFillDepth = 6, BlankObjects = 6, BlankAssets = 32;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> delayed = new List<KeyValuePair<Object, float>>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<Load> loads = new List<Load>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly List<Component> mains = new List<Component>();   // the scene table's scripts
        static List<MonoBehaviour> pending;    // scripts waiting for Awake while a scene is built
        static List<Component> fills;          // scripts waiting for their placeholders meanwhile
        static int fillDepth;
        static bool quitDone;

        internal static GameObject touched;
        internal static string loadedLevel = "";

        public static Action<string> SceneBuilder;
        public static bool QuitRequested { get; internal set; }
        public static bool Busy { get { return WWW.inFlight > 0; } }

        // ---- host API ----

        // Set by the host: called with "Script.field" and the blank prefab made for that inspector
        // field, which the host may fill with the prefab's parts (CreateChild).
        public static Action<string, GameObject> PrefabBuilder;

        public static GameObject CreateChild(GameObject parent, string name, params Type[] components)
        {
            GameObject go = new GameObject(name);
            go.blank = true;
            go.transform.Link(parent.transform);
            foreach (Type t in components) AddComponent(go, t, true);
            return go;
        }

        public static GameObject CreateRoot(string name, params Type[] components)
        {
            GameObject go = new GameObject(name);
            go.blank = true;
            Build(() => { foreach (Type t in components) mains.Add(AddComponent(go, t, true)); });
            return go;
        }

        public static void LoadFirstScene(string name)
        {
            RequestLoad(name, false);
            RunLoads();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Input.NextFrame();
            RunLoads();
            RunStarts();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && mb.started) Call(mb, "Update", null);
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.Ready) Step(co);
            foreach (Invocation inv in invocations.ToArray())
            {
                if (!Object.Alive(inv.owner)) invocations.Remove(inv);
                else if (Time.time >= inv.at)
                {
                    invocations.Remove(inv);
                    Call(inv.owner, inv.method, null);
                }
            }
            RunStarts();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && mb.started) Call(mb, "LateUpdate", null);
            foreach (Coroutine co in coroutines.ToArray())
                if (co.atEndOfFrame && !co.done) Step(co);
            foreach (KeyValuePair<Object, float> d in delayed.ToArray())
                if (Time.time >= d.Value) { delayed.Remove(d); Destroy(d.Key, 0f); }
            while (doomed.Count > 0)
            {
                Object o = doomed[0];
                doomed.RemoveAt(0);
                DestroyNow(o);
            }
            Time.time = Time.frameCount * Time.deltaTime;
        }

        public static void Quit()
        {
            QuitRequested = true;
            if (quitDone) return;
            quitDone = true;
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.awoken && !mb.destroyed) Call(mb, "OnApplicationQuit", null);
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.live) continue;
                Call(mb, "OnApplicationPause", paused);
                Call(mb, "OnApplicationFocus", !paused);
            }
        }

        public static void TouchBegin(GameObject over) { touched = over; Input.Begin(); }
        public static void TouchEnd() { Input.End(); }
        public static void PressKey(KeyCode key) { Input.Press(key); }

        public static GameObject FindActive(string name)
        {
            for (int i = objects.Count - 1; i >= 0; i--)
                if (objects[i].name == name && objects[i].activeInHierarchy) return objects[i];
            return null;
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            for (int i = 0; i < objects.Count; i++)
                if (!objects[i].destroyed) yield return objects[i];
        }

        // ---- scenes ----

        internal static AsyncOperation RequestLoad(string name, bool additive)
        {
            Load l = new Load { name = name, additive = additive, op = new AsyncOperation() };
            loads.Add(l);
            return l.op;
        }

        // Loads asked for before this point (a load asked during one waits for the next frame).
        static void RunLoads()
        {
            Load[] asked = loads.ToArray();
            loads.Clear();
            foreach (Load l in asked)
            {
                if (!l.additive)
                {
                    foreach (GameObject go in objects.ToArray())
                        if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
                    loadedLevel = l.name;
                    mains.RemoveAll(m => !Object.Alive(m));
                }
                Debug.Log("Loading scene " + l.name);
                if (SceneBuilder != null) Build(() => SceneBuilder(l.name));
                l.op.done = true;
            }
        }

        // Runs a build step as a scene loads: placeholders are filled once all of it exists (so a
        // field typed as a scene table script gets that script), then Awake/OnEnable run.
        static void Build(Action build)
        {
            if (pending != null) { build(); return; }
            pending = new List<MonoBehaviour>();
            fills = new List<Component>();
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            try { for (int i = 0; i < fills.Count; i++) Fill(fills[i]); }
            catch (Exception e) { Debug.LogException(e); }
            List<MonoBehaviour> woken = pending;
            pending = null;
            fills = null;
            foreach (MonoBehaviour mb in woken)
            {
                mb.waiting = false;
                Refresh(mb);
            }
        }

        // ---- life cycle ----

        internal static void Register(GameObject go) { objects.Add(go); }

        static MethodInfo Method(Type type, string name)
        {
            Dictionary<string, MethodInfo> table;
            if (!methods.TryGetValue(type, out table)) methods[type] = table = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (table.TryGetValue(name, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Fields))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract) { found = m; break; }
            return table[name] = found;
        }

        // Calls a script method by name (with the argument if it takes one); exceptions are logged.
        internal static object Call(Component c, string name, object arg)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                return null;
            }
        }

        // Brings a script's state in line with its object: Awake once active, OnEnable/OnDisable
        // as it goes live or not; coroutines stop when the object goes inactive.
        internal static void Refresh(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.waiting) return;
            bool active = !mb.dying && mb.gameObject.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
                active = !mb.dying && mb.gameObject.activeInHierarchy;
            }
            if (!active) StopCoroutines(mb);
            bool live = active && mb.enabled;
            if (live == mb.live) return;
            mb.live = live;
            Call(mb, live ? "OnEnable" : "OnDisable", null);
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.live || mb.started) continue;
                mb.started = true;
                IEnumerator routine = Call(mb, "Start", null) as IEnumerator;
                if (routine != null) StartCoroutine(mb, routine);
            }
        }

        internal static void ChangeActivation(GameObject go, Action change)
        {
            change();
            List<Component> all = new List<Component>();
            Collect(go.transform, all);
            foreach (Component c in all) Refresh(c as Behaviour);
        }

        static void Collect(Transform t, List<Component> list)
        {
            list.AddRange(t.gameObject.components);
            foreach (Transform child in t.children.ToArray()) Collect(child, list);
        }

        internal static Component AddComponent(GameObject go, Type type, bool fill)
        {
            if (type == typeof(Transform)) return go.transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            go.Attach(c);
            Defaults(c);
            if (fill && fills != null && fillDepth == 0) fills.Add(c);
            else if (fill) Fill(c);
            Wake(c);
            return c;
        }

        static void Wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            behaviours.Add(mb);
            mb.waiting = pending != null;
            if (pending != null) pending.Add(mb); else Refresh(mb);
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            Coroutine co = new Coroutine(mb, routine);
            if (!mb.gameObject.activeInHierarchy || mb.dying)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            try { co.Step(); }
            catch (Exception e)
            {
                co.done = true;
                Debug.LogException(e);
            }
            if (!co.done) return;
            coroutines.Remove(co);
            foreach (Coroutine w in coroutines.ToArray())
                if (w.waitFor == co) Step(w);
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if ((object)co.owner == mb)
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
        }

        internal static void Invoke(MonoBehaviour mb, string name, float time)
        {
            invocations.Add(new Invocation { owner = mb, method = name, at = Time.time + time });
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (!Object.Alive(obj)) return;
            if (t > 0f) delayed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else if (!doomed.Contains(obj)) doomed.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj) || obj.dying) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (comp is Transform) go = comp.gameObject;
            bool whole = (object)go != null;
            if (!whole && (object)comp == null) { obj.destroyed = true; return; }
            List<Component> all = new List<Component>();
            if (whole) Collect(go.transform, all); else all.Add(comp);
            foreach (Component c in all) { c.dying = true; c.gameObject.dying |= whole; }
            foreach (Component c in all) Refresh(c as Behaviour);
            foreach (Component c in all)
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Call(c, "OnDestroy", null);
            foreach (Component c in all)
            {
                c.destroyed = true;
                c.gameObject.destroyed |= whole;
                if (!whole) c.gameObject.components.Remove(c);
                else if (c is Transform) objects.Remove(c.gameObject);
                if (c is MonoBehaviour)
                {
                    behaviours.Remove((MonoBehaviour)c);
                    invocations.RemoveAll(i => (object)i.owner == c);
                }
            }
            if (whole && (object)go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        // ---- blank placeholders ----

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        // As Unity's serializer does, a new script's serialized strings, lists and arrays are never null.
        static void Defaults(Component c)
        {
            if (!(c is MonoBehaviour)) return;
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!IsSerialized(f) || f.GetValue(c) != null) continue;
                    Type e = ElementType(f.FieldType);
                    if (f.FieldType == typeof(string)) f.SetValue(c, "");
                    else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(e, 0));
                    else if (e != null) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
        }

        // Gives each null inspector field of a script on a blank object a blank of its type.
        static void Fill(Component c)
        {
            if (fillDepth >= MaxFillDepth || c is Transform) return;
            fillDepth++;
            try
            {
                for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Fields))
                    {
                        if (!IsSerialized(f)) continue;
                        object v = f.GetValue(c);
                        Type e = ElementType(f.FieldType);
                        // (an array the script sizes, e.g. new GameObject[5], comes with the inspector's items)
                        if (v != null && !(e != null && (((IList)v).Count == 0 || ((IList)v)[0] == null))) continue;
                        if (e != null && typeof(Object).IsAssignableFrom(e))
                        {
                            // Objects in the scene come as a few (tabs, buttons); art as a sheet (icons by index).
                            int n = e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e) ? BlankObjects : BlankAssets;
                            IList list = f.FieldType.IsArray ? (IList)Array.CreateInstance(e, n) : (IList)Activator.CreateInstance(f.FieldType);
                            for (int i = 0; i < n; i++)
                            {
                                Object item = Blank(e, f.Name + i, c);
                                if (f.FieldType.IsArray) list[i] = item; else list.Add(item);
                            }
                            f.SetValue(c, list);
                        }
                        else if (typeof(Object).IsAssignableFrom(f.FieldType))
                            f.SetValue(c, Blank(f.FieldType, f.Name, c));
                    }
            }
            finally { fillDepth--; }
        }

        // A blank object of a type: a child of the owner (an asset outside the scene for prefabs).
        // A script of the scene table is that script itself.
        static Object Blank(Type type, string name, Component owner)
        {
            if (type.Assembly != typeof(Engine).Assembly)
                foreach (Component m in mains)
                    if (Object.Alive(m) && type.IsInstanceOfType(m)) return m;
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name);
                go.blank = true;
                if (name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    MakeAsset(go);
                    if (PrefabBuilder != null) PrefabBuilder(owner.GetType().Name + "." + name, go);
                }
                else go.transform.Link(owner.transform);
                return type == typeof(GameObject) || type == typeof(Object) ? go : (Object)go.GetComponent(type);
            }
            return BlankAsset(type, name);
        }

        // A blank asset of a type (a GameObject is a blank prefab, outside the scenes).
        internal static Object BlankAsset(Type type, string name)
        {
            if (type == typeof(GameObject))
            {
                GameObject go = new GameObject(name);
                go.blank = true;
                MakeAsset(go);
                return go;
            }
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            Object asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }

        // An object outside the loaded scenes (a prefab or a bundle's asset): never active.
        internal static void MakeAsset(GameObject go)
        {
            go.asset = true;
            objects.Remove(go);
        }

        internal static Component AddBlankComponent(GameObject go, Type type)
        {
            if (type == typeof(Collider)) type = typeof(BoxCollider);
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters) return null;
            // The game's scripts of one family are one to an object: a dog (Dog : UnitBase) has no Cat.
            foreach (Component c in go.components)
            {
                Type b = c.GetType().BaseType;
                if (b.Assembly.GetName().Name == "Assembly-CSharp" && b.IsAssignableFrom(type)) return null;
            }
            return AddComponent(go, type, true);
        }

        internal static Transform BlankChild(Transform parent, string name)
        {
            GameObject go = new GameObject(name);
            go.blank = true;
            go.transform.Link(parent);
            return go.transform;
        }

        // A component class of the global namespace by name, from any loaded assembly.
        internal static Type FindType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name);
                if (t != null && typeof(Component).IsAssignableFrom(t)) found = t;
            }
            return types[name] = found;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (source == null)
            {
                Object copy = original.Copy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> p in map)
                if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, p.Key.GetType(), map, 0);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = position ?? source.transform.position;
            root.transform.localRotation = rotation ?? source.transform.rotation;
            List<Component> all = new List<Component>();
            Collect(root.transform, all);
            foreach (Component c in all)
            {
                if (c.gameObject.blank) Fill(c);
                Wake(c);
            }
            return map[original];
        }

        static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map)
        {
            GameObject d = new GameObject(s.name);
            d.active = s.active;
            d.blank = s.blank;
            d.layer = s.layer;
            d.tag = s.tag;
            map[s] = d;
            map[s.transform] = d.transform;
            d.transform.localPosition = s.transform.localPosition;
            d.transform.localRotation = s.transform.localRotation;
            d.transform.localScale = s.transform.localScale;
            foreach (Component c in s.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = d.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                if (c is Behaviour) ((Behaviour)n).isEnabled = ((Behaviour)c).isEnabled;
                map[c] = n;
            }
            foreach (Transform child in s.transform.children)
                if (!child.destroyed) CopyTree(child.gameObject, map).transform.Link(d.transform);
            return d;
        }

        // Copies what Unity serializes: for the game's scripts the inspector fields, for the
        // engine and plug-in stand-ins their whole state (the engine core's own bookkeeping aside).
        static void CopyFields(object s, object d, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && (t.Assembly != typeof(Engine).Assembly || IsMedia(t)); t = t.BaseType)
            {
                bool game = t.Assembly.GetName().Name == "Assembly-CSharp";
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (game && !IsSerialized(f)) continue;
                    f.SetValue(d, CopyValue(f.GetValue(s), map, depth));
                }
            }
        }

        static bool IsMedia(Type t)
        {
            return t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour)
                && t != typeof(Transform) && t.Assembly == typeof(Engine).Assembly;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            Object o = v as Object;
            Object mapped;
            if ((object)o != null) return map.TryGetValue(o, out mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return n;
            }
            if (ElementType(t) != null)
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) n.Add(CopyValue(x, map, depth));
                return n;
            }
            string asm = t.Assembly.GetName().Name;
            if (t.IsClass && t.IsSerializable && depth < 7 && (asm.StartsWith("Assembly-CSharp") || asm == "UnityEngine"))
            {
                object n = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, n, t, map, depth + 1);
                return n;
            }
            return v;
        }
    }
}
