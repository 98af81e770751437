/*
 * Plays a short click sound, then copies the linked screen's user ID to the clipboard.
 */
using UnityEngine;

public class ButtonIdCopytoClipboard : ButtonBase
{
	public DeviceChangePasswordInputMain deviceChangePasswordInputMain;

	protected override void exec()
	{
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
		UniPasteBoard.SetClipBoardString( deviceChangePasswordInputMain.UserId );
	}
}
