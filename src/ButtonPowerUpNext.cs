/*
 * While active, each frame in which Util.shotTest reports a hit plays a long sound and runs the
 * callback given to setCallback.
 */
using UnityEngine;

public class ButtonPowerUpNext : MonoBehaviour {
	
	private BirthStatus.OnFinish _callback = null;
	
	public void setCallback(BirthStatus.OnFinish callback){
		_callback = callback;
	}
	
	void Update () {
		if (transform.gameObject.activeSelf ) {
			if(Util.shotTest(null, null, 0)){
				UtilSound.playVolumeSE(SEConst.SE_BUTTON_LONG);
				// _callback starts null, so setCallback must run before the first hit.
				_callback();
			}
		}
	}
}
