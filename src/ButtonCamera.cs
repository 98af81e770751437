/*
 * Plays the long button sound and hands control to the camera gacha setup.
 */
using UnityEngine;

public class ButtonCamera : ButtonBase
{
		public GameObject confirmPopupPrefab;

		protected override void exec ()
		{
				UtilSound.playVolumeSE (SEConst.SE_BUTTON_LONG);
				LoadDataBase<CameraGachaData>.Instance.cameraGachaInit ();
		}
}
