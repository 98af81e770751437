/*
 * Fills the lottery's title and rarity labels from the gacha data once, at start.
 */
using UnityEngine;

public class AccessoryGachaLabel : MonoBehaviour
{

    public UILabel normalTitle;
    public UILabel normalRarity;
    public UILabel rareOneTitle;
    public UILabel rareMultiTitle;

    void Awake()
    {
        // Moves the label set under the object named Panel and resets its scale, so Panel must
        // exist before this is instantiated.
        transform.parent = GameObject.Find("Panel").transform;
        transform.localScale = new Vector3(1.0f, 1.0f);
    }

    void Start()
    {
        normalTitle.text = LoadDataBase<AccessoryGachaData>.Instance.normalGachaTitle;
        normalRarity.text = LoadDataBase<AccessoryGachaData>.Instance.normalGachaRarity;
        rareOneTitle.text = LoadDataBase<AccessoryGachaData>.Instance.rareGachaOneTitle;
        rareMultiTitle.text = LoadDataBase<AccessoryGachaData>.Instance.rareGachaMultiTitle;
    }

    void Update()
    {
    }
}
