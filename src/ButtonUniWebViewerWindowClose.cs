/*
 * On a button press, plays the cancel sound and removes the target object, via its viewer window's
 * Close when present.
 */
using UnityEngine;


public class ButtonUniWebViewerWindowClose : ButtonBase{
	public GameObject closePrefab;
	override protected void exec()
	{
		// 2重アクセス防止
		_execFlg = true;
		// SE再生
		UtilSound.playVolumeSE( SEConst.SE_BUTTON_CANCEL );
		
		// 消す
		UniWebViewerWindow w = closePrefab.GetComponent<UniWebViewerWindow>();
		if( w != null )
		{
			w.Close();
		}
		else
		{
			//直に消す
			Destroy( closePrefab );
		}
	}
}
