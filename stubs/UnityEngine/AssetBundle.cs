// Stand-in for Unity's AssetBundle and AssetBundleRequest. The bundles served here are blank, so
// every name loads: a blank asset of the requested type, named after the asked path's file part,
// kept for later loads.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public Object Load(string name) { return Load(name, typeof(Object)); }

        public Object Load(string name, Type type)
        {
            Object asset;
            if (!assets.TryGetValue(name, out asset) || !type.IsInstanceOfType(asset))
            {
                asset = Blank(name, type == typeof(Object) ? KindOf(name) : type);
                asset.name = name.Substring(name.LastIndexOf('/') + 1);
                assets[name] = asset;
            }
            return asset;
        }

        public AssetBundleRequest LoadAsync(string name, Type type)
        {
            AssetBundleRequest r = new AssetBundleRequest();
            r.asset = Load(name, type);
            r.done = true;
            return r;
        }

        public void Unload(bool unloadAllLoadedObjects) { assets.Clear(); }

        // A load without a type: the bundles hold skill-effect prefabs ("skill_N/skill_N"), voices
        // ("NNN/NNN_NNN") and textures (everything else).
        static Type KindOf(string name)
        {
            if (name.StartsWith("skill_")) return typeof(GameObject);
            if (Regex.IsMatch(name, @"^\d+/\d+_\d+$")) return typeof(AudioClip);
            return typeof(Texture2D);
        }

        static Object Blank(string name, Type type)
        {
            if (type != typeof(GameObject)) return (Object)Activator.CreateInstance(type, true);
            GameObject go = new GameObject(name);
            go.blank = true;
            Engine.MakeAsset(go);
            return go;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
