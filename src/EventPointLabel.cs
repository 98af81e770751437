using UnityEngine;

//---
//
// 数値が増加したときに出現する文字を管理するクラス
//
//---

public class EventPointLabel : MonoBehaviour {

    private UILabel label;
    private int cnt;


	// Use this for initialization
	void Start () {
        transform.Translate(0, 1, 0);
        label = transform.FindChild("Label").GetComponent<UILabel>();
	
	}
	
	// Update is called once per frame
	void Update () {

        cnt++;

        // ちょっと上に上がって、下がる
        if (cnt < 6)
        {
            transform.Translate(0, 0.1f, 0);
        }
        else if (cnt < 12)
        {
            transform.Translate(0, -0.1f, 0); 
        }
	
	}
}
