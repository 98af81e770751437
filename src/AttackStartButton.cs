/*
 * Each frame while the battle isn't paused and topDeadFlg is unset, it shows the balloon and
 * starts the battle phase on a tap of its own collider. With autoFlg set, it starts the phase
 * without a tap. topDeadFlg hides the balloon, and retireFlg deactivates the button.
 */
using UnityEngine;

public class AttackStartButton : MonoBehaviour {
	private BattleMain battleMain;
	GameObject panel;
	Camera _camera;
	public GameObject ballon;
	/// <summary>
	/// Restricts tap tests to the Default layer.
	/// </summary>
	int layerMask = (1 << LayerMask.NameToLayer("Default"));

	void Awake(){
		_camera = Camera.main;
		battleMain = GameObject.Find ("battleMain").GetComponent<BattleMain> ();
	}

	// Use this for initialization
	void Start () {
   		panel = GameObject.Find ("Panel");
		// Reparented under Panel in Start, after Awake has cached the camera and BattleMain.
		transform.parent = panel.transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (!BattleMain.pauseFlg && !BattleMain.topDeadFlg) {
			ballon.SetActive (true);
			int ret = Util.tapTest (_camera, gameObject.collider, true, layerMask);
				if (BattleMain.autoFlg) {
					ret = 1;
				}
				if (ret == 1) {
					battleMain.gotoBattlePhase ();
				}
		}
		if (BattleMain.topDeadFlg) {
			ballon.SetActive (false);
		}
		if(BattleMain.retireFlg){
			gameObject.SetActive(false);
		}
	}
}
