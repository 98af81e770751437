// Stands in for an effect prefab's animation clip (an asset not in the repository): the clip plays
// as the effect starts, and its events, a frame apart, call the methods of those names on the
// scripts beside it (as Unity's AnimationEvent does).
using System.Collections;
using System.Reflection;
using UnityEngine;

public class EffectClip : MonoBehaviour
{
    public string[] events;

    IEnumerator Start()
    {
        foreach (string e in events)
        {
            yield return null;
            Event(gameObject, e);
        }
    }

    // An animation event: the method of that name on every script of the object.
    internal static void Event(GameObject go, string method)
    {
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) m.Invoke(mb, null);
        }
    }
}
