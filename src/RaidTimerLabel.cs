/*
 * Counts the raid time limit down by one for each elapsed second while the battle phase runs
 * unpaused with both sides alive, and retires the battle when the count reaches zero.
 */
using UnityEngine;

//レイド用制限時間ラベル
public class RaidTimerLabel : MonoBehaviour {

	BattleMain battleMain;

	int timerCnt;

	float reduceCnt;

	public UILabel scriptLabel;

	// Use this for initialization
	void Start () {

		GameObject Panel = GameObject.Find("Panel");
		transform.parent = Panel.transform;
		transform.localScale = new Vector3(1f, 1f, 1f);

		timerCnt = LoadDataBase<BattleData>.Instance.raidTimerCnt;
		scriptLabel.text = timerCnt.ToString();

		battleMain = GameObject.Find("battleMain").GetComponent<BattleMain>();

	}
	
	// Update is called once per frame
	void Update () {

		if ( ! BattleMain.pauseFlg && battleMain.isBattlePhase && BattleMain.enemyNum > 0 && BattleMain.partyNum > 0 && !BattleMain.topAtkFlg ){
	
			// This adds frames as counted at 60 fps: at 30 fps each frame adds about 2, so the
			// count passes 60 after about 31 frames, and resetting it to 0 drops the remainder.
			reduceCnt += Time.deltaTime / 0.0166666675f;	//60fps換算のフレーム数
			
			if ( reduceCnt > 60 ){ //60フレーム経過
				
				reduceCnt = 0;
				
				timerCnt--;
				
				if ( timerCnt <= 0 ){
					timerCnt = 0;

					//敗退
					BattleMain.retireFlg = true;
					battleMain.setCharaActive(false, false);

					battleMain.setLabelVisible(false);
				}
				
				scriptLabel.text = timerCnt.ToString();
			}
		}
	}

	void OnDestroy(){
	}
}
