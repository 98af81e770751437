/*
 * Plays the cancel sound, sets _execFlg, then runs the friend-home data callback.
 */
using UnityEngine;

public class ButtonFriendHomeBack : ButtonBase
{
	protected override void exec()
	{
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_CANCEL);
		
		_execFlg = true;
		LoadDataBase<FriendHomeData>.Instance.callback();
	}
}
