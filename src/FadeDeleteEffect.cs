/*
 * Fades the "pic" child by lowering its material alpha every frame, and destroys the object after
 * deleteTime seconds.
 */
using UnityEngine;

//---
//
// 指定時間に消えるエフェクトを管理するクラス
//
//---

public class FadeDeleteEffect : MonoBehaviour {

    private Transform pic;

    public float deleteTime = 0.5f;
    public int alphaPer = 10;

	// Use this for initialization
	void Start () {
        Destroy(gameObject, deleteTime);
        transform.Translate(0, 0, 0);
        pic = transform.FindChild("pic");
	}
	
	// Update is called once per frame
	void Update () {

        // Alpha drops by 1/alphaPer per second; with the defaults of 10 and 0.5 seconds it falls
        // by only 0.05 before the object is destroyed.
        pic.renderer.material.color = new Color(pic.renderer.material.color.r,
                                                      pic.renderer.material.color.g,
                                                      pic.renderer.material.color.b,
                                                      pic.renderer.material.color.a - Time.deltaTime / alphaPer);
    }
}
