/*
 * Floating heal number: Start schedules destruction after 0.5 seconds and lifts the label by 1.5,
 * and Update lowers the label's alpha by deltaTime/3 each frame, about one sixth of full opacity
 * over its life.
 */
using UnityEngine;

//---
//
// 数値が増加したときに出現する文字を管理するクラス
//
//---

public class HealLabel : MonoBehaviour {

    private UILabel label;

	// Use this for initialization
	void Start () {
        Destroy(gameObject, 0.5f);
        transform.Translate(0, 1.5f, 0);
        label = transform.FindChild("Label").GetComponent<UILabel>();
	
	}
	
	// Update is called once per frame
	void Update () {
        label.color = new Color(label.color.r,
                                    label.color.g,
                                    label.color.b,
                                    label.color.a - Time.deltaTime / 3);
	
	}
}
