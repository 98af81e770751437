/*
 * Runs the opening battle with sntCnt starting at 30. judge ends it once sntCnt falls below 2 or
 * the dog's HP drops under half, and only while the snt animation flag is off. Two seconds later
 * it stores a tutorial flag and starts battle 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OpeningBattleMain : BattleMain {
	bool finishFlg;

	protected override void initStageData(){

		sntCnt = 30;

		stageMaxNum = LoadDataBase<BattleData>.Instance.stageData.getValue<int>( "battle_num", 0 );
		_stageID = LoadDataBase<BattleData>.Instance.stageData.getValue<int>( "stage_id", 0 );
		isClear = false;

	}

	protected override void judge(){

		//犬単独チェック おしゃぶり使用後で1/2以上減っていれば終了
		int maxDogHP = enemyArray[0].GetComponent<Dog>().maxHp;
		int dogHP = enemyArray[0].GetComponent<Dog>().hp;

		if (!finishFlg && !animator.GetBool("snt")) {
			// Halving is integer division, so maxHp 101 gives 50 and HP 49 ends the battle;
			// finishFlg keeps the coroutine from starting twice.
			if (sntCnt < 2 || dogHP < maxDogHP / 2 ){
				
				finishFlg = true;
				pauseFlg = true;
				StartCoroutine("waitNextScene");
			}

		}
	}

	private IEnumerator waitNextScene(){
		yield return new WaitForSeconds(2f);

		//TUTORIAL おしゃぶり戦終了
		PlayerPrefs.SetInt(Tutorial.getOpeningBattlePlayerPrefs(), 1 );
		PlayerPrefs.Save();

		LoadDataBase<BattleData>.Instance.battleInit( 1, 1, 0 );
	}
}
