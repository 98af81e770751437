/*
 * Scene that shows the loading indicator on wake, then calls moveScene("birth") once, after moving
 * becomes false.
 */
using UnityEngine;

public class BirthConnectMain : SceneBase {

	private bool nextFlg = false;

	protected override void Awake(){
		base.Awake();
		NowLoading.setVisible(true ,true);
	}

	private void Update() {
		if (nextFlg == false && moving == false) {
			nextFlg = true;
			moveScene("birth");
		}
	}
}
