/*
 * Steps the lottery carousel by the amount set in moveValue, through CameraGachaMain.cameraMove,
 * which wraps at both ends.
 */
using UnityEngine;

public class ButtonCameraGachaMove : ButtonBase {


	public int moveValue;

	private CameraGachaMain				script;
	
	#region MONOBEHAIVIOUR METHODS
	void Start(){
		 // Needs an object named CameraGachaMain in the scene, because exec calls straight into
		 // the component found here.
		 script = GameObject.Find( "CameraGachaMain" ).GetComponent< CameraGachaMain >();
	}
	#endregion

	#region PRIVATE METHODS
	protected	override	void	exec() {
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
		script.cameraMove(moveValue);
		
	}
	#endregion
}
