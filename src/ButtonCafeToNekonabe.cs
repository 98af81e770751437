/*
 * Button that plays the short SE and sends the current cafe menu's cat to the nekonabe scene.
 */
using UnityEngine;

/// <summary>
/// 猫喫茶成長のボタン誘導
/// </summary>
public class ButtonCafeToNekonabe : ButtonBase {

	protected override void exec(){
		base.exec();
		UtilSound.playVolumeSE( SEConst.SE_BUTTON_SHORT );
		SingletonSceneLocalObject<cafeMenuController>.Instance.toNekonabeScene();
	}
}
