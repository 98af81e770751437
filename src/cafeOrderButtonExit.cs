/*
 * Button that plays the cancel SE and closes the active cafe order popup.
 */
using UnityEngine;

/// <summary>
/// 猫カフェメニューの削除ボタン
/// </summary>
public class cafeOrderButtonExit : ButtonBase {

	protected override void exec(){
		base.exec();
		UtilSound.playVolumeSE( SEConst.SE_BUTTON_CANCEL );
		SingletonSceneLocalObject<cafeOrderController>.Instance.closePopup();
	}
}
