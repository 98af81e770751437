/*
 * Result scene that creates the prize reveal object on Awake.
 */
using UnityEngine;

public class AccessoryGachaResultMain : SceneBase
{
    public GameObject accessoryGachaResultPrefab;

    protected override void Awake()
    {
        base.Awake();
        Instantiate(accessoryGachaResultPrefab);
    }

    void Update()
    {
    }
}
