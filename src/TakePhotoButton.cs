/*
 * Handles the shutter button. While the user's cat count is below the cap, it freezes the preview,
 * blocks input and runs a flash-and-sound coroutine before asking CameraMain to take the photo; at
 * the cap it instead asks whether to part with a cat. _execFlg stays true through the effect and
 * is cleared at its end or when the dialog is declined.
 */
using System.Collections;
using UnityEngine;

public class TakePhotoButton : ButtonBase
{
	public CameraTexture		cameraTexture;
	public CameraMain			main;
	public GameObject			confirmPopupPrefab;
	public GameObject			maskSprite;

	protected override void exec()
	{
		_execFlg = true;
		// Missing keys both default to 0, so 0 < 0 is false and the full-deck dialog shows.
		bool	fEnable = (LoadDataBase<UserData>.Instance.userData.getValue<int>("user_cat_num", 0)< LoadDataBase<UserData>.Instance.userData.getValue<int>("cat_max", 0));
		if (fEnable)
		{
			cameraTexture.pause();
			Util.setHitEnable (false);
			StartCoroutine( takePhotoEffect() );
		}else{
			DialogPopup.popup(confirmPopupPrefab, "にゃんこがいっぱいにゃ！お別れするかにゃ？", "確認", ()=>{ 
				LoadDataBase<UserCatDeckData>.Instance.catListInit(null); 
			}, ()=>{ _execFlg = false; }, DialogPopup.Type.IIE_HAI );
		}
	}
	
	private IEnumerator takePhotoEffect()
	{
		// Single mode plays one shutter sound; multi mode plays six, toggling the mask between
		// them at 0.1 s steps, 0.6 s in all.
		if(!CameraMain.cameraMultiMode){
			UtilSound.playVolumeSE(SEConst.SE_CAM_SHUTTER);
		}else{
			yield return new WaitForSeconds (0.1f);
			maskSprite.SetActive (true);
			UtilSound.playVolumeSE(SEConst.SE_CAM_SHUTTER);
			yield return new WaitForSeconds (0.1f);
			maskSprite.SetActive (false);
			UtilSound.playVolumeSE(SEConst.SE_CAM_SHUTTER);
			yield return new WaitForSeconds (0.1f);
			maskSprite.SetActive (true);
			UtilSound.playVolumeSE(SEConst.SE_CAM_SHUTTER);
			yield return new WaitForSeconds (0.1f);
			maskSprite.SetActive (false);
			UtilSound.playVolumeSE(SEConst.SE_CAM_SHUTTER);
			yield return new WaitForSeconds (0.1f);
			maskSprite.SetActive (true);
			UtilSound.playVolumeSE(SEConst.SE_CAM_SHUTTER);
			yield return new WaitForSeconds (0.1f);
			maskSprite.SetActive (false);
			UtilSound.playVolumeSE(SEConst.SE_CAM_SHUTTER);
		}
		// Final flash, then the loading overlay; main.takePhoto runs 0.5 s after this point.
		maskSprite.SetActive (true);
		yield return new WaitForSeconds (0.3f);
		maskSprite.SetActive (false);
		NowLoading.setVisible (true, true);
		yield return new WaitForSeconds (0.2f);
		main.takePhoto ();
		_execFlg = false;
	}
}
