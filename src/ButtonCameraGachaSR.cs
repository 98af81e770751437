/*
 * Handles the SR ticket lottery button. It checks roster space first, then that enough tickets are held,
 * and after confirmation posts doSRTicketGasya with only the user id and the lot id of the current
 * lottery. No fish count or multi-mode flag is sent, and the result goes to
 * CameraGachaController.toBirth.
 */
using System;
using System.Collections;

using UnityEngine;

public class ButtonCameraGachaSR : ButtonBase {

 	public GameObject 				dialogPrefab;

	#region PRIVATE METHODS
	protected	override	void exec() {
		_execFlg = true;
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_LONG);

		if( LoadDataBase<CameraGachaData>.Instance.userCatNumMax <= LoadDataBase<CameraGachaData>.Instance.haveUserCatNum ) {
			DialogPopup.popup( dialogPrefab, "にゃんこがいっぱいにゃ！\n所持数を増やすにゃ？" ,"確認",()=>{
				LoadDataBase<ShopData>.Instance.shopInit(ShopMain.Mode.Exchange,null);
			},()=>{
				_execFlg = false;
			},DialogPopup.Type.IIE_HAI);
		}
		else if(LoadDataBase<CameraGachaData>.Instance.haveSRTicketNum < LoadDataBase<CameraGachaData>.Instance.oneNeedSRTicketNum){
			// The OK dialog frees the button, because there is nothing to buy from here.
			DialogPopup.popup( dialogPrefab, "SRチケットをもってないにゃ！","確認",()=>{
				_execFlg = false;
			},null,DialogPopup.Type.OK);
		}
		else {
			string att = "SRチケットを"+LoadDataBase<CameraGachaData>.Instance.oneNeedSRTicketNum.ToString()+"枚使用して撮影するかにゃ？\n※おさかなは使用しません";
			DialogPopup.popup( dialogPrefab, att, "にゃんこカメラ" ,()=>{
				NowLoading.setVisible(true, true) ;
				NowLoading.fadeIn();
				Hashtable postData = new Hashtable ();
                postData.Add ("uniqueID", SceneBase.UUID);
				postData.Add("lotID",LoadDataBase<CameraGachaData>.Instance.getScheduleData(CameraGachaMain.cameraIndex).lot_id);
				SceneBase.dbAccesser.loadStart("doSRTicketGasya","CameraGacha",postData,gotoResult,true);},()=>{
				_execFlg = false;
			},DialogPopup.Type.IIE_HAI);
		}
	}

	public	void	gotoResult(DBResult res){
		SingletonSceneLocalObject<CameraGachaController>.Instance.toBirth(res);
	}

	#endregion
}
