/*
 * Plays a click sound and hands the typed code to SerialCodeMain for sending.
 */
using UnityEngine;

public class ButtonSerialCodeSubmit : ButtonBase
{
	public SerialCodeMain serialCodeMain;
	protected override void exec()
	{
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
		serialCodeMain.ToWindowSendInputSerialCode();
	}
}
