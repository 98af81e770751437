/*
 * Mirrors BattleMain.autoFlg each frame: when auto is off it shows the on button, and when auto is
 * on it shows the off button and the auto view. On stage 1 or lower with a clear_num of 0, Start
 * hides the on button and sets autoOff, which stops all updates, so the toggle stays locked for
 * that battle.
 */
using UnityEngine;

public class AutoBattleMain : MonoBehaviour {
	
	GameObject buttonOn;
	GameObject buttonOff;
	GameObject autoView;
	bool autoOff;
	
	// Use this for initialization
	void Start () {
		buttonOn = transform.FindChild ("buttonAutoOn").gameObject;
		buttonOff = transform.FindChild ("buttonAutoOff").gameObject;
		buttonOff.SetActive (false);
		autoView = transform.FindChild ("viewAuto").gameObject;
		autoView.SetActive (false);

		// 1面1回戦は常にオートOFF
		int mapId = LoadDataBase<BattleData>.Instance.stageData.getValue<int>("stage_id", 0);
		bool clear = LoadDataBase<BattleData>.Instance.stageData.getValue<int>("clear_num", 0) != 0;
		// For example, stage_id 1 with clear_num 0 locks the toggle, while clear_num 1 or stage_id
		// 2 leaves it free; a missing stage_id reads as 0.
		if (mapId <= 1 && !clear) {
			buttonOn.SetActive (false);
			autoOff = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!autoOff) {
			if (!BattleMain.autoFlg) {
				buttonOn.SetActive (true);
				buttonOff.SetActive (false);
				autoView.SetActive (false);
			} else {
				buttonOn.SetActive (false);
				buttonOff.SetActive (true);
				autoView.SetActive (true);
			}
		}
	}
}
