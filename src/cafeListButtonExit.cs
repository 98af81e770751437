/*
 * Button that plays the cancel SE and closes the active cafe resource list popup.
 */
using UnityEngine;

/// <summary>
/// 猫カフェメニューの削除ボタン
/// </summary>
public class cafeListButtonExit : ButtonBase {

	protected override void exec(){
		base.exec();
		UtilSound.playVolumeSE( SEConst.SE_BUTTON_CANCEL );
		SingletonSceneLocalObject<cafeListController>.Instance.closePopup();
	}
}
