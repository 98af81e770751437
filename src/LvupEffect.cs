using UnityEngine;

//---
// ユニットがレベルアップした横断幕を管理するクラス
//---

public class LvupEffect : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		transform.parent = GameObject.Find("Panel").transform;
	}
}
