/*
 * Shows a drop count in a label spawned from labelPrefab. Awake creates the label, Start moves it
 * under "Panel" and shifts it into place, and setNum and setVisible change the text and visibility
 * later on.
 */
using UnityEngine;


//-------
// ドロップ数を表示し、管理するクラス
//-------

public class DropNum : MonoBehaviour {

    private int _num;               // 表示数
    public GameObject labelPrefab;  // 表示するラベルのプレファブ

    private UILabel scriptLabel;    // データの入るラベルスクリプト
    private GameObject label;       // 作ったデータを置いておく

    /// <summary>
    /// Depends on Awake having run, because scriptLabel is created there.
    /// </summary>
    public void setNum(int num)
    {
        _num = num;
        scriptLabel.text = _num.ToString();
    }

    void Awake()
    {
        //ドロップ数文字列のオブジェクトを作成
        label = Instantiate(labelPrefab) as GameObject;
        scriptLabel = label.transform.FindChild("Label").GetComponent<UILabel>();
        // _num still has its default of 0 here, so the label shows 0 until setNum is called.
        scriptLabel.text = _num.ToString();
    }

    void Start()
    {
        //パネルの子にする
        GameObject panel = GameObject.Find("Panel");
        label.transform.parent = panel.transform;

         // ドロップ数の座標をずらす処理
        scriptLabel.transform.Translate(2.05f, 1.745f, 0);
    }

    // 表示切替
    public void setVisible(bool visible)
    {
        label.SetActive(visible);
    }

}
