/*
 * Shows an event-point count on the UI panel. The static Instantiate stores the point value and
 * area ID, and Start writes "×" plus the value and asks for the area's icon. It then clones
 * labelPrefab under "Panel" at this object's position and destroys the carrier object. The text
 * and the icon are written into labelPrefab itself, before it is cloned.
 */
using UnityEngine;

//---
//
// イベントポイントを獲得した後に表示する数値を管理するクラス
//
//---

public class EventPointText : MonoBehaviour {

    public GameObject labelPrefab;  // 数値を格納するラベルのプレファブ

    private int _pointVal;
    private int _areaID;

    public void setVal(int pointVal, int areaID) { _pointVal = pointVal; _areaID = areaID;}

    /// <summary>
    /// Sets the values before Start runs, because Start reads them as soon as it starts.
    /// </summary>
    public static GameObject Instantiate(GameObject prefab, Vector3 pos, int pointVal, int areaID)
    {
        GameObject o = Instantiate(prefab, pos, Quaternion.identity) as GameObject;
        EventPointText spawn = o.transform.gameObject.GetComponent<EventPointText>();
        spawn.setVal(pointVal, areaID);

        return o;
    }

    // Use this for initialization
    void Start()
    {
        //ポイント数文字列のオブジェクトを作成
        UILabel damageLabel = labelPrefab.transform.FindChild("Label").GetComponent<UILabel>();
        // The text is written into labelPrefab before cloning, so the clone made below inherits
        // it.
        damageLabel.text = "×" + _pointVal;

        UI2DSprite icon = labelPrefab.transform.FindChild("icon").GetComponent<UI2DSprite>();
        // エリアごとの画像で、イベントポイント画像を表示する。
        Util.getEventPointIcon(_areaID, (Sprite obj) => {
            // The icon is also assigned on labelPrefab, at whatever time the callback fires.
            icon.sprite2D = obj;
        });

        //ポイント数の親はパネルにする
        GameObject panel = GameObject.Find("Panel");
        // This converts the world position into panel-local coordinates, and z is set to 0 below
        // so the label sits on the panel's plane.
        Vector3 pos = panel.transform.InverseTransformPoint(transform.position);
        GameObject effect = (GameObject)Instantiate(labelPrefab);
        effect.transform.parent = panel.transform;
        effect.transform.localPosition = new Vector3(pos.x, pos.y, 0);
        // Only the carrier is destroyed; the cloned label stays under Panel.
        Destroy(gameObject);

    }

    // Update is called once per frame
    void Update()
    {

    }
}
