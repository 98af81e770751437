// Stand-in for UnityEngine.Resources: there are no packed assets. A typed load gives a blank asset
// of that type (a blank GameObject outside the scene for a prefab); an untyped load cannot tell
// which blank to give, so it finds nothing (as for a missing resource).
using System;

namespace UnityEngine
{
    public class Resources
    {
        public static Object Load(string path) { return null; }

        public static Object Load(string path, Type type)
        {
            return Engine.BlankAsset(type, path.Substring(path.LastIndexOf('/') + 1));
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            GC.Collect();
            return new AsyncOperation { done = true };
        }
    }
}
