using UnityEngine;

public class ScenarioMain : SceneBase
{
	protected override void Awake()
	{
		base.Awake();
	}

	private bool nextFlg = false;

	// The scenario has ended: a prologue goes on to its battle, an epilogue (after a result) home.
	private void Update() {
		if (nextFlg == false && moving == false && GetComponent<Utage.AdvEngineStarter>().IsEndScenario) {
			nextFlg = true;
			if (LoadDataBase<BattleData>.Instance.resultBattleData == null) {
				moveScene("battle");
			} else {
				LoadDataBase<HomeData>.Instance.homeInit();
			}
		}
	}
}
