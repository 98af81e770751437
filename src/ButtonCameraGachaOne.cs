/*
 * Handles the single-shot fish lottery button with the same checks in the same order as the
 * eleven-shot one. It first checks roster space, offering the exchange shop when full. It then
 * checks that the player holds oneNeedFishNum fish, opening the quick shop if too few. After
 * confirmation it posts doRareGasya with cameraMultiMode 0 and the lot id of the schedule at
 * CameraGachaMain.cameraIndex, and the reply goes to CameraGachaController.toBirth to play the
 * hatching. Every cancel path sets _execFlg back to false.
 */
using System;
using System.Collections;

using UnityEngine;

public class ButtonCameraGachaOne : ButtonBase {

	public GameObject popupWindow;

	public GameObject 				maskObj;

	public int					FishNow{get{ return LoadDataBase<UserData>.Instance.userData.getValue<int>   ("fish",0);}}
	
	#region PRIVATE METHODS
	protected	override	void exec() {
		_execFlg = true;
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_LONG);

		// With 50 of 50 cats held, the player is asked to grow the roster, and no fish are
		// checked.
		if( LoadDataBase<CameraGachaData>.Instance.userCatNumMax <= LoadDataBase<CameraGachaData>.Instance.haveUserCatNum ) {
			DialogPopup.popup( popupWindow, "にゃんこがいっぱいにゃ！\n所持数を増やすにゃ？" ,"確認", () => {
				LoadDataBase<ShopData>.Instance.shopInit(ShopMain.Mode.Exchange,null);
            },()=>{
				_execFlg = false;
            },DialogPopup.Type.IIE_HAI);
        }
		else if(FishNow < LoadDataBase<CameraGachaData>.Instance.oneNeedFishNum){
			DialogPopup.popup( popupWindow, "おさかなが足りないにゃ！おみせで買うにゃ？" , null ,toShop,()=>{
				_execFlg = false;
            });
		}
		else {
			string att = "おさかな"+LoadDataBase<CameraGachaData>.Instance.oneNeedFishNum.ToString()+"匹を使用して1度撮影するかにゃ？";
			DialogPopup.popup( popupWindow, att, "にゃんこカメラ" ,()=>{
				NowLoading.setVisible(true, true) ;
				NowLoading.fadeIn();
				Hashtable postData = new Hashtable ();
                postData.Add ("uniqueID", SceneBase.UUID);
				// Mode 0 asks the server for one shot, while the eleven-shot button sends 1 with
				// the same request name.
				postData.Add("cameraMultiMode",0);
				postData.Add("lotID",LoadDataBase<CameraGachaData>.Instance.getScheduleData(CameraGachaMain.cameraIndex).lot_id);
		
				SceneBase.dbAccesser.loadStart("doRareGasya","CameraGacha",postData,gotoResult,true);},()=>{
				_execFlg = false;
            });
		}
	}

	public	void	gotoResult(DBResult res){
		SingletonSceneLocalObject<CameraGachaController>.Instance.toBirth(res);
	}
	
	public void toShop(){
		maskObj.SetActive (true);
		// closeShop is the shop's cancel callback, so it both lifts the mask and re-enables this
		// button.
		SingletonSceneLocalObject<CameraGachaController>.Instance.toShop(closeShop);
	}

	public void closeShop(){
		maskObj.SetActive (false);
        _execFlg = false;
	}
	
	#endregion
}
