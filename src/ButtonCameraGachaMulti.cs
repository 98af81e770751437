/*
 * Handles the eleven-shot fish lottery button. exec first checks that the cat roster is not full,
 * and offers the exchange shop if it is. Next it checks that the player holds multiNeedFishNum
 * fish, and offers the quick shop if not. Only then does it ask for confirmation and post
 * doRareGasya with cameraMultiMode 1 and the lot id of the schedule at
 * CameraGachaMain.cameraIndex, and CameraGachaController.toBirth takes the reply. _execFlg stays
 * true while a dialog or the shop is open and is reset on every cancel path.
 */
using System;
using System.Collections;

using UnityEngine;

public class ButtonCameraGachaMulti : ButtonBase {

	public GameObject popupWindow;
	
	public GameObject 				maskObj;

	public int					FishNow{get{ return LoadDataBase<UserData>.Instance.userData.getValue<int>   ("fish",0);}}
	
	#region PRIVATE METHODS
	protected	override	void exec() {
		_execFlg = true;
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_LONG);
		// The roster counts as full once the held count reaches the maximum, for example 50 of 50,
		// and that check comes before the fish check.
		if( LoadDataBase<CameraGachaData>.Instance.userCatNumMax <= LoadDataBase<CameraGachaData>.Instance.haveUserCatNum ) {
			DialogPopup.popup( popupWindow, "にゃんこがいっぱいにゃ！\n所持数を増やすにゃ？" ,"確認",()=>{
				LoadDataBase<ShopData>.Instance.shopInit(ShopMain.Mode.Exchange,null);
			},()=>{
				_execFlg = false;
			},DialogPopup.Type.IIE_HAI);
		}
		else if(FishNow < LoadDataBase<CameraGachaData>.Instance.multiNeedFishNum){
			DialogPopup.popup( popupWindow, "おさかなが足りないにゃ！おみせで買うにゃ？" , null ,toShop,()=>{
				_execFlg = false;
			});
		}
		else {
			string att = "おさかな"+LoadDataBase<CameraGachaData>.Instance.multiNeedFishNum.ToString()+"匹を使用して11回撮影するかにゃ？";
			DialogPopup.popup( popupWindow, att, "にゃんこカメラ" ,()=>{
				NowLoading.setVisible(true, true) ;
				NowLoading.fadeIn();
				// The loading overlay is shown before the request, and toBirth hides it again when
				// the reply arrives.
				Hashtable postData = new Hashtable ();
                postData.Add ("uniqueID", SceneBase.UUID);
				postData.Add("cameraMultiMode",1);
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
		// The mask covers this screen while the quick shop is open. closeShop runs when the shop
		// is cancelled, removes the mask and frees the button.
		maskObj.SetActive (true);
		SingletonSceneLocalObject<CameraGachaController>.Instance.toShop(() => {
			closeShop();});
	}

	public void closeShop(){
		maskObj.SetActive (false);
        _execFlg = false;
	}
	
	#endregion
}
