/*
 * Marks the button as executed, plays a short sound, opens deck editing.
 */
using UnityEngine;

public class ButtonAccessoryGachaDeck:ButtonBase
{
	protected override void exec()
	{
		_execFlg = true;
    UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
    LoadDataBase<UserCatDeckData>.Instance.deckEditInit(null, 0);
	}
}
