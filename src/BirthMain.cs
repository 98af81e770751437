/*
 * Creates one instance of the assigned birth prefab when the scene wakes, after the base scene
 * setup has run.
 */
using UnityEngine;

/// <summary>
/// nekonokaiwaiゲーム本編だけれど
/// 仮で猫誕生用のシーンを用意したのでこっちに置きます
/// </summary>
public class BirthMain : SceneBase
{
    public GameObject birthPrefab;

    protected override void Awake()
    {
        base.Awake();
        Instantiate(birthPrefab);
        
    }
}
