/*
 * Shows a heal value on the UI panel. The static Instantiate stores the text, and Start writes "+"
 * and the text into labelPrefab, clones it under "Panel" at this object's position in panel
 * coordinates, and destroys the carrier.
 */
using UnityEngine;

//---
//
// 回復した後に表示する数値を管理するクラス
//
//---

public class HealText : MonoBehaviour {

    public GameObject labelPrefab;  // 数値を格納するラベルのプレファブ

    private string _healVal;

    public void setHealVal(string healVal) { _healVal = healVal; }

    /// <summary>
    /// Sets the value before Start runs, because Start reads it right away.
    /// </summary>
    public static GameObject Instantiate(GameObject prefab, Vector3 pos, string healVal)
    {
        GameObject o = Instantiate(prefab, pos, Quaternion.identity) as GameObject;
        HealText spawn = o.transform.gameObject.GetComponent<HealText>();
        spawn.setHealVal(healVal);

        return o;
    }

    // Use this for initialization
    void Start()
    {
        //ヒール数文字列のオブジェクトを作成
        UILabel healLabel = labelPrefab.transform.FindChild("Label").GetComponent<UILabel>();
        // The value is kept as a string, so the caller decides how it is formatted.
        healLabel.text = "+" + _healVal;

        //ヒール数の親はパネルにする
        GameObject panel = GameObject.Find("Panel");
        // The conversion maps the world position into panel-local space, and z is dropped so the
        // clone lies on the panel.
        Vector3 pos = panel.transform.InverseTransformPoint(transform.position);
        GameObject effect = (GameObject)Instantiate(labelPrefab);
        effect.transform.parent = panel.transform;
        effect.transform.localPosition = new Vector3(pos.x, pos.y, 0);
        Destroy(gameObject);

    }

    // Update is called once per frame
    void Update()
    {

    }
}
