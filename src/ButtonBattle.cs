/*
 * Starts story setup with the home screen's party and room limit when the cat count is under the
 * cap; otherwise it shows a confirm popup that leads to the cat list.
 */
using UnityEngine;

public class ButtonBattle : ButtonBase
{
		public GameObject confirmPopupPrefab;

		protected override void exec ()
		{
				UtilSound.playVolumeSE (SEConst.SE_BUTTON_LONG);
				// Missing keys read as 0, so with no stored cap the check fails and the popup
				// shows.
				if (LoadDataBase<UserData>.Instance.userData.getValue<int> ("user_cat_num", 0) < LoadDataBase<UserData>.Instance.userData.getValue<int> ("cat_max", 0)) {
						HomeMain homeMain = GameObject.Find ("homeMain").GetComponent<HomeMain> ();
						_execFlg = true;
						LoadDataBase<StoryData>.Instance.StoryInit (homeMain.partyNo, homeMain.playerSts.roomMaxNum);
				} else {
						DialogPopup.popup (confirmPopupPrefab, "にゃんこの所持数がいっぱいなので出発できないにゃ。お別れするかにゃ？", 
								"確認", delegate {
										LoadDataBase<UserCatDeckData>.Instance.catListInit (null);
								}, 
								null, DialogPopup.Type.IIE_HAI);
				}
		}
}
