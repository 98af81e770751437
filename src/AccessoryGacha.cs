/*
 * Hides the normal gacha button at start when the gacha data marks normal gacha as disabled.
 */
using UnityEngine;

public class AccessoryGacha : MonoBehaviour {

    public GameObject normalButton;

    void Awake() {
    }

    void Start() {
        if (!LoadDataBase<AccessoryGachaData>.Instance.normalGachaEnable)
            normalButton.SetActive(false);
    }

    void Update() {
    }
}
