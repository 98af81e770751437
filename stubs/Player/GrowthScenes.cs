// Stands in for the growth windows and effects of the cat scenes (prefabs not in the repository):
// the window prefabs of inspector fields with the parts their scripts find by name, and the
// effects with their clips' events (EffectClip).
using System;
using UnityEngine;

static class GrowthScenes
{
    // The detail scene: catDetailMain, its power-up window (count label, + and - buttons) and effect.
    public static void Detail()
    {
        CatDetailMain main = Engine.CreateRoot("catDetailMain", typeof(CatDetailMain)).GetComponent<CatDetailMain>();
        main.itemUseWindow = Prefab("itemUseWindow", typeof(ItemUseWindow));
        foreach (string part in new[] { "listNum", "buttonPlus", "buttonMinus" }) Engine.CreateChild(main.itemUseWindow, part);
        main.itemUseWindow.GetComponent<ItemUseWindow>().effectPrefab = Clip(Prefab("powerUpEffect", typeof(PowerUpEffect)), "eatStart", "eatEnd");
    }

    static GameObject Prefab(string name, params Type[] scripts)
    {
        GameObject go = (GameObject)Resources.Load(name, typeof(GameObject));
        foreach (Type t in scripts) go.AddComponent(t);
        return go;
    }

    static GameObject Clip(GameObject go, params string[] events)
    {
        go.AddComponent<EffectClip>().events = events;
        return go;
    }
}
