/*
 * Starts a camera gacha draw by playing a long click sound and initialising the camera data.
 */
using UnityEngine;

public class ButtonCameraGachaSelf : ButtonBase
{
	//ガチャ実行確認プレハブ
	public GameObject dialogPrefab;

	protected override void exec()
	{
		_execFlg = true;
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_LONG);

		LoadDataBase<CameraData>.Instance.cameraInit ();
	}
}
