/*
 * Hides the normal gacha button at start when the gacha data marks normal gacha as disabled.
 */
using UnityEngine;

public class AccessoryGacha : MonoBehaviour {

    public GameObject normalButton;

    public GameObject fishWindowPrefab;

    void Awake() {
    }

    void Start() {
        if (!LoadDataBase<AccessoryGachaData>.Instance.normalGachaEnable)
            normalButton.SetActive(false);
    }

    void Update() {
    }

    // The fish lottery buttons (inspector): the fish window for one or ten.
    public void openFishWindowOne() {
        AccessoryGachaFishWindow.Instantiate(fishWindowPrefab, Vector3.zero, () => {});
    }

    public void openFishWindowMulti() {
        AccessoryGachaFishWindow.Instantiate(fishWindowPrefab, Vector3.zero, () => {}, true);
    }
}
